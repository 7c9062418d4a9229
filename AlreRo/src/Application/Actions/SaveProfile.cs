using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// This action will save the user's current profile. 
    /// This should be invoked when the user switches profiles, extracts data, opens layouts or resizes module or changes a setting.
    /// </summary>
    [ActionBinder("Action.SaveProfile")]
    public class SaveProfile : Action
    {
        public SaveProfile() : base()
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                // The log text mentions restoring from backup, but this action saves the current
                // profile.
                ProfileAndLayoutLauncher.SaveProfile();
            }
            catch(Exception ex)
            {
                ErrorLog.Add(ex, "Error in Restoring profile from a backup file");
                return false;
            }
            return true;
        }
    }
}
