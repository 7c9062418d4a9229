using System;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Environment.Current
{
	/// <summary>
	/// A tidal-current station of NOAA's current tables (shown in the current dialog).
	/// </summary>
	[Serializable]
	public class CurrentStationInfo : StationInfo
	{
		public CurrentStationInfo(string stationID, string name, Coordinate position, int year)
			: base(stationID, name, position, year)
		{
		}
	}
}
