using System;
using System.Collections;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The tide or current stations shown on the charts: read for the session (not kept in the
	/// database) from the station files of the chosen sets (regions or volumes) and years,
	/// StationsFolder\&lt;set&gt;\&lt;year&gt;.txt, one station a line ("source;id;name;lat;lon").
	/// </summary>
	public abstract class StationObjectManager : ProjectedShapeManager
	{
		#region Fields
		private string mStationsFolder;
		#endregion

		protected StationObjectManager()
		{
		}

		#region Properties
		/// <summary>Whether the files hold current stations (else tide stations).</summary>
		protected abstract bool Currents { get; }

		/// <summary>The folder of the station sets; by default "Tides" or "Currents" in the data folder.</summary>
		public string StationsFolder
		{
			get
			{
				if (mStationsFolder == null)
					mStationsFolder = Path.Combine(ProductInfo.DataPath, Currents ? "Currents" : "Tides");
				return mStationsFolder;
			}
			set { mStationsFolder = value; }
		}

		/// <summary>The years some station file is there for (sorted).</summary>
		protected int[] YearsOnDisk
		{
			get
			{
				ArrayList years = new ArrayList();
				if (Directory.Exists(StationsFolder))
					foreach (string file in Directory.GetFiles(StationsFolder, "*.txt", SearchOption.AllDirectories))
					{
						int year;
						if (int.TryParse(Path.GetFileNameWithoutExtension(file), out year) && !years.Contains(year))
							years.Add(year);
					}
				years.Sort();
				return (int[])years.ToArray(typeof(int));
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Replaces the stations with those of the given sets and years (a station listed in
		/// several years is taken once, from the first year).
		/// </summary>
		protected void LoadStations(IList sets, int[] years)
		{
			for (int i = Count - 1; i >= 0; i--)
				Remove(this[i]);
			Hashtable loaded = new Hashtable();
			foreach (string set in sets)
				foreach (int year in years)
				{
					string file = Path.Combine(Path.Combine(StationsFolder, set), year + ".txt");
					if (!File.Exists(file))
						continue;
					foreach (string line in File.ReadAllLines(file))
					{
						StationInfo station = StationInfo.Parse(line, Currents, year);
						if (station == null || loaded.ContainsKey(station.StationID))
							continue;
						loaded[station.StationID] = station;
						Add(station);
					}
				}
		}

		/// <summary>The index of the station nearest to the position, or -1 when there is none.</summary>
		protected int GetNearestStationIndex(Coordinate position)
		{
			int nearest = -1;
			double nearestMeters = double.MaxValue;
			if (position == null || !position.IsValid())
				return nearest;
			for (int i = 0; i < Count; i++)
			{
				Coordinate station = ((StationInfo)this[i]).Coordinate;
				if (station == null)
					continue;
				double meters = position.TrueDistanceTo(station).BaseValue;
				if (meters < nearestMeters)
				{
					nearestMeters = meters;
					nearest = i;
				}
			}
			return nearest;
		}

		protected override int MinimumPoints
		{
			get { return 1; }
		}

		protected override int MaximumPoints
		{
			get { return 1; }
		}
		#endregion
	}
}
