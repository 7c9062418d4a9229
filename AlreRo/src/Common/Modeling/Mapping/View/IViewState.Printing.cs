using System;
using System.Drawing;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// The view state's members for drawing it off the screen (printing, print preview, saving to
	/// image files).
	/// </summary>
	public partial interface IViewState
	{
		/// <summary>True while the view shows one chosen chart rather than every chart at once.</summary>
		bool SingleChartMode { get; }

		/// <summary>Whether the chart picture is drawn again at the next draw.</summary>
		BufferMode BufferStatus { get; set; }

		/// <summary>
		/// Draws the source area (view pixels) of the view, with the given managers' objects, into a
		/// picture of the given size in pixels, and puts it on the graphics at the location (pixels).
		/// Symbols and lines are magnified by the scales (the output's dots per screen pixel).
		/// </summary>
		void Draw(RectangleF source, Graphics graphics, Size size, Point location, object[] managers, int xScale, int yScale);

		/// <summary>Draws the source area of the view, with the managers' objects, to fill the bitmap.</summary>
		void Draw(Rectangle source, Bitmap bitmap, object[] managers, int xScale, int yScale);
	}
}
