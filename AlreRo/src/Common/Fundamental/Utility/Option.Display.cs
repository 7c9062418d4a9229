using System;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// How Alt+M shows the meeting point: CLICK goes there with one press and back with the next;
	/// Guidance shows it while the keys are held and returns on their release.
	/// </summary>
	public enum MeetingKeyOperation
	{
		CLICK,
		Guidance
	}

	/// <summary>
	/// The general options' part the main window follows (Operative): the chart's text font, chart
	/// borders, two-way distance tools, the auto-save interval and the meeting-point key. A change
	/// is told through the matching event; InvokeChangedEvents tells them all once.
	/// </summary>
	public partial class Option
	{
		#region Fields
		private int mAutoSaveInterval = 300000;
		private string mFont = "Arial";
		private float mFontSize = 8f;
		private bool mBoldFont;
		private bool mItalicFont;
		private bool mUnderlineFont;
		private bool mChartBorders = true;
		private bool mBiDirectionalDistanceTools;
		private MeetingKeyOperation mMPKeyOperation = MeetingKeyOperation.CLICK;
		#endregion

		#region Events
		[field: NonSerialized]
		public event EventHandler FontChanged;

		[field: NonSerialized]
		public event EventHandler ChartBordersChanged;

		[field: NonSerialized]
		public event EventHandler BiDirectionalDistanceToolsChanged;
		#endregion

		#region Properties
		/// <summary>Milliseconds between two automatic saves of the program's data.</summary>
		public int AutoSaveInterval
		{
			get { return mAutoSaveInterval; }
			set { mAutoSaveInterval = value; }
		}

		/// <summary>Name of the font the chart's texts are drawn in.</summary>
		public string Font
		{
			get { return mFont; }
			set { if (mFont != value) { mFont = value; OnFontChanged(); } }
		}

		public float FontSize
		{
			get { return mFontSize; }
			set { if (mFontSize != value) { mFontSize = value; OnFontChanged(); } }
		}

		public bool BoldFont
		{
			get { return mBoldFont; }
			set { if (mBoldFont != value) { mBoldFont = value; OnFontChanged(); } }
		}

		public bool ItalicFont
		{
			get { return mItalicFont; }
			set { if (mItalicFont != value) { mItalicFont = value; OnFontChanged(); } }
		}

		public bool UnderlineFont
		{
			get { return mUnderlineFont; }
			set { if (mUnderlineFont != value) { mUnderlineFont = value; OnFontChanged(); } }
		}

		/// <summary>Whether the outlines of the charts are drawn.</summary>
		public bool ChartBorders
		{
			get { return mChartBorders; }
			set { if (mChartBorders != value) { mChartBorders = value; OnChartBordersChanged(); } }
		}

		/// <summary>Whether the distance tools show both bearings (there and back).</summary>
		public bool BiDirectionalDistanceTools
		{
			get { return mBiDirectionalDistanceTools; }
			set
			{
				if (mBiDirectionalDistanceTools == value)
					return;
				mBiDirectionalDistanceTools = value;
				if (BiDirectionalDistanceToolsChanged != null)
					BiDirectionalDistanceToolsChanged(this, EventArgs.Empty);
			}
		}

		public MeetingKeyOperation MPKeyOperation
		{
			get { return mMPKeyOperation; }
			set { mMPKeyOperation = value; }
		}
		#endregion

		#region Methods
		public void OnFontChanged()
		{
			if (FontChanged != null)
				FontChanged(this, EventArgs.Empty);
		}

		public void OnChartBordersChanged()
		{
			if (ChartBordersChanged != null)
				ChartBordersChanged(this, EventArgs.Empty);
		}
		#endregion
	}
}
