using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// An angle; base unit the radian. Angles add, subtract and scale.
	/// </summary>
	[Serializable]
	public abstract class Angle : Measure
	{
		protected Angle(double baseValue) : base(baseValue)
		{
		}

		#region Units
		[Serializable]
		public class Radian : Angle
		{
			public Radian(double value) : base(value) { }
			public override string Abbreviation { get { return "rad"; } }
			protected override double UnitFactor { get { return 1.0; } }
		}

		[Serializable]
		public class Degree : Angle
		{
			public Degree(double value) : base(value * Math.PI / 180.0) { }
			public override string Abbreviation { get { return "°"; } }
			protected override double UnitFactor { get { return Math.PI / 180.0; } }
		}
		#endregion

		/// <summary>
		/// No angle.
		/// </summary>
		public static Angle Default
		{
			get { return new Radian(0); }
		}

		/// <summary>
		/// An angle of the base value (radians), as profiles store them.
		/// </summary>
		public static Angle CreateDefault(double baseValue)
		{
			return new Radian(baseValue);
		}

		public double ToRadian()
		{
			return BaseValue;
		}

		public double ToDegree()
		{
			return BaseValue * 180.0 / Math.PI;
		}

		/// <summary>
		/// The same direction within -180° to 180°, so a difference of courses is the turn
		/// between them.
		/// </summary>
		public Angle Mapped
		{
			get
			{
				double value = Math.IEEERemainder(BaseValue, 2 * Math.PI);
				return (Angle)CreateFromBaseValue(value);
			}
		}

		/// <summary>
		/// Angles are shown in degrees.
		/// </summary>
		public override Measure GetOptimal()
		{
			return new Degree(ToDegree());
		}

		#region Arithmetic
		public static Angle operator +(Angle a, Angle b)
		{
			return (Angle)a.CreateFromBaseValue(a.BaseValue + b.BaseValue);
		}

		public static Angle operator -(Angle a, Angle b)
		{
			return (Angle)a.CreateFromBaseValue(a.BaseValue - b.BaseValue);
		}

		public static Angle operator *(Angle a, double factor)
		{
			return (Angle)a.CreateFromBaseValue(a.BaseValue * factor);
		}

		public static Angle operator /(Angle a, double divisor)
		{
			return (Angle)a.CreateFromBaseValue(a.BaseValue / divisor);
		}
		#endregion
	}

	/// <summary>
	/// A bearing: an angle measured from true or magnetic north, shown with the north it is
	/// measured from ("T" or "M") where the readout asks for it.
	/// </summary>
	[Serializable]
	public class AngleMeasure : Angle
	{
		#region Fields
		private bool mMagnetic;
		private bool mShowTMinTitle;
		#endregion

		public AngleMeasure(double degrees, bool magnetic, bool showTMinTitle)
			: base(degrees * Math.PI / 180.0)
		{
			mMagnetic = magnetic;
			mShowTMinTitle = showTMinTitle;
		}

		/// <summary>
		/// A right angle.
		/// </summary>
		public static Angle PIOverTwo
		{
			get { return new Radian(Math.PI / 2); }
		}

		/// <summary>
		/// Whether a readout title names the north ("T"/"M") after the unit.
		/// </summary>
		public bool ShowTMinTitle
		{
			get { return mShowTMinTitle; }
		}

		public string NorthString
		{
			get { return mMagnetic ? "M" : "T"; }
		}

		public override string Abbreviation { get { return "°"; } }
		protected override double UnitFactor { get { return Math.PI / 180.0; } }

		/// <summary>
		/// A bearing is already in degrees.
		/// </summary>
		public override Measure GetOptimal()
		{
			return this;
		}
	}
}
