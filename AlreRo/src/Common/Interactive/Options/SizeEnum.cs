using System;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The size of a symbol or of text on the chart.
	/// </summary>
	public enum SizeEnum
	{
		Normal,
		Larger,
		Largest
	}
}
