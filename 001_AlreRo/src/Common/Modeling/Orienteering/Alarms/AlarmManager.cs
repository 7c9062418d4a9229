using System;
using System.Drawing;

namespace AlreRo.Common.Modeling.Orienteering.Alarms
{
	/// <summary>
	/// Holds how each kind of alarm is shown and sounded (colour, sound file, behaviour such as
	/// "Play Once" or "Play Continuous", silenced or not), where the alarm window sits, and
	/// whether an alarm may pop the alarm window up: not while a layout shows the alarm list.
	/// The profile loads and saves these settings.
	/// </summary>
	public class AlarmManager
	{
		#region Fields
		private bool mAllowAlarmDialogPopUpToggle = true;

		// Silenced alarm kinds
		public bool mSilentAIS;
		public bool mSilentHDOP;
		public bool mSilentXTE;
		public bool mSilentSpeed;
		public bool mSilentWP;
		public bool mSilentWheel;
		public bool mSilentMarker;
		public bool mSilentZone;
		public bool mSilentTimeout;
		public bool mSilentPIL;

		// The alarm window's panels and place
		public bool mShowMain = true;
		public bool mShowNavObj = true;
		public bool mShowUtilities = true;
		public double mDialogX;
		public double mDialogY;
		#endregion

		public AlarmManager()
		{
		}

		#region Events
		/// <summary>Raised when AllowAlarmDialogPopUpToggle changes.</summary>
		public event EventHandler AllowAlarmDialogPopUpChanged;
		#endregion

		#region Properties
		/// <summary>
		/// True when a raised alarm may pop the alarm window up; false while the current layout
		/// shows the alarm list itself.
		/// </summary>
		public bool AllowAlarmDialogPopUpToggle
		{
			get { return mAllowAlarmDialogPopUpToggle; }
			set
			{
				if (mAllowAlarmDialogPopUpToggle == value)
					return;
				mAllowAlarmDialogPopUpToggle = value;
				if (AllowAlarmDialogPopUpChanged != null)
					AllowAlarmDialogPopUpChanged(this, EventArgs.Empty);
			}
		}

		public bool SilentCorridor { get; set; }

		public bool ShowReconnectionDetails { get; set; } = true;
		public bool ShowReconnectionFailure { get; set; } = true;
		public bool ShowReconnectionSuccessful { get; set; } = true;
		#endregion

		#region Colors
		public Color AISAlarmColor { get; set; } = Color.Red;
		public Color HDOPAlarmColor { get; set; } = Color.Red;
		public Color XTEAlarmColor { get; set; } = Color.Red;
		public Color SpeedAlarmColor { get; set; } = Color.Red;
		public Color WPAlarmColor { get; set; } = Color.Red;
		public Color WheelAlarmColor { get; set; } = Color.Red;
		public Color MarkerAlarmColor { get; set; } = Color.Red;
		public Color ZoneAlarmColor { get; set; } = Color.Red;
		public Color CorridorAlarmColor { get; set; } = Color.Red;
		public Color TimeoutAlarmColor { get; set; } = Color.Red;
		public Color ParallelAlarmColor { get; set; } = Color.Red;
		public Color AnchorAlarmColor { get; set; } = Color.Red;
		public Color MobAlarmColor { get; set; } = Color.Red;
		#endregion

		#region Sounds
		public string AisAlarmSound { get; set; } = "";
		public string HDOPAlarmSound { get; set; } = "";
		public string XteAlarmSound { get; set; } = "";
		public string SpeedAlarmSound { get; set; } = "";
		public string WpAlarmEntrySound { get; set; } = "";
		public string WpAlarmExitSound { get; set; } = "";
		public string WheelAlarmEntrySound { get; set; } = "";
		public string WheelAlarmExitSound { get; set; } = "";
		public string MarkerAlarmEntrySound { get; set; } = "";
		public string MarkerAlarmExitSound { get; set; } = "";
		public string ZoneAlarmEntrySound { get; set; } = "";
		public string ZoneAlarmExitSound { get; set; } = "";
		public string CorridorAlarmEntrySound { get; set; } = "";
		public string CorridorAlarmExitSound { get; set; } = "";
		public string TimeoutAlarmSound { get; set; } = "";
		public string PilAlarmSound { get; set; } = "";
		public string AnchorAlarmSound { get; set; } = "";
		public string MobAlarmSound { get; set; } = "";
		#endregion

		#region Behaviours
		public string AisAlarmBehaviour { get; set; } = "Play Once";
		public string HDOPAlarmBehaviour { get; set; } = "Play Once";
		public string XteAlarmBehaviour { get; set; } = "Play Once";
		public string SpeedAlarmBehaviour { get; set; } = "Play Once";
		public string WpAlarmBehaviourEntry { get; set; } = "Play Once";
		public string WpAlarmBehaviourExit { get; set; } = "Play Once";
		public string WheelAlarmBehaviourEntry { get; set; } = "Play Once";
		public string WheelAlarmBehaviourExit { get; set; } = "Play Once";
		public string MarkerAlarmBehaviourEntry { get; set; } = "Play Once";
		public string MarkerAlarmBehaviourExit { get; set; } = "Play Once";
		public string ZoneAlarmBehaviourEntry { get; set; } = "Play Once";
		public string ZoneAlarmBehaviourExit { get; set; } = "Play Once";
		public string CorridorAlarmBehaviourEntry { get; set; } = "Play Once";
		public string CorridorAlarmBehaviourExit { get; set; } = "Play Once";
		public string TimeoutAlarmBehaviour { get; set; } = "Play Once";
		public string PilAlarmBehaviour { get; set; } = "Play Once";
		public string AnchorAlarmBehaviour { get; set; } = "Play Once";
		public string MobAlarmBehaviour { get; set; } = "Play Once";
		#endregion
	}
}
