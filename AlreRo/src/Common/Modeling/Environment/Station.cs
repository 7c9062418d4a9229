using System;

namespace AlreRo.Common.Modeling.Environment
{
	/// <summary>
	/// A tide or current station as older versions saved it: its id and name (the station lists
	/// are read from the data folder now, Tide.StationInfo and Current.CurrentStationInfo).
	/// </summary>
	[Serializable]
	public class Station
	{
		#region Fields
		private string mStationID;
		private string mName;
		#endregion

		public Station(string stationID, string name)
		{
			mStationID = stationID;
			mName = name;
		}
	}
}
