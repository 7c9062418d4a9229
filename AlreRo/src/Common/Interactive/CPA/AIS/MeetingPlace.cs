using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.CPA.AIS
{
	/// <summary>
	/// Where and when the own ship meets an AIS target: both held at their speed and course, the
	/// time of their closest approach (TCPA), the distance between them then (CPA) and the point
	/// halfway between the two ships then. None while the two draw apart (or keep their distance).
	/// </summary>
	public class MeetingPlace
	{
		#region Fields
		private ShipInfo mShip;
		private Coordinate mPosition;
		private DateTime mTime;
		private Length mDistance;
		#endregion

		private MeetingPlace(ShipInfo ship, Coordinate position, DateTime time, Length distance)
		{
			mShip = ship;
			mPosition = position;
			mTime = time;
			mDistance = distance;
		}

		#region Properties
		public ShipInfo Ship
		{
			get { return mShip; }
		}

		public Coordinate Position
		{
			get { return mPosition; }
		}

		/// <summary>UTC time of the meeting.</summary>
		public DateTime Time
		{
			get { return mTime; }
		}

		/// <summary>The distance between the two ships at the meeting (the CPA).</summary>
		public Length Distance
		{
			get { return mDistance; }
		}

		/// <summary>The colour the target's meeting place is drawn in.</summary>
		public Color Color
		{
			get { return ShipInfo.GetMeetingPlaceColor(mShip); }
		}
		#endregion

		/// <summary>
		/// The meeting place of the own ship (its last step) and the target; null without both
		/// positions or while they are not closing.
		/// </summary>
		public static MeetingPlace Find(Step ownShip, ShipInfo target)
		{
			if (ownShip == null || target == null || target.Position == null)
				return null;
			// East/north metres in the plane touching the own ship's position.
			double metresPerDegree = Coordinate.EarthRadius * Math.PI / 180.0;
			double cosLat = Math.Cos(ownShip.LatitudeD * Math.PI / 180.0);
			double rx = (target.Position.LongitudeD - ownShip.LongitudeD) * metresPerDegree * cosLat;
			double ry = (target.Position.LatitudeD - ownShip.LatitudeD) * metresPerDegree;
			double ox, oy, tx, ty;
			Velocity(ownShip.Speed == null ? 0 : ownShip.Speed.BaseValue, ownShip.TrueCourse, out ox, out oy);
			Velocity(target.SOG == null ? 0 : target.SOG.BaseValue, target.COG, out tx, out ty);
			double vx = tx - ox, vy = ty - oy;
			double v2 = vx * vx + vy * vy;
			if (v2 < 1e-9)
				return null;
			double seconds = -(rx * vx + ry * vy) / v2;
			if (seconds <= 0)
				return null;
			double x = (ox * seconds + rx + tx * seconds) / 2;
			double y = (oy * seconds + ry + ty * seconds) / 2;
			Coordinate place = new Coordinate(ownShip.LatitudeD + y / metresPerDegree, ownShip.LongitudeD + x / (metresPerDegree * cosLat));
			double dx = rx + vx * seconds, dy = ry + vy * seconds;
			return new MeetingPlace(target, place, DateTime.UtcNow.AddSeconds(seconds), new Length.NauticalMile(Math.Sqrt(dx * dx + dy * dy) / Length.METERS_PER_NAUTICAL_MILE));
		}

		private static void Velocity(double speed, Fundamental.Utility.Units.Angle course, out double east, out double north)
		{
			double radians = course == null ? 0 : course.ToRadian();
			east = speed * Math.Sin(radians);
			north = speed * Math.Cos(radians);
		}
	}
}
