/*
 * A quick-start menu entry that holds a bitmap, a bold caption and an italic description, and that
 * its owner lays out and paints through explicit calls. GetSize works out the row height for a
 * given text width so the owner can place rows. Draw paints the bitmap and text into the given
 * bounds, choosing the text colour from the validity and selection flags.
 */
using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart
{
	public class MenuItemControl : System.Windows.Forms.Control
	{
		private Bitmap mBitmap;
		private string mCaption = "";
		private string mDescription = "";
		private bool mIsValid = true;
		private bool mSelected;
		private bool mIsTutorial;
		
		public MenuItemControl(Bitmap bitmap, string caption, string description, bool isTutorial) 
		{
			Caption = caption;
			Description = description;
			Bitmap = bitmap;
			mIsTutorial = isTutorial;
		}//constructor

		public MenuItemControl(Bitmap bitmap, string caption, string description) : this(bitmap, caption, description, false) {}

		private static Font mCaptionFont = new Font("Arial", 14, FontStyle.Bold);
		private static Font mDescriptionFont = new Font("Arial", 12, FontStyle.Italic);
		private static int mBitmapSpacing = 10;
		private static int mLineSpacing = 3;
		private static int mVerticalPadding = 10;

		public string Caption
		{
			get	{	return mCaption;	}
			set	{	mCaption = value;	}
		}//Caption

		public string Description
		{
			get	{	return mDescription;	}
			set	{	mDescription = value;	}
		}//Description

		public Bitmap Bitmap
		{
			get	{	return mBitmap;	}
			set	{	mBitmap = value;	}
		}//Bitmap

		public bool IsValid
		{
			set	{	mIsValid = value;	}
			get	{	return mIsValid;	}
		}//IsValid

		public bool IsSelected
		{
			set { mSelected = value; }
			get { return mSelected; }
		}//IsSelected

		public SizeF GetSize(Graphics g, float width)
		{
			// Height starts with the full vertical padding, while Draw uses only half of it above
			// the text, so the other half is left below.
			float height = mVerticalPadding;
			float dpi = g.DpiX / 96F;

			if (mBitmap != null)
				width -= mBitmap.Width * dpi + mBitmapSpacing;

			height += g.MeasureString(Caption, mCaptionFont).Height + mLineSpacing;

			string[] description = Tools.WordWrap(Description, (int) (width), mDescriptionFont, g);
			for (int i=0; i<description.Length; i++)
				height += g.MeasureString(description[i], mDescriptionFont).Height + mLineSpacing;

			// The row is never shorter than the unscaled bitmap height.
			height = Math.Max(height, mBitmap != null ? mBitmap.Height : 0);

			// The returned width is always the parent's width, so Parent must be set before this
			// is called.
			return new SizeF(this.Parent.Width, height);
		}

		public void Draw(Graphics g, Rectangle bounds)
		{
			int x = bounds.Left;
			int y = bounds.Top + mVerticalPadding / 2;
			float dpi = g.DpiX / 96F;

			if (mBitmap != null)
			{
				g.DrawImage(mBitmap, x, y);
				x += (int) ((mBitmap.Width + mBitmapSpacing) * dpi);
			}

			Color backColor;

			// An invalid item gets grey text whether or not it is selected.
			if (IsValid)
			{
				if (IsSelected)
					backColor = ((ProgramColors) ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;
				else
					backColor = ((ProgramColors) ComponentToolbox.GetComponent("ProgramColors")).TextForeColor;
			}
			else
				backColor = ProjectAppearance.AdjustColor(SystemColors.GrayText, true);

			Brush brush = new SolidBrush(backColor);
			string[] description = Tools.WordWrap(Description, Parent.Width - x, mDescriptionFont, g);

			SizeF size = g.MeasureString(Caption, mCaptionFont);
			g.DrawString(Caption, mCaptionFont, brush, x, y);
			y += mLineSpacing + (int) size.Height;

			for (int i=0; i<description.Length; i++)
			{
				g.DrawString(description[i], mDescriptionFont, brush, x, y);
				size = g.MeasureString(description[i], mDescriptionFont);
				y += mLineSpacing + (int) size.Height;
			}

			// A new brush is created on each call, so it is disposed here.
			if (brush != null) brush.Dispose();
		}
	}

}
