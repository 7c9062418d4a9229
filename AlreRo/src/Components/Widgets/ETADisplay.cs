using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Components.Widgets
{
	/// <summary>
	/// The ETA list: the waypoints still ahead on the route being navigated, with the distance
	/// along the route from the vessel (nm) and the time of arrival at the present speed over
	/// ground, refreshed every second. The column widths are kept with the program state.
	/// </summary>
	public class ETADisplay : ListView
	{
		#region Fields
		private const string StateName = "ETADisplay.Widths";
		private static ProgramState mProgramState;
		private static int[] mWidths;
		private Timer mTimer = new Timer();
		#endregion

		public ETADisplay()
		{
			View = View.Details;
			FullRowSelect = true;
			foreach (string column in new string[] { "Waypoint", "Distance (nm)", "ETA" })
				Columns.Add(column, 100);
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

		/// <summary>Lists the active route's waypoints from the active leg on.</summary>
		public void UpdateETAs()
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			BeginUpdate();
			Items.Clear();
			Route route = navigation == null ? null : navigation.ActiveRoute as Route;
			if (route != null && navigation.ValidPosition)
			{
				double knots = navigation.CurrentStep != null && navigation.CurrentStep.Speed != null ? navigation.CurrentStep.Speed.BaseValue * 3600 / 1852 : 0;
				Coordinate from = navigation.Position;
				double miles = 0;
				for (int i = Math.Max(0, navigation.ActiveLeg); i < route.Count; i++)
				{
					Waypoint waypoint = route.GetWaypoint(i);
					miles += from.TrueDistanceTo(waypoint).BaseValue / 1852;
					from = waypoint;
					string eta = knots > 0.1 ? DateTime.Now.AddHours(miles / knots).ToString("g") : "";
					Items.Add(new ListViewItem(new string[] { route.Name + " " + (i + 1).ToString("000"), miles.ToString("0.00"), eta }));
				}
			}
			EndUpdate();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (mWidths != null)
				for (int i = 0; i < mWidths.Length && i < Columns.Count; i++)
					Columns[i].Width = mWidths[i];
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			base.OnColumnWidthChanged(e);
			mWidths = new int[Columns.Count];
			for (int i = 0; i < mWidths.Length; i++)
				mWidths[i] = Columns[i].Width;
			if (mProgramState != null)
				mProgramState[StateName] = mWidths;
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (Visible)
				UpdateETAs();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				mTimer.Dispose();
			base.Dispose(disposing);
		}
		#endregion
	}
}
