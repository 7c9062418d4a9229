/*
 * The "Action.ShowOptions.S57" action opens the profile manager with the page name "S57 Options".
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowOptions.S57")]
  public class ShowS57Options : Common.Fundamental.Actions.Action
  {
    public ShowS57Options()
      : base("Action.ShowOptions.S57")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // Returns LaunchProfileManager's own result, so a failed launch reports failure to the
      // caller.
      return ProfileAndLayoutLauncher.LaunchProfileManager("S57 Options");
    }

    #endregion
  }
}
