using System;
using AlreRo.Common.Fundamental.Drawing;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Options;

namespace AlreRo.Common.Fundamental.Utility
{
	/// <summary>
	/// The general options' part the profiles keep with no change event (the GeneralOptions and WPFSizing
	/// tables): exit confirmation, route and waypoint drawing, the cross-track lines, the automatic
	/// colour-mode times, symbol sizes, ETA calculation and the device manager's window position.
	/// </summary>
	public partial class Option
	{
		#region Fields
		private bool mConfirmExit = true;
		private bool mAutoLoadCharts = true;
		private FuelCost mCostOfFuel = FuelCost.CreateDefault(0);
		private Speed mDefaultRouteSpeed = new Speed.Knot(6);
		private bool mDrawActiveTrackPoints;
		private bool mDrawWaypointIcons = true;
		private bool mMarkerNames = true;
		private bool mRouteArrows = true;
		private bool mRouteLegInfo;
		private int mRouteLegWidth = 2;
		private int mQuickInfoDisplay;
		private bool mShowWaypointNames = true;
		private bool mDisplayArrowAtHead;
		private bool mShowWheelOverText;
		private bool mShowTurningRadiusLabel;
		private bool mShowXtdOutlines = true;
		private bool mShowXtdFill;
		private int mXtdFillTransparency = 50;
		private int mXtdOutlineWidth = 1;
		private DashStyle mXtdLineStyle = DashStyle.Dash;
		private bool mShowChartNotes = true;
		private bool mShowDateInArrivalTimes;
		private bool mShowDistanceBearingTags = true;
		private bool mShowLocks = true;
		private bool mUseRouteLegSpeedsForETAs;
		private bool mUseTurningCirclesForDistances;
		private bool mUseTurningCirclesForETAs;
		private bool mAutomaticNightMode;
		private string mDawnTime = "06:00";
		private string mDayTime = "07:00";
		private string mDuskTime = "19:00";
		private string mNightTime = "20:00";
		private bool mShowCurrentGraphUnderFilled = true;
		private bool mShowHighLatitudes;
		private Length mDefaultCorridorOffset = new Length.Meter(100);
		private int mDefaultCorridorOffsetDirection;
		private SizeEnum mWaypointSize = SizeEnum.Normal;
		private SizeEnum mMarkerSize = SizeEnum.Normal;
		private SizeEnum mZonePointSize = SizeEnum.Normal;
		private SizeEnum mCorridorPointSize = SizeEnum.Normal;
		private SizeEnum mTideAndCurrentStationSize = SizeEnum.Normal;
		private SizeEnum mAisStationSize = SizeEnum.Normal;
		private bool mShowMeetingPlaceDateLabel = true;
		private double mDeviceManagerX;
		private double mDeviceManagerY;
		#endregion

		#region Properties
		/// <summary>Whether closing the program asks first.</summary>
		public bool ConfirmExit
		{
			get { return mConfirmExit; }
			set { mConfirmExit = value; }
		}

		/// <summary>Whether single-chart mode loads the chart under the view by itself.</summary>
		public bool AutoLoadCharts
		{
			get { return mAutoLoadCharts; }
			set { mAutoLoadCharts = value; }
		}

		public FuelCost CostOfFuel
		{
			get { return mCostOfFuel; }
			set { mCostOfFuel = value; }
		}

		/// <summary>The speed a new route's legs are planned with.</summary>
		public Speed DefaultRouteSpeed
		{
			get { return mDefaultRouteSpeed; }
			set { mDefaultRouteSpeed = value; }
		}

		public bool DrawActiveTrackPoints
		{
			get { return mDrawActiveTrackPoints; }
			set { mDrawActiveTrackPoints = value; }
		}

		public bool DrawWaypointIcons
		{
			get { return mDrawWaypointIcons; }
			set { mDrawWaypointIcons = value; }
		}

		public bool MarkerNames
		{
			get { return mMarkerNames; }
			set { mMarkerNames = value; }
		}

		public bool RouteArrows
		{
			get { return mRouteArrows; }
			set { mRouteArrows = value; }
		}

		public bool RouteLegInfo
		{
			get { return mRouteLegInfo; }
			set { mRouteLegInfo = value; }
		}

		/// <summary>Pen width of route legs, in pixels.</summary>
		public int RouteLegWidth
		{
			get { return mRouteLegWidth; }
			set { mRouteLegWidth = value; }
		}

		/// <summary>How the quick info is shown, as the profiles store it.</summary>
		public int QuickInfoDisplay
		{
			get { return mQuickInfoDisplay; }
			set { mQuickInfoDisplay = value; }
		}

		public bool ShowWaypointNames
		{
			get { return mShowWaypointNames; }
			set { mShowWaypointNames = value; }
		}

		/// <summary>Whether a route leg's arrow is drawn at its end rather than its middle.</summary>
		public bool DisplayArrowAtHead
		{
			get { return mDisplayArrowAtHead; }
			set { mDisplayArrowAtHead = value; }
		}

