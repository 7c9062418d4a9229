/*
 * Paints a cell as a rounded box with a filled title bar across the top, drawing ShortTitle in the
 * bar and TextString in the body, each scaled to fill its area. UpdateColors pulls the colors from
 * the shared ProgramColors component and invalidates, so it has to run before a paint shows
 * meaningful colors. OnPaint draws the shapes through the program's Graphics wrapper, then draws
 * each string with a font from ScaleFont and keeps that font for the next paint. LoadFont lazily
 * builds one static private font collection from an embedded font resource, which all instances
 * share.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using AlreRo.Application.Layouts.Cells;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Drawing;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Layouts.Panels
{
	public class TextPanel : CellPanel
	{ 
		//-------------------------------------------------------------------------------
		// Attributes
		//-------------------------------------------------------------------------------
		private static PrivateFontCollection mPrivateFontCollection = null;
		/// <summary>
		/// Font bytes read once from the resource and kept alive alongside the collection that was
		/// built from them.
		/// </summary>
		private static byte[] mFontData = null;
		/// <summary>
		/// Keeps the font bytes pinned for as long as the shared font collection uses them.
		/// </summary>
		private static GCHandle mFontDataHandle;


		private String		mShortTitle;
		private String		mLongTitle;
		private String		mTextString;

		/// <summary>
		/// Both formats center text on both axes and are shared by every instance.
		/// </summary>
		private static StringFormat mTitleFormat;
		private static StringFormat	mTextFormat;
		/// <summary>
		/// Replaced on each paint by ScaleFont's result, so the next measurement starts from the
		/// last fitted size.
		/// </summary>
		private Font		mTitleFont;
		private Font		mTextFont;
		/// <summary>
		/// These four colors hold their default value until UpdateColors assigns them.
		/// </summary>
		private Color		mTitleForeColor;
		private Color		mTitleBackColor;
		private Color		mTextForeColor;
		private Color		mTextBackColor;

		static TextPanel()
		{
			mTitleFormat = new StringFormat();
			mTitleFormat.Alignment		= StringAlignment.Center;
			mTitleFormat.LineAlignment	= StringAlignment.Center;
        
			mTextFormat = new StringFormat();
			mTextFormat.Alignment		= StringAlignment.Center;
			mTextFormat.LineAlignment	= StringAlignment.Center;
		}

		/// <summary>
		/// Both fonts start at 8 pixels bold; this is only the first measuring size, since OnPaint
		/// rescales them.
		/// </summary>
		internal TextPanel(Cell cell) : base(cell)
		{
			AllowDrop = true;
			mTitleFont = new Font("Arial", 8, FontStyle.Bold ,GraphicsUnit.Pixel);
			mTextFont  = new Font("Arial", 8, FontStyle.Bold ,GraphicsUnit.Pixel);
		}

		/// <summary>
		/// Loads the custom font resource. 
		/// </summary>
		public Font LoadFont(float emSize, FontStyle style, GraphicsUnit unit)
		{
			// Only the first call reads and registers the font; later calls reuse the collection
			// and just build a new Font from it.
			if ( mPrivateFontCollection == null )
			{
				mPrivateFontCollection = new PrivateFontCollection();

				System.IO.Stream fontStream = ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).GetStream("Fonts.WINGDNG2.TTF", true);

				mFontData = new byte[fontStream.Length];
				fontStream.Read(mFontData, 0, (int) fontStream.Length);
				fontStream.Close();
				unsafe
				{
					// The handle keeps the array at a fixed address after the fixed block ends,
					// for as long as the collection uses the memory.
					mFontDataHandle = GCHandle.Alloc(mFontData, GCHandleType.Pinned);
					fixed ( byte* pFontData = mFontData )
					{
						mPrivateFontCollection.AddMemoryFont((IntPtr)pFontData, mFontData.Length);
					}
				}
			}

            // Each call returns a new Font that the caller owns and disposes.
            return new Font(mPrivateFontCollection.Families[0], emSize, style, unit);
		}

		/// <summary>
		/// Updates the various colors used by this control.
		/// </summary>
		public override void UpdateColors()
		{
			ProgramColors pc = (ProgramColors)ComponentToolbox.GetComponent("ProgramColors");

			BackColor		= pc.BackColor;
			ForeColor		= pc.ForeColor;

			// The title bar is reversed: its fill is the program foreground and its text uses the
			// body's background color.
			mTitleBackColor = pc.ForeColor;
			mTitleForeColor	= pc.TextBackColor;

			mTextBackColor	= pc.TextBackColor;
			mTextForeColor	= pc.TextForeColor;

			Invalidate();
		}

		#region Properties
		public Cell Cell { get { return (Cell)base.Cell; } }

		public String ShortTitle
		{
			get { return mShortTitle; }
			set { mShortTitle = value; }
		}

		public String LongTitle
		{
			get { return mLongTitle; }
			set { mLongTitle = value; }
		}

		public String TextString
		{
			get { return mTextString; }
			set { mTextString = value; } 
		}
		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			if (AlreRo.Common.Fundamental.Drawing.Graphics.Antialiasing) e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			// Integer division steps the bar height in tens: Height 45 gives 45/10 = 4, times 2 =
			// 8 pixels, which is also the corner size.
			int bar_height	= (this.Height/10)*2;
			int corner_size = bar_height;

			AlreRo.Common.Fundamental.Drawing.Graphics g = new AlreRo.Common.Fundamental.Drawing.Graphics(e.Graphics, Size);

			try
			{
				AlreRo.Common.Fundamental.Drawing.Pen		title_outline_pen	= AlreRo.Common.Fundamental.Drawing.Pen.FromFactory(mTitleBackColor);
				AlreRo.Common.Fundamental.Drawing.Brush	text_brush			= AlreRo.Common.Fundamental.Drawing.SolidBrush.FromFactory(mTextBackColor);
				AlreRo.Common.Fundamental.Drawing.Brush	title_brush			= AlreRo.Common.Fundamental.Drawing.SolidBrush.FromFactory(mTitleBackColor);
				AlreRo.Common.Fundamental.Drawing.Brush	background_brush	= AlreRo.Common.Fundamental.Drawing.SolidBrush.FromFactory(this.BackColor);

				// Order matters: clear the background, draw the outlined rounded body, draw the
				// rounded title bar, then fill the lower half of the bar square so it joins the
				// body without rounded bottom corners.
				g.Rectangle(null, background_brush, new Rectangle(0, 0, Width, Height));
				g.RoundRectangle(title_outline_pen, text_brush,		new Rectangle(0,0, Width, Height), new Size(corner_size, corner_size));
				g.RoundRectangle(null,				title_brush,	new Rectangle(0,0, Width, bar_height), new Size(corner_size, corner_size));
				g.Rectangle(null,					title_brush,	new Rectangle(0, bar_height / 2, Width, bar_height / 2));
			}
			finally
			{
				// Disposes the wrapper even if a drawing call throws.
				g.Dispose();
			}

			System.Drawing.Brush color_text_brush	= new System.Drawing.SolidBrush(mTextForeColor);
			System.Drawing.Brush color_title_brush	= new System.Drawing.SolidBrush(mTitleForeColor);
			
			if ( ShortTitle != null && ShortTitle != "" )
			{
				// The fit box is 2 pixels narrower than the panel; a null result means the text
				// would be under 1 unit or measuring failed, so nothing is drawn.
				Font title_font = ScaleFont(ShortTitle, e.Graphics, mTitleFont, mTitleFormat, new Size(Width - 2, bar_height));

				if ( title_font != null )
				{
					// The old font is disposed only when ScaleFont returned a different object,
					// never the one now in use.
					if ( title_font != mTitleFont ) mTitleFont.Dispose();
					mTitleFont = title_font;
					e.Graphics.DrawString(ShortTitle, mTitleFont, color_title_brush,
					new RectangleF(0, 0, Width, bar_height), mTitleFormat);
				}
			}

			if ( TextString != null && TextString  != "" )
			{
				Font text_font  = ScaleFont(TextString, e.Graphics, mTextFont, mTextFormat, new Size(Width - 2,Height - bar_height));

				if ( text_font != null )
				{
					if ( text_font != mTextFont ) mTextFont.Dispose();
					mTextFont = text_font;

					e.Graphics.DrawString(TextString, mTextFont, color_text_brush,
					new RectangleF(0, bar_height, Width, Height - bar_height), mTextFormat);
				}
			}


			color_text_brush.Dispose();
			color_title_brush.Dispose();
			base.OnPaint(e);
		}

		/// <summary>
		/// Measures the string at the font's current size and multiplies that size by the smaller
		/// of the width and height ratios, so the text fits both ways. Example: a box of 100x10
		/// with a measurement of 50x20 gives ratios 2 and 0.5, so an 8-unit font becomes 4.
		/// </summary>
		public static Font ScaleFont(string str, System.Drawing.Graphics g, Font font, StringFormat format, Size requiredSize)
		{
			try
			{
				SizeF size = g.MeasureString(str, font, new PointF(0, 0), format);
				float xsf = requiredSize.Width  / size.Width;
				float ysf = requiredSize.Height / size.Height;
				float sf  = Math.Min(xsf, ysf);

				float old_size = font.Size;
				float new_size = old_size * sf;
				// Results below 1 give null, as does any exception while measuring or creating the
				// font.
				if ( new_size < 1 )
				{
					return null;
				}
				else if ( old_size == new_size )
				{
					// An unchanged size returns the same instance, which keeps the caller from
					// disposing the font it is still using.
					return font;
				}
				else
				{
					// The new font keeps the name, style and unit and changes only the size.
					return new Font(font.Name, new_size, font.Style, font.Unit);
				}
			}
			catch
			{
				return null;
			}
		}

	}
}
