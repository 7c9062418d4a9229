/*
 * Opens the profile manager for "Action.ShowOptions.ZenriTix"; the page name passed is "C Map
 * Options", not one built from the action id.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowOptions.ZenriTix")]
  public class ShowZenriTixOptions : Common.Fundamental.Actions.Action
  {
    public ShowZenriTixOptions()
      : base("Action.ShowOptions.ZenriTix")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // The launcher's result is passed back unchanged as the action's success flag.
      return ProfileAndLayoutLauncher.LaunchProfileManager("C Map Options");
    }

    #endregion
  }
}
