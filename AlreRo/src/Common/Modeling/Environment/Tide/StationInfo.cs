using System;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Environment.Tide
{
	/// <summary>
	/// A tide station (NOAA): a mark on the chart at the station's position, read from the tide
	/// station files of the regions and years the profile loads.
	/// </summary>
	[Serializable]
	public class StationInfo : Marker
	{
		#region Fields
		private string mStationID = "";
		private int mYear;
		#endregion

		public StationInfo(string stationID, string name, Coordinate position, int year)
		{
			mStationID = stationID;
			mYear = year;
			Name = name;
			if (position != null)
				Coordinate = position;
		}

		#region Properties
		/// <summary>The publisher's number of the station.</summary>
		public string StationID
		{
			get { return mStationID; }
		}

		/// <summary>The year of the predictions the station was read from.</summary>
		public int Year
		{
			get { return mYear; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// A station from one line of a station file, "source;id;name;latitude;longitude" (decimal
		/// degrees): CHS stations (Canadian Hydrographic Service) and the others (NOAA) are kept
		/// apart, tide or current as the file's folder says. Null for a line that is no station.
		/// </summary>
		public static StationInfo Parse(string line, bool current, int year)
		{
			string[] fields = line.Split(';');
			if (line.TrimStart().StartsWith("#") || fields.Length < 5)
				return null;
			double latitude, longitude;
			System.Globalization.CultureInfo invariant = System.Globalization.CultureInfo.InvariantCulture;
			if (!double.TryParse(fields[3].Trim(), System.Globalization.NumberStyles.Float, invariant, out latitude) ||
				!double.TryParse(fields[4].Trim(), System.Globalization.NumberStyles.Float, invariant, out longitude))
				return null;
			Coordinate position = new Coordinate(latitude, longitude);
			if (!position.IsValid())
				return null;
			bool chs = fields[0].Trim().Equals("CHS", StringComparison.OrdinalIgnoreCase);
			string id = fields[1].Trim();
			string name = fields[2].Trim();
			if (current)
			{
				if (chs)
					return new AlreRo.Common.Modeling.Environment.Current.CHSCurrentStationInfo(id, name, position, year);
				return new AlreRo.Common.Modeling.Environment.Current.CurrentStationInfo(id, name, position, year);
			}
			if (chs)
				return new CHSTideStationInfo(id, name, position, year);
			return new StationInfo(id, name, position, year);
		}
		#endregion
	}
}
