using System;
using System.Windows.Forms;
using System.Drawing;

using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.Dialogs
{
	/// <summary>
	/// Borderless form whose shape comes from a bitmap: the bitmap's top-left pixel colour becomes
	/// the TransparencyKey, so that colour is cut out of the window.
	/// </summary>
	public class BitmapMessageBox : Form
	{
		private const int HEADING_SPACING = 5;
		
		private Panel	mBackPanel;
		private LinkLabel mBeginLink;

		private AutoImage mImage = null;
		private Point mSplitPoint;
		private Color mTransparentColor;

		private Font mHeadingFont;
		private Size mMinSize;
		private int mBorderWidth;
		private string mHeading;
		private string mMessage;
		
		public BitmapMessageBox()
		{
			// Initialize members.
			mBackPanel = new Panel();
			mBeginLink = new LinkLabel();

			// Initialize UI
			SuspendLayout();

			mBackPanel.Paint += new PaintEventHandler(BackPanelPaint);
			mBackPanel.Dock = DockStyle.Fill;

			mBeginLink.Name = "mBeginLink";
			mBeginLink.TextAlign = ContentAlignment.MiddleCenter;
			mBeginLink.AutoSize = true;
			mBeginLink.BackColor = Color.Transparent;
			mBeginLink.Anchor = AnchorStyles.Bottom;
			mBeginLink.Click += new EventHandler(BeginLinkClicked);

			// ControlFP.controlFP runs before the fonts are created; keep it ahead of any font or
			// GDI+ work in this constructor.
			ControlFP.controlFP();
			mHeadingFont = new Font(FontFamily.GenericSansSerif, 16.0f, FontStyle.Bold);
			
			Font = new Font(FontFamily.GenericSansSerif, 12.0f);
			
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterParent;

			mBackPanel.Controls.Add(mBeginLink);
			Controls.Add(mBackPanel);

			this.ResumeLayout();			
		}

		/// <summary>
		/// Regenerates the scaled background at the new size, so the transparent-colour cut-out
		/// follows every resize. Nothing happens until SetBackgroundImage has stored an image.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (null != mImage)
			{
				Bitmap bitmap = mImage.GetImage(Width, Height) as Bitmap;

				bitmap.MakeTransparent(mTransparentColor);

				mBackPanel.BackgroundImage = bitmap;
			}
			base.OnResize(e);
		}

		public void SetContent(string heading, string message, string linkText, 
								string bitmapName, int borderWidth)
		{
			// SetContent must run before the form is shown, because the background bitmap's size
			// is the minimum form size used when measuring the text.
			Image background = ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).LoadBitmap(bitmapName);

			mMinSize = background.Size;

			mBeginLink.Text = linkText;
	
			// The text must be sized first: SetBackgroundImage renders the image at the form's
			// current Width and Height, which SetTextAndResize has just set.
			SetTextAndResize(heading, message, linkText, borderWidth);

			SetBackgroundImage(background);
		}

		private void SetTextAndResize(string heading, string message, string link, int borderWidth)
		{
			mHeading = heading;
			mMessage = message;
			mBorderWidth = borderWidth;

			// Start from the bitmap size so the form is never smaller than its background. The
			// border is added on both sides, e.g. a 300 wide bitmap with border 10 gives 320.
			SizeF size = mMinSize;

			// Calculate needed space for the heading and paragraph.
			Graphics g = mBackPanel.CreateGraphics();

			// Measure the size of the heading.
			SizeF measuredSize = g.MeasureString(mHeading, mHeadingFont);

			// Take width, and add the border.
			size.Width = Math.Max(size.Width, measuredSize.Width) + 2 * mBorderWidth;

			// Take height and add border.
			size.Height = Math.Max(size.Height, measuredSize.Height) + 2 * mBorderWidth;

			SizeF []stringSizes;

			string []stringsToDisplay;

			// Break into strings.
			stringsToDisplay = Tools.WordWrap(mMessage, (int)size.Width, Font, g, out stringSizes);

			// Each wrapped line adds its height, and the width grows to fit the widest line.
			for (int index = 0; index < stringsToDisplay.Length; ++ index)
			{
				// Take the wordWrapSize and update the minSize.
				size.Width = Math.Max(size.Width, stringSizes[index].Width);
			
				size.Height = size.Height + stringSizes[index].Height;
			}

			// Allow enough room at the bottom for Begin clicking link.
			size.Height = size.Height + mBeginLink.Height;

			g.Dispose();

			// Rounds up so fractional text measurements never clip the last pixel.
			Size = Size.Ceiling(size);
			
		}

		private void BackPanelPaint(object sender, PaintEventArgs e)
		{
			// Draw Heading and word wrapped text on top.
			Rectangle textArea = Rectangle.Inflate(mBackPanel.ClientRectangle, -mBorderWidth, -mBorderWidth);

			using (Brush brush = new SolidBrush(ForeColor))
			{
				// Determine the rectangle for the text.
				PointF pt = new PointF((float)textArea.X, (float)textArea.Y);

				// Draw the heading.
				e.Graphics.DrawString(mHeading, mHeadingFont, brush, pt);
			
				// Advance the point to the next location by the heading height.
				pt.Y += (int)Math.Ceiling(e.Graphics.MeasureString(mHeading, mHeadingFont).Height) + 
					HEADING_SPACING;

				// Get the word wrapped message
				SizeF []stringSizes;

				string []stringsToDisplay;

				// Break into strings.
				stringsToDisplay = Tools.WordWrap(mMessage, textArea.Width, Font, 
												  e.Graphics, out stringSizes);

				// Default alignment.
				bool centered = true;
				
				for (int index = 0; index < stringsToDisplay.Length; ++ index)
				{
					if (centered)
					{
						// Centres each line within the inset text area. The offset starts from
						// mBorderWidth rather than textArea.X, which matches the text area because
						// the client rectangle starts at zero.
						pt.X = mBorderWidth + (textArea.Width - stringSizes[index].Width)/2.0f;
					}

					e.Graphics.DrawString(stringsToDisplay[index], Font, brush, pt);

					pt.Y = pt.Y + (int)Math.Ceiling(stringSizes[index].Height);
				}

				pt.Y = pt.Y + HEADING_SPACING;
			}
		}

		public void SetBackgroundImage(Image image)
		{
			if (null != image)
			{
				// Check if this is a bitmap.
				if (image is Bitmap)
				{
					// The image is split at its centre point; AutoImage stretches it around that
					// point when asked for a new size.
					mSplitPoint = new Point(image.Width/2, image.Height/2);

					mImage = new AutoImage(image);

					mImage.SplitAt(mSplitPoint);

					Bitmap bitmap = mImage.GetImage(this.Width, this.Height) as Bitmap;

					// The colour is read from the source image's corner, so the form's BackColor
					// and TransparencyKey match the pixels made transparent.
					mTransparentColor = mImage.GetPixel(0, 0);
			
					bitmap.MakeTransparent(mTransparentColor);

					this.BackColor = mTransparentColor;
					this.TransparencyKey = mTransparentColor;

					mBackPanel.BackgroundImage = bitmap;
				}
				else
				{
					mBackPanel.BackgroundImage = image;
				}
			}
			else
			{
				// With a null image, OnResize stops rescaling. The panel keeps whatever background
				// it already had.
				mImage = null;

				mSplitPoint = Point.Empty;
			}
		}
		
		private void BeginLinkClicked(object sender, EventArgs e)
		{
			Close();
		}

		protected override void OnLoad(EventArgs e)
		{
			mBeginLink.LinkColor = ForeColor;
			mBeginLink.VisitedLinkColor = ForeColor;

			// The link is centred along the bottom edge, inset by the border. This runs in OnLoad
			// because the panel's size is only final once the form has been sized.
			mBeginLink.Location = new Point((mBackPanel.Width - mBeginLink.Width)/2,
				mBackPanel.Bottom - mBeginLink.Height - mBorderWidth);

			base.OnLoad(e);
		}
	}
}
