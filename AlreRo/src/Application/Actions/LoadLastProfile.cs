using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Action to load the last profile on launch.
    /// </summary>
    [ActionBinder("Action.LoadLastProfile")]
    public class LoadLastProfile : Action
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LoadLastProfile()
            : base()
        {}

        /// <summary>
        /// Performs the load last profile action.
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True if successful. False otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ProfileManager profileManager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

            if(profileManager == null)
                return false;
            
            try
            {
                // A missing manager or any exception during loading gives false.
                profileManager.LoadLastProfile();
            }
            catch(Exception ex)
            {
                ErrorLog.Add(ex, "Error in loading last profile during R2D backup");
                return false;
            }

            return true;
        }
    }
}
