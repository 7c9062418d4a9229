using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// A latitude: the angle north of the equator (south negative); base unit the radian.
	/// (Written with the map layer, which needs it for Coordinate.)
	/// </summary>
	[Serializable]
	public abstract class Latitude : Angle
	{
		protected Latitude(double baseValue) : base(baseValue)
		{
		}

		[Serializable]
		public class Degree : Latitude
		{
			public Degree(double value) : base(value * Math.PI / 180.0) { }
			public override string Abbreviation { get { return "°"; } }
			protected override double UnitFactor { get { return Math.PI / 180.0; } }
		}
	}
}
