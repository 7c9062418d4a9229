using System;
using System.Windows.Forms;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// A row of buttons: its controls laid out left to right in item slots of ItemWidth x
	/// ItemHeight, ItemSpacing apart, inside the border spacings. A control narrower than a slot
	/// (a separator) takes its own width.
	/// </summary>
	public class Toolbar : UserControl
	{
		#region Fields
		private int mHorizontalBorderSpacing = 2;
		private int mVerticalBorderSpacing = 2;
		private int mItemHeight = 32;
		private int mItemWidth = 32;
		private int mItemSpacing = 2;
		private int mItemCount;
		#endregion

		#region Properties
		public int HorizontalBorderSpacing
		{
			get { return mHorizontalBorderSpacing; }
			set { mHorizontalBorderSpacing = value; PerformLayout(); }
		}

		public int VerticalBorderSpacing
		{
			get { return mVerticalBorderSpacing; }
			set { mVerticalBorderSpacing = value; PerformLayout(); }
		}

		public int ItemHeight
		{
			get { return mItemHeight; }
			set { mItemHeight = value; PerformLayout(); }
		}

		public int ItemWidth
		{
			get { return mItemWidth; }
			set { mItemWidth = value; PerformLayout(); }
		}

		public int ItemSpacing
		{
			get { return mItemSpacing; }
			set { mItemSpacing = value; PerformLayout(); }
		}

		/// <summary>The number of item slots the toolbar is sized for.</summary>
		public int ItemCount
		{
			get { return mItemCount; }
			set { mItemCount = value; PerformLayout(); }
		}
		#endregion

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int x = mHorizontalBorderSpacing;
			foreach (Control control in Controls)
			{
				int width = Math.Min(control.Width, mItemWidth);
				control.SetBounds(x, mVerticalBorderSpacing, width, mItemHeight);
				x += width + mItemSpacing;
			}
		}
	}
}
