/*
 * Action bound to "Action.ManageProfile" that opens the profile manager and returns whatever
 * ProfileAndLayoutLauncher.LaunchProfileManager reports, ignoring its sender and arguments.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// This action will launch the profile manager.
    /// </summary>
    [ActionBinder("Action.ManageProfile")]
    public class ManageProfile : Action
    {
        public ManageProfile():base()
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            return ProfileAndLayoutLauncher.LaunchProfileManager();
        }
    }
}
