using System;

namespace AlreRo.Common.Fundamental.Utility.Units
{
	/// <summary>
	/// The systems of units (saved by older versions as Measure+UnitSystems), in the order of
	/// UnitSystem.DistanceUnit.
	/// </summary>
	[Serializable]
	public enum UnitSystems
	{
		Nautical,
		Statute,
		Metric
	}
}
