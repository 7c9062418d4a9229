using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// The program's chart views (registered as "ViewManager"): the primary and secondary view,
	/// the one with the focus (the primary until another takes it), the objects on the charts and
	/// the charts' modes.
	/// </summary>
	public class ViewManager
	{
		#region Fields
		private IMapView mPrimaryView;
		private IMapView mSecondaryView;
		private IMapView mFocusedView;
		private ObjectManager mObjectManager;
		private VectorChartManager mVectorChartManager;
		private MapManager mMapManager;
		private ChartViewOptions mChartViewOptions = new ChartViewOptions();
		#endregion

		/// <summary>Raised after a view's rotation mode was changed.</summary>
		public event EventHandler RotationModeChanged;

		public ViewManager(MapManager mapManager)
		{
			mMapManager = mapManager;
		}

		#region Properties
		/// <summary>The registered ViewManager.</summary>
		public static ViewManager Instance
		{
			get { return ComponentToolbox.GetComponent("ViewManager") as ViewManager; }
		}

		public IMapView PrimaryView
		{
			get { return mPrimaryView; }
		}

		public IMapView SecondaryView
		{
			get { return mSecondaryView; }
		}

		public IMapView FocusedView
		{
			get { return mFocusedView ?? mPrimaryView; }
			set { mFocusedView = value; }
		}

		public ObjectManager ObjectManager
		{
			get { return mObjectManager; }
			set { mObjectManager = value; }
		}

		/// <summary>The vector charts' layer of search marks (StartupManager sets it).</summary>
		public VectorChartManager VectorChartManager
		{
			get { return mVectorChartManager; }
			set { mVectorChartManager = value; }
		}

		public ChartViewOptions ChartViewOptions
		{
			get { return mChartViewOptions; }
		}

		public MapManager MapManager
		{
			get { return mMapManager; }
		}

		public bool PrimaryInOtherDataSource
		{
			get { return InOtherDataSource(mPrimaryView); }
		}

		public bool SecondaryInOtherDataSource
		{
			get { return InOtherDataSource(mSecondaryView); }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Once the managers are up: the views follow the vessel's position as their follow modes
		/// ask (views following an AIS target are moved by the AIS manager), and the chart engine
		/// is told where the vessel is.
		/// </summary>
		public void Initialize()
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navigation != null)
				navigation.PositionChanged += Navigation_PositionChanged;
		}

		/// <summary>
		/// Once the main form is up: the views draw (drawing stays off while the program starts)
		/// and draw their whole scene.
		/// </summary>
		public void InitializeDrawingHandlers()
		{
			foreach (IMapView view in new IMapView[] { mPrimaryView, mSecondaryView })
				if (view != null)
					view.ViewState.DrawingOn = true;
			Redraw(true);
		}

		private void Navigation_PositionChanged(object sender, EventArgs e)
		{
			NavigationControllerManager navigation = (NavigationControllerManager)sender;
			foreach (IMapView view in new IMapView[] { mPrimaryView, mSecondaryView })
			{
				ViewState state = view == null ? null : view.ViewState as ViewState;
				if (state is ZenriTixViewState && navigation.CurrentStep != null)
					((ZenriTixViewState)state).SetVessel(navigation.CurrentStep);
				if (state != null && state.FollowType == FollowType.None)
					state.Follow(navigation.Position);
				Rotate(view, navigation);
			}
		}

		/// <summary>The view's rotation mode (the chart view options keep one for each view).</summary>
		public RotationMode GetRotationMode(IMapView view)
		{
			return view != null && view == mSecondaryView ? mChartViewOptions.SecondaryRotationMode : mChartViewOptions.PrimaryRotationMode;
		}

		/// <summary>Sets the view's rotation mode and turns the view to it at once.</summary>
		public void SetRotationMode(IMapView view, RotationMode mode)
		{
			if (view != null && view == mSecondaryView)
				mChartViewOptions.SecondaryRotationMode = mode;
			else
				mChartViewOptions.PrimaryRotationMode = mode;
			Rotate(view, ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager);
			if (RotationModeChanged != null)
				RotationModeChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Turns the view as its rotation mode asks: north up; the vessel's course up; its heading
		/// up (kept as it is without a heading source); or heading up with a heading source and
		/// course up otherwise. The rotation filter smooths the turn: each position turns the view
		/// by 1 / (1 + filter) of what is left.
		/// </summary>
		private void Rotate(IMapView view, NavigationControllerManager navigation)
		{
			if (view == null)
				return;
			RotationMode mode = GetRotationMode(view);
			Angle up = null;
			if (mode == RotationMode.TrueNorthUp)
				up = Angle.Default;
			else if (navigation != null)
			{
				Angle course = navigation.CurrentStep == null ? null : navigation.CurrentStep.TrueCourse;
				if (mode == RotationMode.CourseUp)
					up = course;
				else if (mode == RotationMode.HeadingUp)
					up = navigation.Heading;
				else
					up = navigation.Heading ?? course;
			}
			if (up == null || up.IsNaN)
				return;
			IViewState state = view.ViewState;
			Angle current = state.RotationAngle ?? Angle.Default;
			double filter = mode == RotationMode.TrueNorthUp ? 0 : Math.Max(0, mChartViewOptions.RotationFilter);
			Angle turn = (up - current).Mapped;
			if (Math.Abs(turn.ToDegree()) < 1e-6)
				return;
			state.RotationAngle = current + turn / (1 + filter);
		}

		/// <summary>
		/// Zooms the view to 100 %: the scale its chart was made at (the chart it shows alone, or
		/// its raster chart). A view without such a chart stays as it is.
		/// </summary>
		public void Scale100(IMapView view)
		{
			AlreRo.Common.Modeling.Mapping.Chart.ISingleChartInfo chart = view.CurrentChartInfo;
			DefaultViewState state = view.ViewState as DefaultViewState;
			if (chart == null && state != null && state.Chart != null)
				chart = state.Chart.SingleChartInfo;
			if (chart != null && chart.OriginalScale > 0)
				view.ViewState.Zoom(chart.OriginalScale);
		}

		/// <summary>The layout's chart views; the focus goes back to the primary one.</summary>
		public void SetMapViews(IMapView primary, IMapView secondary)
		{
			mPrimaryView = primary;
			mSecondaryView = secondary;
			mFocusedView = null;
		}

		/// <summary>
		/// Switches the view's data source (the primary or secondary one, by the view) between
		/// ZenriTix and the other source.
		/// </summary>
		public void ToggleDataSource(MapView view)
		{
			string source = view.InOtherDataSource ? MapView.ZenriTixDataSource : "Default";
			if (view.ViewState.IsPrimary)
				ApplicationManager.PrimaryDataSource = source;
			else if (view.ViewState.IsSecondary)
				ApplicationManager.SecondaryDataSource = source;
		}

		/// <summary>Centres the view on the location.</summary>
		public void GoToLocation(IMapView view, ICoordinate location)
		{
			view.ViewState.CenterCoordinate = location.GetCoordinate();
		}

		/// <summary>Centres the view on the home mark (MarkerManager's), when there is one.</summary>
		public void GoToHome(IMapView view)
		{
			MarkerManager markers = ComponentToolbox.GetComponent("MarkerManager") as MarkerManager;
			if (markers != null && markers.Home != null)
				GoToLocation(view, markers.Home);
		}

		/// <summary>Centres the focused view on the location.</summary>
		public void JumpToLocation(ICoordinate location)
		{
			GoToLocation(FocusedView, location);
		}

		/// <summary>
		/// Brings the area between the corners into the focused view: centred on it, at the
		/// metres a pixel that fit it with the offset's margin (pixels) on each side. The views
		/// draw no frames between, so a smooth zoom lands at once like the other.
		/// </summary>
		public void ZoomToArea(Coordinate upperLeft, Coordinate lowerRight, int offset, ZoomAreaArgs.OffsetType type, bool smooth)
		{
			IViewState state = FocusedView.ViewState;
			// The views' metres a pixel are Mercator metres.
			MappingPoint ul = Mercator.ToMappingPoint(upperLeft.LatitudeD, upperLeft.LongitudeD);
			MappingPoint lr = Mercator.ToMappingPoint(lowerRight.LatitudeD, lowerRight.LongitudeD);
			double width = Math.Abs(lr.X - ul.X), height = Math.Abs(ul.Y - lr.Y);
			state.CenterCoordinate = new Coordinate((upperLeft.LatitudeD + lowerRight.LatitudeD) / 2, (upperLeft.LongitudeD + lowerRight.LongitudeD) / 2);
			state.MetersPerPixel = Math.Max(width / Math.Max(1, state.Width - 2 * offset), height / Math.Max(1, state.Height - 2 * offset));
		}

		/// <summary>Gives the focus to the view (the primary one when null).</summary>
		public void OnFocusViewChanged(IMapView view)
		{
			mFocusedView = view;
		}

		/// <summary>Redraws every view.</summary>
		public void Redraw()
		{
			Redraw(true);
		}

		/// <summary>Redraws every view; full redraws the whole scene rather than what changed.</summary>
		public void Redraw(bool full)
		{
			foreach (IMapView view in new IMapView[] { mPrimaryView, mSecondaryView })
				if (view != null)
					view.ViewState.Redraw(full);
		}

		/// <summary>Has every view paint itself again.</summary>
		public void InvalidateMapViews()
		{
			foreach (IMapView view in new IMapView[] { mPrimaryView, mSecondaryView })
				if (view != null)
					view.ToControl().Invalidate();
		}

		private static bool InOtherDataSource(IMapView view)
		{
			MapView mapView = view as MapView;
			return mapView != null && mapView.InOtherDataSource;
		}
		#endregion
	}
}
