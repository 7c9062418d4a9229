/*
 * Draws a live satellite sky plot above a row of signal-strength bars for the GPS receiver. The
 * constructor gets the GPSManager from the component toolbox, subscribes to its satellite updates
 * and builds the pens and brush. Each update, resize or colour change ends in a Refresh. OnPaint
 * then fetches the current satellites itself, sorts them and passes the same list to
 * DrawSatellites for the plot and to DrawSignalStrength for the bars. The SNR colours are static
 * fields shared by every instance and are recomputed when the general colour mode changes, and
 * Dispose unhooks the handlers and releases the drawing objects.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Collections;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.GPS;
using Xenocode.Client.Attributes;

namespace AlreRo.Products.MapCruiser.Application
{
	[CustomBinder("Custom.Panels.Satellites", Destroy="Dispose", Create="Create")]
	public class SatelliteInfoDisplay : UserControl
	{
		private bool mAvailable = true;
		/// <summary>
		/// Divisor for bar heights: an SNR of 99 or more fills the whole bar height, because
		/// DrawSignalStrength clamps the result with Math.Min.
		/// </summary>
		private const float MAX_SIGNAL_STRENGTH = 99;
	    private System.ComponentModel.Container components;

        /// <summary>
        /// The brush and both pens are rebuilt from ForeColor by UpdateColors, which disposes the
        /// old ones first; the ring pen is 2 pixels wide.
        /// </summary>
        private Brush mForeBrush;
		private Pen mForePen, mRingPen;
		private GPSManager mGPS;

		public SatelliteInfoDisplay()
		{
			InitializeComponent();

			// With user painting, AllPaintingInWmPaint and DoubleBuffer, each frame is drawn off
			// screen in a single WM_PAINT pass; this pairs with the empty OnPaintBackground.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.DoubleBuffer, true);

			Font = new Font(Font, FontStyle.Bold);

			// The GPS manager is looked up by name, and the cast throws if that entry holds
			// another type.
			mGPS = (GPSManager) ComponentToolbox.GetComponent("GPSManager");

			mGPS.SatellitesInViewUpdate += new GPSManager.SatellitesInViewUpdateFcn(
				SatellitesInViewUpdate);
			mGPS.SatellitesInUseUpdate += new GPSManager.SatellitesInUseUpdateFcn(
				SatellitesInUseUpdate);
			Resize += new EventHandler(SatelliteInfo_Resize);
			ForeColorChanged += new EventHandler(UpdateColors);
			BackColorChanged += new EventHandler(UpdateColors);
			// Called once directly so that the pens and brush exist before the first paint,
			// because the colour events fire only on later changes.
			UpdateColors(this, EventArgs.Empty);

			InitializeResources();
			((Option)ComponentToolbox.GetComponent("GeneralOptions")).
				ColorModeChanged += new EventHandler(Option_ColorModeChanged);
		}

		~SatelliteInfoDisplay()
		{
			((Option)ComponentToolbox.GetComponent("GeneralOptions")).
				ColorModeChanged -= new EventHandler(Option_ColorModeChanged);
		}

		[RenameSymbol(false)]
		public static SatelliteInfoDisplay Create
		{
			// Each read builds a new control; the CustomBinder attribute names this property as
			// the factory and Dispose as the teardown.
			get { return new SatelliteInfoDisplay(); }
		}

		public bool Available
		{
			get { return mAvailable; }
			set { mAvailable = value; }
		}

		/// <summary>
		/// Static, so a colour-mode change handled by any instance recomputes the colours used by
		/// all of them.
		/// </summary>
		private static Color mExcellentSNR, mGoodSNR, mPoorSNR;

		private void InitializeResources()
		{
			mExcellentSNR = ProjectAppearance.AdjustColor(Color.Lime, true);
			mGoodSNR = ProjectAppearance.AdjustColor(Color.Yellow, true);
			mPoorSNR = ProjectAppearance.AdjustColor(Color.Red, true);
		}

		/// <summary>
		/// Left empty because OnPaint clears the whole surface with BackColor itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) { }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// For a 200x150 control with a margin of 5, the free area is 190x140. The plot zone
			// gets (int)(0.7*140)+10 = 108 pixels of height, and the bar zone starts at 5+108 =
			// 113 with the remaining 140-108 = 32 pixels.
			float signalRatio = 0.7f;
			int xZoneBaseline = 10;
			int margin = 5;

			Size availableSize = Size - new Size(2 * margin, 2 * margin);
			Rectangle xZone = new Rectangle(
				margin, margin, availableSize.Width,
				(int) (signalRatio * availableSize.Height) + xZoneBaseline);
			Rectangle yZone = new Rectangle(
				margin, xZone.Bottom, availableSize.Width,
				availableSize.Height - xZone.Height);

			Graphics g = e.Graphics;
			SmoothingMode oldmode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.Clear(BackColor);

			// The plot is made square from the smaller of zone height and width, then centred
			// horizontally: a 190x108 zone becomes 108x108 at x = (190-108)/2 = 41.
			int gyroSize = xZone.Height;
			Size gyroBounds = new Size(gyroSize,gyroSize);
			if(gyroSize > xZone.Width)
				gyroBounds = new Size(xZone.Width,xZone.Width);
			xZone.Size = gyroBounds;
			xZone.Location = new Point((availableSize.Width - xZone.Width) / 2, xZone.Y);

			int outerRadius = xZone.Width / 2;
			Point center = new Point(xZone.X + xZone.Width / 2,
										xZone.Y + xZone.Height / 2);
			// The rings mark elevations of 0, 45 and 90 degrees at cos(elevation) times the outer
			// radius, which matches GetScreenLocation. With an outer radius of 54 they measure 54,
			// 38 and 1 pixels, and Math.Max keeps the zenith ring at least 1 pixel.
			double[] degrees = new double[] {0, 45, 90};
			foreach (double _degree in degrees)
			{
				double degree = (double) _degree;
				Angle ang = new Angle.Degree(degree);
				Point p = new Point(center.X, center.Y);
				double r = Math.Max(Math.Cos(ang.ToRadian())*outerRadius, 1);
				p.Offset(-(int)r, -(int)r);
				Rectangle ring = new Rectangle(p, 
					new Size((int)r*2, (int)r*2));
				g.DrawEllipse(mRingPen, ring);
			}
			string[] labels = new string[] { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
			// Labels are 45 degrees apart starting at -90 degrees; because screen y points down, N
			// lands at the top and E at the right.
			double delta = 2 * Math.PI / labels.Length;
			Point label = Point.Empty;
			for(int i = 0; i < labels.Length; i++)
			{
				double rad = delta * i - Math.PI/2;
				label = new Point(
					center.X + (int) (outerRadius * Math.Cos(rad)),
					center.Y + (int) (outerRadius * Math.Sin(rad)));

				g.DrawLine(mForePen, center, label);

				Size size = Size.Ceiling(g.MeasureString(labels[i], Font));
				label.Offset(-size.Width / 2, -size.Height / 2);
				Rectangle bounds = new Rectangle(label, size);
				// Each label's box is filled with BackColor first so that the spoke under it does
				// not run through the text.
				using(Brush b = new SolidBrush(BackColor))
					g.FillRectangle(b, bounds);
				g.DrawString(labels[i], Font, mForeBrush, bounds);
			}
			HashMap_int_object_ svMap = mGPS.GetSatellitesInView();
			string noSvAvailable = "No Satellites Available";
			// With no satellites, the message is centred horizontally on the plot and vertically
			// in the space between the plot bottom and the control bottom, and painting stops
			// there.
			if (svMap.Count < 1)
			{
				SizeF tSize = g.MeasureString(noSvAvailable, Font);
				int xx = (int)(center.X - (tSize.Width / 2)), yy = (int)(xZone.Bottom +
					(this.Height - xZone.Bottom - tSize.Height) / 2);
				Point xyLoc = new Point(xx, yy);
				g.DrawString("No Satellites Available", Font, mForeBrush, xyLoc);
				return;
			}
			// Copied into an ArrayList so it can be sorted by SatelliteInfo's own comparison; the
			// plot and the bars then share that order.
			ArrayList svs = new ArrayList();
			foreach (SatelliteInfo sv in svMap.Values)
				svs.Add(sv);
			svs.Sort();
			
			DrawSatellites(svs, g, xZone);
			DrawSignalStrength(svs, g,yZone);

			g.SmoothingMode = oldmode;
		}

		/// <summary>
		/// An SNR of 5 or lower is poor, 6 to 30 is good and above 30 is excellent, so 30 gives the
		/// yellow-based colour and 31 the lime-based one.
		/// </summary>
		private Color GetBrushColor(int snr)
		{
			if (snr <= 5)
				return mPoorSNR;
			if (snr <= 30)
				return mGoodSNR;

			return mExcellentSNR;
		}

		private void DrawSatellites( ArrayList satellites, Graphics g, Rectangle outerRing)
		{
			// For a 108-pixel plot, each marker box is 108/8+5 = 18 pixels wide and 108/8 = 13
			// pixels high.
			Size boxSize = new Size(outerRing.Width / 8 + 5, outerRing.Height / 8);
			foreach (SatelliteInfo sat in satellites)
			{
				Brush b = new SolidBrush(GetBrushColor(sat.SNR));
				try
				{
					Point p = GetScreenLocation(sat, outerRing);
					string str = sat.ID.ToString("00");
					Size size = Size.Ceiling(g.MeasureString(str, Font));
					Rectangle newRing = new Rectangle(p.X - size.Width / 2,
						p.Y - size.Height / 2, size.Width, size.Height);
					// If the two-digit ID fits strictly inside the box, the marker is two side
					// panels, each a quarter of the box width, with a circle between them. For the
					// 18x13 box the panels are 4 wide and the circle is 18-8+4 = 14 pixels across.
					// Otherwise only a rectangle sized to the text is drawn.
					if ((size.Width < boxSize.Width) && (size.Height < boxSize.Height))
					{
						Rectangle box = new Rectangle(p.X - boxSize.Width/2,
							p.Y - boxSize.Height/2, boxSize.Width/4, boxSize.Height);
						g.FillRectangle(b, box);
						g.DrawRectangle(mForePen, box);

						box.Offset(boxSize.Width - box.Width, 0);
						g.FillRectangle(b, box);
						g.DrawRectangle(mForePen, box);

						Size ellipseSize = new Size(boxSize.Width - 2 * box.Width + 4, 
							boxSize.Width - 2 * box.Width + 4);

						Rectangle ellipse = new Rectangle(p.X - ellipseSize.Width/2,
							p.Y - ellipseSize.Height/2, ellipseSize.Width, ellipseSize.Width);

						g.FillEllipse(b, ellipse);
						g.DrawEllipse(mForePen, ellipse);
					}
					else
					{
						g.FillRectangle(b, newRing);
						g.DrawRectangle(mForePen, newRing);
					}

					// The ID is always drawn in black over the coloured marker, whatever ForeColor
					// is.
					g.DrawString(str, Font, Brushes.Black, newRing);
				}
				finally
				{
					// A new brush is made for each satellite, and the finally block disposes it
					// even if drawing throws.
					if (b != null)
						b.Dispose();
				}
			}
		}

		private void DrawSignalStrength(ArrayList satellites, Graphics g, Rectangle drawArea)
		{	
			Brush b;
			// Count is at least 1 here because OnPaint returns early for an empty map. Each
			// satellite gets an equal column, for example 190/8 = 23 pixels, with its label
			// centred in the column at the bottom of the area.
			int satWidth = drawArea.Width / satellites.Count;
			Point p = Point.Empty;
			int satNum = 0;
			foreach (object _sat in satellites)
			{
				SatelliteInfo sat = (SatelliteInfo) _sat;
				string label = sat.ID.ToString("00");
				Size size = Size.Ceiling(g.MeasureString(label, Font));
				p = new Point(satNum * satWidth + (satWidth - size.Width) / 2,
					drawArea.Bottom - size.Height);
				g.DrawString(label, Font, mForeBrush, p);
				int height = drawArea.Height - size.Height;
				// Bar height scales SNR against 99 over the space above the label. With 19 pixels
				// free, an SNR of 45 gives (int)(45/99*19) = 8, and the bar's bottom edge sits at
				// drawArea.Top + height, directly above the label.
				int bar = (int) Math.Min(height, sat.SNR / MAX_SIGNAL_STRENGTH * height);

				Rectangle snrBar = new Rectangle(p.X, drawArea.Top + height - bar,
					size.Width, bar);
				Color baseColor = GetBrushColor(sat.SNR);
				// The darker gradient end lowers each RGB channel by 50 and floors it at 0, so
				// (255,255,0) becomes (205,205,0).
				int adjust = 50;
				Color gradientColor = Color.FromArgb(
					Math.Max(baseColor.R - adjust, 0),
					Math.Max(baseColor.G - adjust, 0),
					Math.Max(baseColor.B - adjust, 0));
				// A zero-height bar, as for an SNR of 0, would fill nothing, so a flat line is
				// drawn along the baseline instead.
				if (snrBar.Height > 0)
				{
					b = new LinearGradientBrush(
						new Rectangle(p.X, drawArea.Top + height,
							size.Width, height),
						baseColor, gradientColor, 270);
					g.FillRectangle(b, snrBar);
					g.DrawRectangle(new Pen(baseColor, 1), snrBar);
				}
				else
					g.DrawLine(new Pen(baseColor, 1), 
						snrBar.Left, snrBar.Top, snrBar.Right, snrBar.Bottom);
				satNum++;
			}
		}

		private static Point GetScreenLocation(SatelliteInfo sat, Rectangle outerRing)
		{
			// Elevation sets the distance from the centre as cos(elevation) times the radius, so 0
			// degrees lies on the outer ring and 90 degrees at the centre. Azimuth becomes a math
			// angle as PI/2 minus azimuth, and y is negated for screen coordinates. Azimuth 0
			// therefore lands straight up and 90 degrees straight right, matching the N and E
			// labels.
			double len = Math.Cos(sat.Elevation.ToRadian()) * outerRing.Width / 2;
			double rad = (AngleMeasure.PIOverTwo - sat.Azimuth).ToRadian();
			int x = (int) (len * Math.Cos(rad));
			int y = (int) (len * Math.Sin(rad));
			Point p = new Point(x, -y);
			p.Offset(outerRing.X + outerRing.Width / 2, outerRing.Y + outerRing.Height / 2);
			return p;
		}

		protected override void Dispose(bool disposing)
		{
		    if (disposing)
		    {
                if (components != null)
                {
                    components.Dispose();
                    mForeBrush.Dispose();
                    mForePen.Dispose();
                    mRingPen.Dispose();
                }
		    }
			// Removing these handlers stops the GPS manager and the options object from calling
			// back into this control after disposal.
			if (mGPS != null)
			{
				mGPS.SatellitesInViewUpdate -=
					new GPSManager.SatellitesInViewUpdateFcn(SatellitesInViewUpdate);
				mGPS.SatellitesInUseUpdate -=
					new GPSManager.SatellitesInUseUpdateFcn(SatellitesInUseUpdate);
			}
			((Option)ComponentToolbox.GetComponent("GeneralOptions")).
				ColorModeChanged -= new EventHandler(Option_ColorModeChanged);

			if (mForeBrush != null)
				mForeBrush.Dispose();
			if (mForePen != null)
				mForePen.Dispose();
			if (mRingPen != null)
				mRingPen.Dispose();

			
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(206)), ((System.Byte)(221)));
			this.Name = "SatelliteInfo";
		}
		#endregion


		private void SatellitesInViewUpdate(HashMap_int_object_ SVs)
		{
			// The GPS update may arrive off the UI thread, so BeginInvoke queues the repaint on
			// the control's thread without waiting. The map argument is not read, because OnPaint
			// fetches the satellites itself.
			if (InvokeRequired)
			{
				MethodInvoker invoker = delegate() { Refresh(); };
				this.BeginInvoke(invoker);
				return;
			}
			Refresh();
		}

		private void SatellitesInUseUpdate(int[] channels)
		{
		}

		private void SatelliteInfo_Resize(object sender, EventArgs e)
		{
			Refresh();
		}

		private void UpdateColors(object sender, EventArgs e)
		{
			// Each old drawing object is disposed before it is replaced, so repeated colour
			// changes do not accumulate GDI handles.
			if (mForeBrush != null)
				mForeBrush.Dispose();
			if (mForePen != null)
				mForePen.Dispose();
			if (mRingPen != null)
				mRingPen.Dispose();

			mForeBrush = new SolidBrush(ForeColor);

			mForePen = new Pen(mForeBrush);

			mRingPen = new Pen(mForeBrush, 2);
		}

		private void Option_ColorModeChanged(object sender, EventArgs e)
		{
			// Only the static SNR colours are recomputed here, and they take effect at the next
			// paint.
			InitializeResources();
		}
	}
}
