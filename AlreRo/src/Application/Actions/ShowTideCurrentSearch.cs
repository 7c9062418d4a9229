/*
 * Binds an action to the key "Action.ShowTideCurrentSearch" that opens a new TCSearchWindow
 * through WPFGlobals.ReparentAndShowWindow on each execution.
 */
using System;

using AlreRo.AlreRoWpfControls.WPFControls.TCStationSearch.Views;
using AlreRo.AlreRoWpfControls.UtilityClasses;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Actions
{
    [ActionBinder("Action.ShowTideCurrentSearch")]
    public class ShowTideCurrentSearch : AlreRo.Common.Fundamental.Actions.Action
    {
        public ShowTideCurrentSearch()
            : base("Action.ShowTideCurrentSearch")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // A fresh window is built on every call, so repeated executions open separate windows.
            TCSearchWindow window = new TCSearchWindow();
            WPFGlobals.ReparentAndShowWindow(window);
            // Reports success unconditionally; sender and e are not used.
            return true;
        }
    }
}
