using System;
using AlreRo.Common.Fundamental.Foundation;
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
			}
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
