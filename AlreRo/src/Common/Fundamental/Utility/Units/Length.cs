/*
 * Length keeps every distance in metres: each nested unit class turns its value into metres in its
 * constructor, using the factor its UnitFactor reports, so lengths of different units compare and
 * convert through the base value. GetOptimal picks a display unit from the current unit system,
 * using a short unit below that system's distance threshold.
 */
using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A distance; base unit the metre.
	/// </summary>
	[Serializable]
	public abstract class Length : Measure
	{
		/// <summary>
		/// These are exact metres per unit. NauticalMile, StatuteMile and Foot use them both in
		/// their constructors and in UnitFactor, so a change here moves both.
		/// </summary>
		public const double METERS_PER_NAUTICAL_MILE = 1852.0;
		public const double METERS_PER_STATUTE_MILE = 1609.344;
		public const double METERS_PER_FOOT = 0.3048;

		protected Length(double baseValue) : base(baseValue)
		{
		}

		#region Units
		[Serializable]
		public class Meter : Length
		{
			/// <summary>
			/// The value is already in metres, so it is stored as given.
			/// </summary>
			public Meter(double value) : base(value) { }
			public override string Abbreviation { get { return "m"; } }
			protected override double UnitFactor { get { return 1.0; } }
		}

		[Serializable]
		public class Kilometer : Length
		{
			public Kilometer(double value) : base(value * 1000.0) { }
			public override string Abbreviation { get { return "km"; } }
			protected override double UnitFactor { get { return 1000.0; } }
		}

		[Serializable]
		public class NauticalMile : Length
		{
			/// <summary>
			/// The value is converted to metres at once: new NauticalMile(2) holds 3704.
			/// </summary>
			public NauticalMile(double value) : base(value * METERS_PER_NAUTICAL_MILE) { }
			public override string Abbreviation { get { return "nm"; } }
			protected override double UnitFactor { get { return METERS_PER_NAUTICAL_MILE; } }
		}

		[Serializable]
		public class StatuteMile : Length
		{
			public StatuteMile(double value) : base(value * METERS_PER_STATUTE_MILE) { }
			public override string Abbreviation { get { return "mi"; } }
			protected override double UnitFactor { get { return METERS_PER_STATUTE_MILE; } }
		}

		[Serializable]
		public class Foot : Length
		{
			public Foot(double value) : base(value * METERS_PER_FOOT) { }
			public override string Abbreviation { get { return "ft"; } }
			protected override double UnitFactor { get { return METERS_PER_FOOT; } }
		}
		#endregion

		/// <summary>
		/// No distance.
		/// </summary>
		public static Length Default
		{
			get { return new Meter(0); }
		}

		/// <summary>
		/// A length of the base value (metres), as profiles store them.
		/// </summary>
		public static Length CreateDefault(double baseValue)
		{
			return new Meter(baseValue);
		}

		public double ToMeter()
		{
			return BaseValue;
		}

		public double ToNauticalMile()
		{
			return BaseValue / METERS_PER_NAUTICAL_MILE;
		}

		/// <summary>
		/// The distance unit of the unit system; below its distance threshold the short unit
		/// (feet with statute miles, metres otherwise).
		/// </summary>
		public override Measure GetOptimal()
		{
			UnitSystem units = CurrentUnits;
			// The magnitude is compared, so a negative distance gets the same unit as its
			// positive. With a null threshold the short unit is never chosen.
			if (units.DistanceThreshold != null && Math.Abs(BaseValue) < units.DistanceThreshold.BaseValue)
			{
				// For example, 100 m below the threshold with statute miles gives Foot(about
				// 328.08). Any other distance unit gives metres.
				if (units.DistanceUnits == UnitSystem.DistanceUnit.StatuteMiles)
					return new Foot(BaseValue / METERS_PER_FOOT);
				return new Meter(BaseValue);
			}
			switch (units.DistanceUnits)
			{
				case UnitSystem.DistanceUnit.StatuteMiles:
					return new StatuteMile(BaseValue / METERS_PER_STATUTE_MILE);
				case UnitSystem.DistanceUnit.Kilometers:
					return new Kilometer(BaseValue / 1000.0);
				// Nautical miles also cover any distance unit not named above.
				default:
					return new NauticalMile(BaseValue / METERS_PER_NAUTICAL_MILE);
			}
		}
	}
}
