/*
 * Opens the profile manager for the "Action.ShowOptions.General" action, passing "General Options"
 * as the page name.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowOptions.General")]
  public class ShowGeneralOptions : Common.Fundamental.Actions.Action
  {
    public ShowGeneralOptions()
      : base("Action.ShowOptions.General")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // Success or failure comes straight from LaunchProfileManager.
      return ProfileAndLayoutLauncher.LaunchProfileManager("General Options");
    }

    #endregion
  }
}
