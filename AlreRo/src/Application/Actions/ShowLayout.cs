using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Application.Layouts;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action that will restore a layout to the 
    /// active layout manager.
    /// </summary>
    [ActionBinder("Action.ShowLayout")]
    public class ShowLayout : Action
    {
        /// <summary>
        /// Performs the ShowLayout action.
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True</returns>
        public override bool Execute(object sender, ActionEventArgs args)
        {       
            LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            // The active controller is read but not used; reading it still requires an active
            // layout manager.
            LayoutController activeLayoutController = LayoutManager.ActiveLayoutManager.Active;
            Label text2 = sender as Label;
            // Sender must be a Label with content; otherwise the cast gives null and this throws.
            LayoutManager.LayoutElement layoutElement = layoutManager.GetLayoutElement(text2.Content.ToString());
            layoutManager.UpdateTabs();
            // Tabs are refreshed before the reload, and an unknown name skips only the reload.
            if (layoutElement != null)
                layoutManager.ReloadAll(false, layoutElement.Name); 
            return true;
        }
    }
}
