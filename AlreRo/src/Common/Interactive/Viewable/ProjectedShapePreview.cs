using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Common.Interactive.Viewable
{
	/// <summary>
	/// Draws a shape on its own, north up, fitted into a thumbnail (the NavManager's thumbnails
	/// and summary): lines through the points of a route, zone or track, a dot or the mark's
	/// picture for a mark. Positions are projected Mercator-like so shapes keep their form.
	/// </summary>
	public class ProjectedShapePreview : IDisposable
	{
		#region Fields
		private const float mMargin = 0.1f;
		private ProjectedShape mShape;
		private Pen mPen = new Pen(Color.DarkBlue, 2);
		private Brush mBrush = new SolidBrush(Color.DarkBlue);
		#endregion

		public ProjectedShapePreview(ProjectedShape shape)
		{
			mShape = shape;
		}

		/// <summary>The shape drawn (null draws nothing but the background).</summary>
		public ProjectedShape Shape
		{
			get { return mShape; }
			set { mShape = value; }
		}

		/// <summary>Draws into the whole bitmap.</summary>
		public void Draw(Bitmap bitmap, int orientation)
		{
			Draw(bitmap, bitmap.Size, orientation);
		}

		/// <summary>
		/// Draws into the top-left area of the given size of the bitmap (the rest is left for a
		/// label). Orientation 1 is north up, the only one the NavManager asks for.
		/// </summary>
		public void Draw(Bitmap bitmap, Size size, int orientation)
		{
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.FillRectangle(Brushes.White, 0, 0, size.Width, size.Height);
				if (mShape == null || mShape.Count == 0)
					return;

				Marker marker = mShape as Marker;
				if (marker != null)
				{
					Bitmap picture = LoadPicture(marker.BitmapName);
					if (picture != null)
					{
						float scale = Math.Min(1f, Math.Min((float)size.Width / picture.Width, (float)size.Height / picture.Height));
						float w = picture.Width * scale, h = picture.Height * scale;
						g.DrawImage(picture, (size.Width - w) / 2, (size.Height - h) / 2, w, h);
						return;
					}
				}

				PointF[] points = Fit(size);
				if (points.Length == 1)
					g.FillEllipse(mBrush, points[0].X - 4, points[0].Y - 4, 8, 8);
				else
				{
					g.DrawLines(mPen, points);
					if (mShape is Zone)
						g.DrawLine(mPen, points[points.Length - 1], points[0]);
					foreach (PointF p in points)
						g.FillEllipse(mBrush, p.X - 2, p.Y - 2, 4, 4);
				}
			}
		}

		/// <summary>The shape's points in pixels, scaled alike on both axes to fill the area less its margin.</summary>
		private PointF[] Fit(Size size)
		{
			int n = mShape.Count;
			double[] xs = new double[n], ys = new double[n];
			double minX = double.MaxValue, maxX = double.MinValue, minY = double.MaxValue, maxY = double.MinValue;
			for (int i = 0; i < n; i++)
			{
				Coordinate c = mShape[i];
				double lat = Math.Max(-85.0, Math.Min(85.0, c.LatitudeD)) * Math.PI / 180.0;
				xs[i] = c.LongitudeD * Math.PI / 180.0;
				ys[i] = -Math.Log(Math.Tan(Math.PI / 4 + lat / 2));
				minX = Math.Min(minX, xs[i]); maxX = Math.Max(maxX, xs[i]);
				minY = Math.Min(minY, ys[i]); maxY = Math.Max(maxY, ys[i]);
			}
			double width = size.Width * (1 - 2 * mMargin), height = size.Height * (1 - 2 * mMargin);
			double spanX = maxX - minX, spanY = maxY - minY;
			double scale = (spanX <= 0 && spanY <= 0) ? 0 : Math.Min(spanX > 0 ? width / spanX : double.MaxValue, spanY > 0 ? height / spanY : double.MaxValue);
			PointF[] points = new PointF[n];
			for (int i = 0; i < n; i++)
				points[i] = new PointF((float)(size.Width / 2.0 + (xs[i] - (minX + maxX) / 2) * scale),
					(float)(size.Height / 2.0 + (ys[i] - (minY + maxY) / 2) * scale));
			return points;
		}

		/// <summary>A picture file (a fish location's photo) or the program's bitmap of that name; null when none.</summary>
		private static Bitmap LoadPicture(string name)
		{
			if (name == null || name.Length == 0)
				return null;
			try
			{
				if (File.Exists(name))
					return new Bitmap(name);
				ResourceManager resources = ComponentToolbox.GetComponent("ResourceManager") as ResourceManager;
				return resources != null ? resources.LoadBitmap(name) : null;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "ProjectedShapePreview.LoadPicture");
				return null;
			}
		}

		public void Dispose()
		{
			mPen.Dispose();
			mBrush.Dispose();
		}
	}
}
