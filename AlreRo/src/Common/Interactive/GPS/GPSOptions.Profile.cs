using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.GPS
{
	/// <summary>
	/// The GPS settings the profiles keep beyond the port: whether waypoints and routes the GPS
	/// sends are taken without asking, the own ship's colours, and the antenna's offset from the
	/// conning position.
	/// </summary>
	public partial class GPSOptions
	{
		#region Fields
		private bool mAutoAccept;
		private Color mCoursePredictorColor = Color.Black;
		private Color mFillColor = Color.Yellow;
		private Color mHeadingPredictorColor = Color.Black;
		private Length mGPSOffsetX = Length.CreateDefault(0);
		private Length mGPSOffsetY = Length.CreateDefault(0);
		#endregion

		#region Properties
		/// <summary>
		/// Whether incoming waypoints and routes are accepted without asking.
		/// </summary>
		public bool AutoAccept
		{
			get { return mAutoAccept; }
			set { mAutoAccept = value; }
		}

		public Color CoursePredictorColor
		{
			get { return mCoursePredictorColor; }
			set { mCoursePredictorColor = value; }
		}

		public Color FillColor
		{
			get { return mFillColor; }
			set { mFillColor = value; }
		}

		public Color HeadingPredictorColor
		{
			get { return mHeadingPredictorColor; }
			set { mHeadingPredictorColor = value; }
		}

		/// <summary>
		/// The antenna's offset across (X) and along (Y) the vessel.
		/// </summary>
		public Length GPSOffsetX
		{
			get { return mGPSOffsetX; }
			set { mGPSOffsetX = value; }
		}

		public Length GPSOffsetY
		{
			get { return mGPSOffsetY; }
			set { mGPSOffsetY = value; }
		}
		#endregion
	}
}
