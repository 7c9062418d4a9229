/*
 * Checks for an update and installs it. It reads an optional verbose flag from the arguments, then
 * passes a fixed series of gates in order: demo or beta build, maintenance check, install path,
 * download of the update manager, patch lookup and user confirmation. Only after all of them does
 * it launch the downloaded manager and shut the application down. Each gate that stops the flow
 * returns true. Only an empty install path makes Update return false, and Execute turns any
 * escaping exception into a logged false. Verbose suppresses only some informational boxes: the
 * maintenance message and the confirmation prompt appear regardless.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using System.Windows.Forms;

using AlreRo.Application.Dialogs.NavManager;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;



namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Carries whether informational message boxes should be shown; when the action receives plain
    /// ActionEventArgs, it stays verbose.
    /// </summary>
    public class AutoUpdateArgs : ActionEventArgs
    {
        private bool mVerbose = true;

        public AutoUpdateArgs(bool verbose)
        {
            mVerbose = verbose;
        }

        public bool Verbose
        {
            get { return mVerbose; }
        }
    }

    [ActionBinder("Action.AutoUpate")]
    public class AutoUpdate : Action
    {
        public AutoUpdate()
            : base("Action.AutoUpate")
        {
        }


        private bool Update(ActionEventArgs e)
        {
            bool verbose = true;
            // Plain ActionEventArgs, or a null argument, makes this cast yield null, which leaves
            // verbose at its default of true.
            AutoUpdateArgs autoParams = e as AutoUpdateArgs;
            if (autoParams != null)
            {
                verbose = autoParams.Verbose;
            }
                
            if (ProductInfo.IsDemo || ProductInfo.IsBeta)
            {
                if (verbose)
                {
                    DialogResult result = MessageBox.Show("Auto Update Feature not offered for demo version.");
                }
                return true;
            }

            AlreRo.Common.AutoUpdate.AutoUpdate autoUpdateManager = new AlreRo.Common.AutoUpdate.AutoUpdate();
            // The maintenance result is computed before the connectivity test. The stored verify
            // flag is written only when the internet test succeeds, but an invalid result still
            // blocks the update even when offline.
            bool valid = autoUpdateManager.CheckUpdateDelinquent("Argus", "3.3.0.758", ProductInfo.SerialNumber);
            if (Common.Fundamental.Foundation.ValidateInternetConnection.TestInternetConnection())
            {
                if (valid)
                {
                    V3SerialLibrary.ProductInfoFile.VerifyMaintenence = "Valid";
                }
                else
                {
                    V3SerialLibrary.ProductInfoFile.VerifyMaintenence = "Invalid";
                }
            }
            if (!valid)
            {
                DialogResult result = MessageBox.Show("Update unavailable due to expired maintenance agreement.  \n\r\n\rPlease contact AlreRo Sales at 1-800-555-0199 ex 1.\n\r\n\rYour serial number will be required when contacting sales.  \n\rSerial Number: " + ProductInfo.SerialNumber, "Update Unsuccessful");
                return true;
            }
            string runPath = ProductInfo.InstallPath;
            // This is the only early exit that reports false to Execute.
            if (runPath == null || runPath.Length == 0)
            {
                return false;
            }

            string workingDir = ProductInfo.UpdateDownloadPath;

            // download manager
            string updateFile = autoUpdateManager.DownloadAutoUpdateManager(workingDir);
            // A null path and a missing file both count as a failed download. When updateFile is
            // null, the caption simply ends after the dash, because concatenating null adds empty
            // text.
            if (updateFile == null || !System.IO.File.Exists(updateFile))
            {
                if (verbose)
                {
                    DialogResult result = MessageBox.Show("Error connecting to the AlreRo website\r\nPlease check your internet connection", "Auto Update Failed - " + updateFile);
                }
                return true;
            }

            try
            {
                // A failure to widen the file's permissions is ignored, so the launch is still
                // attempted.
                V3SerialLibrary.V3SerialInterface.SetWritePermissionForAll(updateFile);
            }
            catch { }

            // set for the last update
            ProductInfo.SetLastUpdate(DateTime.Now.ToString());

            // SetLastUpdate has already run at this point, so a check that finds no patch still
            // stamps the last-update time.
            string url = autoUpdateManager.GetLatestPatchUrl("Argus", "3.3.0.758", ProductInfo.SerialNumber);
            if (url == null || url.Length == 0)
            {
                if (verbose)
                {
                    DialogResult result = MessageBox.Show("There is no update available at this time", "No Update Available");
                }
                return true;
            }

            // The prompt appears whatever the verbose flag says; answering No ends the flow with
            // no backup and no launch.
            DialogResult result2 = MessageBox.Show("There is an update available. Would you like to download it now?  This should be performed on a fresh startup as the software will close in an unsaved state.",
                    "Update Available", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result2.Equals(DialogResult.No))
            {
                return true;
            }

            try
            {
                // Exports are backed up before the launch; a failed backup is only logged and does
                // not stop the update.
                NavManagerControl.Instance.BackupAllExportForUpdate();
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "AutoUpdate.Update");
            }

            // run the auto update manager
            System.Diagnostics.Process dr = new System.Diagnostics.Process();
            string commandArgs = "Argus 3.3.0.758 \"AlreRo Argus\"";
            System.Diagnostics.ProcessStartInfo psinfo = new System.Diagnostics.ProcessStartInfo(updateFile, commandArgs);
            dr.StartInfo = psinfo;
            // Setting WorkingDirectory after the assignment to StartInfo still takes effect,
            // because ProcessStartInfo is a reference type and StartInfo holds this same instance.
            psinfo.WorkingDirectory = workingDir;

            try
            {
                dr.Start();
                // The three-second pause gives the started process time to begin before the
                // application shuts down. If Start throws, ShutDown is skipped and the error is
                // only logged.
                System.Threading.Thread.Sleep(3000);

                EntryPoint.ShutDown(new object(), null);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "AutoUpdate.Execute");
            }

            return true;
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                return Update(e);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "AutoUpdate Failed");
                return false;
            }
        }

        /// <summary>
        /// Returns true unconditionally; demo and beta builds are filtered inside Update instead.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }
}
