using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// How AIS targets are drawn: labels, vectors, track points, the label font and the vector colours.
	/// The AISManager holds them; the profiles load and save them.
	/// </summary>
	[Serializable]
	public class AISOptions
	{
		#region Events
		/// <summary>
		/// Raised when ShowTargetVectors changed.
		/// </summary>
		[field: NonSerialized]
		public event EventHandler AISTargetVectorsChanged;
		#endregion

		#region Fields
		private bool mAlwaysShowMilitaryVessels;
		private bool mAlwaysShowPassengerVessels;
		private bool mAlwaysShowVesselsWithRestrictedManoeuvrability;
		private bool mBoldFont;
		private System.Drawing.Color mCOGColor = Color.Black;
		private int mCOGWidth = 1;
		private string mFontName = "Arial";
		private float mFontSize = 8f;
		private System.Drawing.Color mHDGColor = Color.Black;
		private int mHDGWidth = 1;
		private int mNumTrackPoints = 10;
		private bool mShowAISLabels = true;
		private bool mShowTargetVectors = true;
		private AISSerialOptions mAISSerialPortOptions = new AISSerialOptions();
		private Angle mAISGyroOffset = Angle.CreateDefault(0);
		private bool mUpdatePrimaryDeviceHDG;
		private bool mUpdatePrimaryDeviceROT;
		#endregion

		#region Properties
		public bool AlwaysShowMilitaryVessels
		{
			get { return mAlwaysShowMilitaryVessels; }
			set { mAlwaysShowMilitaryVessels = value; }
		}

		public bool AlwaysShowPassengerVessels
		{
			get { return mAlwaysShowPassengerVessels; }
			set { mAlwaysShowPassengerVessels = value; }
		}

		public bool AlwaysShowVesselsWithRestrictedManoeuvrability
		{
			get { return mAlwaysShowVesselsWithRestrictedManoeuvrability; }
			set { mAlwaysShowVesselsWithRestrictedManoeuvrability = value; }
		}

		public bool BoldFont
		{
			get { return mBoldFont; }
			set { mBoldFont = value; }
		}

		public System.Drawing.Color COGColor
		{
			get { return mCOGColor; }
			set { mCOGColor = value; }
		}

		public int COGWidth
		{
			get { return mCOGWidth; }
			set { mCOGWidth = value; }
		}

		public string FontName
		{
			get { return mFontName; }
			set { mFontName = value; }
		}

		public float FontSize
		{
			get { return mFontSize; }
			set { mFontSize = value; }
		}

		public System.Drawing.Color HDGColor
		{
			get { return mHDGColor; }
			set { mHDGColor = value; }
		}

		public int HDGWidth
		{
			get { return mHDGWidth; }
			set { mHDGWidth = value; }
		}

		/// <summary>
		/// The number of past positions drawn behind a target.
		/// </summary>
		public int NumTrackPoints
		{
			get { return mNumTrackPoints; }
			set { mNumTrackPoints = value; }
		}

		public bool ShowAISLabels
		{
			get { return mShowAISLabels; }
			set { mShowAISLabels = value; }
		}

		/// <summary>
		/// The transponder's port and own-ship settings.
		/// </summary>
		public AISSerialOptions AISSerialPortOptions
		{
			get { return mAISSerialPortOptions; }
		}

		/// <summary>
		/// Added to the heading the transponder reports.
		/// </summary>
		public Angle AISGyroOffset
		{
			get { return mAISGyroOffset; }
			set { mAISGyroOffset = value; }
		}

		/// <summary>
		/// Whether the transponder's true heading and rate of turn update the primary positioning
		/// device.
		/// </summary>
		public bool UpdatePrimaryDeviceHDG
		{
			get { return mUpdatePrimaryDeviceHDG; }
			set { mUpdatePrimaryDeviceHDG = value; }
		}

		public bool UpdatePrimaryDeviceROT
		{
			get { return mUpdatePrimaryDeviceROT; }
			set { mUpdatePrimaryDeviceROT = value; }
		}

		/// <summary>
		/// Whether targets show their COG and heading vectors; a change raises AISTargetVectorsChanged.
		/// </summary>
		public bool ShowTargetVectors
		{
			get { return mShowTargetVectors; }
			set
			{
				if (mShowTargetVectors == value)
					return;
				mShowTargetVectors = value;
				if (AISTargetVectorsChanged != null)
					AISTargetVectorsChanged(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
