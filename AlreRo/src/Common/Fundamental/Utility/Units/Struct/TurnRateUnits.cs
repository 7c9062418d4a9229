namespace AlreRo.Common.Fundamental.Utility.Units.Struct
{
	/// <summary>
	/// The turn rate units under the numbers the profiles store (those of UnitSystem.TurnRateUnit).
	/// </summary>
	public enum TurnRateUnits
	{
		degreesPerMinute = (int)UnitSystem.TurnRateUnit.DegreesPerMinute,
		degreesPerSecond = (int)UnitSystem.TurnRateUnit.DegreesPerSecond
	}
}
