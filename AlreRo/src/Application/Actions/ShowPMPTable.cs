/*
 * Creates a new PMPTableView on every execution and shows it through
 * WPFGlobals.ReparentAndShowWindow.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Profiles;
using AlreRo.AlreRoWpfControls.WPFControls.PMPTable.Views;
using AlreRo.AlreRoWpfControls.UtilityClasses;

namespace AlreRo.Application.Actions
{
  [ActionBinder("Action.ShowPMPTable")]
  public class ShowPMPTable : Common.Fundamental.Actions.Action
  {
    public ShowPMPTable() : base("Action.ShowPMPTable")
    {
    }

    #region IAction Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      PMPTableView view = new PMPTableView();
      
      // Success is reported unconditionally once the window has been handed over, and nothing here
      // keeps a reference to the view.
      WPFGlobals.ReparentAndShowWindow(view);

      return true;
    }

    #endregion
  }
}
