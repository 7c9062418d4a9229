using System;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Objects
{
	/// <summary>
	/// The program's routes: each click in create mode adds a waypoint (registered as "RouteManager").
	/// While a route is navigated, arriving at its waypoint (within the arrival radius) makes the
	/// next one the leg steered for; arriving at the last ends the route.
	/// </summary>
	public class RouteManager : ProjectedShapeManager
	{
		#region Fields
		private NavigationControllerManager mNavigation;
		private bool mShowWaypointWeatherDetails;
		#endregion

		/// <summary>Whether the waypoints show their weather details (weather module).</summary>
		public bool ShowWaypointWeatherDetails
		{
			get { return mShowWaypointWeatherDetails; }
			set { mShowWaypointWeatherDetails = value; Redraw(); }
		}

		public RouteManager(IDatabase db, NumberServer numberServer)
			: base(db, numberServer)
		{
		}

		public override string Name
		{
			get { return "Route"; }
		}

		public new Route this[int index]
		{
			get { return (Route)base[index]; }
		}

		protected override ProjectedShape CreateShape()
		{
			return new Route();
		}

		/// <summary>Also follows the vessel's position.</summary>
		public override void OnLoad(ProgramState ps)
		{
			base.OnLoad(ps);
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navigation == null || navigation == mNavigation)
				return;
			if (mNavigation != null)
				mNavigation.PositionChanged -= new EventHandler(Navigation_PositionChanged);
			mNavigation = navigation;
			mNavigation.PositionChanged += new EventHandler(Navigation_PositionChanged);
		}

		private void Navigation_PositionChanged(object sender, EventArgs e)
		{
			Route route = mNavigation.ActiveRoute as Route;
			if (route == null || !mNavigation.ValidPosition)
				return;
			int next = route.NextLeg(mNavigation.ActiveLeg, mNavigation.Position);
			if (next < 0)
				mNavigation.DeactivateRoute();
			else if (next != mNavigation.ActiveLeg)
				mNavigation.ActivateRoute(route, next);
		}
	}
}
