using System;
using System.Collections;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The tide stations (NOAA and CHS) of the regions and years the profile loads (registered as
	/// "TideObjectManager" when the product has the tides and currents module).
	/// </summary>
	public class TideObjectManager : StationObjectManager
	{
		#region Fields
		private string mTideRegionsToLoad = "";
		private string mNOAAYearsToLoadString = DateTime.Now.Year.ToString();
		#endregion

		public TideObjectManager()
		{
		}

		#region Properties
		public override string Name
		{
			get { return "Tide Station"; }
		}

		protected override bool Currents
		{
			get { return false; }
		}

		/// <summary>The regions to load, comma-separated folder names ("EastCoast, WestCoast").</summary>
		public string TideRegionsToLoad
		{
			get { return mTideRegionsToLoad; }
			set { mTideRegionsToLoad = value == null ? "" : value; }
		}

		/// <summary>The years of predictions to load, comma-separated ("2024, 2025").</summary>
		public string NOAAYearsToLoadString
		{
			get { return mNOAAYearsToLoadString; }
			set { mNOAAYearsToLoadString = value == null ? "" : value; }
		}
		#endregion

		#region Methods
		/// <summary>Reads the stations of the chosen regions and years (those before are dropped).</summary>
		public void LoadTides()
		{
			ArrayList regions = new ArrayList();
			foreach (string region in mTideRegionsToLoad.Split(','))
				if (region.Trim().Length > 0)
					regions.Add(region.Trim());
			ArrayList years = new ArrayList();
			foreach (string text in mNOAAYearsToLoadString.Split(','))
			{
				int year;
				if (int.TryParse(text.Trim(), out year))
					years.Add(year);
			}
			LoadStations(regions, (int[])years.ToArray(typeof(int)));
		}

		/// <summary>The index of the tide station nearest to the position, or -1 when none is loaded.</summary>
		public int GetNearestTideStationIndex(Coordinate position)
		{
			return GetNearestStationIndex(position);
		}

		protected override ProjectedShape CreateShape()
		{
			return new StationInfo("", "", null, 0);
		}
		#endregion
	}
}
