/*
 * Holds the alarm settings as plain fields behind pass-through properties, with a Load method that
 * fetches the instance kept in the ProgramState under "RangeAlarmOptions". Load creates and stores
 * a new instance only when the entry holds no RangeAlarmOptions, and otherwise returns the stored
 * one. Radii, distances, times and speeds take their defaults from the Length, Time and Speed
 * CreateDefault factories; the enable and show flags are plain bools.
 */
using System;
using System.Drawing;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Orienteering.Alarms;

namespace AlreRo.Common.Interactive.Options
{
	/// <summary>
	/// The range alarms: which alarms are on (CPA, XTE, speed, HDOP, arrival, zone, corridor, parallel index
	/// line, anchor, device timeout), their default radii, distances and times, and which ranges are
	/// drawn. Kept in the program state; registered as "RangeAlarmOptions".
	/// </summary>
	[Serializable]
	public class RangeAlarmOptions
	{
		#region Types
		/// <summary>
		/// How transparent the corridor alarm zone is drawn.
		/// </summary>
		public enum PredictorAlarmZoneTransparency
		{
			/// <summary>
			/// Members are numbered 0 to 3 in this order, and a serialized field keeps that number,
			/// so reordering or inserting members changes what saved settings mean.
			/// </summary>
			Opaque,
			Low,
			Medium,
			High
		}
		#endregion

		#region Fields
		/// <summary>
		/// The fields, not the properties, are what this [Serializable] class saves, so renaming or
		/// retyping one affects reading saved states.
		/// </summary>
		private Time mAlertInterval = Time.CreateDefault(60);
		/// <summary>
		/// Only the anchor, device timeout and waypoint arrival alarms start enabled; every other
		/// enable flag has no initializer and starts false.
		/// </summary>
		private bool mAnchorAlarmEnabled = true;
		/// <summary>
		/// A distance or time keeps its value while the matching alarm is off; nothing here ties a
		/// value to its enable flag.
		/// </summary>
		private Length mCPAAlarm = Length.CreateDefault(926);
		private bool mCPAAlarmEnabled;
		private bool mCorridorAlarmEnabled;
		private System.Drawing.Color mCorridorAlarmZoneColor = Color.Orange;
		/// <summary>
		/// Transparency is a level from the enum, not an alpha number; the Orange colour itself is
		/// fully opaque.
		/// </summary>
		private PredictorAlarmZoneTransparency mCorridorAlarmZoneTransparency = PredictorAlarmZoneTransparency.Medium;
		private Length mDefaultAnchorExitRadius = Length.CreateDefault(50);
		/// <summary>
		/// DefaultHDOPRange and PredictorZoneAlarmLength are plain doubles with no unit type.
		/// </summary>
		private double mDefaultHDOPRange = 4;
		/// <summary>
		/// The marker, waypoint and wheel-over arrival radii start equal and are changed
		/// independently.
		/// </summary>
		private Length mDefaultMarkerArrivalRadius = Length.CreateDefault(185);
		private Length mDefaultWaypointArrivalRadius = Length.CreateDefault(185);
		private Length mDefaultWheelOverArrivalRadius = Length.CreateDefault(185);
		private bool mDeviceTimeoutAlarmEnabled = true;
		/// <summary>
		/// No initializer, unlike Threshold, so a new instance holds Speed's default value rather
		/// than one made by CreateDefault.
		/// </summary>
		private Speed mDirectSpeedLimit;
		/// <summary>
		/// Starts at ten times the ProximityRadius default; nothing keeps one larger than the
		/// other.
		/// </summary>
		private Length mFilterDistance = Length.CreateDefault(18520);
		private bool mHDOPAlarmEnabled;
		private bool mMarkerArrivalAlarmEnabled;
		private bool mPILAlarmEnabled;
		private double mPredictorZoneAlarmLength = 1;
		private Length mProximityRadius = Length.CreateDefault(1852);
		/// <summary>
		/// Separate from the enable flags above; all four start false.
		/// </summary>
		private bool mShowFilterRange;
		private bool mShowMarkerArrivalRanges;
		private bool mShowProximityRange;
		private bool mShowWaypointArrivalRanges;
		private bool mSpeedAlarmEnabled;
		private Time mTOfCPAAlarm = Time.CreateDefault(600);
		private Speed mThreshold = Speed.CreateDefault(5);
		/// <summary>
		/// The waypoint and wheel-over triggers both start at Entry and are set separately.
		/// </summary>
		private AlarmTrigger mWaypointAlarmTrigger = AlarmTrigger.Entry;
		private bool mWaypointArrivalAlarmEnabled = true;
		private AlarmTrigger mWheelOverAlarmTrigger = AlarmTrigger.Entry;
		private bool mWheeloverAlarmEnabled;
		private Length mXTEAlarmDistance = Length.CreateDefault(185);
		private bool mXTEAlarmEnabled;
		private bool mZoneAlarmEnabled;
		#endregion

		#region Properties
		/// <summary>
		/// How long the speed stays over the threshold before the speed alarm sounds.
		/// </summary>
		public Time AlertInterval
		{
			get { return mAlertInterval; }
			set { mAlertInterval = value; }
		}

		public bool AnchorAlarmEnabled
		{
			get { return mAnchorAlarmEnabled; }
			set { mAnchorAlarmEnabled = value; }
		}

		public Length CPAAlarm
		{
			get { return mCPAAlarm; }
			set { mCPAAlarm = value; }
		}

		public bool CPAAlarmEnabled
		{
			get { return mCPAAlarmEnabled; }
			set { mCPAAlarmEnabled = value; }
		}

