using System;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Modeling.Orienteering
{
	/// <summary>
	/// A point of a route: a position the vessel steers for, reached once it is within the
	/// waypoint's arrival radius.
	/// </summary>
	[Serializable]
	public class Waypoint : Coordinate
	{
		#region Fields
		/// <summary>Arrival radius of a waypoint that was given none.</summary>
		public static readonly Length DefaultArrivalRadius = new Length.Meter(100);

		private Length mArrivalRadius;
		[NonSerialized]
		private ProjectedShape mParentShape;
		#endregion

		public Waypoint(ICoordinate coordinate)
			: base(coordinate)
		{
		}

		#region Properties
		/// <summary>The route the waypoint belongs to, or null.</summary>
		public ProjectedShape ParentShape
		{
			get { return mParentShape; }
			set { mParentShape = value; }
		}

		public Length ArrivalRadius
		{
			get { return mArrivalRadius ?? DefaultArrivalRadius; }
			set { mArrivalRadius = value; }
		}
		#endregion

		/// <summary>True when the position is within the arrival radius.</summary>
		public bool IsArrived(ICoordinate position)
		{
			return TrueDistanceTo(position).BaseValue <= ArrivalRadius.BaseValue;
		}
	}
}
