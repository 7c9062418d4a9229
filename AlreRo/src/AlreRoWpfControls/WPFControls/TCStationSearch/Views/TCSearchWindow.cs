/*
 * Rebuilds the station list from scratch on every change to the search text, looking up the tide
 * and current managers by name each time. Each list item keeps its station in Tag, and a double
 * click passes that station's coordinate to the ViewManager.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Environment.Current;
using AlreRo.Common.Modeling.Environment.Tide;

namespace AlreRo.AlreRoWpfControls.WPFControls.TCStationSearch.Views
{
	/// <summary>
	/// Search of the loaded tide and current stations (Action.ShowTideCurrentSearch): the
	/// stations whose name holds the text typed; a double click moves the chart to the station.
	/// </summary>
	public class TCSearchWindow : Window
	{
		#region Fields
		private TextBox mSearchText = new TextBox();
		private ListBox mStations = new ListBox();
		#endregion

		public TCSearchWindow()
		{
			Title = "Tide and Current Station Search";
			Width = 360;
			Height = 420;
			DockPanel panel = new DockPanel();
			DockPanel.SetDock(mSearchText, Dock.Top);
			panel.Children.Add(mSearchText);
			panel.Children.Add(mStations);
			Content = panel;
			mSearchText.TextChanged += delegate { Fill(); };
			mStations.MouseDoubleClick += delegate { GoToSelected(); };
			// The first fill runs with empty text, and IndexOf of an empty string returns 0, so
			// every loaded station is listed at the start.
			Fill();
		}

		#region Methods
		/// <summary>Lists the stations of both managers whose name holds the search text.</summary>
		private void Fill()
		{
			mStations.Items.Clear();
			// Trimming keeps leading or trailing spaces from preventing matches.
			string text = mSearchText.Text.Trim();
			foreach (string name in new string[] { "TideObjectManager", "CurrentObjectManager" })
			{
				StationObjectManager manager = ComponentToolbox.GetComponent(name) as StationObjectManager;
				// A manager that is not registered is skipped, so when neither is loaded the list
				// stays empty.
				if (manager == null)
					continue;
				for (int i = 0; i < manager.Count; i++)
				{
					StationInfo station = (StationInfo)manager[i];
					// The match ignores case under the current culture, so "har" matches "Harbor".
					if (station.Name.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) < 0)
						continue;
					ListBoxItem item = new ListBoxItem();
					// Both current station types are labelled "(current)", and every other station
					// is labelled "(tide)".
					item.Content = station.Name + (station is CurrentStationInfo || station is CHSCurrentStationInfo ? " (current)" : " (tide)");
					item.Tag = station;
					mStations.Items.Add(item);
				}
			}
		}

		private void GoToSelected()
		{
			ListBoxItem item = mStations.SelectedItem as ListBoxItem;
			ViewManager viewManager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
			// A double click with no item selected, or with no ViewManager registered, does
			// nothing.
			if (item != null && viewManager != null)
				viewManager.JumpToLocation(((StationInfo)item.Tag).Coordinate);
		}
		#endregion
	}
}
