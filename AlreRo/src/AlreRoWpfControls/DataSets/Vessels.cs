/*
 * Keeps the saved vessels in one typed table, SavedVessels, whose columns come from
 * SavedVesselsRow's properties and whose primary key is MMSI. Rows are made with
 * NewSavedVesselsRow and looked up with FindByMMSI; reading a column left empty throws
 * StrongTypingException.
 */
using System;
using System.Data;

namespace AlreRo.AlreRoWpfControls.DataSets
{
	/// <summary>
	/// The saved vessels (Vessels.xml in the profiles folder): one row per vessel, keyed by its
	/// MMSI, with its dimensions and the positions of its conning point, GPS and AIS antennas.
	/// </summary>
	public class Vessels : DataSet
	{
		public Vessels() : base("Vessels")
		{
			// SavedVessels finds this table by the name its constructor gives, so the two names
			// must match.
			Tables.Add(new SavedVesselsDataTable());
		}

		public SavedVesselsDataTable SavedVessels
		{
			get { return ((SavedVesselsDataTable)Tables["SavedVessels"]); }
		}

		#region SavedVessels
		public class SavedVesselsDataTable : TypedTable<SavedVesselsRow>
		{
			/// <summary>
			/// With MMSI as primary key, adding a second row with the same MMSI throws, and
			/// FindByMMSI can look a vessel up.
			/// </summary>
			public SavedVesselsDataTable() : base("SavedVessels", "MMSI")
			{
			}

			public SavedVesselsRow FindByMMSI(string mmsi)
			{
				return Find(mmsi);
			}

			public SavedVesselsRow NewSavedVesselsRow()
			{
				// NewRow goes through NewRowFromBuilder, which makes a SavedVesselsRow, so the
				// cast holds; the row joins the table only when added to Rows.
				return (SavedVesselsRow)NewRow();
			}
		}

		public class SavedVesselsRow : TypedRow
		{
			/// <summary>
			/// TypedTable.NewRowFromBuilder reaches this internal constructor through Activator
			/// with the NonPublic binding flag.
			/// </summary>
			internal SavedVesselsRow(DataRowBuilder builder) : base(builder)
			{
			}

			// The columns in the order the vessel files (xml and csv) give them.
			public string MMSI { get { return Get<string>("MMSI"); } set { Set("MMSI", value); } }
			public string CallSign { get { return Get<string>("CallSign"); } set { Set("CallSign", value); } }
			public string VesselName { get { return Get<string>("VesselName"); } set { Set("VesselName", value); } }
			public double VesselLength { get { return Get<double>("VesselLength"); } set { Set("VesselLength", value); } }
			public double VesselBeam { get { return Get<double>("VesselBeam"); } set { Set("VesselBeam", value); } }
			public double VesselDraft { get { return Get<double>("VesselDraft"); } set { Set("VesselDraft", value); } }
			public double TurningRadius { get { return Get<double>("TurningRadius"); } set { Set("TurningRadius", value); } }
			public double ConningX { get { return Get<double>("ConningX"); } set { Set("ConningX", value); } }
			public double ConningY { get { return Get<double>("ConningY"); } set { Set("ConningY", value); } }
			public double GPSX { get { return Get<double>("GPSX"); } set { Set("GPSX", value); } }
			public double GPSY { get { return Get<double>("GPSY"); } set { Set("GPSY", value); } }
			public double AISX { get { return Get<double>("AISX"); } set { Set("AISX", value); } }
			public double AISY { get { return Get<double>("AISY"); } set { Set("AISY", value); } }
			public string Notes { get { return Get<string>("Notes"); } set { Set("Notes", value); } }
		}
		#endregion
	}
}
