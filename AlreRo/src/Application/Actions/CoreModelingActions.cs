/*
 * Defines three map actions bound by name through ActionBinder. GoToWorldView resets the focused
 * view to its world view and redraws the map views. It raises OnPropertyChanged when the map mode
 * or either data source changes, so its Enabled state is read again. SetCoordinate works out a
 * shape and a point index from its two parameters and opens a coordinate dialog for them.
 * GetRouteMaps takes the first selected route, asks the chart-intersection control for the charts
 * under its waypoints, and shows them, or a message when none are found.
 */
using System;
using System.Windows.Forms;
using System.Windows.Media;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Dialogs;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Application.Actions
{
	#region "World View"

	[ActionBinder("Action.GoToWorldView")]
	public class GoToWorldView : MapModeChangedAction
	{
		public GoToWorldView() : base("Action.GoToWorldView")
		{
			// Enabled depends on the chart mode and on the data sources, so each of these events
			// raises OnPropertyChanged and bound controls read it again.
			ActionHelpers.MapManager.SingleMultipleModeChanged += new System.EventHandler(Instance_SingleMultipleModeChanged);
			ApplicationManager.PrimaryDataSourceChanged += new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			ApplicationManager.SecondaryDataSourceChanged += new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			this.Shortcut = Shortcut.CtrlW;
		}

		~GoToWorldView()
		{
			// A new delegate for the same target and method compares equal to the subscribed one,
			// so each -= removes the handler added in the constructor.
			ActionHelpers.MapManager.SingleMultipleModeChanged -= new System.EventHandler(Instance_SingleMultipleModeChanged);
			ApplicationManager.PrimaryDataSourceChanged -= new AlreRo.Common.Fundamental.Foundation.ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			ApplicationManager.SecondaryDataSourceChanged -= new AlreRo.Common.Fundamental.Foundation.ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// The extent changes first. The map views are then invalidated and redrawn, so the
			// redraw works from the new view state.
			ActionHelpers.FocusedView.ViewState.GoToWorldView();
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).InvalidateMapViews();
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw(true);
			return true;
		}

		public override bool On
		{
			get { return false; }
		}

		/// <summary>
		/// Enabled for either ZenriTix data source in any mode. Otherwise it is enabled only in
		/// multiple chart mode.
		/// </summary>
		public override bool Enabled
		{
            get 
            {
                if ((ActionHelpers.FocusedView.InZenriTixDataSource) ||
                    (ActionHelpers.FocusedView.InZenriTixMaxProDataSource))
                {
                    return true;
                }
                return (ActionHelpers.FocusedView.InMultipleChartMode);
            }
		}

		private void ApplicationManager_DataSourceChanged(string source)
		{
			OnPropertyChanged();
		}

		private void Instance_SingleMultipleModeChanged(object sender, EventArgs e)
		{
			OnPropertyChanged();
		}
	}

	#endregion


    [ActionBinder("Action.SetCoordinate")]
    public class SetCoordinate : AlreRo.Common.Fundamental.Actions.Action
    {
        public SetCoordinate() : base("Action.SetCoordinate")
        {

        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            ProjectedShape shape = null;
            int itemIndex = -1;

            // Exactly two parameters are required; any other count returns false without a dialog.
            if (e.Parameters.Length == 2)
            {
                shape = e.Parameters[0] as ProjectedShape;
                if (shape == null)
                {
                    // When the first parameter is a Waypoint, the shape is its parent and the
                    // index comes from IndexOf, so the second parameter is not read.
                    Waypoint waypoint = e.Parameters[0] as Waypoint;
                    if (waypoint == null)
                    {
                        return false;
                    }
                    else
                    {
                        shape = (ProjectedShape)waypoint.ParentShape;
                        if (shape == null)
                        {
                            return false;
                        }
                        else
                        {
                           itemIndex = shape.IndexOf(waypoint);
                        }
                    }
                }
                else if (e.Parameters[1] is int)
                {
                    itemIndex = (int)e.Parameters[1];                                              
                }

                if (itemIndex >= 0)
                {
                    // The dialog is shown modally. Its result is not read, and the action returns
                    // true however the dialog is closed.
                    SetCoordDialog dlg = new SetCoordDialog(shape, itemIndex);
                    DialogResult dlgResult = dlg.ShowDialog();
                }
                else
                {
                    return false;
                }
                
            }
            else
            {
                return false;
            }
            return true;
        }
    }

    [ActionBinder("Action.MapsUnderRoute")]
    public class GetRouteMaps : AlreRo.Common.Fundamental.Actions.Action
    {
        public GetRouteMaps() : base("Action.MapsUnderRoute")
        {

        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            AlreRo.ChartUpdaterLibrary.Controls.ChartsUnderRoute rouCharts = new AlreRo.ChartUpdaterLibrary.Controls.ChartsUnderRoute();
            int RouChartCount = 0;
            IMapView tmpMap = ViewManager.Instance.FocusedView;
            MapView mv = tmpMap as MapView;
            RouteManager rm = (RouteManager) ComponentToolbox.GetComponent("RouteManager");
            // Only the first selected object is used. When it is not a Route, the waypoint and
            // reference coordinates stay null and are passed on as null.
            ISelectable[] sr = rm.SelectedObjectList;
            Route rou = null;
            Coordinate rouCent = null;
            Coordinate[] rouWPs = null;

            try
            {
                if (sr[0] is Route)
                {
                    rou = sr[0] as Route;
                    MapManager mm = ActionHelpers.MapManager;
                    rouWPs = mm.GetRouteWPCoords(rou);
                    // The reference coordinate is built from the route's first point and takes the
                    // focused MapView's view state as its projection.
                    rouCent = new Coordinate(rou[0]);
                    rouCent.Projection = (IMapProjection) mv.ViewState;
                }

                // The returned count picks the branch. Above zero shows the chart window, titled
                // with the route name and the count; otherwise a message box appears.
                RouChartCount = rouCharts.GetRouteChartIntersects(rouWPs, rouCent);

                if (RouChartCount > 0)
                {
                    rouCharts.WindowHeader = "Charts for Route: " + rou.Name + " Total Charts: " + RouChartCount;
                    rouCharts.Show();
                }
                else
                {
                    DialogResult dlgResult = System.Windows.Forms.MessageBox.Show("No charts available for your area.", "Charts Under Route", MessageBoxButtons.OK);
                }
            }
            catch (System.Exception ex)
            {
                ErrorLog.Add(ex, "Charts Under Route");
            }
            return true;
        }
    }
}
