using System;
using AlreRo.Common.Interactive.PieMenus;

namespace AlreRo.ChartUpdaterLibrary.Classes
{
	/// <summary>
	/// The pie menu of a chart's outline (a right click on it selects it): download the chart,
	/// or hide the outlines.
	/// </summary>
	public class ChartBoundaryPieMenu : PieMenu
	{
		public ChartBoundaryPieMenu()
			: base(typeof(ChartBoundary), "Action.DownloadChart", "Action.ShowChartUpdaterChartOutlines")
		{
		}
	}
}
