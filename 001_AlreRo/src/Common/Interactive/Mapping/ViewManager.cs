using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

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
		private ObjectManager mObjectManager = new ObjectManager();
		private MapManager mMapManager = new MapManager();
		#endregion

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

		/// <summary>Redraws every view.</summary>
		public void Redraw()
		{
			foreach (IMapView view in new IMapView[] { mPrimaryView, mSecondaryView })
				if (view != null)
					view.ViewState.Redraw(true);
		}

		private static bool InOtherDataSource(IMapView view)
		{
			MapView mapView = view as MapView;
			return mapView != null && mapView.InOtherDataSource;
		}
		#endregion
	}
}
