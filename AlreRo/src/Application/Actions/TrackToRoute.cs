/*
 * Converts a recorded trajectory into a new route. The TrackToRoute action takes the trajectory
 * from its parameter, thins its points with a reducer, and adds one waypoint per remaining
 * coordinate to a route created by the RouteManager component. All reducers share one abstract
 * Reduce method. UseDerivatives, the one the action uses, first builds a change record for each
 * pair of consecutive steps and then keeps points at turns and stops, with thresholds read from
 * the TrackToRouteConverterOptions component. The other reducers keep points by heading change,
 * speed change or distance, hand the work to the focused view's projection, or copy every
 * coordinate. Small actions open the options profile, defer to the base Execute, or copy a
 * coordinate list into a new route.
 */
using System;
using System.Collections;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Utility.Units;

using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;

using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;

using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinderAttribute("Actions.TrackToRoute")]
	public class TrackToRoute : Action
	{
		public TrackToRoute () { }

		/// <summary>
		/// Returns false, creating no route, when the reducer yields null; on success the filled
		/// route becomes the action's return value.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			Trajectory t = base.Parameter as Trajectory;
			TrackPointReducer r = new UseDerivatives();

			ICoordinateList points = r.Reduce(t);
			if (points == null)
			{
				return false;
			}

			RouteManager rm = ComponentToolbox.GetComponent("RouteManager") as RouteManager;
			Route route = rm.CreateAndAddProjectedShape() as Route;

			route.Name = "Route - " + t.Name;
			foreach (Coordinate c in (points as ICoordinateList))
			{
				// Each kept coordinate is wrapped in a new Waypoint before it is added to the
				// route.
				Waypoint wp = new Waypoint(c);
				route.Add(wp);
			}

			mReturnValue = route;
			return true;
		}
	}

	/// <summary>
	/// Each subclass picks the coordinates to keep from a trajectory; a null result tells
	/// TrackToRoute.Execute to stop and return false.
	/// </summary>
	public abstract class TrackPointReducer
	{
		public abstract ICoordinateList Reduce(Trajectory t);
	}

	public class FromEmbeddedWaypoints : TrackPointReducer
	{
		public FromEmbeddedWaypoints() {}
	
		/// <summary>
		/// Uses the waypoints stored in the trajectory rather than its track points, and returns
		/// null when there are none.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			//no route embedded in GPS files!
			if (t.WaypointList == null)
			{
				return null;
			}

			AlreRo.Common.Fundamental.Collections.ArrayList_Coordinate_ list = new AlreRo.Common.Fundamental.Collections.ArrayList_Coordinate_();
			foreach (Waypoint c in t.WaypointList)
			{
				//we still need clones...
				list.Add((c.Clone()) as Coordinate);
			}

			return new CoordinateList(list);
		}
	}
	
	/// <summary>
	/// Output of UseDerivatives.Differentiate; maxStoppedSpeed holds the highest speed among steps
	/// counted as stopped, or 0 if no step is stopped.
	/// </summary>
	public class Derivative
	{
		public StepChange[] changes;
		public double maxStoppedSpeed;
	}
	
	public class UseDerivatives : TrackPointReducer
	{
		public UseDerivatives() {}

		/// <summary>
		/// For n track points this builds n-1 entries; entry i describes the move from point i to
		/// point i+1 and stores point i+1 as its step. A one-point trajectory therefore yields an
		/// empty array.
		/// </summary>
		public static Derivative Differentiate(Trajectory t, Speed stopSpeed, Angle courseVariance)
		{
			Derivative d = new Derivative();
			double dStoppedSpeed = stopSpeed.ToKilometersPerHour();
			d.maxStoppedSpeed = 0;

			double dCourseVariance = courseVariance.ToDegree();
			bool wasStopped = false;

			StepChange[] derivatives = new StepChange[t.Count - 1];
			for(int i = 0; i < t.Count - 1; i++)
			{
				Step currentStep = t[i] as Step;
				Step nextStep = t[i+1] as Step;

				StepChange derivative = new StepChange();
				derivative.step = nextStep;

				//was a course change detected in the derivative?
				Angle dCourse = nextStep.TrueCourse - currentStep.TrueCourse;
				derivative.dCourseDegrees = dCourse.ToDegree();

				// Course differences beyond ±180 degrees are folded back, so 350 becomes 10 and
				// -350 also becomes 10.
				if (derivative.dCourseDegrees > 180) 
					derivative.dCourseDegrees = 360 - derivative.dCourseDegrees;
				else if (derivative.dCourseDegrees < -180) 
					derivative.dCourseDegrees = 360 + derivative.dCourseDegrees;

				derivative.courseDegrees = nextStep.TrueCourse.ToDegree();

				//save the distance derivative
				Length dDistance = nextStep.TrueDistanceTo(currentStep);
				derivative.dDistanceMeters = dDistance.ToMeter();

				//save the speed derivative
				Speed dSpeed = nextStep.Speed - currentStep.Speed;
				derivative.dSpeedKilometersPerHour = dSpeed.ToKilometersPerHour();

				derivative.speedKilometersPerHour = nextStep.Speed.ToKilometersPerHour();
				// A step counts as stopped when its absolute speed is at or below the threshold;
				// with a 1 km/h threshold, 0.8 km/h is stopped.
				derivative.stopped = Math.Abs(derivative.speedKilometersPerHour) <= dStoppedSpeed;

				//detect the stopped speed...
				if (derivative.stopped && derivative.speedKilometersPerHour > d.maxStoppedSpeed)
				{
					d.maxStoppedSpeed = derivative.speedKilometersPerHour;
				}

				//save the time derivative
				TimeSpan dTime = nextStep.Date.Subtract( currentStep.Date ); 
				derivative.dTimeSeconds = dTime.TotalSeconds;
				derivative.time = nextStep.Date;

				//determine if a course change took place...
				if (Math.Abs(derivative.dCourseDegrees) >= dCourseVariance)
				{
					derivative.courseChanged = true;
					if (derivative.dCourseDegrees > 0) 
					{
						derivative.courseChange =  CourseChange.Starboard;
					}
					else 
					{
						derivative.courseChange = CourseChange.Port;
					}
				}
				else 
				{
					derivative.courseChanged = false;
					derivative.courseChange = CourseChange.NoChange;
				}

				//determine if there was a stop/start
				if (derivative.stopped != wasStopped)
				{
					if (derivative.stopped)
					{
						derivative.movingChange = MovingChange.Stopped;
					}
					else
					{
						derivative.movingChange = MovingChange.Started;
					}
				}
				else 
				{
					derivative.movingChange = MovingChange.NoChange;
				}

				//one step behind..
				wasStopped = derivative.stopped;
				derivatives[i] = derivative;
			}

			d.changes = derivatives;
			return d;
		}

		/// <summary>
		/// Writes a tab-separated table: one header line, then one row per change, with numbers
		/// formatted to two decimals. An existing file at the path is overwritten.
		/// </summary>
		public static void WriteToFile(StepChange[] s, string file) 
		{
			System.IO.StreamWriter writer = System.IO.File.CreateText(file);

			writer.WriteLine("time\tcourse\tspeed\tmovingChange\tdCourse\tcourseChange\tdDistance\tdSpeed\tdTime");
			for(int i = 0; i < s.Length; i++)
			{
				StepChange change = s[i];
				
				writer.Write(change.time.ToString());
				writer.Write("\t");
				writer.Write(change.courseDegrees.ToString("N2"));
				writer.Write("\t");
				writer.Write(change.speedKilometersPerHour.ToString("N2"));
				writer.Write("\t");
				writer.Write(change.movingChange.ToString());
				writer.Write("\t");
				writer.Write(change.dCourseDegrees.ToString("N2"));
				writer.Write("\t");
				writer.Write(change.courseChange.ToString());
				writer.Write("\t");
				writer.Write(change.dDistanceMeters.ToString("N2"));
				writer.Write("\t");
				writer.Write(change.dSpeedKilometersPerHour.ToString("N2"));
				writer.Write("\t");
				writer.Write(change.dTimeSeconds.ToString("N2"));
				writer.WriteLine();
			}
			writer.Close();
		}

		/// <summary>
		/// Sums the step distances from start through end inclusive; start 2 and end 4 add three
		/// entries.
		/// </summary>
		public static double GetDistance(StepChange[] derivatives, int start, int end)
		{
			double ret = 0;
			for (int i = start; i <= end; i++)
			{
				ret += derivatives[i].dDistanceMeters;
			}
			return ret;
		}

		/// <summary>
		/// Keeps the first point, the points where a turn or stop is detected, and the last point,
		/// optionally dropping candidates that lie too close to the previous kept point.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			//take all the track points and add a waypoint at each course change
			TrackToRouteConverterOptions options = 
				ComponentToolbox.GetComponent("TrackToRouteConverterOptions") as TrackToRouteConverterOptions;

			Speed sOptions = options.StoppedSpeed;
			Angle aOptions = options.CourseChange;
			
			Derivative d = UseDerivatives.Differentiate(t, sOptions, aOptions);
			StepChange[] s = d.changes;

			System.Collections.ArrayList list = new System.Collections.ArrayList();

			//go through the derivatives calculated and compare them with our thresholds
			Step firstStep = t[0] as Step;
			// The first track point is always kept. The end point is read from the last change,
			// so a track with a single point yields only this point.
			list.Add(firstStep);

			double minDist = options.MinimumDistance.ToMeter();
			int lastAddedIndex = 0;
			// The last entry is left out here because its step is always appended after the loop.
			for(int i = 0; i < s.Length - 1; i++)
			{
				StepChange change = s[i];
				
				// A point is kept when the boat is moving and turned by at least the course
				// threshold, or when it has just stopped; a turn while stopped is not enough.
				bool addPoint = ((!change.stopped && change.courseChanged) || (change.movingChange == MovingChange.Stopped));
				if (addPoint)
				{
					//if we should take take track only if it is longer than
					//some threshold...
					if (options.UseMinimumDistance)
					{
						// The distance runs from the last kept entry through the current one. With
						// a 50 m minimum and 20 m per entry, i=1 sums entries 0 and 1 to 40 m and
						// is skipped, and i=2 reaches 60 m and is kept.
						double dist = GetDistance(s, lastAddedIndex, i);
						if (dist < minDist)
						{
							// A skipped candidate leaves lastAddedIndex unchanged, so the distance
							// keeps adding up from the same kept point.
							continue;
						}
					}

					list.Add(change.step);
					lastAddedIndex = i;
				}
			}

			//add the waypoint at the end.
			if (s.Length > 0)
			{
				// The last entry's step is the trajectory's final point.
				list.Add(s[s.Length-1].step);
			}

			return new CoordinateList(list.ToArray(typeof(Coordinate)) as Coordinate[]);
		}
	}

	public class HeadingBoatLengthSpeed : TrackPointReducer
	{
		public HeadingBoatLengthSpeed() {}

		/// <summary>
		/// Keeps the first and last points. An inner point is kept when its speed differs by at
		/// least 1 knot from the last kept point, or when it lies more than 1 degree off that
		/// point's course and at least minDistance away. Each kept point becomes the new reference.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			if (t == null)
			{
				return null;
			}

			Speed minSpeed = new AlreRo.Common.Fundamental.Utility.Units.Speed.Knot(1);
			// The minimum distance is 0.1 nautical mile, raised to the shape's length when that
			// length is set, not NaN and larger.
			Length minDistance = new AlreRo.Common.Fundamental.Utility.Units.Length.NauticalMile(.1);
			if (t.Shape != null)
			{
				if ((t.Shape.Length != null) && !t.Shape.Length.IsNaN)
				{
					if (t.Shape.Length > minDistance)
					{
						minDistance = t.Shape.Length;
					}
				}
			}

			System.Collections.ArrayList list = new System.Collections.ArrayList();

			list.Add(t[0]);
			Step last = list[0] as Step;

			int count = t.Count;
			double dAccCourse = 1;

			for(int i = 1; i < count - 1; i++)
			{
				Step current = t[i] as Step;
				if (current != null)
				{
					bool addPoint = false;
					Speed s = current.Speed;
					// Missing or NaN speeds fall back to Speed.Default, so the comparison below
					// always has two values.
					if ((s == null) || (s.IsNaN))
					{
						s = AlreRo.Common.Fundamental.Utility.Units.Speed.Default;
					}

					Speed ss = last.Speed;
					if ((ss == null) || (ss.IsNaN))
					{
						ss = AlreRo.Common.Fundamental.Utility.Units.Speed.Default;
					}

					Speed speedDifferent = s - ss;
					if (Math.Abs(speedDifferent.BaseValue) >= minSpeed.BaseValue)
					{
						addPoint = true;
					}
					else 
					{
						//if course between the two is greater than... then add
						Angle courseA = last.TrueCourse;
						Angle courseB = last.BearingTo(current);

						Angle courseDifferent = courseA - courseB;
						courseDifferent = courseDifferent.Mapped;

						double dCourse = courseDifferent.ToDegree();
						// dChange is the smaller way round; a mapped difference of 350 degrees
						// gives min(350, 10) = 10.
						double dInterior = 360 - dCourse;

						double dChange = Math.Min(dCourse, dInterior);
						if (dChange > dAccCourse)
						{
							Length distance = current.TrueDistanceTo(last);
							if (distance >= minDistance)
							{
								addPoint = true;
							}
						}
					}

					if (addPoint)
					{
						list.Add(current);
						last = current;
					}
				}
			}
			
			list.Add(t[count-1]);
			return new CoordinateList(list.ToArray(typeof(Coordinate)) as Coordinate[]);
		}
	}

	public class HeadingBoatLength : TrackPointReducer
	{
		public HeadingBoatLength() {}

		/// <summary>
		/// Same as HeadingBoatLengthSpeed but without the speed test: an inner point needs both a
		/// heading change above 1 degree and at least minDistance from the last kept point.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			if (t == null)
			{
				return null;
			}

			Length minDistance = new AlreRo.Common.Fundamental.Utility.Units.Length.NauticalMile(.1);
			if (t.Shape != null)
			{
				if ((t.Shape.Length != null) && !t.Shape.Length.IsNaN)
				{
					if (t.Shape.Length > minDistance)
					{
						minDistance = t.Shape.Length;
					}
				}
			}

			System.Collections.ArrayList list = new System.Collections.ArrayList();

			list.Add(t[0]);
			Step last = list[0] as Step;

			int count = t.Count;
			double dAccCourse = 1;

			for(int i = 1; i < count - 1; i++)
			{
				Step current = t[i] as Step;
				if (current != null)
				{
					bool addPoint = false;
					//if course between the two is greater than... then add
					Angle courseA = last.TrueCourse;
					Angle courseB = last.BearingTo(current);

					Angle courseDifferent = courseA - courseB;
					courseDifferent = courseDifferent.Mapped;

					double dCourse = courseDifferent.ToDegree();
					double dInterior = 360 - dCourse;
					double dChange = Math.Min(dCourse, dInterior);

					if (dChange > dAccCourse)
					{
						Length distance = current.TrueDistanceTo(last);
						if (distance >= minDistance)
						{
							addPoint = true;
						}
					}

					if (addPoint)
					{
						list.Add(current);
						last = current;
					}
				}
			}

			list.Add(t[count-1]);
			return new CoordinateList(list.ToArray(typeof(Coordinate)) as Coordinate[]);
		}
	}

	public class OnHeadingChanged : TrackPointReducer
	{
		public OnHeadingChanged() {}

		/// <summary>
		/// Keeps an inner point whenever its bearing from the last kept point differs by more than
		/// 1 degree from that point's course, with no distance or null checks.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			list.Add(t[0]);
			Step last = list[0] as Step;

			int count = t.Count;
			double dAccCourse = 1;

			for(int i = 1; i < count - 1; i++)
			{
				Step current = t[i] as Step;

				//if course between the two is greater than... then add
				Angle courseA = last.TrueCourse;
				Angle courseB = last.BearingTo(current);

				Angle courseDifferent = courseA - courseB;
				courseDifferent = courseDifferent.Mapped;

				double dCourse = courseDifferent.ToDegree();
				double dInterior = 360 - dCourse;
				double dChange = Math.Min(dCourse, dInterior);

				if (dChange > dAccCourse)
				{
					list.Add(current);
					last = current;
				}
			}

			list.Add(t[count-1]);
			return new CoordinateList(list.ToArray(typeof(Coordinate)) as Coordinate[]);
		}
	}

	public class UseFocusedView : TrackPointReducer
	{
		public UseFocusedView() {}

		/// <summary>
		/// Hands the reduction to the projection held in the focused view's state and returns
		/// whatever list it writes to the out parameter.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			AlreRo.Common.Interactive.Mapping.ViewManager m = 
				ComponentToolbox.GetComponent("ViewManager") as AlreRo.Common.Interactive.Mapping.ViewManager;
			
			AlreRo.Common.Modeling.Mapping.IPixelProjectionBase p = (AlreRo.Common.Modeling.Mapping.IPixelProjectionBase)m.FocusedView.ViewState;

			CoordinateList coordList = new CoordinateList(t);
			ICoordinateList reduced = null;

			p.ReduceCoordinats(coordList, out reduced);

			return reduced;
		}
	}

	public class UseAllCoordinates : TrackPointReducer
	{
		public UseAllCoordinates() {}

		/// <summary>
		/// No reduction: each trajectory coordinate is cloned, so the result shares no objects with
		/// the trajectory.
		/// </summary>
		public override ICoordinateList Reduce(Trajectory t)
		{
			ArrayList list = new ArrayList();
			foreach (Coordinate c in t)
			{
				Coordinate cc = c.Clone() as Coordinate;
				list.Add(cc);
			}

			return new CoordinateList(list.ToArray(typeof(Coordinate)) as Coordinate[]);
		}
	}
	
   [ActionBinderAttribute("Action.ShowOptions.TrackToRoute")]
   public class ShowTrackToRouteOptions : AlreRo.Common.Fundamental.Actions.Action
   {
       public ShowTrackToRouteOptions() : base ("Action.ShowOptions.TrackToRoute") {}

       /// <summary>
       /// Passes the options page name to the profile manager launcher and returns its result.
       /// </summary>
       public override bool Execute(object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e)
       {
           return AlreRo.Application.Profiles.ProfileAndLayoutLauncher.LaunchProfileManager("Track To Route Options");
       }
   }

	[ActionBinderAttribute("Actions.SailRouteToRoute")]
	public class SailRouteToRoute : Action
	{
		public SailRouteToRoute () { }

		/// <summary>
		/// Defers entirely to the base action's Execute.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			return base.Execute (sender, e);
		}
	}
	
	[ActionBinderAttribute("Actions.RouteToSailRoute")]
	public class RouteToSailRoute : Action
	{
		public RouteToSailRoute () { }

		/// <summary>
		/// Defers entirely to the base action's Execute.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			return base.Execute (sender, e);
		}
	}


	[ActionBinderAttribute("Actions.CoordListToRoute")]
	public class CoordinateListToRoute : Action
	{
		public CoordinateListToRoute () { }

		/// <summary>
		/// The parameter must enumerate Coordinate objects. Each is cloned and added directly, not
		/// wrapped in a Waypoint as TrackToRoute does, and the route's name is left unset.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			RouteManager rm = ComponentToolbox.GetComponent("RouteManager") as RouteManager;
			Route route = rm.CreateAndAddProjectedShape() as Route;

			IEnumerable points = mParameter as IEnumerable;
			foreach (Coordinate c in points)
			{
				route.Add(c.Clone() as Coordinate);
			}

			mReturnValue = route;
			return true;
		}
	}
}
