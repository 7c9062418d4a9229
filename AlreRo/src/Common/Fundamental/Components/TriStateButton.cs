using System.Drawing;

namespace AlreRo.Common.Fundamental.Components
{
	/// <summary>
	/// A bitmap button with three states (a device's status: Normal healthy, On warning, Off
	/// disconnected), showing the image of its state.
	/// </summary>
	public class TriStateButton : BitmapButton
	{
		public enum TriState
		{
			Normal,
			On,
			Off
		}

		#region Fields
		private Image mOnImage;
		private Image mOffImage;
		private TriState mStatus = TriState.Normal;
		#endregion

		/// <summary>The images for the Normal, On and Off states.</summary>
		public void SetImages(Image normal, Image on, Image off)
		{
			UpImage = normal;
			mOnImage = on;
			mOffImage = off;
			Invalidate();
		}

		public TriState Status
		{
			get { return mStatus; }
			set { mStatus = value; Invalidate(); }
		}

		protected override Image CurrentImage
		{
			get
			{
				switch (mStatus)
				{
					case TriState.On:
						return mOnImage;
					case TriState.Off:
						return mOffImage;
					default:
						return UpImage;
				}
			}
		}
	}
}
