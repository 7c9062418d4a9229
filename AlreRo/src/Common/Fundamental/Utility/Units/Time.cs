using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A span of time (the alarms' intervals and times to the closest approach); base unit the second.
	/// </summary>
	[Serializable]
	public abstract class Time : Measure
	{
		protected Time(double baseValue) : base(baseValue)
		{
		}

		#region Units
		[Serializable]
		public class Second : Time
		{
			public Second(double value) : base(value) { }
			public override string Abbreviation { get { return "s"; } }
			protected override double UnitFactor { get { return 1.0; } }
		}
		#endregion

		/// <summary>
		/// A time of the base value (seconds), as profiles store them.
		/// </summary>
		public static Time CreateDefault(double baseValue)
		{
			return new Second(baseValue);
		}
	}
}
