using System;
using System.Collections;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The charts: the entries of the installed charts (kept in the charts database), whether
	/// their borders are shown, and the charts' modes: a view shows either one chosen chart or
	/// every chart at once (multiple chart mode).
	/// </summary>
	public partial class MapManager
	{
		#region Fields
		private const string VISIBLE_KEY = "Charts.Visible";
		private ArrayList mCharts = new ArrayList();
		private bool mIsVisible = true;
		private ProgramState mProgramState;
		#endregion

		/// <summary>Raised after a view changed between single and multiple chart mode.</summary>
		public event EventHandler SingleMultipleModeChanged;

		#region Properties
		/// <summary>The number of chart entries read from the charts database.</summary>
		public int ChartsInDatabase
		{
			get { return mCharts.Count; }
		}

		/// <summary>Whether the charts' borders are shown (kept in the program state).</summary>
		public bool IsVisible
		{
			get { return mIsVisible; }
			set
			{
				mIsVisible = value;
				if (mProgramState != null)
					mProgramState[VISIBLE_KEY] = value;
				ViewManager viewManager = ViewManager.Instance;
				if (viewManager != null)
					viewManager.Redraw();
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the chart entries from the charts database (the registered DatabaseManager's);
		/// false when that database is not open.
		/// </summary>
		public bool Initialize()
		{
			DatabaseManager databases = ComponentToolbox.GetComponent("DatabaseManager") as DatabaseManager;
			if (databases == null || databases.Charts == null)
				return false;
			mCharts = databases.Charts.GetObjects(typeof(SingleChartInfo));
			return true;
		}

		/// <summary>Restores whether the charts' borders are shown.</summary>
		public void OnLoad(ProgramState ps)
		{
			mProgramState = ps;
			if (ps.Contains(VISIBLE_KEY))
				mIsVisible = (bool)ps[VISIBLE_KEY];
		}

		/// <summary>Puts the view in multiple chart mode at its own scale and centre.</summary>
		public void SetMultipleChartMode(IMapView view)
		{
			SetMultipleChartMode(view, view.ViewState.MetersPerPixel, view.ViewState.CenterCoordinate);
		}

		/// <summary>
		/// Puts the view in multiple chart mode at the scale and centre.
		/// </summary>
		public void SetMultipleChartMode(IMapView view, double metersPerPixel, ICoordinate center)
		{
			MapView mapView = view as MapView;
			if (mapView != null)
				mapView.InMultipleChartMode = true;
			view.ViewState.MetersPerPixel = metersPerPixel;
			view.ViewState.CenterCoordinate = center.GetCoordinate();
			if (SingleMultipleModeChanged != null)
				SingleMultipleModeChanged(view, EventArgs.Empty);
		}

		/// <summary>
		/// Puts the view in single chart mode: it shows the chart chosen for it (its
		/// CurrentChartInfo) alone.
		/// </summary>
		public void SetSingleChartMode(IMapView view)
		{
			MapView mapView = view as MapView;
			if (mapView != null)
				mapView.InMultipleChartMode = false;
			view.ViewState.Redraw(true);
			if (SingleMultipleModeChanged != null)
				SingleMultipleModeChanged(view, EventArgs.Empty);
		}

		/// <summary>
		/// Shows every chart under the view: raster and vector charts, all at once (multiple chart
		/// mode at the view's scale and centre).
		/// </summary>
		public void ShowAllChartsInView(IMapView view)
		{
			if (!(view is MapView) || !((MapView)view).InMultipleChartMode)
				SetMultipleChartMode(view);
			Repository.SetRasterAndVector();
		}

		/// <summary>Copies of the route's waypoint positions, in order (the charts under it are found from them).</summary>
		public Coordinate[] GetRouteWPCoords(Route route)
		{
			Coordinate[] coordinates = new Coordinate[route.Count];
			for (int i = 0; i < route.Count; i++)
				coordinates[i] = new Coordinate(route[i]);
			return coordinates;
		}
		#endregion
	}
}
