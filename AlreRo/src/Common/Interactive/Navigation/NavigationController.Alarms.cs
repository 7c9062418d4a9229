using System;
using System.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The alarms the vessel's position breaks, weighed at each position of the controller the
	/// position comes from against the range alarm options (registered as "RangeAlarmOptions")
	/// and handed to the alarm manager, which keeps each until its cause ends: CPA/TCPA of the
	/// AIS targets, HDOP, the cross-track error on the active leg, the arrival radii (the object's
	/// own, else the options' default) of the active route's waypoints and wheel-over points, of
	/// the marks and the anchor mark (while inside; for an exit trigger while outside after
	/// being inside), being inside a zone or a corridor, and a parallel index line crossed by
	/// what it indexes.
	/// </summary>
	public partial class NavigationController
	{
		#region Fields
		/// <summary>The kinds weighed at each position.</summary>
		private static readonly AlarmKind[] sPositionAlarms = { AlarmKind.CPA, AlarmKind.HDOP, AlarmKind.XTE, AlarmKind.Waypoint,
			AlarmKind.WheelOver, AlarmKind.Marker, AlarmKind.Anchor, AlarmKind.Zone, AlarmKind.Corridor, AlarmKind.ParallelIndexLine };

		/// <summary>The arrival radii (kind and object) the vessel has been inside, for the exit triggers.</summary>
		private Hashtable mInside = new Hashtable();
		#endregion

		#region Alarms
		/// <summary>The range alarm options when this controller's alarms are weighed now, else null.</summary>
		private RangeAlarmOptions AlarmOptions
		{
			get
			{
				if (mAlarmManager == null || !ValidPosition
					|| (mNavigationControllerManager != null && mNavigationControllerManager.ActiveNavigationController != this))
					return null;
				return ComponentToolbox.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
			}
		}

		/// <summary>Weighs the CPA alarm of the AIS target (after it moved).</summary>
		public void CheckCPA(ShipInfo ship)
		{
			RangeAlarmOptions options = AlarmOptions;
			if (options == null)
				return;
			Alarm alarm = options.CPAAlarmEnabled ? CPAAlarm(options, ship) : null;
			if (alarm != null)
				mAlarmManager.Raise(alarm);
			else
				mAlarmManager.Clear(AlarmKind.CPA, ship);
		}

		/// <summary>The CPA alarm of the target: it comes within the CPA distance within the TCPA time; else null.</summary>
		private Alarm CPAAlarm(RangeAlarmOptions options, ShipInfo ship)
		{
			MeetingPlace place = MeetingPlace.Find(mCurrentStep, ship);
			DateTime now = DateTime.UtcNow;
			if (place == null || place.Distance.BaseValue > options.CPAAlarm.BaseValue
				|| (place.Time - now).TotalSeconds > options.TOfCPAAlarm.BaseValue)
				return null;
			return new Alarm(AlarmKind.CPA, ship, String.Format("{0}: CPA {1:0.00} nm in {2:0.0} min", ship.Name,
				place.Distance.BaseValue / Length.METERS_PER_NAUTICAL_MILE, (place.Time - now).TotalMinutes), now);
		}

		/// <summary>Weighs the alarms the position breaks and hands them to the alarm manager.</summary>
		private void CheckAlarms()
		{
			RangeAlarmOptions options = AlarmOptions;
			if (options == null)
				return;
			ArrayList raised = new ArrayList();
			DateTime now = DateTime.UtcNow;

			AISManager ais = ComponentToolbox.GetComponent("AISManager") as AISManager;
			if (options.CPAAlarmEnabled && ais != null)
				foreach (ShipInfo ship in ais.Targets)
				{
					Alarm alarm = CPAAlarm(options, ship);
					if (alarm != null)
						raised.Add(alarm);
				}

			GPSManager gps = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
			if (options.HDOPAlarmEnabled && gps != null && gps.HDOP > options.DefaultHDOPRange)
				raised.Add(new Alarm(AlarmKind.HDOP, gps, String.Format("HDOP {0:0.0} over {1:0.0}", gps.HDOP, options.DefaultHDOPRange), now));

			NavigationControllerManager navigation = mNavigationControllerManager
				?? ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			Route route = navigation == null ? null : navigation.ActiveRoute as Route;
			if (route != null)
			{
				int leg = navigation.ActiveLeg;
				if (options.XTEAlarmEnabled && leg > 0 && leg < route.Count)
				{
					double xte = Math.Abs(route[leg - 1].CrossTrackDistance(route[leg], mPosition).ToMeter());
					if (xte > options.XTEAlarmDistance.BaseValue)
						raised.Add(new Alarm(AlarmKind.XTE, route, String.Format("{0}: cross track error {1:0.00} nm", route.Name,
							xte / Length.METERS_PER_NAUTICAL_MILE), now));
				}
				for (int i = 0; i < route.Count; i++)
				{
					string name = route.Name + " waypoint " + (i + 1);
					Waypoint waypoint = route[i] as Waypoint;
					if (options.WaypointArrivalAlarmEnabled)
						AddArrivalAlarm(raised, AlarmKind.Waypoint, route[i], route[i], waypoint != null ? waypoint.ArrivalRadius : options.DefaultWaypointArrivalRadius,
							options.WaypointAlarmTrigger, name);
					if (options.WheeloverAlarmEnabled && i > 0 && i + 1 < route.Count)
						AddArrivalAlarm(raised, AlarmKind.WheelOver, route[i], WheelOverPoint(route, i), options.DefaultWheelOverArrivalRadius,
							options.WheelOverAlarmTrigger, name + " wheel-over");
				}
			}

			MarkerManager markers = ComponentToolbox.GetComponent("MarkerManager") as MarkerManager;
			for (int i = 0; markers != null && i < markers.Count; i++)
			{
				Marker marker = markers[i];
				if (marker.Coordinate == null)
					continue;
				if (marker.BitmapName == MarkerManager.AnchorBitmapName)
				{
					if (options.AnchorAlarmEnabled)
						AddArrivalAlarm(raised, AlarmKind.Anchor, marker, marker.Coordinate, marker.ArrivalRadius ?? options.DefaultAnchorExitRadius, marker.Trigger, marker.Name);
				}
				else if (options.MarkerArrivalAlarmEnabled)
					AddArrivalAlarm(raised, AlarmKind.Marker, marker, marker.Coordinate, marker.ArrivalRadius ?? options.DefaultMarkerArrivalRadius, marker.Trigger, marker.Name);
			}

			ZoneManager zones = ComponentToolbox.GetComponent("ZoneManager") as ZoneManager;
			for (int i = 0; options.ZoneAlarmEnabled && zones != null && i < zones.Count; i++)
				if (IsInside(zones[i], mPosition))
					raised.Add(new Alarm(AlarmKind.Zone, zones[i], zones[i].Name + ": inside the zone", now));

			CorridorManager corridors = ComponentToolbox.GetComponent("CorridorManager") as CorridorManager;
			for (int i = 0; options.CorridorAlarmEnabled && corridors != null && i < corridors.Count; i++)
			{
				Corridor corridor = corridors[i];
				for (int s = 0; s < corridor.SectionCount; s++)
					if (DistanceToSection(corridor[s], corridor[s + 1], mPosition) <= corridor.GetSectionOffset(s).BaseValue)
					{
						raised.Add(new Alarm(AlarmKind.Corridor, corridor, corridor.Name + ": inside the corridor", now));
						break;
					}
			}

			if (options.PILAlarmEnabled)
				foreach (ParallelIndexLine line in ParallelIndexLineManager.Instance)
					if (IsIndexCrossed(line, mPosition))
						raised.Add(new Alarm(AlarmKind.ParallelIndexLine, line, line.Name + ": the indexed object crossed the line", now));

			mAlarmManager.Update(sPositionAlarms, raised);
		}

		/// <summary>
		/// Adds the alarm of the radius round the centre when the trigger holds: inside it (entry),
		/// or outside it after the vessel was inside (exit).
		/// </summary>
		private void AddArrivalAlarm(ArrayList raised, AlarmKind kind, object source, ICoordinate centre, Length radius, AlarmTrigger trigger, string name)
		{
			object key = Tuple.Create(kind, source);
			bool inside = mPosition.TrueDistanceTo(centre).BaseValue <= radius.BaseValue;
			if (inside)
				mInside[key] = true;
			if (trigger == AlarmTrigger.Entry ? inside : !inside && mInside.ContainsKey(key))
				raised.Add(new Alarm(kind, source, String.Format(inside ? "{0}: within {1:0} m" : "{0}: left its {1:0} m radius", name, radius.ToMeter()),
					DateTime.UtcNow, trigger));
		}

		/// <summary>
		/// Where the vessel begins to turn, with the route's turning radius, from the leg into the
		/// waypoint onto the next: on that leg, R·tan(½ the course change) before the waypoint.
		/// </summary>
		private static Coordinate WheelOverPoint(Route route, int i)
		{
			Coordinate from = route[i - 1], at = route[i];
			double change = (at.BearingTo(route[i + 1]).ToDegree() - from.BearingTo(at).ToDegree() + 540) % 360 - 180;
			double length = from.TrueDistanceTo(at).ToMeter();
			double before = Math.Min(length, route.TurningRadius.ToMeter() * Math.Tan(Math.Abs(change) * Math.PI / 360));
			double f = length == 0 ? 0 : before / length;
			return new Coordinate(at.LatitudeD + (from.LatitudeD - at.LatitudeD) * f, at.LongitudeD + (from.LongitudeD - at.LongitudeD) * f);
		}

		/// <summary>East and north metres of the point from the origin, in the plane touching the origin.</summary>
		private static void Local(ICoordinate origin, ICoordinate point, out double x, out double y)
		{
			double metresPerDegree = Coordinate.EarthRadius * Math.PI / 180.0;
			x = (point.LongitudeD - origin.LongitudeD) * metresPerDegree * Math.Cos(origin.LatitudeD * Math.PI / 180.0);
			y = (point.LatitudeD - origin.LatitudeD) * metresPerDegree;
		}

		/// <summary>Metres from the position to the section from a to b.</summary>
		private static double DistanceToSection(Coordinate a, Coordinate b, Coordinate position)
		{
			double bx, by, px, py;
			Local(a, b, out bx, out by);
			Local(a, position, out px, out py);
			double l2 = bx * bx + by * by;
			double t = l2 == 0 ? 0 : Math.Max(0, Math.Min(1, (px * bx + py * by) / l2));
			return Math.Sqrt((px - t * bx) * (px - t * bx) + (py - t * by) * (py - t * by));
		}

		/// <summary>Whether the position lies inside the closed polygon of the shape's points.</summary>
		private static bool IsInside(ProjectedShape shape, Coordinate position)
		{
			bool inside = false;
			for (int i = 0, j = shape.Count - 1; i < shape.Count; j = i++)
			{
				Coordinate a = shape[i], b = shape[j];
				if ((a.LatitudeD > position.LatitudeD) != (b.LatitudeD > position.LatitudeD)
					&& position.LongitudeD < (b.LongitudeD - a.LongitudeD) * (position.LatitudeD - a.LatitudeD) / (b.LatitudeD - a.LatitudeD) + a.LongitudeD)
					inside = !inside;
			}
			return inside;
		}

		/// <summary>
		/// The line moves with the vessel, while what it was laid against keeps its place on the
		/// chart (the line where it was placed): that crosses the line once the vessel has moved
		/// towards it across the line's direction.
		/// </summary>
		private static bool IsIndexCrossed(ParallelIndexLine line, Coordinate position)
		{
			if (line.Count < 2 || line.Reference == null)
				return false;
			double bx, by, rx, ry, vx, vy;
			Local(line[0], line[1], out bx, out by);
			Local(line[0], line.Reference, out rx, out ry);
			Local(line[0], position, out vx, out vy);
			double side = bx * ry - by * rx;
			double moved = bx * (vy - ry) - by * (vx - rx);
			return side * moved < 0;
		}
		#endregion
	}
}
