namespace AlreRo.ChartUpdaterLibrary.Controls
{
	/// <summary>
	/// The chart lists the chart updater offers: its own portfolio list, NOAA's raster charts
	/// (RNC), the US Army Corps of Engineers' charts and the Canadian Hydrographic Service's.
	/// The profile keeps the chosen one by name.
	/// </summary>
	public enum ChartSource
	{
		ChartUpdater,
		RNC,
		Army,
		CHS
	}
}
