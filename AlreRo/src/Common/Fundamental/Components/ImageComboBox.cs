using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// An entry of an ImageComboBox: its text and the index of its picture (-1: none).
	/// </summary>
	public class ImageComboItem
	{
		#region Fields
		private string mText;
		private int mImageIndex;
		#endregion

		public ImageComboItem(string text, int imageIndex)
		{
			mText = text;
			mImageIndex = imageIndex;
		}

		public int ImageIndex
		{
			get { return mImageIndex; }
		}

		public override string ToString()
		{
			return mText;
		}
	}

	/// <summary>
	/// A combo box whose entries show a picture before their text.
	/// </summary>
	public class ImageComboBox : ComboBox
	{
		#region Fields
		private ImageList mImageList;
		#endregion

		public ImageComboBox()
		{
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		/// <summary>Puts the entries in place of the box's, their pictures taken from the image list.</summary>
		public void InitItems(ImageComboItem[] items, ImageList imageList)
		{
			mImageList = imageList;
			ItemHeight = Math.Max(ItemHeight, imageList.ImageSize.Height + 2);
			BeginUpdate();
			Items.Clear();
			Items.AddRange(items);
			EndUpdate();
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0)
			{
				ImageComboItem item = Items[e.Index] as ImageComboItem;
				int x = e.Bounds.Left + 2;
				if (item != null && mImageList != null && item.ImageIndex >= 0 && item.ImageIndex < mImageList.Images.Count)
					mImageList.Draw(e.Graphics, x, e.Bounds.Top + (e.Bounds.Height - mImageList.ImageSize.Height) / 2, item.ImageIndex);
				if (mImageList != null)
					x += mImageList.ImageSize.Width + 4;
				TextRenderer.DrawText(e.Graphics, Items[e.Index].ToString(), e.Font, new Point(x, e.Bounds.Top + 1), e.ForeColor);
			}
			e.DrawFocusRectangle();
			base.OnDrawItem(e);
		}
	}
}
