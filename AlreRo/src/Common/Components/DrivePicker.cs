using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Common.Components
{
	/// <summary>
	/// Asks which removable drive the recordings go to (Action.ShowRemovableStoragePicker): the
	/// ready removable drives and the folder on it, or recording to the hard disk instead, or
	/// shutting the program down. Closing it otherwise is no selection. One is up at a time.
	/// </summary>
	public class DrivePicker : Form
	{
		#region Fields
		/// <summary>The folder on the chosen drive the recordings go to.</summary>
		public string mCustomPath = string.Empty;

		private static bool mDrivePickerVisible;
		private bool mNoSelectionMade = true;
		private bool mSwitchToHD;
		private bool mShutDown;
		private char mChosenDrive;
		private ListBox mDrives = new ListBox();
		private TextBox mFolder = new TextBox();
		private Button mOk = new Button();
		#endregion

		public DrivePicker()
			: this(string.Empty)
		{
		}

		/// <summary>A picker with the folder on the drive filled in.</summary>
		public DrivePicker(string path)
		{
			mCustomPath = path == null ? string.Empty : path;
			Text = "Select Removable Storage";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(360, 250);

			Label message = new Label();
			message.Text = "Choose the removable drive to record to:";
			message.SetBounds(10, 10, 340, 20);
			mDrives.SetBounds(10, 32, 250, 120);
			mDrives.SelectedIndexChanged += delegate { mOk.Enabled = mDrives.SelectedIndex >= 0; };
			Label folder = new Label();
			folder.Text = "Folder:";
			folder.SetBounds(10, 163, 50, 20);
			mFolder.SetBounds(60, 160, 200, 20);
			mFolder.Text = mCustomPath;

			Button refresh = MakeButton("Refresh", 270, 32);
			refresh.Click += delegate { FillDrives(); };
			Button hardDisk = MakeButton("Use Hard Disk", 270, 64);
			hardDisk.Click += delegate { mSwitchToHD = true; Choose(); };
			Button shutDown = MakeButton("Shut Down", 270, 96);
			shutDown.Click += delegate { mShutDown = true; Choose(); };
			mOk.Text = "OK";
			mOk.SetBounds(184, 210, 80, 25);
			mOk.Click += delegate
			{
				mChosenDrive = mDrives.SelectedItem.ToString()[0];
				mCustomPath = mFolder.Text.Trim();
				Choose();
			};
			Button cancel = MakeButton("Cancel", 270, 210);
			cancel.DialogResult = DialogResult.Cancel;
			AcceptButton = mOk;
			CancelButton = cancel;
			Controls.AddRange(new Control[] { message, mDrives, folder, mFolder, refresh, hardDisk, shutDown, mOk, cancel });
			FillDrives();
		}

		#region Properties
		/// <summary>True while a drive picker is up.</summary>
		public static bool DrivePickerVisible
		{
			get { return mDrivePickerVisible; }
		}

		/// <summary>True when the picker closed with no choice.</summary>
		public bool NoSelectionMade
		{
			get { return mNoSelectionMade; }
		}

		/// <summary>True when the recordings go back to the hard disk.</summary>
		public bool SwitchToHD
		{
			get { return mSwitchToHD; }
		}

		/// <summary>True when the program is to shut down.</summary>
		public bool ShutDown
		{
			get { return mShutDown; }
		}

		/// <summary>The letter of the drive chosen.</summary>
		public char ChosenDrive
		{
			get { return mChosenDrive; }
		}
		#endregion

		#region Methods
		private Button MakeButton(string text, int x, int y)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(x, y, 80, 25);
			return button;
		}

		/// <summary>Lists the removable drives that are ready.</summary>
		private void FillDrives()
		{
			mDrives.Items.Clear();
			foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
				if (drive.DriveType == System.IO.DriveType.Removable && drive.IsReady)
					mDrives.Items.Add(drive.Name + " " + drive.VolumeLabel);
			mOk.Enabled = false;
		}

		private void Choose()
		{
			mNoSelectionMade = false;
			DialogResult = DialogResult.OK;
		}

		protected override void OnLoad(EventArgs e)
		{
			mDrivePickerVisible = true;
			base.OnLoad(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			mDrivePickerVisible = false;
			base.OnFormClosed(e);
		}
		#endregion
	}
}
