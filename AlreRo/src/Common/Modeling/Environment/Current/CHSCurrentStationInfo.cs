using System;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Environment.Current
{
	/// <summary>
	/// A tidal-current station of the Canadian Hydrographic Service's volumes. It is no
	/// CurrentStationInfo: ShowCurrentDialog tells the two apart to open the CHS dialog.
	/// </summary>
	[Serializable]
	public class CHSCurrentStationInfo : StationInfo
	{
		public CHSCurrentStationInfo(string stationID, string name, Coordinate position, int year)
			: base(stationID, name, position, year)
		{
		}
	}
}
