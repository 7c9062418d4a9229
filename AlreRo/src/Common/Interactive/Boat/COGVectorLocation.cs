using System;

namespace AlreRo.Common.Interactive.Boat
{
	/// <summary>
	/// Where the own vessel's COG vector starts.
	/// </summary>
	public enum COGVectorLocation
	{
		ConningPosition,
		Bow,
		Center
	}
}
