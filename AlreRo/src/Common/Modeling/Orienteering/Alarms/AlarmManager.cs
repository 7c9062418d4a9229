using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Media;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Common.Modeling.Orienteering.Alarms
{
	/// <summary>
	/// Keeps the alarms raised until their cause ends, and holds how each kind of alarm is shown
	/// and sounded (colour, sound file, behaviour such as "Play Once" or "Play Continuous",
	/// silenced or not), where the alarm window sits, and whether an alarm may pop the alarm
	/// window up: not while a layout shows the alarm list. The profile loads and saves these
	/// settings.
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

		private ArrayList mAlarms = new ArrayList();
		#endregion

		public AlarmManager()
		{
		}

		#region Events
		/// <summary>Raised when AllowAlarmDialogPopUpToggle changes.</summary>
		public event EventHandler AllowAlarmDialogPopUpChanged;

		/// <summary>Raised (on the raising thread) after an alarm was raised or cleared.</summary>
		public event EventHandler AlarmsChanged;

		/// <summary>Raised after an alarm was raised while it may pop the alarm window up.</summary>
		public event EventHandler AlarmDialogPopUp;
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

		/// <summary>The alarms standing now, oldest first.</summary>
		public Alarm[] Alarms
		{
			get
			{
				lock (mAlarms)
					return (Alarm[])mAlarms.ToArray(typeof(Alarm));
			}
		}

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

		#region Methods
		/// <summary>The standing alarm of the kind about the object, or null.</summary>
		public Alarm Find(AlarmKind kind, object source)
		{
			lock (mAlarms)
				foreach (Alarm alarm in mAlarms)
					if (alarm.Kind == kind && ReferenceEquals(alarm.Source, source))
						return alarm;
			return null;
		}

		public void Raise(AlarmKind kind, object source, string text, DateTime time)
		{
			Raise(new Alarm(kind, source, text, time));
		}

		/// <summary>
		/// Keeps the alarm, with its kind's colour, sound and silenced flag, sounds it and pops the
		/// alarm window up where allowed; nothing while one of its kind about its object stands.
		/// </summary>
		public void Raise(Alarm alarm)
		{
			lock (mAlarms)
			{
				if (Find(alarm.Kind, alarm.Source) != null)
					return;
				SetUp(alarm);
				mAlarms.Add(alarm);
			}
			if (alarm.Behaviour == "Play Continuous")
				alarm.Player = Play(alarm, alarm.Sound, true);
			else
				Play(alarm, alarm.Sound, false);
			if (AlarmsChanged != null)
				AlarmsChanged(this, EventArgs.Empty);
			if (mAllowAlarmDialogPopUpToggle && AlarmDialogPopUp != null)
				AlarmDialogPopUp(this, EventArgs.Empty);
		}

		/// <summary>Ends the alarm of the kind about the object (its cause ended), if one stands.</summary>
		public void Clear(AlarmKind kind, object source)
		{
			Alarm alarm;
			lock (mAlarms)
			{
				alarm = Find(kind, source);
				if (alarm == null)
					return;
				mAlarms.Remove(alarm);
			}
			if (alarm.Player != null)
				alarm.Player.Stop();
			Play(alarm, alarm.ExitSound, false);
			if (AlarmsChanged != null)
				AlarmsChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Takes the alarms of the kinds breaking now: raises those not standing and clears the
		/// standing ones of these kinds no longer among them (or raised by the other trigger).
		/// </summary>
		public void Update(AlarmKind[] kinds, ArrayList raised)
		{
			foreach (Alarm standing in Alarms)
			{
				bool still = false;
				foreach (Alarm alarm in raised)
					still |= alarm.Kind == standing.Kind && ReferenceEquals(alarm.Source, standing.Source) && alarm.Trigger == standing.Trigger;
				if (!still && Array.IndexOf(kinds, standing.Kind) >= 0)
					Clear(standing.Kind, standing.Source);
			}
			foreach (Alarm alarm in raised)
				Raise(alarm);
		}

		/// <summary>Gives the alarm its kind's colour, sound (entering or leaving), behaviour and silenced flag.</summary>
		private void SetUp(Alarm a)
		{
			bool exit = a.Trigger == AlarmTrigger.Exit;
			switch (a.Kind)
			{
				case AlarmKind.CPA:
					SetUp(a, AISAlarmColor, AisAlarmSound, AisAlarmBehaviour, mSilentAIS);
					break;
				case AlarmKind.HDOP:
					SetUp(a, HDOPAlarmColor, HDOPAlarmSound, HDOPAlarmBehaviour, mSilentHDOP);
					break;
				case AlarmKind.XTE:
					SetUp(a, XTEAlarmColor, XteAlarmSound, XteAlarmBehaviour, mSilentXTE);
					break;
				case AlarmKind.Speed:
					SetUp(a, SpeedAlarmColor, SpeedAlarmSound, SpeedAlarmBehaviour, mSilentSpeed);
					break;
				case AlarmKind.Waypoint:
					SetUp(a, WPAlarmColor, exit ? WpAlarmExitSound : WpAlarmEntrySound, exit ? WpAlarmBehaviourExit : WpAlarmBehaviourEntry, mSilentWP);
					break;
				case AlarmKind.WheelOver:
					SetUp(a, WheelAlarmColor, exit ? WheelAlarmExitSound : WheelAlarmEntrySound, exit ? WheelAlarmBehaviourExit : WheelAlarmBehaviourEntry, mSilentWheel);
					break;
				case AlarmKind.Marker:
					SetUp(a, MarkerAlarmColor, exit ? MarkerAlarmExitSound : MarkerAlarmEntrySound, exit ? MarkerAlarmBehaviourExit : MarkerAlarmBehaviourEntry, mSilentMarker);
					break;
				case AlarmKind.Zone:
					SetUp(a, ZoneAlarmColor, ZoneAlarmEntrySound, ZoneAlarmBehaviourEntry, mSilentZone);
					a.ExitSound = ZoneAlarmExitSound;
					break;
				case AlarmKind.Corridor:
					SetUp(a, CorridorAlarmColor, CorridorAlarmEntrySound, CorridorAlarmBehaviourEntry, SilentCorridor);
					a.ExitSound = CorridorAlarmExitSound;
					break;
				case AlarmKind.DeviceTimeout:
					SetUp(a, TimeoutAlarmColor, TimeoutAlarmSound, TimeoutAlarmBehaviour, mSilentTimeout);
					break;
				case AlarmKind.ParallelIndexLine:
					SetUp(a, ParallelAlarmColor, PilAlarmSound, PilAlarmBehaviour, mSilentPIL);
					break;
				case AlarmKind.Anchor:
					SetUp(a, AnchorAlarmColor, AnchorAlarmSound, AnchorAlarmBehaviour, false);
					break;
			}
		}

		private static void SetUp(Alarm alarm, Color color, string sound, string behaviour, bool silent)
		{
			alarm.Color = color;
			alarm.Sound = sound;
			alarm.Behaviour = behaviour;
			alarm.Silent = silent;
		}

		/// <summary>Plays the sound file unless the alarm is silenced (or there is no such file); the player of a loop.</summary>
		private static SoundPlayer Play(Alarm alarm, string sound, bool loop)
		{
			if (alarm.Silent || String.IsNullOrEmpty(sound) || !File.Exists(sound))
				return null;
			try
			{
				SoundPlayer player = new SoundPlayer(sound);
				if (loop)
					player.PlayLooping();
				else
					player.Play();
				return player;
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "AlarmManager.Play " + sound);
				return null;
			}
		}
		#endregion
	}
}
