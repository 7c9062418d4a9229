using System;
using System.Drawing;

namespace AlreRo.Common.Modeling.Mapping.Chart
{
	/// <summary>
	/// A loaded raster (picture) chart, drawn in its own pixels.
	/// </summary>
	public interface IRasterChart
	{
		IRasterChartInfo RasterChartInfo { get; }

		/// <summary>The chart's entry in the chart lists (the key it is cached by).</summary>
		ISingleChartInfo SingleChartInfo { get; }

		/// <summary>Draws the source area of the chart (chart pixels) into the destination area of the bitmap; false when it could not.</summary>
		bool Draw(Bitmap bitmap, Rectangle source, Rectangle destination);
	}
}
