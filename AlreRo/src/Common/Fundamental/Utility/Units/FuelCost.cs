using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// The price of fuel; base unit the price of a litre (in the user's currency).
	/// </summary>
	[Serializable]
	public abstract class FuelCost : Measure
	{
		protected FuelCost(double baseValue) : base(baseValue)
		{
		}

		#region Units
		[Serializable]
		public class PerLiter : FuelCost
		{
			public PerLiter(double value) : base(value) { }
			public override string Abbreviation { get { return "/l"; } }
			protected override double UnitFactor { get { return 1.0; } }
		}
		#endregion

		/// <summary>
		/// A price of the base value (per litre), as profiles store them.
		/// </summary>
		public static FuelCost CreateDefault(double baseValue)
		{
			return new PerLiter(baseValue);
		}
	}
}
