using System;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A zone: an area (closed polygon) on the chart.
	/// </summary>
	[Serializable]
	public class Zone : ProjectedShape
	{
	}
}