		public bool ShowWheelOverText
		{
			get { return mShowWheelOverText; }
			set { mShowWheelOverText = value; }
		}

		public bool ShowTurningRadiusLabel
		{
			get { return mShowTurningRadiusLabel; }
			set { mShowTurningRadiusLabel = value; }
		}

		public bool ShowXtdOutlines
		{
			get { return mShowXtdOutlines; }
			set { mShowXtdOutlines = value; }
		}

		public bool ShowXtdFill
		{
			get { return mShowXtdFill; }
			set { mShowXtdFill = value; }
		}

		/// <summary>Transparency of the cross-track fill, in percent.</summary>
		public int XtdFillTransparency
		{
			get { return mXtdFillTransparency; }
			set { mXtdFillTransparency = value; }
		}

		public int XtdOutlineWidth
		{
			get { return mXtdOutlineWidth; }
			set { mXtdOutlineWidth = value; }
		}

		public DashStyle XtdLineStyle
		{
			get { return mXtdLineStyle; }
			set { mXtdLineStyle = value; }
		}

		public bool ShowChartNotes
		{
			get { return mShowChartNotes; }
			set { mShowChartNotes = value; }
		}

		public bool ShowDateInArrivalTimes
		{
			get { return mShowDateInArrivalTimes; }
			set { mShowDateInArrivalTimes = value; }
		}

		public bool ShowDistanceBearingTags
		{
			get { return mShowDistanceBearingTags; }
			set { mShowDistanceBearingTags = value; }
		}

		public bool ShowLocks
		{
			get { return mShowLocks; }
			set { mShowLocks = value; }
		}

		public bool UseRouteLegSpeedsForETAs
		{
			get { return mUseRouteLegSpeedsForETAs; }
			set { mUseRouteLegSpeedsForETAs = value; }
		}

		public bool UseTurningCirclesForDistances
		{
			get { return mUseTurningCirclesForDistances; }
			set { mUseTurningCirclesForDistances = value; }
		}

		public bool UseTurningCirclesForETAs
		{
			get { return mUseTurningCirclesForETAs; }
			set { mUseTurningCirclesForETAs = value; }
		}

		/// <summary>Whether the colour mode follows the dawn, day, dusk and night times.</summary>
		public bool AutomaticNightMode
		{
			get { return mAutomaticNightMode; }
			set { mAutomaticNightMode = value; }
		}

		/// <summary>Time of day (HH:mm) the dusk colours start in the morning.</summary>
		public string Dawn_Time
		{
			get { return mDawnTime; }
			set { mDawnTime = value; }
		}

		public string Day_Time
		{
			get { return mDayTime; }
			set { mDayTime = value; }
		}

		public string Dusk_Time
		{
			get { return mDuskTime; }
			set { mDuskTime = value; }
		}

		public string Night_Time
		{
			get { return mNightTime; }
			set { mNightTime = value; }
		}

		public bool ShowCurrentGraphUnderFilled
		{
			get { return mShowCurrentGraphUnderFilled; }
			set { mShowCurrentGraphUnderFilled = value; }
		}

		public bool ShowHighLatitudes
		{
			get { return mShowHighLatitudes; }
			set { mShowHighLatitudes = value; }
		}

		/// <summary>How far a new corridor's side lies from its centre line.</summary>
		public Length DefaultCorridorOffset
		{
			get { return mDefaultCorridorOffset; }
			set { mDefaultCorridorOffset = value; }
		}

		/// <summary>The side a new corridor is offset to, as the profiles store it.</summary>
		public int DefaultCorridorOffsetDirection
		{
			get { return mDefaultCorridorOffsetDirection; }
			set { mDefaultCorridorOffsetDirection = value; }
		}

		public SizeEnum WaypointSize
		{
			get { return mWaypointSize; }
			set { mWaypointSize = value; }
		}

		public SizeEnum MarkerSize
		{
			get { return mMarkerSize; }
			set { mMarkerSize = value; }
		}

		public SizeEnum ZonePointSize
		{
			get { return mZonePointSize; }
			set { mZonePointSize = value; }
		}

		public SizeEnum CorridorPointSize
		{
			get { return mCorridorPointSize; }
			set { mCorridorPointSize = value; }
		}

		public SizeEnum TideAndCurrentStationSize
		{
			get { return mTideAndCurrentStationSize; }
			set { mTideAndCurrentStationSize = value; }
		}

		public SizeEnum AisStationSize
		{
			get { return mAisStationSize; }
			set { mAisStationSize = value; }
		}

		public bool ShowMeetingPlaceDateLabel
		{
			get { return mShowMeetingPlaceDateLabel; }
			set { mShowMeetingPlaceDateLabel = value; }
		}

		/// <summary>Screen position of the device manager window.</summary>
		public double DeviceManagerX
		{
			get { return mDeviceManagerX; }
			set { mDeviceManagerX = value; }
		}

		public double DeviceManagerY
		{
			get { return mDeviceManagerY; }
			set { mDeviceManagerY = value; }
		}
		#endregion
	}
}
