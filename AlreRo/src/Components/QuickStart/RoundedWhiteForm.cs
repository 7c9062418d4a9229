using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart
{
	/// <summary>
	/// Borderless white form with rounded corners and a rounded outline in the ForeColor; the
	/// QuickStart menu, the tutorial and a few other dialogs are made on it.
	/// </summary>
	public class RoundedWhiteForm : Form
	{
		#region Data Area
		private const float CornerSize = 10;
		private GraphicsPath mClientPath;
		#endregion

		#region Constructor
		public RoundedWhiteForm()
		{
			FormBorderStyle = FormBorderStyle.None;
			BackColor = Color.White;
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The rounded outline, 2 pixels inside the client area.
		/// </summary>
		protected GraphicsPath ClientPath
		{
			get
			{
				if (mClientPath == null)
				{
					RectangleF bounds = ClientRectangle;
					bounds.Inflate(-2, -2);
					mClientPath = RoundedRectangle(bounds);
				}
				return mClientPath;
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// A new size gets a new outline, and the form is cut to it.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			if (mClientPath != null)
			{
				mClientPath.Dispose();
				mClientPath = null;
			}
			using (GraphicsPath outer = RoundedRectangle(ClientRectangle))
			{
				Region = new Region(outer);
			}
			base.OnSizeChanged(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			SmoothingMode smooth = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
			using (Pen pen = new Pen(ForeColor, 2))
			{
				e.Graphics.DrawPath(pen, ClientPath);
			}
			e.Graphics.SmoothingMode = smooth;
		}

		protected override void Dispose(bool disposing)
		{
			if (mClientPath != null)
			{
				mClientPath.Dispose();
				mClientPath = null;
			}
			base.Dispose(disposing);
		}

		private static GraphicsPath RoundedRectangle(RectangleF bounds)
		{
			float diameter = CornerSize * 2;
			RectangleF corner = new RectangleF(bounds.Location, new SizeF(diameter, diameter));
			GraphicsPath path = new GraphicsPath();
			path.AddArc(corner, 180, 90);
			corner.X = bounds.Right - diameter;
			path.AddArc(corner, 270, 90);
			corner.Y = bounds.Bottom - diameter;
			path.AddArc(corner, 0, 90);
			corner.X = bounds.Left;
			path.AddArc(corner, 90, 90);
			path.CloseFigure();
			return path;
		}
		#endregion
	}
}
