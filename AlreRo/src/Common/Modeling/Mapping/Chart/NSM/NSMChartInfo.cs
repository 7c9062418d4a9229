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
		public NSMChartInfo(string fullFilename, string name, int originalScale, double south, double west, double north, double east)
			: base(fullFilename, name, originalScale, "NSM", south, west, north, east)
		{
		}
	}
}
