/*
 * Opens the object import wizard modally on the active layout manager. Before that, if recording
 * is restricted to removable storage and no storage device passes verification, it asks the user
 * to pick a drive. The wizard opens whatever the outcome of that check.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Managers.RemovableStorage;
using AlreRo.Common.Interactive.Boat;
using AlreRo.AlreRoWpfControls.WPFControls.QuickStart;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ImportObjects")]
	public class ImportObjects : Action
	{
        /// <summary>
        /// Text shown in the drive picker when recording requires removable storage but none is
        /// selected.
        /// </summary>
        private string mNoDeviceSelectedMessage = "Recording is set to removable storage, but no device is selected."
	        + " Tracks can only be imported with a storage device selected. Please select a secured device from the list below:";
		
		public ImportObjects() : base("Action.ImportObjects")
		{
			// Ctrl+O triggers this action.
			this.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
		}
		
		public override bool Execute(object sender, ActionEventArgs e)
		{
			RemovableStorageManager removableStorageManager = ComponentToolbox.GetComponent("RemovableStorageManager") as RemovableStorageManager;
			RecordingOptions recordingOptions = ComponentToolbox.GetComponent("BoatRecordingOptions") as RecordingOptions;
			// The drive check runs only when both components are found, recording is limited to
			// removable storage, and VerifyRemovableStorage fails.
			if (recordingOptions != null)
			{
				if (removableStorageManager != null)
				{
					if (recordingOptions.RecordOnlyOnRemovable && !removableStorageManager.VerifyRemovableStorage())
					{
						// The result of PickDrive is not examined. The import wizard below opens
						// either way.
						removableStorageManager.PickDrive(mNoDeviceSelectedMessage);
					}
				}
			}
			
			ObjectImportWizard imp = new ObjectImportWizard(new FileImporter(Application.Layouts.LayoutManager.ActiveLayoutManager));
			// ShowDialog blocks until the user closes the wizard.
			imp.ShowDialog();
			
			return true;
		}
	}
}
