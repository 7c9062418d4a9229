/*
 * Binds the "Action.ShowOptions.ProgramColors" action id to opening the profile manager, passing
 * "Color Options" as the page name.
 */
using System;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowOptions.ProgramColors")]
  public class ShowColorOptions : Common.Fundamental.Actions.Action
  {
    public ShowColorOptions()
      : base("Action.ShowOptions.ProgramColors")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // The result of LaunchProfileManager is returned unchanged as the action's success flag.
      return ProfileAndLayoutLauncher.LaunchProfileManager("Color Options");
    }

    #endregion
  }
}
