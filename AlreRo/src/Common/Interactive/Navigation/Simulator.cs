using System;
using System.Collections;
using System.Threading;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// A simulated vessel sailing a route: the route being navigated (from the waypoint before the
	/// active leg), else the first selected route. StartSimulation2 switches the playback on and
	/// moves its vessel along the route at the vessel's speed, TIME_FACTOR times faster than real
	/// time (the positions carry the simulated time), recording them in SimulatedTrack. With easy
	/// turns (SimulationOptions.TurnTight off) the next leg is taken a turning radius before each
	/// waypoint. The run ends at the route's end or on Stop; SimulationStarted and SimulationEnded
	/// tell the simulation dialog (SimulationEnded comes on the simulation's thread).
	/// </summary>
	public class Simulator
	{
		#region Types
		public delegate void SimulationHandler();
		#endregion

		#region Events
		public static event SimulationHandler SimulationStarted;
		public static event SimulationHandler SimulationEnded;
		#endregion

		#region Fields
		private const double TIME_FACTOR = 30;
		private const int TICK_MILLISECONDS = 200;
		private static readonly Simulator[] sSimulators =
			{ new Simulator("Triton", 8, 50), new Simulator("Poseidon", 14, 300), new Simulator("Osaka", 20, 800) };

		private string mName;
		private Speed mSpeed;
		private Length mTurningRadius;
		private ArrayList mPoints = new ArrayList();
		private double mTotalDistance;
		private double mDistanceTravelled;
		private Trajectory mSimulatedTrack;
		private volatile bool mStopped = true;
		#endregion

		private Simulator(string name, double knots, double turningRadiusMeters)
		{
			mName = name;
			mSpeed = new Speed.Knot(knots);
			mTurningRadius = new Length.Meter(turningRadiusMeters);
		}

		/// <summary>The simulator of the vessel (the first one for an unknown number).</summary>
		public static Simulator GetSimulator(SimulatorVessels vessel)
		{
			int index = (int)vessel;
			return index >= 0 && index < sSimulators.Length ? sSimulators[index] : sSimulators[0];
		}

		#region Properties
		/// <summary>"Triton", "Poseidon" or "Osaka".</summary>
		public string Name
		{
			get { return mName; }
		}

		public Speed Speed
		{
			get { return mSpeed; }
		}

		/// <summary>The route's length from where the simulation starts.</summary>
		public Length TotalDistance
		{
			get { return Length.CreateDefault(mTotalDistance); }
		}

		public Length DistanceTravelled
		{
			get { return Length.CreateDefault(mDistanceTravelled); }
		}

		/// <summary>The share of the route sailed, in percent.</summary>
		public double Progress
		{
			get { return mTotalDistance > 0 ? 100 * mDistanceTravelled / mTotalDistance : 0; }
		}

		/// <summary>The simulated positions with their simulated times (null before a run).</summary>
		public Trajectory SimulatedTrack
		{
			get { return mSimulatedTrack; }
		}
		#endregion

		#region Methods
		/// <summary>Sails the route with the playback's vessel, on a thread of its own.</summary>
		public void StartSimulation2(PlaybackManager playback)
		{
			SimulationManager manager = ComponentToolbox.GetComponent("SimulationManager") as SimulationManager;
			bool tight = manager == null || manager.Options.TurnTight;
			int first;
			Route route = FindRoute(out first);
			mPoints = route == null ? new ArrayList() : GetPath(route, first, tight);
			mTotalDistance = 0;
			for (int i = 1; i < mPoints.Count; i++)
				mTotalDistance += Distance(i - 1);
			mDistanceTravelled = 0;
			mSimulatedTrack = new Trajectory();
			mStopped = false;
			if (SimulationStarted != null)
				SimulationStarted();
			Thread thread = new Thread(new ParameterizedThreadStart(Run));
			thread.IsBackground = true;
			thread.Start(playback);
		}

		/// <summary>Ends the run (it ends at its next step).</summary>
		public void Stop()
		{
			mStopped = true;
		}

		private void Run(object state)
		{
			PlaybackManager playback = (PlaybackManager)state;
			DateTime time = DateTime.UtcNow;
			try
			{
				if (mPoints.Count > 0)
				{
					playback.IsActive = true;
					Move(playback, time);
				}
				while (!mStopped && mDistanceTravelled < mTotalDistance)
				{
					Thread.Sleep(TICK_MILLISECONDS);
					// The last step takes only the time the rest of the route needs.
					double seconds = Math.Min(TICK_MILLISECONDS / 1000.0 * TIME_FACTOR, (mTotalDistance - mDistanceTravelled) / mSpeed.BaseValue);
					time = time.AddSeconds(seconds);
					mDistanceTravelled = Math.Min(mTotalDistance, mDistanceTravelled + mSpeed.BaseValue * seconds);
					Move(playback, time);
				}
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "Simulator.Run");
			}
			finally
			{
				mStopped = true;
				playback.IsActive = false;
				if (SimulationEnded != null)
					SimulationEnded();
			}
		}

		private void Move(PlaybackManager playback, DateTime time)
		{
			Coordinate position = PositionAt(mDistanceTravelled);
			playback.SetPosition(position, time);
			mSimulatedTrack.Add(position, time);
		}

		/// <summary>The route being navigated and the waypoint to start from, else the first selected route.</summary>
		private static Route FindRoute(out int first)
		{
			first = 0;
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			Route route = navigation == null ? null : navigation.ActiveRoute as Route;
			if (route != null)
			{
				first = Math.Max(0, navigation.ActiveLeg - 1);
				return route;
			}
			RouteManager routes = ComponentToolbox.GetComponent("RouteManager") as RouteManager;
			if (routes != null)
				foreach (ISelectable selected in routes.SelectedObjectList)
					if (selected is Route)
						return (Route)selected;
			return null;
		}

		/// <summary>
		/// The points sailed through from the waypoint of the index; easy turns replace each inner
		/// waypoint with the points a turning radius (at most half a leg) before and after it.
		/// </summary>
		private ArrayList GetPath(Route route, int first, bool tight)
		{
			ArrayList points = new ArrayList();
			for (int i = first; i < route.Count; i++)
				points.Add(new Coordinate(route[i]));
			if (tight || points.Count < 3)
				return points;
			ArrayList path = new ArrayList();
			path.Add(points[0]);
			for (int i = 1; i < points.Count - 1; i++)
			{
				Coordinate previous = (Coordinate)points[i - 1], waypoint = (Coordinate)points[i], next = (Coordinate)points[i + 1];
				double before = waypoint.TrueDistanceTo(previous).BaseValue, after = waypoint.TrueDistanceTo(next).BaseValue;
				double radius = Math.Min(mTurningRadius.BaseValue, Math.Min(before, after) / 2);
				path.Add(before > 0 ? Interpolate(waypoint, previous, radius / before) : waypoint);
				path.Add(after > 0 ? Interpolate(waypoint, next, radius / after) : waypoint);
			}
			path.Add(points[points.Count - 1]);
			return path;
		}

		private double Distance(int leg)
		{
			return ((Coordinate)mPoints[leg]).TrueDistanceTo((Coordinate)mPoints[leg + 1]).BaseValue;
		}

		/// <summary>The position that far (metres) along the path.</summary>
		private Coordinate PositionAt(double distance)
		{
			for (int i = 1; i < mPoints.Count; i++)
			{
				double leg = Distance(i - 1);
				if (distance <= leg)
					return leg > 0 ? Interpolate((Coordinate)mPoints[i - 1], (Coordinate)mPoints[i], distance / leg) : (Coordinate)mPoints[i];
				distance -= leg;
			}
			return (Coordinate)mPoints[mPoints.Count - 1];
		}

		/// <summary>The point that share of the way from a to b (linear in latitude and longitude, near enough on a leg).</summary>
		private static Coordinate Interpolate(Coordinate a, Coordinate b, double share)
		{
			return new Coordinate(a.LatitudeD + (b.LatitudeD - a.LatitudeD) * share, a.LongitudeD + (b.LongitudeD - a.LongitudeD) * share);
		}
		#endregion
	}
}