		public bool CorridorAlarmEnabled
		{
			get { return mCorridorAlarmEnabled; }
			set { mCorridorAlarmEnabled = value; }
		}

		public System.Drawing.Color CorridorAlarmZoneColor
		{
			get { return mCorridorAlarmZoneColor; }
			set { mCorridorAlarmZoneColor = value; }
		}

		public PredictorAlarmZoneTransparency CorridorAlarmZoneTransparency
		{
			get { return mCorridorAlarmZoneTransparency; }
			set { mCorridorAlarmZoneTransparency = value; }
		}

		public Length DefaultAnchorExitRadius
		{
			get { return mDefaultAnchorExitRadius; }
			set { mDefaultAnchorExitRadius = value; }
		}

		public double DefaultHDOPRange
		{
			get { return mDefaultHDOPRange; }
			set { mDefaultHDOPRange = value; }
		}

		public Length DefaultMarkerArrivalRadius
		{
			get { return mDefaultMarkerArrivalRadius; }
			set { mDefaultMarkerArrivalRadius = value; }
		}

		public Length DefaultWaypointArrivalRadius
		{
			get { return mDefaultWaypointArrivalRadius; }
			set { mDefaultWaypointArrivalRadius = value; }
		}

		public Length DefaultWheelOverArrivalRadius
		{
			get { return mDefaultWheelOverArrivalRadius; }
			set { mDefaultWheelOverArrivalRadius = value; }
		}

		public bool DeviceTimeoutAlarmEnabled
		{
			get { return mDeviceTimeoutAlarmEnabled; }
			set { mDeviceTimeoutAlarmEnabled = value; }
		}

		/// <summary>
		/// A speed limit set directly; null when none is set.
		/// </summary>
		public Speed DirectSpeedLimit
		{
			get { return mDirectSpeedLimit; }
			set { mDirectSpeedLimit = value; }
		}

		/// <summary>
		/// AIS targets farther than this are not shown.
		/// </summary>
		public Length FilterDistance
		{
			get { return mFilterDistance; }
			set { mFilterDistance = value; }
		}

		public bool HDOPAlarmEnabled
		{
			get { return mHDOPAlarmEnabled; }
			set { mHDOPAlarmEnabled = value; }
		}

		public bool MarkerArrivalAlarmEnabled
		{
			get { return mMarkerArrivalAlarmEnabled; }
			set { mMarkerArrivalAlarmEnabled = value; }
		}

		public bool PILAlarmEnabled
		{
			get { return mPILAlarmEnabled; }
			set { mPILAlarmEnabled = value; }
		}

		public double PredictorZoneAlarmLength
		{
			get { return mPredictorZoneAlarmLength; }
			set { mPredictorZoneAlarmLength = value; }
		}

		public Length ProximityRadius
		{
			get { return mProximityRadius; }
			set { mProximityRadius = value; }
		}

		public bool ShowFilterRange
		{
			get { return mShowFilterRange; }
			set { mShowFilterRange = value; }
		}

		public bool ShowMarkerArrivalRanges
		{
			get { return mShowMarkerArrivalRanges; }
			set { mShowMarkerArrivalRanges = value; }
		}

		public bool ShowProximityRange
		{
			get { return mShowProximityRange; }
			set { mShowProximityRange = value; }
		}

		public bool ShowWaypointArrivalRanges
		{
			get { return mShowWaypointArrivalRanges; }
			set { mShowWaypointArrivalRanges = value; }
		}

		public bool SpeedAlarmEnabled
		{
			get { return mSpeedAlarmEnabled; }
			set { mSpeedAlarmEnabled = value; }
		}

		public Time TOfCPAAlarm
		{
			get { return mTOfCPAAlarm; }
			set { mTOfCPAAlarm = value; }
		}

		public Speed Threshold
		{
			get { return mThreshold; }
			set { mThreshold = value; }
		}

		public AlarmTrigger WaypointAlarmTrigger
		{
			get { return mWaypointAlarmTrigger; }
			set { mWaypointAlarmTrigger = value; }
		}

		public bool WaypointArrivalAlarmEnabled
		{
			get { return mWaypointArrivalAlarmEnabled; }
			set { mWaypointArrivalAlarmEnabled = value; }
		}

		public AlarmTrigger WheelOverAlarmTrigger
		{
			get { return mWheelOverAlarmTrigger; }
			set { mWheelOverAlarmTrigger = value; }
		}

		/// <summary>
		/// Only the on switch for the wheel-over alarm; its trigger and default radius are separate
		/// members.
		/// </summary>
		public bool WheeloverAlarmEnabled
		{
			get { return mWheeloverAlarmEnabled; }
			set { mWheeloverAlarmEnabled = value; }
		}

		public Length XTEAlarmDistance
		{
			get { return mXTEAlarmDistance; }
			set { mXTEAlarmDistance = value; }
		}

		public bool XTEAlarmEnabled
		{
			get { return mXTEAlarmEnabled; }
			set { mXTEAlarmEnabled = value; }
		}

		public bool ZoneAlarmEnabled
		{
			get { return mZoneAlarmEnabled; }
			set { mZoneAlarmEnabled = value; }
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "RangeAlarmOptions", or new ones kept there.
		/// </summary>
		public static RangeAlarmOptions Load(ProgramState ps)
		{
			// The as cast yields null both when the entry is null and when it holds some other
			// type, so in either case a fresh instance replaces the entry.
			RangeAlarmOptions options = ps["RangeAlarmOptions"] as RangeAlarmOptions;
			if (options == null)
			{
				options = new RangeAlarmOptions();
				// Storing it back means a later Load on the same state finds this object instead
				// of making another.
				ps["RangeAlarmOptions"] = options;
			}
			return options;
		}
		#endregion
	}
}
