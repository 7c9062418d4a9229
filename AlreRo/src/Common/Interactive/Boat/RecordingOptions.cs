using System;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Common.Interactive.Boat
{
	/// <summary>
	/// When the own ship's track records a point (by time, distance or course change), what else is
	/// recorded (secondary device, AIS, NMEA log) and where. Registered as "BoatRecordingOptions".
	/// </summary>
	[Serializable]
	public class RecordingOptions
	{
		#region Events
		/// <summary>
		/// Raised when the settings changed (InvokeModifiedEvent, SetRecordingDiskOptions).
		/// </summary>
		[field: NonSerialized]
		public event EventHandler RecordingSettingsModified;
		#endregion

		#region Fields
		private int mAISRecordingFilter;
		private bool mDisplaySecondaryInPlayback;
		private bool mEnableNMEALogging;
		private bool mEnableOnStartup = true;
		private bool mIsRecording;
		private bool mRecordSecondaryDevice;
		private Angle mRecordingAngle = Angle.CreateDefault(Math.PI / 36);
		private bool mRecordingByAngle;
		private bool mRecordingByDistance;
		private bool mRecordingByTime = true;
		private Length mRecordingDistance = Length.CreateDefault(100);
		private double mRecordingTime = 10;
		private bool mUsePrimaryDevicePredictorColors;
		private bool mRecordOnlyOnRemovable;
		private string mRecordingPath = String.Empty;
		#endregion

		#region Properties
		/// <summary>
		/// Which AIS targets are recorded (0 = none).
		/// </summary>
		public int AISRecordingFilter
		{
			get { return mAISRecordingFilter; }
			set { mAISRecordingFilter = value; }
		}

		public bool DisplaySecondaryInPlayback
		{
			get { return mDisplaySecondaryInPlayback; }
			set { mDisplaySecondaryInPlayback = value; }
		}

		public bool EnableNMEALogging
		{
			get { return mEnableNMEALogging; }
			set { mEnableNMEALogging = value; }
		}

		/// <summary>
		/// Whether recording starts with the program.
		/// </summary>
		public bool EnableOnStartup
		{
			get { return mEnableOnStartup; }
			set { mEnableOnStartup = value; }
		}

		public bool IsRecording
		{
			get { return mIsRecording; }
			set { mIsRecording = value; }
		}

		public bool RecordSecondaryDevice
		{
			get { return mRecordSecondaryDevice; }
			set { mRecordSecondaryDevice = value; }
		}

		public Angle RecordingAngle
		{
			get { return mRecordingAngle; }
			set { mRecordingAngle = value; }
		}

		public bool RecordingByAngle
		{
			get { return mRecordingByAngle; }
			set { mRecordingByAngle = value; }
		}

		public bool RecordingByDistance
		{
			get { return mRecordingByDistance; }
			set { mRecordingByDistance = value; }
		}

		public bool RecordingByTime
		{
			get { return mRecordingByTime; }
			set { mRecordingByTime = value; }
		}

		public Length RecordingDistance
		{
			get { return mRecordingDistance; }
			set { mRecordingDistance = value; }
		}

		/// <summary>
		/// Seconds between recorded points when recording by time.
		/// </summary>
		public double RecordingTime
		{
			get { return mRecordingTime; }
			set { mRecordingTime = value; }
		}

		public bool UsePrimaryDevicePredictorColors
		{
			get { return mUsePrimaryDevicePredictorColors; }
			set { mUsePrimaryDevicePredictorColors = value; }
		}

		public bool RecordOnlyOnRemovable
		{
			get { return mRecordOnlyOnRemovable; }
		}

		public string RecordingPath
		{
			get { return mRecordingPath; }
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// The options kept in the program state under "BoatRecordingOptions", or new ones kept there, so they
		/// are saved with the state.
		/// </summary>
		public static RecordingOptions OnLoad(ProgramState ps)
		{
			RecordingOptions options = ps["BoatRecordingOptions"] as RecordingOptions;
			if (options == null)
			{
				options = new RecordingOptions();
				ps["BoatRecordingOptions"] = options;
			}
			return options;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Where tracks are recorded: only on removable storage, or in the given folder.
		/// </summary>
		public void SetRecordingDiskOptions(bool recordOnlyOnRemovable, string recordingPath)
		{
			mRecordOnlyOnRemovable = recordOnlyOnRemovable;
			mRecordingPath = recordingPath;
			InvokeModifiedEvent();
		}

		/// <summary>
		/// Tells the listeners that the settings changed.
		/// </summary>
		public void InvokeModifiedEvent()
		{
			if (RecordingSettingsModified != null)
				RecordingSettingsModified(this, EventArgs.Empty);
		}
		#endregion
	}
}
