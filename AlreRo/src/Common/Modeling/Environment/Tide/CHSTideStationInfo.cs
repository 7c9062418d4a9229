using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Environment.Tide
{
	/// <summary>
	/// A tide station of the Canadian Hydrographic Service (shown in the CHS tide dialog).
	/// </summary>
	[Serializable]
	public class CHSTideStationInfo : StationInfo
	{
		public CHSTideStationInfo(string stationID, string name, Coordinate position, int year)
			: base(stationID, name, position, year)
		{
		}
	}
}
