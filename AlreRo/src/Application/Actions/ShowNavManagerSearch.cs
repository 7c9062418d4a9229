/*
 * Action bound to Action.NavManager.Search that switches the nav manager to its search view, shows
 * it and always returns true.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Managers.RemovableStorage;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Application.Dialogs.NavManager;

namespace AlreRo.Application.Actions
{
    [ActionBinderAttribute("Action.NavManager.Search")]
    public class ShowNavManagerSearch : AlreRo.Common.Fundamental.Actions.Action
    {
        public ShowNavManagerSearch()
            : base("Action.NavManager.Search")
        { 
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // The view is switched before the manager is shown, so it opens already on search.
            NavManagerControl.Instance.SwitchToSearch();
            
            ApplicationManager.ShowNavManager();
            return true;
        }
    }
}
