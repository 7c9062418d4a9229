using System;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// The entry of one installed chart in the chart lists. It names a chart of the chart
	/// engine's store, so it is never exported to a file as an object.
	/// </summary>
	[Serializable]
	public class SingleChartInfo
	{
	}
}
