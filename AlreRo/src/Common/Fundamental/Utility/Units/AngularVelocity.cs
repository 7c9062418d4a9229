using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A rate of turn; base unit the radian per second (NMEA ROT gives degrees per minute).
	/// </summary>
	[Serializable]
	public abstract class AngularVelocity : Measure
	{
		public const double RPS_PER_DEGREE_PER_MINUTE = Math.PI / 180.0 / 60.0;

		protected AngularVelocity(double baseValue) : base(baseValue)
		{
		}

		#region Units
		[Serializable]
		public class RadianPerSecond : AngularVelocity
		{
			public RadianPerSecond(double value) : base(value) { }
			public override string Abbreviation { get { return "rad/s"; } }
			protected override double UnitFactor { get { return 1.0; } }
		}

		[Serializable]
		public class DegreePerMinute : AngularVelocity
		{
			public DegreePerMinute(double value) : base(value * RPS_PER_DEGREE_PER_MINUTE) { }
			public override string Abbreviation { get { return "°/min"; } }
			protected override double UnitFactor { get { return RPS_PER_DEGREE_PER_MINUTE; } }
		}
		#endregion

		/// <summary>
		/// A rate of the base value (radians per second), as profiles store them.
		/// </summary>
		public static AngularVelocity CreateDefault(double baseValue)
		{
			return new RadianPerSecond(baseValue);
		}

		public double ToDegreesPerMinute()
		{
			return BaseValue / RPS_PER_DEGREE_PER_MINUTE;
		}

		/// <summary>
		/// Rates of turn are shown in degrees per minute.
		/// </summary>
		public override Measure GetOptimal()
		{
			return new DegreePerMinute(ToDegreesPerMinute());
		}
	}
}
