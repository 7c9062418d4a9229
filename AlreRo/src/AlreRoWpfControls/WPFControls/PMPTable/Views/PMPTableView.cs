using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.AlreRoWpfControls.WPFControls.PMPTable.Views
{
	/// <summary>
	/// The PMP table: a row for each meeting place (MeetingPlaceManager.MeetingPlaces) with the
	/// target, the position, the local time of the meeting and the time to go, read again every
	/// second while the window is open.
	/// </summary>
	public class PMPTableView : Window
	{
		#region Data Area
		private ListView mList = new ListView();
		private DispatcherTimer mTimer = new DispatcherTimer();
		#endregion

		public PMPTableView()
		{
			Title = "PMP Table";
			Width = 520;
			Height = 260;
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
			GridView view = new GridView();
			string[] headers = new string[] { "Target", "Position", "Meeting Time", "Time to Go" };
			for (int i = 0; i < headers.Length; i++)
			{
				GridViewColumn column = new GridViewColumn();
				column.Header = headers[i];
				column.DisplayMemberBinding = new Binding("[" + i + "]");
				view.Columns.Add(column);
			}
			mList.View = view;
			Content = mList;

			Refresh();
			mTimer.Interval = TimeSpan.FromSeconds(1);
			mTimer.Tick += delegate { Refresh(); };
			mTimer.Start();
			Closed += delegate { mTimer.Stop(); };
		}

		/// <summary>Lists the meeting places again.</summary>
		protected void Refresh()
		{
			MeetingPlaceManager manager = ComponentToolbox.GetComponent("MeetingPlaceManager") as MeetingPlaceManager;
			UnitSystem units = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem ?? new UnitSystem();
			ArrayList rows = new ArrayList();
			if (manager != null)
			{
				foreach (MeetingPlace place in manager.MeetingPlaces)
				{
					TimeSpan toGo = place.Time - DateTime.UtcNow;
					rows.Add(new string[] { place.Ship.Name, place.Position.ToString(), units.FormatDateTime(place.Time.ToLocalTime()),
						toGo < TimeSpan.Zero ? "" : ((int)toGo.TotalHours).ToString() + toGo.ToString("\\:mm\\:ss") });
				}
			}
			mList.ItemsSource = rows;
		}
	}
}
