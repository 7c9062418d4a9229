using System;
using System.Drawing;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Modeling.Mapping.View
{
	/// <summary>
	/// Drawing a view state off the screen: an area of the view, redrawn at another size (a
	/// printed page, a preview, an image file) with the chosen managers' objects.
	/// </summary>
	public partial class ViewState
	{
		#region Fields
		private BufferMode mBufferStatus = BufferMode.Current;
		#endregion

		#region Properties
		/// <summary>True while the view showing the state shows one chosen chart.</summary>
		public bool SingleChartMode
		{
			get
			{
				AlreRo.Common.Interactive.Mapping.View.MapView view = mMapView as AlreRo.Common.Interactive.Mapping.View.MapView;
				return view != null && !view.InMultipleChartMode;
			}
		}

		public BufferMode BufferStatus
		{
			get { return mBufferStatus; }
			set { mBufferStatus = value; }
		}
		#endregion

		#region Methods
		public void Draw(RectangleF source, Graphics graphics, Size size, Point location, object[] managers, int xScale, int yScale)
		{
			using (Bitmap bitmap = new Bitmap(size.Width, size.Height))
			{
				DrawArea(source, bitmap, managers, xScale, yScale);
				GraphicsUnit unit = graphics.PageUnit;
				graphics.PageUnit = GraphicsUnit.Pixel;
				graphics.DrawImage(bitmap, location.X, location.Y, size.Width, size.Height);
				graphics.PageUnit = unit;
			}
		}

		public void Draw(Rectangle source, Bitmap bitmap, object[] managers, int xScale, int yScale)
		{
			DrawArea(source, bitmap, managers, xScale, yScale);
		}

		/// <summary>
		/// A copy of the state centred on the source area, sized to the bitmap divided by the scales
		/// and zoomed so the area fills it, draws the chart and the objects of the managers that draw
		/// on views; the graphics magnifies them by the scales.
		/// </summary>
		private void DrawArea(RectangleF source, Bitmap bitmap, object[] managers, int xScale, int yScale)
		{
			xScale = Math.Max(1, xScale);
			yScale = Math.Max(1, yScale);
			ViewState area = (ViewState)Copy();
			area.mSize = new Size(Math.Max(1, bitmap.Width / xScale), Math.Max(1, bitmap.Height / yScale));
			area.mMetersPerPixel = mMetersPerPixel * source.Width / area.mSize.Width;
			area.mCenter = new Coordinate(source.X + source.Width / 2f, source.Y + source.Height / 2f, this);
			area.mBufferStatus = BufferMode.Update;
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.ScaleTransform(xScale, yScale);
				area.Draw(graphics);
				if (managers != null)
					foreach (object manager in managers)
					{
						ProjectedShapeManager shapes = manager as ProjectedShapeManager;
						if (shapes != null)
							shapes.Draw(graphics, area);
					}
			}
		}
		#endregion
	}
}
