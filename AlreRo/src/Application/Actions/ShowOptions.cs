/*
 * Opens the profile manager for the "Action.ShowOptions" id, passing an empty string where the
 * other option actions pass a page name.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowOptions")]
  public class ShowOptions : Common.Fundamental.Actions.Action
  {
    public ShowOptions() : base("Action.ShowOptions")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // The launcher's result is returned as is.
      return ProfileAndLayoutLauncher.LaunchProfileManager("");
    }

    #endregion
  }
}
