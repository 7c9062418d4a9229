/*
 * Action bound to the name Action.NavManager.Show that opens the nav manager on its folder view.
 * Before showing it, the action checks the recording setup. If recording is limited to removable
 * storage and the storage check fails, it asks the user to pick a drive.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Managers.RemovableStorage;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Application.Dialogs.NavManager;

namespace AlreRo.Application.Actions
{
    [ActionBinderAttribute("Action.NavManager.Show")]
    public class ShowNavManager : AlreRo.Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// Prompt passed to the drive picker when no verified removable device is available.
        /// </summary>
        private String mNoDeviceSelectedMessage = "Recording is set to removable storage, but no device is selected. Tracks will only be shown for the selected storage device. Please select a secured device from the list below:";
        public ShowNavManager()
            : base("Action.NavManager.Show")
        { 
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Both components are looked up by name. If either is missing or has another type, the
            // as cast gives null, the storage check is skipped and the manager still opens.
            RemovableStorageManager removableManager = ComponentToolbox.GetComponent("RemovableStorageManager") as RemovableStorageManager;
            RecordingOptions boatRecordingOptions = ComponentToolbox.GetComponent("BoatRecordingOptions") as RecordingOptions;
            if (boatRecordingOptions != null && removableManager != null)
            {
                if (boatRecordingOptions.RecordOnlyOnRemovable)
                {
                    if (!removableManager.VerifyRemovableStorage())
                    {
                        removableManager.PickDrive(mNoDeviceSelectedMessage);
                    }
                }
            }
            NavManagerControl.Instance.SwitchToFolders();
            ApplicationManager.ShowNavManager();

            // Always reports success, including when the user was asked to pick a drive.
            return true;
        }
    }
}
