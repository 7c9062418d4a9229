/*
 * Defines user commands, each bound to an action name through ActionBinderAttribute and each
 * overriding Execute, plus On or Enabled where the UI shows state. The commands reach shared
 * services by string key through ComponentToolbox (MarkerManager, GribWeatherManager,
 * ProgramState, GeneralOptions) and through the static CloudSync class. CloudSync's
 * sCloudSyncInProgress flag drives the enabled and on state of the cloud commands. Execute returns
 * false when its input is missing or an operation stops early. The dialog commands create WPF
 * windows, give them a WinForms owner window, and show them modally or modelessly.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;

using AlreRo.Common.Components.AutoDisplay;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.CloudSync;
using AlreRo.Common.Interactive.ExportBin;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.WPFControls.Weather;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Geotags pictures against a trajectory. Each image whose file creation time falls within the
    /// trajectory is moved into the program's Pictures data folder and attached to a new marker
    /// placed at the track coordinate found for that time.
    /// </summary>
    [ActionBinderAttribute("Actions.TrackToPictures")]
    public class TrackToPictures : Common.Fundamental.Actions.Action
    {
        public TrackToPictures() : base()
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                // Parameters must be an object array whose first element is the Trajectory; any
                // other type there yields null and the action returns false.
                var trajectory = ((object[])e.Parameters)[0] as Trajectory;
                if (ReferenceEquals(trajectory, null))
                    return false;

                var dialog = new System.Windows.Forms.FolderBrowserDialog();
                dialog.ShowNewFolderButton = false;
                dialog.Description = "Choose Pictures Folder";
                var res = dialog.ShowDialog();
                if (res != System.Windows.Forms.DialogResult.OK)
                    return false;

                // The destination folder is DataPath\Pictures and is created on first use; moved
                // pictures end up here, not in the folder the user chose.
                string fullPath = System.IO.Path.Combine(Common.Fundamental.Foundation.ProductInfo.DataPath, "Pictures");
                var destinationInfo = new System.IO.DirectoryInfo(fullPath);
                if (!destinationInfo.Exists)
                    destinationInfo.Create();

                // Only the top level of the chosen folder is scanned; subfolders are not searched.
                var files = System.IO.Directory.GetFiles(dialog.SelectedPath);

                // The lookup happens after the folder is chosen but before any file is touched, so
                // a missing MarkerManager returns false with nothing moved.
                var mmgr = ComponentToolbox.GetComponent("MarkerManager") as MarkerManager;
                if (mmgr is null)
                    return false;

                for (int count = 0; count < files.Length; ++count)
                {
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(files[count]);
                    // The extension is lowercased and tested by suffix, so .JPG, .Png and .bmp
                    // pass, while .jpeg, .tif and other types are skipped.
                    var ending = fileInfo.Extension.ToLower();
                    if (ending.EndsWith("jpg") == false && ending.EndsWith("png") == false && ending.EndsWith("bmp") == false)
                        continue; //only supported formats
                    
                    // The file system's UTC creation time is the timestamp matched against the
                    // track.
                    DateTime dateTime = fileInfo.CreationTimeUtc;

                    // The bounds are inclusive, so a picture created exactly at StartTime or
                    // EndTime is kept.
                    if (dateTime < trajectory.StartTime || dateTime > trajectory.EndTime)
                        continue; //only interested in pictures during the trajectory
                    
                    // MostRecent gives an index into the trajectory; anything outside 0..Count-1
                    // means no point matched, and the picture is left where it is.
                    var index = trajectory.MostRecent(dateTime);
                    if (index < 0 || index >= trajectory.Count)
                        continue; //couldn't find a coordinate in the track that matches the desired time

                    // The marker receives a clone of the track point, not the point itself.
                    var c = trajectory[index].Clone() as Coordinate;
                    if (!c.IsValid())
                        continue; //should not occur
                    // The marker is created and added before the file move. A failed move
                    // therefore leaves a marker without an attachment and ends the whole loop
                    // through the catch.
                    var pos = mmgr.CreateAndAddProjectedShape() as Marker; 
                    pos.Add(c);
                    // The new name is the trajectory name, an underscore and the original file
                    // name, e.g. track Leg1 and IMG_0042.jpg give Leg1_IMG_0042.jpg. MoveTo throws
                    // if that name already exists.
                    string dest = System.IO.Path.Combine(destinationInfo.FullName, trajectory.Name + "_" + fileInfo.Name);
                    fileInfo.MoveTo(dest);
                    pos.Attachments.Add(new Common.Fundamental.Utility.Attachment(dest));
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run with false; files already moved and markers
                // already created stay as they are.
                return false;
            }
            return true;
        }
        public override bool On
        {
            get
            {
                return true;
            }
        }
    }
    
    
    
    
    [
      ActionBinderAttribute("Action.Toggle.RouteLegSpeedForETA")
    ]
    public class ToggleRouteLegSpeed : Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// Ctrl+E flips whether ETAs use per-leg route speeds. The flag lives on the shared
        /// GeneralOptions component, so every reader of that option sees the change.
        /// </summary>
        public ToggleRouteLegSpeed()
            : base("Action.Toggle.RouteLegSpeedForETA")
        {
            Shortcut = System.Windows.Forms.Shortcut.CtrlE;
        }
        public override bool Execute(object sender, ActionEventArgs e)
        {
            //Run
            var a = Common.Fundamental.Foundation.ComponentToolbox.GetComponent("GeneralOptions") as Option;
            a.UseRouteLegSpeedsForETAs = !a.UseRouteLegSpeedsForETAs;
            return true;
        }
    }
    
    [
      ActionBinderAttribute("Action.LoadGribFile")
    ]
    public class LoadGribFile : Common.Fundamental.Actions.Action
    {
        public LoadGribFile()
            : base("Action.LoadGribFile")
        {
        }

        /// <summary>
        /// Returns true without doing anything when no weather module is associated; inside the
        /// module, false means nothing was loaded.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
            {
                var manager = ComponentToolbox.GetComponent("GribWeatherManager") as GribWeatherManager;
                if (manager is null)
                    return false;
                // Only one GRIB load may run at a time, and a request made while the manager is
                // busy is refused with a message.
                if (manager.IsLoadingGribFile)
                {
                    System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Please wait until the currently loading grib file is finished before loading another.");
                    return false;
                }
                var open = new System.Windows.Forms.OpenFileDialog();
                open.Filter = "Grib Files|*.grb; *.grb2";
                // With single selection, FileNames holds at most one path, and only files[0] is
                // passed on.
                open.Multiselect = false;
                open.ValidateNames = true;
                if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var files = open.FileNames;
                    if (files != null && files.Length > 0)
                    {
                        bool success = true;
                        // A false result from AddWithCheck is treated as a duplicate import: the
                        // user is warned, but the action still returns true.
                        success &= manager.AddWithCheck(files[0]);
                        if (!success)
                        {
                            System.Windows.Forms.MessageBox.Show("At least one of the files selected is already imported. Loading these file(s) skipped", "Duplicate File Import", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                        return true;
                    }
                    return false;
                }
                return false;
            }
            return true;
        }
    }
    
    /// <summary>
    /// Just launch the website
    /// </summary>
    [
      ActionBinderAttribute("Action.DownLoadGribFile")
    ]
    public class DownloadGribFile : Common.Fundamental.Actions.Action
    {
        public DownloadGribFile()
            : base("Action.DownLoadGribFile")
        {
        }

        /// <summary>
        /// Opens a forecast web page through Process.Start; the program itself downloads nothing.
        /// Without the weather module this does nothing and still returns true.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
            {
                var proc = Process.Start("http://www.weatherforecasts.example/for_sailors_and_boaters/weather/world_forecast?lang=en");
            }
            return true;
        }
    }
    
    
    [
      ActionBinderAttribute("Action.ToggleWeatherToolbar")
    ]
    public class ToggleWeatherToolbar : Common.Fundamental.Actions.Action
    {
        public ToggleWeatherToolbar() : base("Action.ToggleWeatherToolbar")
        {
        }

        ~ToggleWeatherToolbar()
        {
        }

        /// <summary>
        /// On mirrors the GribWeatherManager's IsToolbarVisible flag, so the command's state
        /// follows the manager rather than the window.
        /// </summary>
        public override bool On
        {
            get
            {
                if (Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
                {
                    var manager = (GribWeatherManager) ComponentToolbox.GetComponent("GribWeatherManager");
                    return manager.IsToolbarVisible;
                }
                return false;
            }
        }

        /// <summary>
        /// Refreshes the toolbar's weather list without changing its visibility.
        /// </summary>
        public void UpdateToolbarList()
        {
            if (Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
            {
                WeatherToolbar.Instance.UpdateWeatherList();
            }
        }
        
        /// <summary>
        /// Restores the toolbar to its stored visibility: it reloads the list and shows the toolbar
        /// only if the manager says it should be visible. Unlike Execute, it never flips the flag
        /// or hides the toolbar.
        /// </summary>
        public void ShowToolbar()
        {
            if (Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
            {
                var manager = (GribWeatherManager) ComponentToolbox.GetComponent("GribWeatherManager");
                WeatherToolbar.Instance.LoadWeatherList();
                if (manager.IsToolbarVisible)
                {
                    WeatherToolbar.Instance.Show();
                }
            }
            
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
            {
                var manager = (GribWeatherManager) ComponentToolbox.GetComponent("GribWeatherManager");
                // The flag is flipped first and the list reloaded before the window is shown or
                // hidden, so On and the window agree once Execute returns.
                manager.IsToolbarVisible = !manager.IsToolbarVisible;
                WeatherToolbar.Instance.LoadWeatherList();
                if (manager.IsToolbarVisible)
                {
                    WeatherToolbar.Instance.Show();
                }
                else
                {
                    WeatherToolbar.Instance.Hide();
                }
            }
            return true;
        }
    }

    [
        ActionBinderAttribute("Action.CloudSyncNow", Create = "Instance")
    ]
    public class CloudSyncNow : Common.Fundamental.Actions.Action
    {
        private static CloudSyncNow mInstance;
        /// <summary>
        /// Instance lazily creates and caches one CloudSyncNow; the binder attribute names this
        /// member through Create.
        /// </summary>
        public static CloudSyncNow Instance => mInstance ?? (mInstance = new CloudSyncNow());


        public CloudSyncNow()
            : base("Action.CloudSyncNow")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // The sync runs on a BackgroundWorker, so Execute returns at once; true only means the
            // sync was started.
            var bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += (c, args) => CloudSync.CheckCorridorCloudStorage();
            bw.RunWorkerAsync();
            return true;
        }

        public override bool Enabled
        {
            get
            {
                // Enabled and On both read the shared sCloudSyncInProgress flag, so the command is
                // disabled and shown off while any sync runs.
                return !CloudSync.sCloudSyncInProgress;
            }
        }

        public override bool On
        {
            get
            {
                return !CloudSync.sCloudSyncInProgress;
            }
        }
    }

    [
        ActionBinderAttribute("Action.CloudShowLastSync", Create = "Instance")
    ]
    public class CloudShowLastSync : Common.Fundamental.Actions.Action
    {
        public CloudShowLastSync()
            : base("Action.CloudShowLastSync")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // DateTime.MinValue stands for "no sync recorded"; it stays that way if ProgramState
            // has no LastCloudSync entry.
            DateTime lastSync = DateTime.MinValue;
            var state = (ComponentToolbox.GetComponent("ProgramState") as ProgramState);
            if (state.Contains("LastCloudSync"))
            {
                // The stored value is cast straight to DateTime, so the entry must hold a boxed
                // DateTime.
                lastSync = (DateTime)state["LastCloudSync"];
            }
            
            if (lastSync != DateTime.MinValue)
            {
                // Shows the short time followed by the short date, both in the current culture's
                // format.
                System.Windows.Forms.MessageBox.Show("Last cloud sync completed on " + lastSync.ToShortTimeString() + " " + lastSync.ToShortDateString() + ".",
                    "Cloud Sync",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("A successful sync has not been completed.",
                    "Cloud Sync",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Information);
            }
            return true;
        }
    }

    [
        ActionBinderAttribute("Action.CloudRedownload", Create = "Instance")
    ]
    public class CloudRedownload : Common.Fundamental.Actions.Action
    {
        private static CloudRedownload mInstance;
        public static CloudRedownload Instance => mInstance ?? (mInstance = new CloudRedownload());


        public CloudRedownload()
            : base("Action.CloudRedownload")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            var bw = new System.ComponentModel.BackgroundWorker();
            // The worker first checks sCloudSyncInProgress, so a request made while a sync runs
            // does nothing. Otherwise it claims the flag while it deletes the local storage
            // folder.
            bw.DoWork += (c, args) =>
            {
                if (!CloudSync.sCloudSyncInProgress)
                {
                    CloudSync.sCloudSyncInProgress = true;
                    try
                    {
                        try
                        {
                            if (System.IO.Directory.Exists(CloudSync.NavStoragePath))
                            {
                                // Delete existing Corridor folder
                                System.IO.Directory.Delete(CloudSync.NavStoragePath, true);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // A failed delete is logged and the worker returns without the storage
                            // check; the finally block still clears the flag.
                            ErrorLog.Add(ex, "CloudRedownload.Execute");
                            return;
                        }
                    }
                    finally
                    {
                        // The flag is cleared before CheckCorridorCloudStorage runs, so that call
                        // starts with the flag free, as it does when CloudSyncNow calls it.
                        CloudSync.sCloudSyncInProgress = false;
                    }
                    // Reached only after a successful delete or when the folder was absent; this
                    // runs the same storage check as CloudSyncNow, now against an emptied storage
                    // path.
                    CloudSync.CheckCorridorCloudStorage();
                }
            };
            bw.RunWorkerAsync();
            return true;
        }

        public override bool Enabled
        {
            get
            {
                return !CloudSync.sCloudSyncInProgress;
            }
        }

        public override bool On
        {
            get
            {
                return !CloudSync.sCloudSyncInProgress;
            }
        }
    }

    [
        ActionBinderAttribute("Action.CloudUpload")
    ]
    public class CloudUpload : Common.Fundamental.Actions.Action
    {
        public CloudUpload()
            : base("Action.CloudUpload")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Parameters are an object array: [0] is the shape to upload and [1] is the
            // AddNewOnFailure flag passed on to CloudSync. A missing or non-bool second element
            // throws.
            var a = ((object[])e.Parameters)[0] as ProjectedShape;
            bool AddNewOnFailure = ((bool)((object[])e.Parameters)[1]);
            // Corridors go through their own upload routine; every other shape is exported and
            // uploaded here.
            if (a is Corridor)
            {
                return CloudSync.UploadCorridorToCloud(a as Corridor, AddNewOnFailure);
            }
            else
            {
                // Pending edits in the property display are written back before the shape is
                // exported.
                var pd = PropertyDisplay.Create;
                pd.WriteValues();
                // Each cloud field is saved before it is overwritten so that a failed upload can
                // roll the shape back. IsLocked is saved too and restored with the rest.
                bool oldAdminState = a.IsCloudAdmin;
                bool oldLockState = a.IsLocked;
                a.IsCloudAdmin = true;
                string oldUsername = a.CloudUsername;
                string oldPassword = a.CloudPassword;
                a.CloudUsername = CloudSync.Username;
                a.CloudPassword = CloudSync.Password;
                DateTime oldLastPublished = a.LastPublished;
                a.LastPublished = DateTime.UtcNow;
                string oldFilename = a.CloudLastFileName;
                // The previous CloudLastFileName is kept and handed to the upload call as
                // oldFilename.
                a.CloudLastFileName = CloudSync.GetFilename(a.Name);
                // The local copy goes under NavStoragePath in a folder named after the manager's
                // PluralName. The path is joined by plain concatenation, so NavStoragePath must
                // already end with a separator.
                string dirname = CloudSync.NavStoragePath + a.Manager.PluralName + "\\";
                string fullFilename = dirname + CloudSync.GetFilename(a.Name);
                bool fileExists = false;
                if (!System.IO.Directory.Exists(dirname))
                {
                    System.IO.Directory.CreateDirectory(dirname);
                }
                // Records whether a local file already existed, so the rollback deletes only a
                // file this call created.
                if (System.IO.File.Exists(fullFilename))
                {
                    fileExists = true;
                }
                // The shape is exported locally before the upload, overwriting any earlier export
                // with the same name.
                ExportBin.Export(a, fullFilename);

                bool result = CloudSync.UploadProjectedShapeToCloud(a, AddNewOnFailure, oldFilename);
                if (!result)
                {
                    a.IsCloudAdmin = oldAdminState;
                    a.IsLocked = oldLockState;
                    a.CloudUsername = oldUsername;
                    a.CloudPassword = oldPassword;
                    a.LastPublished = oldLastPublished;
                    if (!fileExists && System.IO.File.Exists(fullFilename))
                    {
                        // There was not a file there before this operation, so delete this new file.
                        System.IO.File.Delete(fullFilename);
                    }
                }

                return result;
            }
        }
    }

    [
      ActionBinderAttribute("Action.CorridorProperties")
    ]
    public class CorridorProperties : Common.Fundamental.Actions.Action
    {
        public CorridorProperties()
            : base("Action.CorridorProperties")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // The sender is taken as the corridor, and keyboard input is enabled for the WPF
            // window before it is shown modally.
            var c = new CautionaryCorridorProperties(sender as Corridor);
            ElementHost.EnableModelessKeyboardInterop(c);
            c.ShowDialog();
            return true;
        }
    }

    // Offset for Section 1, Section 2, Section 3...
    [
      ActionBinderAttribute("Action.CorridorSectionOffset")
    ]
    public class CorridorSectionOffset : Common.Fundamental.Actions.Action
    {
        public CorridorSectionOffset()
            : base("Action.CorridorSectionOffset")
        {
        }

        /// <summary>
        /// Uses the indexed Execute overload, where index selects which corridor section the offset
        /// dialog edits.
        /// </summary>
        public override bool Execute(object sender, int index, ActionEventArgs e)
        {
            var c = new CorridorOffsetDialog(sender as Corridor, index);
            ElementHost.EnableModelessKeyboardInterop(c);
            WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(c);
            try
            {
                // The dialog is owned by the first open WinForms form. If that lookup throws, the
                // error is logged and the dialog opens without an owner; it is modeless either
                // way.
                wih.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            }
            catch (System.Exception ex)
            {
                AlreRo.Common.Fundamental.Foundation.ErrorLog.Add(ex, "Error setting parent window of rtInfo.");
            }
            c.Show();
            return true;
        }
    }

    [
      ActionBinderAttribute("Action.AdjustTurningRadius")
    ]
    public class AdjustTurningRadiusAction : Common.Fundamental.Actions.Action
    {
        public AdjustTurningRadiusAction()
            : base("Action.AdjustTurningRadius")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {

            AdjustTurningRadiusDialog ATR = new AdjustTurningRadiusDialog(sender as Common.Modeling.Orienteering.Route);
            ElementHost.EnableModelessKeyboardInterop(ATR);
            WindowInteropHelper wih = new WindowInteropHelper(ATR);
            try
            {
                // Unlike the section offset dialog, this one is owned by
                // ApplicationManager.MainForm and shown modally. Its dialog result is not used,
                // and Execute returns true.
                wih.Owner = AlreRo.Common.Fundamental.Foundation.ApplicationManager.MainForm.Handle;
            }
            catch (System.Exception ex)
            {
                AlreRo.Common.Fundamental.Foundation.ErrorLog.Add(ex, "Error setting parent window of AdjustTurningRadiusDialog.");
            }
            bool? tempDialogResult = ATR.ShowDialog();
            return true;
        }
    }

    [
        ActionBinderAttribute("Action.AdjustXTD")
    ]
    public class AdjustXTDAction : Common.Fundamental.Actions.Action
    {
        public AdjustXTDAction()
            : base("Action.AdjustXTD")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {

            // Follows the turning radius pattern for the route's cross-track distance dialog:
            // owned by the main form and shown modally, with no modeless keyboard interop call.
            AdjustXTD XTD = new AdjustXTD(sender as Common.Modeling.Orienteering.Route);
            WindowInteropHelper wih = new WindowInteropHelper(XTD);
            try
            {
                wih.Owner = AlreRo.Common.Fundamental.Foundation.ApplicationManager.MainForm.Handle;
            }
            catch (System.Exception ex)
            {
                AlreRo.Common.Fundamental.Foundation.ErrorLog.Add(ex, "Error setting parent window of AdjustXTDDialog");
            }
            XTD.ShowDialog();
            return true;
        }
    }
}
