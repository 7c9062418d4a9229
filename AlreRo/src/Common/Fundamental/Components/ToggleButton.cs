using System.Drawing;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// A bitmap button that is on or off (recording, …), showing the image of its state.
	/// </summary>
	public class ToggleButton : BitmapButton
	{
		#region Fields
		private Image mOnImage;
		private Image mDisabledImage;
		private bool mIsOn;
		#endregion

		/// <summary>The images for off, on and disabled.</summary>
		public void SetImages(Image off, Image on, Image disabled)
		{
			UpImage = off;
			mOnImage = on;
			mDisabledImage = disabled;
			Invalidate();
		}

		public bool IsOn
		{
			get { return mIsOn; }
			set { mIsOn = value; Invalidate(); }
		}

		protected override Image CurrentImage
		{
			get { return mIsOn ? mOnImage : UpImage; }
		}
	}
}
