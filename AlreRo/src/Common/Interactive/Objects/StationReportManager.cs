namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The reporting stations (the points where a vessel reports to the traffic service), at their
	/// places; drawn as a layer of the charts.
	/// </summary>
	public class StationReportManager : LocationManager
	{
		public StationReportManager()
		{
		}

		public override string Name
		{
			get { return "Station Report"; }
		}

		protected override string LocationsFileName
		{
			get { return "StationReports.txt"; }
		}
	}
}
