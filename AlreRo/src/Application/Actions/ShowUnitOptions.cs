/*
 * The "Action.ShowOptions.Units" action opens the profile manager with the page name "Unit
 * Options".
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowOptions.Units")]
  public class ShowUnitOptions : Common.Fundamental.Actions.Action
  {
    public ShowUnitOptions()
      : base("Action.ShowOptions.Units")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // Returns LaunchProfileManager's own result, so a failed launch reports failure to the
      // caller.
      return ProfileAndLayoutLauncher.LaunchProfileManager("Unit Options");
    }

    #endregion
  }
}
