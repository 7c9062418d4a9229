using System;

namespace AlreRo.Common.Interactive.Navigation
{
	/// <summary>
	/// How the simulated vessel's propellers are worked: one lever for all, or one lever each
	/// (the profiles store the number).
	/// </summary>
	public enum PropControl
	{
		Single,
		Twin
	}
}
