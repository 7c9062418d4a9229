/*
 * Copies a profile's alarm, recording, simulation and track-to-route settings between live
 * components fetched by name from ComponentToolbox and the rows of mDataSet keyed by ProfileName.
 * Each Load method finds the row for ProfileName and pushes its columns onto the component. It
 * returns without changes when the component or the row is missing, and logs any exception through
 * ErrorLog. Each Save method reads the component back into the row, creating and adding a new row
 * when the profile has none, then accepts the changes on the row and the table. A setting is only
 * restored if the Load side reads the same column the Save side writes.
 */
using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using Microsoft.Win32;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.AlreRoWpfControls;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Profiles
{
  public partial class ProfileManager
  {
        #region Private Methods

        /// <summary>Loads the alarm options.</summary>
        private void LoadAlarmOptions()
    {
      // Everything, including the component lookups, is inside the try. A failure at any step is
      // logged, and the settings copied before it stay applied.
      try {
        // The as-cast yields null for a missing or differently typed component. The method then
        // returns and leaves the current alarm settings unchanged.
        RangeAlarmOptions alarm = ComponentToolbox.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
        if (alarm == null)
          return;

        ProfileData.AlarmOptionsDataTable dt = mDataSet.AlarmOptions;
        ProfileData.AlarmOptionsRow row = dt.FindByProfile(ProfileName);
        // No row means the profile has no stored alarm options, so the component keeps whatever
        // values it already holds.
        if (row == null) {
          return;
        }

        // Length columns hold the BaseValue written by SaveAlarmOptions and are rebuilt here with
        // CreateDefault, so each load and save pair must use the same column.
        alarm.CPAAlarm = Length.CreateDefault(row.CPAAlarmLength);
        alarm.DefaultMarkerArrivalRadius = Length.CreateDefault(row.DefaultMarkerLength);
        alarm.DefaultWaypointArrivalRadius = Length.CreateDefault(row.DefaultWaypointLength);
        alarm.DefaultWheelOverArrivalRadius = Length.CreateDefault(row.WheelOverLength);
        alarm.CPAAlarmEnabled = row.EnableCPAAlarms;
        alarm.DeviceTimeoutAlarmEnabled = row.EnableDeviceAlarms;
        alarm.HDOPAlarmEnabled = row.EnableHDOPAlarms;
        alarm.DefaultHDOPRange = row.HDOPRange;
        alarm.MarkerArrivalAlarmEnabled = row.EnableMarkerAlarms;
        alarm.SpeedAlarmEnabled = row.EnableSpeedLimit;
        alarm.WaypointArrivalAlarmEnabled = row.EnableWaypointAlarms;
        alarm.WheeloverAlarmEnabled = row.EnableWheelOverAlarms;
        alarm.XTEAlarmEnabled = row.EnableXTEAlarms;
        alarm.ZoneAlarmEnabled = row.EnableZoneAlarms;
        alarm.CorridorAlarmEnabled = row.EnableCorridorAlarms;
        alarm.PILAlarmEnabled = row.EnablePILAlarms;
        alarm.ShowFilterRange = row.ShowAISFilterRange;
        alarm.ShowMarkerArrivalRanges = row.ShowMarkerArrivalRanges;
        alarm.ShowProximityRange = row.ShowProximityRange;
        alarm.ShowWaypointArrivalRanges = row.ShowWaypointArrivalRanges;
        alarm.AlertInterval = Time.CreateDefault(row.SpeedAlarmTime);
        alarm.Threshold = Speed.CreateDefault(row.SpeedLimitVelocity);
        alarm.DirectSpeedLimit = Speed.CreateDefault(row.DirectSpeedLimit);
        alarm.TOfCPAAlarm = Time.CreateDefault(row.TCPAAlarmTime);
        alarm.AnchorAlarmEnabled = row.EnableAnchorAlarms;
        alarm.DefaultAnchorExitRadius = Length.CreateDefault(row.AnchorLength);
        // The triggers are stored as ints. Casting an int back to AlarmTrigger never throws, even
        // for a number the enum does not define, so the stored value passes through as is.
        alarm.WaypointAlarmTrigger = (AlarmTrigger)row.WaypointAlarmEnum;
        alarm.WheelOverAlarmTrigger = (AlarmTrigger)row.WheelOverAlarmEnum;
        alarm.XTEAlarmDistance = Length.CreateDefault(row.XTEAlarmLength);

        // This is a direct cast, unlike the as-casts above. A component of another type throws
        // InvalidCastException, and a null result throws on the next line. Either is caught below
        // after the RangeAlarmOptions values are already set.
        AlarmManager alarmManager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");
        alarmManager.mSilentAIS = row.AISSilent;
        alarmManager.mSilentHDOP = row.HDOPSilent;
        alarmManager.mSilentXTE = row.XTESilent;
        alarmManager.mSilentSpeed = row.SpeedSilent;
        alarmManager.mSilentWP = row.WpSilent;
        alarmManager.mSilentWheel = row.WheelSilent;
        alarmManager.mSilentMarker = row.MarkerSilent;
        alarmManager.mSilentZone = row.ZoneSilent;
        alarmManager.SilentCorridor = row.CorridorSilent;
        alarmManager.mSilentTimeout = row.DeviceSilent;
        alarmManager.mSilentPIL = row.PilSilent;

        // Colors are stored as 32-bit ARGB integers made by ToArgb in SaveAlarmOptions, and
        // FromArgb reverses that. For example, -65536, which is 0xFFFF0000, gives opaque red.
        alarmManager.AISAlarmColor = System.Drawing.Color.FromArgb(row.AISColor);
        alarmManager.HDOPAlarmColor = System.Drawing.Color.FromArgb(row.HDOPColor);
        alarmManager.XTEAlarmColor = System.Drawing.Color.FromArgb(row.XTEColor);
        alarmManager.SpeedAlarmColor = System.Drawing.Color.FromArgb(row.SpeedColor);
        alarmManager.WPAlarmColor = System.Drawing.Color.FromArgb(row.WpColor);
        alarmManager.WheelAlarmColor = System.Drawing.Color.FromArgb(row.WheelColor);
        alarmManager.MarkerAlarmColor = System.Drawing.Color.FromArgb(row.MarkerColor);
        alarmManager.ZoneAlarmColor = System.Drawing.Color.FromArgb(row.ZoneColor);
        alarmManager.CorridorAlarmColor = System.Drawing.Color.FromArgb(row.CorridorColor);
        alarmManager.TimeoutAlarmColor = System.Drawing.Color.FromArgb(row.DeviceColor);
        alarmManager.ParallelAlarmColor = System.Drawing.Color.FromArgb(row.PilColor);
        alarmManager.AnchorAlarmColor = System.Drawing.Color.FromArgb(row.AnchorColor);
        alarmManager.MobAlarmColor = System.Drawing.Color.FromArgb(row.MobColor);

        // Sound values are copied from the row unchanged.
        alarmManager.AisAlarmSound = row.AISSound;
        alarmManager.HDOPAlarmSound = row.HDOPSound;
        alarmManager.XteAlarmSound = row.XTESound;
        alarmManager.SpeedAlarmSound = row.SpeedSound;
        alarmManager.WpAlarmEntrySound = row.WpSoundIn;
        alarmManager.WheelAlarmEntrySound = row.WheelSoundIn;
        alarmManager.MarkerAlarmEntrySound = row.MarkerSoundIn;
        alarmManager.ZoneAlarmEntrySound = row.ZoneSoundIn;
        alarmManager.CorridorAlarmEntrySound = row.CorridorSoundIn;
        alarmManager.WpAlarmExitSound = row.WpSoundOut;
        alarmManager.WheelAlarmExitSound = row.WheelSoundOut;
        alarmManager.MarkerAlarmExitSound = row.MarkerSoundOut;
        alarmManager.ZoneAlarmExitSound = row.ZoneSoundOut;
        alarmManager.CorridorAlarmExitSound = row.CorridorSoundOut;
        alarmManager.TimeoutAlarmSound = row.DeviceSound;
        alarmManager.PilAlarmSound = row.PilSound;
        alarmManager.AnchorAlarmSound = row.AnchorSound;
        alarmManager.MobAlarmSound = row.MobSound;

        // These checks rewrite the spelling 'Play Continuious' to 'Play Continuous' in the row
        // itself before the listed behaviours reach the manager. A later save therefore writes the
        // second spelling back for those fields.
        if (row.AISBehaviour == "Play Continuious") {
          row.AISBehaviour = "Play Continuous";
        }
        if (row.HDOPBehaviour == "Play Continuious") {
          row.HDOPBehaviour = "Play Continuous";
        }
        if (row.XTEBehaviour == "Play Continuious") {
          row.XTEBehaviour = "Play Continuous";
        }
        if (row.SpeedBehaviour == "Play Continuious") {
          row.SpeedBehaviour = "Play Continuous";
        }
        if (row.WpBehaviourIn == "Play Continuious") {
          row.WpBehaviourIn = "Play Continuous";
        }
        if (row.WpBehaviourOut == "Play Continuious") {
          row.WpBehaviourOut = "Play Continuous";
        }
        if (row.ZoneBehaviourOut == "Play Continuious") {
          row.ZoneBehaviourOut = "Play Continuous";
        }
        if (row.CorridorBehaviourOut == "Play Continuious") {
          row.CorridorBehaviourOut = "Play Continuous";
        }
        if (row.DeviceBehaviour == "Play Continuious") {
          row.DeviceBehaviour = "Play Continuous";
        }
        if (row.DeviceBehaviour == "Play Continuious") {
          row.DeviceBehaviour = "Play Continuous";
        }

        // Each In column feeds an Entry property and each Out column an Exit property, so entry
        // and exit behaviours are configured separately.
        alarmManager.AisAlarmBehaviour = row.AISBehaviour;
        alarmManager.HDOPAlarmBehaviour = row.HDOPBehaviour;
        alarmManager.XteAlarmBehaviour = row.XTEBehaviour;
        alarmManager.SpeedAlarmBehaviour = row.SpeedBehaviour;

        alarmManager.WpAlarmBehaviourEntry = row.WpBehaviourIn;
        alarmManager.WheelAlarmBehaviourEntry = row.WheelBehaviourIn;
        alarmManager.MarkerAlarmBehaviourEntry = row.MarkerBehaviourIn;
        alarmManager.ZoneAlarmBehaviourEntry = row.ZoneBehaviourIn;
        alarmManager.CorridorAlarmBehaviourEntry = row.CorridorBehaviourIn;

        alarmManager.WpAlarmBehaviourExit = row.WpBehaviourOut;
        alarmManager.WheelAlarmBehaviourExit = row.WheelBehaviourOut;
        alarmManager.MarkerAlarmBehaviourExit = row.MarkerBehaviourOut;
        alarmManager.ZoneAlarmBehaviourExit = row.ZoneBehaviourOut;
        alarmManager.CorridorAlarmBehaviourExit = row.CorridorBehaviourOut;

        alarmManager.TimeoutAlarmBehaviour = row.DeviceBehaviour;
        alarmManager.PilAlarmBehaviour = row.PilBehaviour;
        alarmManager.AnchorAlarmBehaviour = row.AnchorBehaviour;
        alarmManager.MobAlarmBehaviour = row.MobBehaviour;

        alarmManager.ShowReconnectionDetails = row.ShowReconnectionDetails;
        alarmManager.ShowReconnectionFailure = row.ShowReconnectionFailure;
        alarmManager.ShowReconnectionSuccessful = row.ShowReconnectionSuccessful;
      }
      catch (Exception ex) {
        // A failure part-way leaves the earlier fields applied and the later ones at their
        // previous values.
        ErrorLog.Add(ex, "Error loading Alarm Options");
      }
    }

    /// <summary>Saves the alarm options.</summary>
    private void SaveAlarmOptions()
    {
      // The component lookups and FindByProfile sit outside the try, so an exception from them
      // reaches the caller instead of the error log.
      RangeAlarmOptions alarm = ComponentToolbox.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
      if (alarm == null) {
        return;
      }

      ProfileData.AlarmOptionsDataTable dt = mDataSet.AlarmOptions;
      ProfileData.AlarmOptionsRow row = dt.FindByProfile(ProfileName);
      bool newrow = false;
      try {
        // A profile without a row gets a new detached row, which is only added to the table in the
        // finally block.
        if (row == null) {
          row = dt.NewAlarmOptionsRow();
          newrow = true;
        }

        // This lookup is inside the try. If the cast fails or returns null, the exception is
        // logged, and the finally block still adds and accepts the row with whatever fields were
        // set before the failure.
        AlarmManager alarmManager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");
        row.Profile = ProfileName;
        // Each measurement is saved as its BaseValue, which the load method turns back into a
        // value with CreateDefault.
        row.AISFilterLength = alarm.FilterDistance.BaseValue;
        row.CPAAlarmLength = alarm.CPAAlarm.BaseValue;
        row.DefaultMarkerLength = alarm.DefaultMarkerArrivalRadius.BaseValue;
        row.DefaultWaypointLength = alarm.DefaultWaypointArrivalRadius.BaseValue;
        row.WheelOverLength = alarm.DefaultWheelOverArrivalRadius.BaseValue;
        row.EnableCPAAlarms = alarm.CPAAlarmEnabled;
        row.EnableDeviceAlarms = alarm.DeviceTimeoutAlarmEnabled;
        row.EnableHDOPAlarms = alarm.HDOPAlarmEnabled;
        row.HDOPRange = alarm.DefaultHDOPRange;
        row.EnableMarkerAlarms = alarm.MarkerArrivalAlarmEnabled;
        row.EnableSpeedLimit = alarm.SpeedAlarmEnabled;
        row.EnableWaypointAlarms = alarm.WaypointArrivalAlarmEnabled;
        row.EnableWheelOverAlarms = alarm.WheeloverAlarmEnabled;
        row.EnableXTEAlarms = alarm.XTEAlarmEnabled;
        row.EnableZoneAlarms = alarm.ZoneAlarmEnabled;
        row.EnableCorridorAlarms = alarm.CorridorAlarmEnabled;
        row.EnablePILAlarms = alarm.PILAlarmEnabled;
        row.ProximityLength = alarm.ProximityRadius.BaseValue;
        row.ShowAISFilterRange = alarm.ShowFilterRange;
        row.ShowMarkerArrivalRanges = alarm.ShowMarkerArrivalRanges;
        row.ShowProximityRange = alarm.ShowProximityRange;
        row.ShowWaypointArrivalRanges = alarm.ShowWaypointArrivalRanges;
        row.SpeedAlarmTime = alarm.AlertInterval.BaseValue;
        row.SpeedLimitVelocity = alarm.Threshold.BaseValue;
        // When the component has no direct speed limit, the column keeps its existing value, or
        // the table default for a new row.
        if (alarm.DirectSpeedLimit != null) {
          row.DirectSpeedLimit = alarm.DirectSpeedLimit.BaseValue;
        }
        row.TCPAAlarmTime = alarm.TOfCPAAlarm.BaseValue;
        row.EnableAnchorAlarms = alarm.AnchorAlarmEnabled;
        row.AnchorLength = alarm.DefaultAnchorExitRadius.BaseValue;
        row.WaypointAlarmEnum = (int)alarm.WaypointAlarmTrigger;
        row.WheelOverAlarmEnum = (int)alarm.WheelOverAlarmTrigger;
        row.XTEAlarmLength = alarm.XTEAlarmDistance.BaseValue;

        row.AISSilent = alarmManager.mSilentAIS;
        row.HDOPSilent = alarmManager.mSilentHDOP;
        row.XTESilent = alarmManager.mSilentXTE;
        row.SpeedSilent = alarmManager.mSilentSpeed;
        row.WpSilent = alarmManager.mSilentWP;
        row.WheelSilent = alarmManager.mSilentWheel;
        row.MarkerSilent = alarmManager.mSilentMarker;
        row.ZoneSilent = alarmManager.mSilentZone;
        row.CorridorSilent = alarmManager.SilentCorridor;
        row.DeviceSilent = alarmManager.mSilentTimeout;
        row.PilSilent = alarmManager.mSilentPIL;

        // ToArgb packs alpha, red, green and blue into one int so each color fits a single column.
        row.AISColor = alarmManager.AISAlarmColor.ToArgb();
        row.HDOPColor = alarmManager.HDOPAlarmColor.ToArgb();
        row.XTEColor = alarmManager.XTEAlarmColor.ToArgb();
        row.SpeedColor = alarmManager.SpeedAlarmColor.ToArgb();
        row.WpColor = alarmManager.WPAlarmColor.ToArgb();
        row.WheelColor = alarmManager.WheelAlarmColor.ToArgb();
        row.MarkerColor = alarmManager.MarkerAlarmColor.ToArgb();
        row.ZoneColor = alarmManager.ZoneAlarmColor.ToArgb();
        row.CorridorColor = alarmManager.CorridorAlarmColor.ToArgb();
        row.DeviceColor = alarmManager.TimeoutAlarmColor.ToArgb();
        row.PilColor = alarmManager.ParallelAlarmColor.ToArgb();
        row.AnchorColor = alarmManager.AnchorAlarmColor.ToArgb();
        row.MobColor = alarmManager.MobAlarmColor.ToArgb();

        row.AISSound = alarmManager.AisAlarmSound;
        row.HDOPSound = alarmManager.HDOPAlarmSound;
        row.XTESound = alarmManager.XteAlarmSound;
        row.SpeedSound = alarmManager.SpeedAlarmSound;
        row.WpSoundIn = alarmManager.WpAlarmEntrySound;
        row.WheelSoundIn = alarmManager.WheelAlarmEntrySound;
        row.MarkerSoundIn = alarmManager.MarkerAlarmEntrySound;
        row.ZoneSoundIn = alarmManager.ZoneAlarmEntrySound;
        row.CorridorSoundIn = alarmManager.CorridorAlarmEntrySound;
        row.WpSoundOut = alarmManager.WpAlarmExitSound;
        row.WheelSoundOut = alarmManager.WheelAlarmExitSound;
        row.MarkerSoundOut = alarmManager.MarkerAlarmExitSound;
        row.ZoneSoundOut = alarmManager.ZoneAlarmExitSound;
        row.CorridorSoundOut = alarmManager.CorridorAlarmExitSound;
        row.DeviceSound = alarmManager.TimeoutAlarmSound;
        row.PilSound = alarmManager.PilAlarmSound;
        row.AnchorSound = alarmManager.AnchorAlarmSound;
        row.MobSound = alarmManager.MobAlarmSound;

        row.AISBehaviour = alarmManager.AisAlarmBehaviour;
        row.HDOPBehaviour = alarmManager.HDOPAlarmBehaviour;
        row.XTEBehaviour = alarmManager.XteAlarmBehaviour;
        row.SpeedBehaviour = alarmManager.SpeedAlarmBehaviour;

        row.WpBehaviourIn = alarmManager.WpAlarmBehaviourEntry;
        row.WheelBehaviourIn = alarmManager.WheelAlarmBehaviourEntry;
        row.MarkerBehaviourIn = alarmManager.MarkerAlarmBehaviourEntry;
        row.ZoneBehaviourIn = alarmManager.ZoneAlarmBehaviourEntry;
        row.CorridorBehaviourIn = alarmManager.CorridorAlarmBehaviourEntry;

        row.WpBehaviourOut = alarmManager.WpAlarmBehaviourExit;
        row.WheelBehaviourOut = alarmManager.WheelAlarmBehaviourExit;
        row.MarkerBehaviourOut = alarmManager.MarkerAlarmBehaviourExit;
        row.ZoneBehaviourOut = alarmManager.ZoneAlarmBehaviourExit;
        row.CorridorBehaviourOut = alarmManager.CorridorAlarmBehaviourExit;

        row.DeviceBehaviour = alarmManager.TimeoutAlarmBehaviour;
        row.PilBehaviour = alarmManager.PilAlarmBehaviour;

        row.AnchorBehaviour = alarmManager.AnchorAlarmBehaviour;
        row.MobBehaviour = alarmManager.MobAlarmBehaviour;

        row.ShowReconnectionDetails = alarmManager.ShowReconnectionDetails;
        row.ShowReconnectionFailure = alarmManager.ShowReconnectionFailure;
        row.ShowReconnectionSuccessful = alarmManager.ShowReconnectionSuccessful;
      }
      catch (Exception ex)
      {
        ErrorLog.Add(ex, "Error saving Alarm Options.");
      }
      finally
      {
        // This runs whether or not copying threw. A new row is appended here, then AcceptChanges
        // on the row and the table marks them Unchanged so they are not left as pending edits.
        if (newrow)
          dt.Rows.Add(row);

        row.AcceptChanges();
        dt.AcceptChanges();
      }
    }

    /// <summary>Loads the recording options.</summary>
    private void LoadRecordingOptions()
    {
      // The component lookups are inside the try, so their exceptions are logged rather than
      // thrown.
      try {
        RecordingOptions recordingOptions = ComponentToolbox.GetComponent("BoatRecordingOptions") as RecordingOptions;
        // The track manager is optional. When it is missing, only the auto-export settings are
        // skipped.
        TrackManager trackManager = ComponentToolbox.GetComponent("TrackManager") as TrackManager;
        // Without the recording options component nothing is loaded, not even the track manager
        // settings.
        if (recordingOptions == null)
          return;

        ProfileData.RecordingOptionsDataTable dt = mDataSet.RecordingOptions;
        ProfileData.RecordingOptionsRow row = dt.FindByProfile(ProfileName);
        if (row == null) {
          return;
        }

        recordingOptions.RecordingAngle = Angle.CreateDefault(row.Angle);
        recordingOptions.RecordingByAngle = row.ByAngle;
        recordingOptions.RecordingByDistance = row.ByDistance;
        recordingOptions.RecordingByTime = row.ByTime;
        recordingOptions.RecordingDistance = Length.CreateDefault(row.Distance);
        recordingOptions.RecordingTime = row.TimeInterval;
        recordingOptions.UsePrimaryDevicePredictorColors = row.UsePrimaryDevicePredictorColors;
        recordingOptions.RecordSecondaryDevice = row.RecordSecondaryDevice;
        recordingOptions.DisplaySecondaryInPlayback = row.DisplaySecondaryInPlayback;
        recordingOptions.AISRecordingFilter = row.AISRecordingFilter;
        recordingOptions.EnableNMEALogging = row.EnableNMEALogging;

        // Disk options are set to true with an empty string on every load. This matches the
        // constant values SaveRecordingOptions writes for RecordOnlyOnRemovableStorage and
        // RecordingPath.
        InitializeRecordingOnRemovableStorage(recordingOptions, row);

        if (trackManager != null) {
          trackManager.AutoExportOldTracks = row.AutoExportTracksToHardDrive;
          trackManager.DaysOldForAutoExport = row.DaysOldForAutoExport;
          // An empty stored path falls back to a Tracks folder under the user's Personal folder.
          // For a Personal path P, the export path becomes P\Tracks.
          if (row.AutoExportPath.Equals("")) {
            trackManager.AutoExportPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Tracks";
          }
          else {
            trackManager.AutoExportPath = row.AutoExportPath;
          }
          // When the flag is off, no timer is set up here.
          if (row.AutoExportTracksToHardDrive) {
            trackManager.SetupAutoExportTimer();
          }
        }

        // EnableOnStartup is stored in the ConnectOnStartup column, as SaveRecordingOptions also
        // does.
        recordingOptions.EnableOnStartup = row.ConnectOnStartup;

        // The modified event is raised once, after every recording field and the disk options are
        // set, so listeners see the whole profile. An exception earlier in the method skips it.
        recordingOptions.InvokeModifiedEvent();
      }
      catch (Exception ex) {
        ErrorLog.Add(ex, "Error loading Recording Options");
      }
    }

        /// <summary>
        /// Puts the recording disk options into the state that SaveRecordingOptions assumes when it
        /// writes its constant values.
        /// </summary>
        private static void InitializeRecordingOnRemovableStorage(RecordingOptions recordingOptions, ProfileData.RecordingOptionsRow row)
        {
            recordingOptions.SetRecordingDiskOptions(true, string.Empty);
        }

    /// <summary>Saves the recording options.</summary>
    private void SaveRecordingOptions()
    {
      RecordingOptions recordingOptions = ComponentToolbox.GetComponent("BoatRecordingOptions") as RecordingOptions;
      TrackManager trackManager = ComponentToolbox.GetComponent("TrackManager") as TrackManager;

      if (recordingOptions == null)
        return;

      ProfileData.RecordingOptionsDataTable dt = mDataSet.RecordingOptions;
      // As in SaveAlarmOptions, the lookups before the try pass their exceptions to the caller.
      ProfileData.RecordingOptionsRow row = dt.FindByProfile(ProfileName);

      bool newrow = false;
      try {
        if (row == null) {
          newrow = true;
          row = dt.NewRecordingOptionsRow();
        }

        row.Profile = ProfileName;
        // RecordingPath and RecordOnlyOnRemovableStorage are written as constants rather than read
        // from the component.
        row.RecordingPath = string.Empty;
        row.Angle = recordingOptions.RecordingAngle.BaseValue;
        row.ByAngle = recordingOptions.RecordingByAngle;
        row.ByDistance = recordingOptions.RecordingByDistance;
        row.ByTime = recordingOptions.RecordingByTime;
        row.Distance = recordingOptions.RecordingDistance.BaseValue;
        row.TimeInterval = recordingOptions.RecordingTime;
        row.ConnectOnStartup = recordingOptions.EnableOnStartup;
        row.UsePrimaryDevicePredictorColors = recordingOptions.UsePrimaryDevicePredictorColors;

        // With no track manager, an existing row keeps its old export settings and a new row keeps
        // the column defaults.
        if (trackManager != null) {
          row.AutoExportTracksToHardDrive = trackManager.AutoExportOldTracks;
          row.DaysOldForAutoExport = trackManager.DaysOldForAutoExport;
          row.AutoExportPath = trackManager.AutoExportPath;
        }

        row.RecordSecondaryDevice = recordingOptions.RecordSecondaryDevice;
        row.DisplaySecondaryInPlayback = recordingOptions.DisplaySecondaryInPlayback;
        row.AISRecordingFilter = recordingOptions.AISRecordingFilter;
        row.EnableNMEALogging = recordingOptions.EnableNMEALogging;
        row.RecordOnlyOnRemovableStorage = true;
      }
      catch (Exception ex)
      {
        ErrorLog.Add(ex, "Error saving Recording Options.");
      }
      finally
      {
        // This runs even after a logged failure, so a new row is still added and the table is left
        // with no pending changes.
        if (newrow)
          dt.Rows.Add(row);

        row.AcceptChanges();
        dt.AcceptChanges();
      }
    }

    /// <summary>Loads the simulation options.</summary>
    private void LoadSimulationOptions()
    {
      try {
        SimulationManager sim = ComponentToolbox.GetComponent("SimulationManager") as SimulationManager;
        if (sim == null)
          return;

        // Both the manager and its Options must exist; if either is null, the method returns
        // without loading.
        SimulationOptions options = sim.Options;
        if (options == null) {
          return;
        }

        ProfileData.SimulationOptionsDataTable dt = mDataSet.SimulationOptions;
        ProfileData.SimulationOptionsRow row = dt.FindByProfile(ProfileName);
        if (row == null) {
          return;
        }

        // The stored int is cast to SimulatorVessels and passed to SwitchCurrentSimulator. This
        // reverses the name-to-number switch in SaveSimulationOptions.
        options.SwitchCurrentSimulator((SimulatorVessels)row.SimulatorVesselEnum);
        options.LookAheadEnabled = row.LookAheadEnabled;
        options.LookAheadTime = row.LookAheadTime;
        // Propeller control is stored as the enum's int value and cast back here.
        options.PropellerControl = (PropControl)row.PropellerControlEnum;
        options.ShowSwath = row.ShowSwath;
        options.TurnTight = row.TightEasyTurn;
      }
      catch (Exception ex) {
        ErrorLog.Add(ex, "Error loading Simulation Options");
      }
    }

    /// <summary>Saves the simulation options.</summary>
    private void SaveSimulationOptions()
    {
      // Save returns before touching the table when the simulator or its options are missing, so
      // no row is created.
      SimulationManager sim = ComponentToolbox.GetComponent("SimulationManager") as SimulationManager;
      if (sim == null)
        return;

      SimulationOptions options = sim.Options;
      if (options == null)
        return;
      ProfileData.SimulationOptionsDataTable dt = mDataSet.SimulationOptions;
      ProfileData.SimulationOptionsRow row = dt.FindByProfile(ProfileName);

      bool newrow = false;
      try {

        if (row == null) {
          newrow = true;
          row = dt.NewSimulationOptionsRow();
        }

        row.Profile = ProfileName;
        // Maps the simulator name to the stored number; for example, 'Poseidon' becomes 1. Any
        // other name matches no case and leaves SimulatorVesselEnum as it was, or at its default
        // for a new row.
        switch (options.CurrentSimulator.Name) {
        case "Triton":
          row.SimulatorVesselEnum = 0;
          break;
        case "Poseidon":
          row.SimulatorVesselEnum = 1;
          break;
        case "Osaka":
          row.SimulatorVesselEnum = 2;
          break;
        }
        row.LookAheadEnabled = options.LookAheadEnabled;
        row.LookAheadTime = options.LookAheadTime;
        row.PropellerControlEnum = (int)options.PropellerControl;
        row.ShowSwath = options.ShowSwath;
        row.TightEasyTurn = options.TurnTight;
      }
      catch (Exception ex)
      {
        ErrorLog.Add(ex, "Error saving Simulation Options.");
      }
      finally
      {
        // As in the other save methods, the row is added and accepted here even when copying
        // failed part-way.
        if (newrow)
          dt.Rows.Add(row);

        row.AcceptChanges();
        dt.AcceptChanges();
      }
    }

    /// <summary>Loads the track to route options.</summary>
    private void LoadTrackToRouteOptions()
    {
      try {
        // A missing component or a missing row leaves the converter options unchanged.
        TrackToRouteConverterOptions ttrOptions = ComponentToolbox.GetComponent("TrackToRouteConverterOptions") as TrackToRouteConverterOptions;

        if (ttrOptions == null)
          return;

        ProfileData.TrackToRouteOptionsDataTable dt = mDataSet.TrackToRouteOptions;
        ProfileData.TrackToRouteOptionsRow row = dt.FindByProfile(ProfileName);
        if (row == null) {
          return;
        }
        // Each value is rebuilt with CreateDefault from the stored number, in the same way the
        // alarm options rebuild their lengths and speeds.
        ttrOptions.CourseChange = Angle.CreateDefault(row.CourseChangeAngle);
        ttrOptions.MinimumDistance = Length.CreateDefault(row.MinDistance);
        ttrOptions.SpeedChange = Speed.CreateDefault(row.SpeedChange);
        ttrOptions.StoppedSpeed = Speed.CreateDefault(row.StoppedSpeed);
        ttrOptions.UseMinimumDistance = row.UseMinDistance;
      }
      catch (Exception) {
        // The exception object is discarded and only the message is logged.
        ErrorLog.Add("Error loading Track to Route Converter Options");
      }
    }

        #endregion
    }
}
