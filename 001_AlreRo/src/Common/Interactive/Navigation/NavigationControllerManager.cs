using System;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// Chooses where the vessel's position comes from (registered as
	/// "NavigationControllerManager"): the playback while it runs, dead reckoning while it is on,
	/// else the real-time devices. It also holds the route being navigated.
	/// </summary>
	public class NavigationControllerManager
	{
		#region Fields
		private NavigationController mRealTimeNavigationController = new NavigationController();
		private object mActiveRoute;
		private int mActiveLeg;
		#endregion

		/// <summary>Raised after a route was activated or abandoned.</summary>
		public event EventHandler ActiveRouteChanged;

		#region Properties
		/// <summary>The controller the GPS devices feed.</summary>
		public NavigationController RealTimeNavigationController
		{
			get { return mRealTimeNavigationController; }
		}

		/// <summary>True while a recorded track is played back.</summary>
		public bool Playback
		{
			get
			{
				PlaybackManager playback = ComponentToolbox.GetComponent("PlaybackManager") as PlaybackManager;
				return playback != null && playback.IsActive;
			}
		}

		/// <summary>The controller the vessel's position comes from now.</summary>
		public NavigationController ActiveNavigationController
		{
			get
			{
				PlaybackManager playback = ComponentToolbox.GetComponent("PlaybackManager") as PlaybackManager;
				if (playback != null && playback.IsActive)
					return playback.NavigationController;
				DeadReckoningManager deadReckoning = ComponentToolbox.GetComponent("DeadReckoningManager") as DeadReckoningManager;
				if (deadReckoning != null && deadReckoning.IsActive)
					return deadReckoning.NavigationController;
				return mRealTimeNavigationController;
			}
		}

		public Coordinate Position
		{
			get { return ActiveNavigationController.Position; }
		}

		public bool ValidPosition
		{
			get { return ActiveNavigationController.ValidPosition; }
		}

		/// <summary>True while a route is being navigated.</summary>
		public bool IsConnected
		{
			get { return mActiveRoute != null; }
		}

		public object ActiveRoute
		{
			get { return mActiveRoute; }
		}

		/// <summary>Index of the waypoint the vessel heads for.</summary>
		public int ActiveLeg
		{
			get { return mActiveLeg; }
		}
		#endregion

		#region Methods
		/// <summary>Navigates the route from the waypoint of the index.</summary>
		public void ActivateRoute(object route, int leg)
		{
			mActiveRoute = route;
			mActiveLeg = leg;
			OnActiveRouteChanged();
		}

		/// <summary>Abandons the route being navigated.</summary>
		public void DeactivateRoute()
		{
			mActiveRoute = null;
			mActiveLeg = 0;
			OnActiveRouteChanged();
		}

		private void OnActiveRouteChanged()
		{
			if (ActiveRouteChanged != null)
				ActiveRouteChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
