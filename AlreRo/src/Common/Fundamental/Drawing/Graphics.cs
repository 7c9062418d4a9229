using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace AlreRo.Common.Fundamental.Drawing
{
	/// <summary>
	/// The program's drawing surface over a System.Drawing.Graphics: outlined and filled shapes
	/// drawn with the program's pens and brushes, antialiased when the program says so.
	/// </summary>
	public class Graphics : IDisposable
	{
		#region Fields
		private static bool mAntialiasing = true;
		private static Font mFont = new Font("Arial", 8f);
		private System.Drawing.Graphics mGraphics;
		private Size mSize;
		#endregion

		public Graphics(System.Drawing.Graphics graphics, Size size)
		{
			mGraphics = graphics;
			mSize = size;
			if (mAntialiasing)
				mGraphics.SmoothingMode = SmoothingMode.AntiAlias;
		}

		/// <summary>True draws shapes and text smoothed (printing turns it off).</summary>
		public static bool Antialiasing
		{
			get { return mAntialiasing; }
			set { mAntialiasing = value; }
		}

		/// <summary>The font the chart's texts are drawn in (the general options' font).</summary>
		public static Font Font
		{
			get { return mFont; }
		}

		/// <summary>Sets the chart's text font; an unknown name gives the system's sans serif.</summary>
		public static void SetFont(string name, float size, bool bold, bool italic, bool underline)
		{
			FontStyle style = (bold ? FontStyle.Bold : 0) | (italic ? FontStyle.Italic : 0) | (underline ? FontStyle.Underline : 0);
			mFont = new Font(string.IsNullOrEmpty(name) ? FontFamily.GenericSansSerif.Name : name, size > 0 ? size : 8f, style);
		}

		public Size Size
		{
			get { return mSize; }
		}

		/// <summary>Fills the rectangle with the brush and outlines it with the pen; either may be null.</summary>
		public void Rectangle(Pen pen, Brush brush, System.Drawing.Rectangle rect)
		{
			if (brush != null)
				mGraphics.FillRectangle(brush.NativeBrush, rect);
			if (pen != null)
				mGraphics.DrawRectangle(pen.NativePen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
		}

		/// <summary>
		/// Fills and outlines the rectangle with rounded corners of the given size; either pen or
		/// brush may be null.
		/// </summary>
		public void RoundRectangle(Pen pen, Brush brush, System.Drawing.Rectangle rect, Size corner)
		{
			int w = Math.Max(1, Math.Min(corner.Width, rect.Width));
			int h = Math.Max(1, Math.Min(corner.Height, rect.Height));
			using (GraphicsPath path = new GraphicsPath())
			{
				int right = rect.Right - 1;
				int bottom = rect.Bottom - 1;
				path.AddArc(rect.X, rect.Y, w, h, 180, 90);
				path.AddArc(right - w, rect.Y, w, h, 270, 90);
				path.AddArc(right - w, bottom - h, w, h, 0, 90);
				path.AddArc(rect.X, bottom - h, w, h, 90, 90);
				path.CloseFigure();
				if (brush != null)
					mGraphics.FillPath(brush.NativeBrush, path);
				if (pen != null)
					mGraphics.DrawPath(pen.NativePen, path);
			}
		}

		/// <summary>The surface belongs to its caller: only this wrapper is let go.</summary>
		public void Dispose()
		{
			mGraphics = null;
		}
	}

	/// <summary>
	/// A pen of the program; FromFactory hands out one shared pen per colour.
	/// </summary>
	public class Pen
	{
		private static Hashtable mPens = Hashtable.Synchronized(new Hashtable());
		private System.Drawing.Pen mPen;

		private Pen(Color color)
		{
			mPen = new System.Drawing.Pen(color);
		}

		public static Pen FromFactory(Color color)
		{
			Pen pen = mPens[color.ToArgb()] as Pen;
			if (pen == null)
			{
				pen = new Pen(color);
				mPens[color.ToArgb()] = pen;
			}
			return pen;
		}

		internal System.Drawing.Pen NativePen
		{
			get { return mPen; }
		}
	}

	/// <summary>A brush of the program.</summary>
	public abstract class Brush
	{
		internal abstract System.Drawing.Brush NativeBrush { get; }
	}

	/// <summary>
	/// A one-colour brush; FromFactory hands out one shared brush per colour.
	/// </summary>
	public class SolidBrush : Brush
	{
		private static Hashtable mBrushes = Hashtable.Synchronized(new Hashtable());
		private System.Drawing.SolidBrush mBrush;

		private SolidBrush(Color color)
		{
			mBrush = new System.Drawing.SolidBrush(color);
		}

		public static SolidBrush FromFactory(Color color)
		{
			SolidBrush brush = mBrushes[color.ToArgb()] as SolidBrush;
			if (brush == null)
			{
				brush = new SolidBrush(color);
				mBrushes[color.ToArgb()] = brush;
			}
			return brush;
		}

		internal override System.Drawing.Brush NativeBrush
		{
			get { return mBrush; }
		}
	}
}
