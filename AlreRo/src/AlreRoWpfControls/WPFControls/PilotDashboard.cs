/*
 * The sort choice lives in a static field, so it carries over between dashboards and can be set
 * through RouteSortingConvention before one opens. Readouts refresh on each
 * NavigationBinders.DisplayUpdate. The route list is rebuilt from RouteManager on construction and
 * on each sort change. Picking a route hands it to NavigationControllerManager and closes the
 * window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The pilot dashboard (Action.OnBoardQuick, or at the start when the options ask for it): the
	/// vessel's position, speed and course, and the routes to pick one to navigate. The routes
	/// are sorted by RouteSortingConvention (0 by name, 1 newest first), which the profile keeps.
	/// </summary>
	public class PilotDashboard : Window
	{
		#region Fields
		private static int mRouteSortingConvention;
		private TextBlock mReadouts = new TextBlock();
		private ComboBox mSort = new ComboBox();
		private ListBox mRoutes = new ListBox();
		private EventHandler mUpdate;
		#endregion

		public PilotDashboard()
		{
			Title = "Pilot Dashboard";
			Width = 360;
			Height = 420;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			DockPanel panel = new DockPanel();
			panel.Margin = new Thickness(8);
			mReadouts.FontSize = 16;
			DockPanel.SetDock(mReadouts, Dock.Top);
			panel.Children.Add(mReadouts);

			mSort.Items.Add("Sort routes by name");
			mSort.Items.Add("Sort routes by date");
			// Any stored value other than 1 shows the name order. The handler is attached only
			// after this line, so the initial selection triggers no fill; FillRoutes runs at the
			// end of the constructor instead.
			mSort.SelectedIndex = mRouteSortingConvention == 1 ? 1 : 0;
			mSort.SelectionChanged += delegate { mRouteSortingConvention = mSort.SelectedIndex; FillRoutes(); };
			DockPanel.SetDock(mSort, Dock.Top);
			panel.Children.Add(mSort);

			Button activate = new Button();
			activate.Content = "Navigate Route";
			activate.Margin = new Thickness(0, 8, 0, 0);
			activate.Click += delegate { NavigateRoute(mRoutes.SelectedItem as Route); };
			DockPanel.SetDock(activate, Dock.Bottom);
			panel.Children.Add(activate);

			mRoutes.DisplayMemberPath = "Name";
			mRoutes.MouseDoubleClick += delegate { NavigateRoute(mRoutes.SelectedItem as Route); };
			panel.Children.Add(mRoutes);
			Content = panel;

			// UpdateReadouts is posted asynchronously to this window's dispatcher, whatever thread
			// raises the event. The delegate is kept in a field so the same instance can be
			// removed on Closed; otherwise NavigationBinders would keep referring to the closed
			// window.
			mUpdate = delegate { Dispatcher.BeginInvoke(new System.Action(UpdateReadouts)); };
			NavigationBinders.DisplayUpdate += mUpdate;
			Closed += delegate { NavigationBinders.DisplayUpdate -= mUpdate; };
			UpdateReadouts();
			FillRoutes();
		}

		/// <summary>How the route list is sorted: 0 by name, 1 newest first.</summary>
		public static int RouteSortingConvention
		{
			get { return mRouteSortingConvention; }
			set { mRouteSortingConvention = value; }
		}

		#region Methods
		private void UpdateReadouts()
		{
			UnitSystem units = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;
			// Without a UnitSystem the readouts keep their previous text, which is empty on the
			// first call.
			if (units == null)
				return;
			mReadouts.Text = "LAT  " + units.FormatObject(NavigationBinders.Latitude) + Environment.NewLine +
				"LON  " + units.FormatObject(NavigationBinders.Longitude) + Environment.NewLine +
				"SOG  " + units.FormatObject(NavigationBinders.SOG) + Environment.NewLine +
				"COG  " + units.FormatObject(NavigationBinders.COG);
		}

		private void FillRoutes()
		{
			List<Route> routes = new List<Route>();
			RouteManager manager = ComponentToolbox.GetComponent("RouteManager") as RouteManager;
			// No RouteManager gives an empty list rather than an error.
			for (int i = 0; manager != null && i < manager.Count; i++)
				routes.Add(manager[i]);
			if (mRouteSortingConvention == 1)
				routes.Sort(delegate (Route a, Route b) { return b.Date.CompareTo(a.Date); });
			else
				routes.Sort(delegate (Route a, Route b) { return String.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase); });
			mRoutes.ItemsSource = routes;
		}

		/// <summary>Navigates the route from its first leg and closes the dashboard.</summary>
		private void NavigateRoute(Route route)
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			// Nothing happens, and the window stays open, when no route is selected (as on a
			// double-click over empty space) or there is no controller.
			if (route == null || navigation == null)
				return;
			navigation.ActivateRoute(route, 0);
			Close();
		}
		#endregion
	}
}
