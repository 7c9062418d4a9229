using System;

namespace AlreRo.Common.Modeling.Mapping.Chart.NSM
{
	/// <summary>
	/// The chart-list entry of a chart of the program's own (NSM) chart store; the NavManager's
	/// Source column leaves these out.
	/// </summary>
	[Serializable]
	public class NSMChartInfo : SingleChartInfo
	{
	}
}
