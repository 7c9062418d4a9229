using System;
using System.IO;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Navigation;

namespace AlreRo.Common.Interactive.Managers.RemovableStorage
{
	/// <summary>
	/// The removable drive (thumb drive) the recordings go to when the recording options allow
	/// recording only on removable storage: checks the drive is there, asks for one through the
	/// drive picker (Action.ShowRemovableStoragePicker) and sets the recording path the picker
	/// chose. Registered as "RemovableStorageManager".
	/// </summary>
	public class RemovableStorageManager
	{
		#region Fields
		/// <summary>The folder the drive picker chose for the recordings (the drive's own folder).</summary>
		public string mCustomPath = string.Empty;

		private const string NO_DEVICE_MESSAGE =
			"Recording is set to removable storage only, but the storage device can't be found.\r\nPlease choose a device.";
		#endregion

		public RemovableStorageManager()
		{
		}

		private static RecordingOptions Options
		{
			get { return ComponentToolbox.GetComponent("BoatRecordingOptions") as RecordingOptions; }
		}

		#region Methods
		/// <summary>
		/// At start (main window shown): asks for a device when recording needs one and it is
		/// missing.
		/// </summary>
		public void InitializeStorage()
		{
			RecordingOptions options = Options;
			if (options != null && options.RecordOnlyOnRemovable && !VerifyRemovableStorage())
				PickDrive(NO_DEVICE_MESSAGE);
		}

		/// <summary>
		/// True when recording may go on: not limited to removable storage, or the chosen
		/// device's folder is there.
		/// </summary>
		public bool VerifyRemovableStorage()
		{
			RecordingOptions options = Options;
			if (options == null || !options.RecordOnlyOnRemovable)
				return true;
			string path = options.RecordingPath;
			return path != null && path.Length > 0 && Directory.Exists(path);
		}

		/// <summary>Tells the user why and opens the drive picker.</summary>
		public void PickDrive(string message)
		{
			MessageBox.Show(message, "Removable Storage");
			Binder.ExecuteAction("Action.ShowRemovableStoragePicker");
		}

		/// <summary>
		/// No device was chosen: nothing can be recorded, so recording stops.
		/// </summary>
		public void SetNoDrive()
		{
			NavigationControllerManager navigation = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
			if (navigation != null && navigation.Recorder != null)
				navigation.Recorder.IsRecording = false;
		}

		/// <summary>
		/// Records into the folder on the chosen drive from now on (the folder is made when
		/// missing).
		/// </summary>
		public void SetDrive(char drive, string customPath)
		{
			mCustomPath = customPath == null ? string.Empty : customPath;
			string path = Path.Combine(drive + @":\", mCustomPath);
			try
			{
				Directory.CreateDirectory(path);
			}
			catch (Exception e)
			{
				ErrorLog.Add(e, "RemovableStorageManager.SetDrive");
			}
			RecordingOptions options = Options;
			if (options != null)
				options.SetRecordingDiskOptions(true, path);
		}
		#endregion
	}
}
