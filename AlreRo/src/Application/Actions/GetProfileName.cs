using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Performs the action to determine the profile name
    /// </summary>
    [ActionBinder("Action.GetProfileName")]
    public class GetProfileName : Action
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public GetProfileName() : base()
        {}

        /// <summary>
        /// Executes the GetProfileName action
        /// </summary>
        /// <returns>True if successful, False otherwise</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ProfileManager manager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;
            ProfileLayoutManager wpfManager = ComponentToolbox.GetComponent("ProfileLayoutManager") as ProfileLayoutManager;
            LayoutImporter layoutImporter = ComponentToolbox.GetComponent("LayoutImporter") as LayoutImporter;
            // All three components must exist, otherwise nothing changes and false is returned.
            if ((manager == null) || (wpfManager == null) || (layoutImporter == null))
                return false;

            // With no sender, both controls just take the manager's current name and no profile is
            // opened.
            if(sender == null)
            {
                wpfManager.CurrentProfile = manager.Name;
                layoutImporter.CurrentProfile = manager.Name;
            }
            else
            {
            wpfManager.CurrentProfile = sender.ToString();

            //Update ProfileManager and ProfileLayoutManager Control datasets
            //ensure proper WPF control Dataset for web control loading in Profile Manager module
            manager.UpdateDataSet(wpfManager.GetManagerDataSet());

                manager.Open(false, sender.ToString());

                // Both learn the name that is open after the open; a refused password leaves the
                // previous profile open. An exception from Open leaves the importer unchanged and
                // propagates.
                wpfManager.CurrentProfile = manager.Name;
                layoutImporter.CurrentProfile = manager.Name;
            }

            return true;
        }
    }
}
