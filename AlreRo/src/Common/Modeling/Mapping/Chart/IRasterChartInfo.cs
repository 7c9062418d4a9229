using System;
using System.Drawing;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// An installed raster (picture) chart: its entry in the chart lists and its size in pixels.
	/// </summary>
	public interface IRasterChartInfo : ISingleChartInfo
	{
		/// <summary>The chart picture's size in pixels.</summary>
		Size Size { get; }
	}
}
