/*
 * Shows the registered AISManager's targets in a details list that a one-second timer rebuilds
 * while the control is visible. Each row gets its range and bearing from the navigation position,
 * SOG in knots, COG, and CPA and TCPA from ShipInfo. Rows are inserted sorted by range. Column
 * widths live in static fields shared by every instance: OnLoad reads them from the program state,
 * OnHandleCreated applies them, and each width change writes them back. OnLoad must run before the
 * handle is created, or no saved widths are applied.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Navigation;

namespace AlreRo.Common.Interactive.CPA
{
	/// <summary>
	/// The list of AIS targets (name, MMSI, range in nm and bearing from the vessel, SOG, COG, CPA
	/// in nm and TCPA in minutes while closing),
	/// nearest first, refreshed every second. The column widths are kept with the program state.
	/// </summary>
	public class CPATargetListView : ListView
	{
		#region Fields
		private const string StateName = "CPATargetListView.Widths";
		private static ProgramState mProgramState;
		/// <summary>
		/// Shared by every instance; null until OnLoad finds saved widths or a column is resized.
		/// </summary>
		private static int[] mWidths;
		private Timer mTimer = new Timer();
		#endregion

		public CPATargetListView()
		{
			View = View.Details;
			FullRowSelect = true;
			foreach (string column in new string[] { "Name", "MMSI", "Range (nm)", "Bearing", "SOG (kn)", "COG", "CPA (nm)", "TCPA (min)" })
				Columns.Add(column, 80);
			mTimer.Interval = 1000;
			mTimer.Tick += new EventHandler(Timer_Tick);
			mTimer.Start();
		}

		#region Methods
		/// <summary>Restores the column widths.</summary>
		public static void OnLoad(ProgramState ps)
		{
			mProgramState = ps;
			mWidths = ps.Contains(StateName) ? (int[])ps[StateName] : null;
		}

		/// <summary>Lists the registered AISManager's targets, nearest to the vessel first.</summary>
		public void UpdateTargets()
		{
			AISManager ais = ComponentToolbox.GetComponent("AISManager") as AISManager;
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			BeginUpdate();
			Items.Clear();
			if (ais != null)
			{
				foreach (ShipInfo ship in ais.Targets)
				{
					double range = double.NaN, bearing = double.NaN;
					if (ship.Position != null && navigation != null && navigation.ValidPosition)
					{
						// Converts metres to nautical miles at 1852 m each.
						range = navigation.Position.TrueDistanceTo(ship.Position).BaseValue / 1852;
						bearing = navigation.Position.BearingTo(ship.Position).ToDegree();
					}
					Length cpa = ship.CPA;
					Time tcpa = ship.TCPA;
					// SOG and CPA are in metres per second and metres: SOG ×3600/1852 gives knots
					// (5 m/s → 9.7 kn), CPA /1852 gives nm, and TCPA seconds /60 gives minutes.
					ListViewItem item = new ListViewItem(new string[] { ship.Name, ship.MMSI.ToString(),
						double.IsNaN(range) ? "" : range.ToString("0.00"), double.IsNaN(bearing) ? "" : bearing.ToString("000") + "°",
						ship.SOG == null ? "" : (ship.SOG.BaseValue * 3600 / 1852).ToString("0.0"),
						ship.COG == null ? "" : ship.COG.ToDegree().ToString("000") + "°",
						cpa == null ? "" : (cpa.BaseValue / 1852).ToString("0.00"),
						tcpa == null ? "" : (tcpa.BaseValue / 60).ToString("0.0") });
					// A target without a range gets double.MaxValue, so it sorts last.
					item.Tag = double.IsNaN(range) ? double.MaxValue : range;
					int i = 0;
					// Insertion by tag with "<=", so a new row goes after rows of equal range and
					// ties keep the AIS order: with tags 1.0 and 2.0, a new 2.0 lands at index 2.
					while (i < Items.Count && (double)Items[i].Tag <= (double)item.Tag)
						i++;
					Items.Insert(i, item);
				}
			}
			EndUpdate();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Copies only as many widths as both the saved array and the columns hold.
			if (mWidths != null)
				for (int i = 0; i < mWidths.Length && i < Columns.Count; i++)
					Columns[i].Width = mWidths[i];
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			// Rebuilt on every change, so all columns are saved and not just the resized one.
			mWidths = new int[Columns.Count];
			for (int i = 0; i < mWidths.Length; i++)
				mWidths[i] = Columns[i].Width;
			if (mProgramState != null)
				mProgramState[StateName] = mWidths;
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			// A hidden list is not rebuilt.
			if (Visible)
				UpdateTargets();
		}

		protected override void Dispose(bool disposing)
		{
			// The timer is disposed only on an explicit dispose.
			if (disposing)
				mTimer.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
