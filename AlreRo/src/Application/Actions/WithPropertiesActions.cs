/*
 * Defines actions that open windows, each bound under an action key. ShowQuickInfo passes selected
 * items to the real-time info manager. ShowPropertyDisplayWindow and ShowCustomizeToolbarWindow
 * load a sender form into another window and show that window modally. ShowRemovableStoragePicker
 * lets the user pick a recording drive, and it listens to recording state and recording settings
 * so that its Enabled value is read again when either changes.
 */
using System;
using System.Windows;
using AlreRo.Common.Fundamental.Actions;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Components;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.WPFControls.CellWPFs;
using System.Drawing.Drawing2D;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Boat;
using AlreRo.AlreRoWpfControls.UtilityClasses;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    [ActionBinder("Action.ShowQuickInfo")]
    public class ShowQuickInfo : Action
    {
        public ShowQuickInfo()
            : base("Action.ShowQuickInfo")
        {
        }

        /// <summary>
        /// The sender must be an object array. Its first element is either a single ShipInfo, which
        /// is wrapped into a one-item selection, or an ISelectable array, which is used as it is.
        /// Returns false for a null or empty sender, an empty selection, a first element of another
        /// type, or a missing info manager.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            object[] objs = sender as object[];
            if (objs == null || objs.Length == 0)
                return false;

            ISelectable[] selectList;
            if (objs[0] is ShipInfo)
            {
                selectList = new ISelectable[1];
                selectList[0] = objs[0] as ISelectable;
            }
            else
                selectList = objs[0] as ISelectable[];

            if (selectList == null || selectList.Length == 0)
                return false;

            RealTimeInfoManager window = (RealTimeInfoManager)ComponentToolbox.GetComponent("RealTimeInfoManager");
            if (window == null)
                return false;

            window.OpenWindow(selectList);
            return true;
        }
    }

    [ActionBinder("Action.ShowPropertyDisplayWindow")]
    public class ShowPropertyDisplayWindow : Action
    {
		public ShowPropertyDisplayWindow() : base("Action.ShowPropertyDisplayWindow") {}
		
		/// <summary>
		/// Only a Form sender is handled. The form is loaded into a new PropertyDisplayWindow
		/// titled with the form's text, and the form's own buttons are rearranged before the window
		/// is shown modally.
		/// </summary>
		public override bool Execute(object sender, ActionEventArgs e)
		{
            Form propertyForm = sender as Form;
			if(propertyForm == null)
				return false;

            PropertyDisplayWindow propertyWindow = new PropertyDisplayWindow();
            propertyWindow.UpdateTitleName(propertyForm.Text);
            propertyWindow.Load(propertyForm);
			
			try
			{
                foreach (Control control in propertyForm.Controls)
                {
                    if (control is Button)
                    {
                        Button button = (Button)control;

                        // Matching ignores case because of ToUpper. Cancel moves to x=2 and Help
                        // sits 5 pixels to its right, so with a 75-pixel Cancel button Help lands
                        // at x=82; every other button is hidden. Only the form's direct Controls
                        // are scanned, so buttons inside child containers are left alone.
                        switch (button.Text.ToUpper())
                        {
                            case "CANCEL":
                                button.Left = (2);
                                break;
                            case "HELP":
                                button.Left = (2 + button.Width + 5);
                                break;
                            default:
                                button.Visible = false;
                                break;
                        }
                    }
                }

                propertyForm.Refresh();
                propertyWindow.ShowDialog();
                return true;
            }
			catch(Exception err) 
			{
				ErrorLog.Add(err, "ShowPropertyDisplayWindow.Execute");
            }
            return false;
        }
    }

    [ActionBinder("Action.ShowCustomizeToolbarWindow")]
    public class ShowCustomizeToolbarWindow : Action
    {
        /// <summary>
        /// One ToolBarWindow is created with the action and reused on every Execute, being loaded
        /// again from whichever form is passed in.
        /// </summary>
        private ToolBarWindow propertyWindow = new ToolBarWindow();

        public ShowCustomizeToolbarWindow()
            : base("Action.ShowCustomizeToolbarWindow")
        {
        }

        /// <summary>
        /// The sender is treated as a Form. The shared window is shown modally, and when the source
        /// form starts closing, the handler hides it.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            Form layoutForm = sender as Form;
            propertyWindow.UpdateTitleName(layoutForm.Text);
            propertyWindow.Load(layoutForm);
            layoutForm.FormClosing += new FormClosingEventHandler(propertyForm_FormClosing);
            propertyWindow.ShowDialog();
            return true;
        }

        void propertyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            propertyWindow.Hide();
        }
    }

    [ActionBinder("Action.ShowAlarmInfo")]
    public class ShowAlarmInfo : Action
    {
        #region Constructors
        public ShowAlarmInfo()
			: base("Action.ShowAlarmInfo")
        {
        }

		public override bool Execute(object sender, ActionEventArgs e)
		{
			return true;
		}
		#endregion //Constructors
    }

    /// <summary>
    /// This is the showRemovableStoragePicker action.
    /// </summary>
    [ActionBinder("Action.ShowRemovableStoragePicker")]
    public class ShowRemovableStoragePicker : Action
    {
        /// <summary>
        /// Subscribes to recorder changes and to recording settings changes so that Enabled is
        /// evaluated again. Both components are cast directly rather than with as.
        /// </summary>
        public ShowRemovableStoragePicker()
            : base("Action.ShowRemovableStoragePicker")
        {
            AlreRo.Common.Interactive.Navigation.NavigationControllerManager manager = ((AlreRo.Common.Interactive.Navigation.NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager"));
            manager.Recorder.RecordingChanged += new EventHandler(IsRecordingChanged);

            AlreRo.Common.Interactive.Boat.RecordingOptions recordOpt = (AlreRo.Common.Interactive.Boat.RecordingOptions)ComponentToolbox.GetComponent("BoatRecordingOptions");
            recordOpt.RecordingSettingsModified += new EventHandler(RecordOnlyOnRemovableChanged);
        }

        ~ShowRemovableStoragePicker()
        {
            AlreRo.Common.Interactive.Navigation.NavigationControllerManager manager = ((AlreRo.Common.Interactive.Navigation.NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager"));
            manager.Recorder.RecordingChanged -= new EventHandler(IsRecordingChanged);

            AlreRo.Common.Interactive.Boat.RecordingOptions recordOpt = (AlreRo.Common.Interactive.Boat.RecordingOptions)ComponentToolbox.GetComponent("BoatRecordingOptions");
            recordOpt.RecordingSettingsModified -= new EventHandler(RecordOnlyOnRemovableChanged);
        }

        /// <summary>
        /// An optional first parameter supplies a path for the picker; with no parameters the
        /// default picker is built. While a picker is already visible nothing is shown, but the
        /// action still returns true. It returns false only when no RemovableStorageManager is
        /// registered.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            string path = string.Empty;
            if (e.Parameters != null)
            {
                object[] parms = e.Parameters; 
                path = (string)parms[0];
            }

            Common.Interactive.Managers.RemovableStorage.RemovableStorageManager storageManager = ComponentToolbox.GetComponent("RemovableStorageManager") as Common.Interactive.Managers.RemovableStorage.RemovableStorageManager;

            if (storageManager == null)
                return false;

            if (DrivePicker.DrivePickerVisible == false)
            {
                DrivePicker drivePicker = null;
            

                if (path == string.Empty)
                    drivePicker = new DrivePicker();
                else
                    drivePicker = new DrivePicker(path);

                drivePicker.ShowDialog();

                // The picker's outcome flags are checked in order, and only the first one that is
                // set applies. No selection clears the drive. A switch to the hard disk passes
                // false and the storage manager's custom path to SetRecordingDiskOptions. Shut
                // down runs the exit action. Otherwise the chosen drive letter and custom path are
                // stored.
                if (drivePicker.NoSelectionMade == true)
                    storageManager.SetNoDrive();
                else if (drivePicker.SwitchToHD == true)
                {
                    AlreRo.Common.Interactive.Boat.RecordingOptions recordOpt = ComponentToolbox.GetComponent("BoatRecordingOptions") as AlreRo.Common.Interactive.Boat.RecordingOptions;
                    recordOpt.SetRecordingDiskOptions(false, storageManager.mCustomPath);
                }
                else if (drivePicker.ShutDown == true)
                {
                    IAction appAction = Binder.GetAction("Action.ExitApplication");
                    appAction.Execute(this, ActionEventArgs.Empty);
                }
                else
                {
                    char drive = drivePicker.ChosenDrive;
                    storageManager.SetDrive(drive, drivePicker.mCustomPath);
                }
            }
            return true;
        }

        //Event handlers
        private void IsRecordingChanged(object sender, EventArgs e)
        {
            OnPropertyChanged();
        }

        private void RecordOnlyOnRemovableChanged(object sender, EventArgs e)
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// Enabled only when recording options exist, recording is limited to removable storage,
        /// and no recording is running. For example, removable-only recording turned on while a
        /// recording is in progress gives false.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                AlreRo.Common.Interactive.Boat.RecordingOptions recordOpt = ComponentToolbox.GetComponent("BoatRecordingOptions") as AlreRo.Common.Interactive.Boat.RecordingOptions;
                if (recordOpt != null && recordOpt.RecordOnlyOnRemovable == true && recordOpt.IsRecording == false)
                    return true;
                else
                    return false;
            }
        }
    }
}
