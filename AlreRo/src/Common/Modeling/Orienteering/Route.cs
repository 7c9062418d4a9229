using System;
using System.Runtime.Serialization;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A route: waypoints the vessel steers for one after another. Navigating it, the leg is the
	/// index of the waypoint steered for; arriving at it (within its arrival radius) the next one
	/// is steered for, and the route is done after the last.
	/// </summary>
	[Serializable]
	public class Route : ProjectedShape
	{
		#region Fields
		/// <summary>Turning radius and cross-track distance of a route that was given none.</summary>
		public static readonly Length DefaultTurningRadius = new Length.NauticalMile(0.1);
		public static readonly Length DefaultCrossTrackDistance = new Length.NauticalMile(0.1);

		[OptionalField]
		private Length mTurningRadius;
		[OptionalField]
		private Length mCrossTrackDistance;
		#endregion

		/// <summary>The radius the vessel turns with from one leg onto the next.</summary>
		public Length TurningRadius
		{
			get { return mTurningRadius ?? DefaultTurningRadius; }
			set { mTurningRadius = value; OnModified(); }
		}

		/// <summary>How far the vessel may stray from a leg (the XTD limit either side).</summary>
		public Length CrossTrackDistance
		{
			get { return mCrossTrackDistance ?? DefaultCrossTrackDistance; }
			set { mCrossTrackDistance = value; OnModified(); }
		}

		/// <summary>
		/// The leg to steer for at the position: the leg itself, or the next one once its
		/// waypoint is reached; -1 when the last waypoint is reached (or the leg is off the route).
		/// </summary>
		public int NextLeg(int leg, ICoordinate position)
		{
			if (leg < 0 || leg >= Count)
				return -1;
			if (!GetWaypoint(leg).IsArrived(position))
				return leg;
			return leg + 1 < Count ? leg + 1 : -1;
		}

		/// <summary>The waypoint of the index (a plain point counts with the default radius).</summary>
		public Waypoint GetWaypoint(int index)
		{
			Waypoint waypoint = this[index] as Waypoint ?? new Waypoint(this[index]);
			waypoint.ParentShape = this;
			return waypoint;
		}
	}
}
