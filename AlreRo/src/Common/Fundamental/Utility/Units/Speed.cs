/*
 * Speeds are held in metres per second: each unit class multiplies its argument by its factor when
 * it is built, and Value divides by the same factor, so any unit reads back what it was given.
 * GetOptimal converts the base value into the unit the current unit system names. Subtraction
 * works on base values and keeps the first operand's unit.
 */
using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A speed; base unit the metre per second.
	/// </summary>
	[Serializable]
	public abstract class Speed : Measure
	{
		public const double MPS_PER_KNOT = 1852.0 / 3600.0;
		public const double MPS_PER_KMH = 1.0 / 3.6;
		public const double MPS_PER_MPH = 1609.344 / 3600.0;

		protected Speed(double baseValue) : base(baseValue)
		{
		}

		#region Units
		[Serializable]
		public class MeterPerSecond : Speed
		{
			public MeterPerSecond(double value) : base(value) { }
			public override string Abbreviation { get { return "m/s"; } }
			protected override double UnitFactor { get { return 1.0; } }
		}

		[Serializable]
		public class Knot : Speed
		{
			/// <summary>
			/// Example: new Knot(10) stores 10 × 1852 / 3600 ≈ 5.144 m/s, and its Value divides by
			/// the same factor to give 10 again.
			/// </summary>
			public Knot(double value) : base(value * MPS_PER_KNOT) { }
			public override string Abbreviation { get { return "kn"; } }
			protected override double UnitFactor { get { return MPS_PER_KNOT; } }
		}

		[Serializable]
		public class KilometerPerHour : Speed
		{
			public KilometerPerHour(double value) : base(value * MPS_PER_KMH) { }
			public override string Abbreviation { get { return "km/h"; } }
			protected override double UnitFactor { get { return MPS_PER_KMH; } }
		}

		[Serializable]
		public class MilePerHour : Speed
		{
			public MilePerHour(double value) : base(value * MPS_PER_MPH) { }
			public override string Abbreviation { get { return "mph"; } }
			protected override double UnitFactor { get { return MPS_PER_MPH; } }
		}
		#endregion

		/// <summary>
		/// Standing still.
		/// </summary>
		public static Speed Default
		{
			get { return new MeterPerSecond(0); }
		}

		/// <summary>
		/// A speed of the base value (metres per second), as profiles store them.
		/// </summary>
		public static Speed CreateDefault(double baseValue)
		{
			return new MeterPerSecond(baseValue);
		}

		public double ToKilometersPerHour()
		{
			return BaseValue / MPS_PER_KMH;
		}

		/// <summary>
		/// The speed unit of the unit system.
		/// </summary>
		public override Measure GetOptimal()
		{
			// If no unit system is registered, CurrentUnits supplies a new default one. Any unit
			// not listed here, knots among them, takes the default branch.
			switch (CurrentUnits.SpeedUnits)
			{
				case UnitSystem.SpeedUnit.KilometersPerHour:
					return new KilometerPerHour(BaseValue / MPS_PER_KMH);
				case UnitSystem.SpeedUnit.MilesPerHour:
					return new MilePerHour(BaseValue / MPS_PER_MPH);
				case UnitSystem.SpeedUnit.MetersPerSecond:
					return new MeterPerSecond(BaseValue);
				default:
					return new Knot(BaseValue / MPS_PER_KNOT);
			}
		}

		#region Arithmetic
		/// <summary>The change of speed, in the unit of the first.</summary>
		public static Speed operator -(Speed a, Speed b)
		{
			// The result is a clone of a, so it keeps a's unit: Knot(10) minus MeterPerSecond(2)
			// is about 3.144 m/s, read as about 6.11 kn.
			return (Speed)a.CreateFromBaseValue(a.BaseValue - b.BaseValue);
		}
		#endregion
	}
}
