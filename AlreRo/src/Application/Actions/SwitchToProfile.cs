using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Application.Layouts;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action which switches to the specified profile.
    /// </summary>
    [ActionBinder("Action.SwitchToProfile")]
    public class SwitchToProfile : Action
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SwitchToProfile()
            : base()
        { }

        /// <summary>
        /// Performs the switch to profile action.
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = string of profile name)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True if successful. False otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ProfileManager profileManager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

            // A null or non-string sender leaves profileName null; the later Path.Combine then
            // throws outside any try.
            string profileName = sender as string;

            if (profileManager == null)
                return false;

            try
            {
                profileManager.Open(false, profileName);
            }
            catch (Exception ex)
            {
                // The error names profileManager.Name, which may still be the previous profile if
                // the open failed.
                ErrorLog.Add(ex, "Error opening profile " + profileManager.Name + ".");
                System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Error opening profile " + profileManager.Name + ".");
                return false;
            }

            string testDir = ProductInfo.LayoutsPath;
            // The first value for testDir is overwritten at once; only the ManagerCurrent folder
            // under the profiles path is deleted, recursively.
            testDir = Path.Combine(ProductInfo.ProfilesPath, "ManagerCurrent");
            if (Directory.Exists(testDir))
                Directory.Delete(testDir, true);

            //6.0.0.27 - we were unable to create a new profile prior to the launching of the Profiles Manager. This would result 
            //in us being unable to duplicate the current profile (so, the current being refreshed as ManagerCurrent) to a new profile 
            //Ref. Tempo 536391
            //ensure the profile can be saved to directory if it doesn't exist to open properly            
            testDir = Path.Combine(ProductInfo.ProfilesPath, profileName);
            // The named profile's folder is created when it is absent so the profile can be saved
            // there later.
            if (!Directory.Exists(testDir))
                Directory.CreateDirectory(testDir);

            return true;
        }
    }
}
