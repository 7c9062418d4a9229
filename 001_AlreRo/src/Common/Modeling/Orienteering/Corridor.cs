using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A corridor: a cautionary lane along a line of points on the chart.
	/// </summary>
	[Serializable]
	public class Corridor : ProjectedShape
	{
	}
}
