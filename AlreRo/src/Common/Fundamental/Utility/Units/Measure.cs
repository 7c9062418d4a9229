using System;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A quantity held in its base unit (radians for angles, metres for lengths, metres per second
	/// for speeds) and shown in the unit of its class. The profiles store BaseValue and read it back
	/// with the measure's CreateDefault. Two measures are equal when their base values differ by
	/// less than a billionth, so stepped values meet their limits.
	/// </summary>
	[Serializable]
	public abstract class Measure
	{
		#region Fields
		private double mBaseValue;
		private const double Tolerance = 1e-9;
		#endregion

		protected Measure(double baseValue)
		{
			mBaseValue = baseValue;
		}

		#region Properties
		/// <summary>The value in the base unit.</summary>
		public double BaseValue
		{
			get { return mBaseValue; }
		}

		/// <summary>The value in the measure's own unit.</summary>
		public double Value
		{
			get { return mBaseValue / UnitFactor; }
		}

		/// <summary>True when the measure holds no value.</summary>
		public bool IsNaN
		{
			get { return Double.IsNaN(mBaseValue); }
		}

		/// <summary>The unit's abbreviation.</summary>
		public abstract string Abbreviation { get; }

		/// <summary>Base units in one of the measure's units.</summary>
		protected abstract double UnitFactor { get; }

		/// <summary>
		/// The unit system registered as "UnitSystem", or the defaults.
		/// </summary>
		protected static UnitSystem CurrentUnits
		{
			get { return ComponentToolbox.GetComponent("UnitSystem") as UnitSystem ?? new UnitSystem(); }
		}
		#endregion

		/// <summary>
		/// The measure in the unit it is best shown in; by default its own.
		/// </summary>
		public virtual Measure GetOptimal()
		{
			return this;
		}

		/// <summary>
		/// A measure of the same class (and unit) holding the base value.
		/// </summary>
		public Measure CreateFromBaseValue(double baseValue)
		{
			Measure measure = (Measure)MemberwiseClone();
			measure.mBaseValue = baseValue;
			return measure;
		}

		#region Equality
		public static bool operator ==(Measure a, Measure b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (a is null || b is null)
				return false;
			return Math.Abs(a.mBaseValue - b.mBaseValue) < Tolerance;
		}

		public static bool operator !=(Measure a, Measure b)
		{
			return !(a == b);
		}

		/// <summary>Orders measures of one kind by their base values (a NaN compares false).</summary>
		public static bool operator <(Measure a, Measure b)
		{
			return a.mBaseValue < b.mBaseValue;
		}

		public static bool operator >(Measure a, Measure b)
		{
			return a.mBaseValue > b.mBaseValue;
		}

		public static bool operator <=(Measure a, Measure b)
		{
			return a < b || a == b;
		}

		public static bool operator >=(Measure a, Measure b)
		{
			return a > b || a == b;
		}

		public override bool Equals(object obj)
		{
			Measure other = obj as Measure;
			return !(other is null) && other.GetType().BaseType == GetType().BaseType && this == other;
		}

		public override int GetHashCode()
		{
			return GetType().BaseType.GetHashCode();
		}
		#endregion

		public override string ToString()
		{
			return Value.ToString() + " " + Abbreviation;
		}
	}
}
