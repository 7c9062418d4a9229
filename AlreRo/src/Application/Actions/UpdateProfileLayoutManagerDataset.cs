using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Application.Profiles;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;


namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Performs the action to update the profile layout manager with the data from the current profile
    /// </summary>
    [ActionBinder("Action.UpdateProfileLayoutManagerDataset")]
    public class UpdateProfileLayoutManagerDataset : Action
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateProfileLayoutManagerDataset() : base()
        {}

        /// <summary>
        /// Executes the UpdateLayoutManager action
        /// </summary>
        /// <param name="sender">Object to affect (not used)</param>
        /// <param name="e">Arguments to the action (not used)</param>
        /// <returns>True if successful, False otherwise</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            bool success = false;
            try
            {
                ProfileManager profile = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

                // Only the first table of the profile dataset decides whether any profiles exist;
                // with no rows nothing is saved or updated and the result is false.
                ProfileData dataset = profile.GetDataset();
                //if we have profiles, get the dataset and update the layout manager
                if(dataset.Tables[0].Rows.Count > 0)
                {
                    //ensure saved profile before updating Profile Layout Manager control (This reduces need to save before each change)
                    profile.Save();

                    ProfileLayoutManager profileLayoutManager = ComponentToolbox.GetComponent("ProfileLayoutManager") as ProfileLayoutManager;
                    //ensure ProfileLayoutManager.CurrentProfile is updated as well, this allows LayoutImporter access to current profile name to update dataset
                    profileLayoutManager.CurrentProfile = profile.Name;

                    //Update Profile Layout Manager control
                    profileLayoutManager.UpdateDataset(dataset);
                    success = true;
                }
            }
            catch(Exception ex)
            {
                // Only the exception message is logged, without the stack trace.
                ErrorLog.Add("Error updating the Profile Layout Manager Dataset.  Error: " + ex.Message);
            }
            return success;
        }
    }
}
