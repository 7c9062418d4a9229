using System;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// The vessels a simulation can sail (the profiles store the number: 0, 1, 2).
	/// </summary>
	public enum SimulatorVessels
	{
		Triton,
		Poseidon,
		Osaka
	}
}
