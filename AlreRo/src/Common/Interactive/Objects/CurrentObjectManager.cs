using System;
using System.Collections;
using AlreRo.Common.Modeling.Environment.Current;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The tidal-current stations of the chosen volumes (NOAA's Atlantic and Pacific coast
	/// tables, the CHS volumes) and years (registered as "CurrentObjectManager" when the product
	/// has the tides and currents module).
	/// </summary>
	public class CurrentObjectManager : StationObjectManager
	{
		#region Fields
		/// <summary>The volumes, by folder name, in the order they are read.</summary>
		private static readonly string[] mVolumeNames = new string[]
		{
			"AtlanticCoast1", "AtlanticCoast2", "AtlanticCoast3", "AtlanticCoast4", "AtlanticCoast5",
			"AtlanticCoast6", "AtlanticCoast7", "PacificCoast1", "PacificCoast2", "PacificCoast3",
			"PacificCoast4", "CHSVol1", "CHSVol2", "CHSVol5", "CHSVol6", "CHSVol7"
		};
		private Hashtable mVolumes = new Hashtable();
		private int[] mNOAAYearsWithInfo;
		private int[] mNOAAYearsToLoadDataFor = new int[] { DateTime.Now.Year };
		#endregion

		public CurrentObjectManager()
		{
		}

		#region Properties
		public override string Name
		{
			get { return "Current Station"; }
		}

		protected override bool Currents
		{
			get { return true; }
		}

		public bool CurrentsAtlanticCoast1 { get { return IsChosen("AtlanticCoast1"); } set { mVolumes["AtlanticCoast1"] = value; } }
		public bool CurrentsAtlanticCoast2 { get { return IsChosen("AtlanticCoast2"); } set { mVolumes["AtlanticCoast2"] = value; } }
		public bool CurrentsAtlanticCoast3 { get { return IsChosen("AtlanticCoast3"); } set { mVolumes["AtlanticCoast3"] = value; } }
		public bool CurrentsAtlanticCoast4 { get { return IsChosen("AtlanticCoast4"); } set { mVolumes["AtlanticCoast4"] = value; } }
		public bool CurrentsAtlanticCoast5 { get { return IsChosen("AtlanticCoast5"); } set { mVolumes["AtlanticCoast5"] = value; } }
		public bool CurrentsAtlanticCoast6 { get { return IsChosen("AtlanticCoast6"); } set { mVolumes["AtlanticCoast6"] = value; } }
		public bool CurrentsAtlanticCoast7 { get { return IsChosen("AtlanticCoast7"); } set { mVolumes["AtlanticCoast7"] = value; } }
		public bool CurrentsPacificCoast1 { get { return IsChosen("PacificCoast1"); } set { mVolumes["PacificCoast1"] = value; } }
		public bool CurrentsPacificCoast2 { get { return IsChosen("PacificCoast2"); } set { mVolumes["PacificCoast2"] = value; } }
		public bool CurrentsPacificCoast3 { get { return IsChosen("PacificCoast3"); } set { mVolumes["PacificCoast3"] = value; } }
		public bool CurrentsPacificCoast4 { get { return IsChosen("PacificCoast4"); } set { mVolumes["PacificCoast4"] = value; } }
		public bool CHSCurrentsVol1 { get { return IsChosen("CHSVol1"); } set { mVolumes["CHSVol1"] = value; } }
		public bool CHSCurrentsVol2 { get { return IsChosen("CHSVol2"); } set { mVolumes["CHSVol2"] = value; } }
		public bool CHSCurrentsVol5 { get { return IsChosen("CHSVol5"); } set { mVolumes["CHSVol5"] = value; } }
		public bool CHSCurrentsVol6 { get { return IsChosen("CHSVol6"); } set { mVolumes["CHSVol6"] = value; } }
		public bool CHSCurrentsVol7 { get { return IsChosen("CHSVol7"); } set { mVolumes["CHSVol7"] = value; } }

		/// <summary>The years some current table is there for (as found at the last profile change).</summary>
		public int[] NOAAYearsWithInfo
		{
			get
			{
				if (mNOAAYearsWithInfo == null)
					mNOAAYearsWithInfo = YearsOnDisk;
				return mNOAAYearsWithInfo;
			}
		}

		/// <summary>The years of tables to load.</summary>
		public int[] NOAAYearsToLoadDataFor
		{
			get { return mNOAAYearsToLoadDataFor; }
			set { mNOAAYearsToLoadDataFor = value == null ? new int[0] : value; }
		}
		#endregion

		#region Methods
		private bool IsChosen(string volume)
		{
			return mVolumes.ContainsKey(volume) && (bool)mVolumes[volume];
		}

		/// <summary>A profile was loaded: the years with tables are looked up again before loading.</summary>
		public void OnProfileChanged()
		{
			mNOAAYearsWithInfo = YearsOnDisk;
		}

		/// <summary>Reads the stations of the chosen volumes and years (those before are dropped).</summary>
		public void LoadCurrents()
		{
			ArrayList volumes = new ArrayList();
			foreach (string volume in mVolumeNames)
				if (IsChosen(volume))
					volumes.Add(volume);
			LoadStations(volumes, mNOAAYearsToLoadDataFor);
		}

		/// <summary>The index of the current station nearest to the position, or -1 when none is loaded.</summary>
		public int GetNearestCurrentStationIndex(Coordinate position)
		{
			return GetNearestStationIndex(position);
		}

		protected override ProjectedShape CreateShape()
		{
			return new CurrentStationInfo("", "", null, 0);
		}
		#endregion
	}
}
