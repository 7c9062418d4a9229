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
    /// Action that hides a layout.
    /// </summary>
    [ActionBinder("Action.HideLayout")]
    public class HideLayout : Action
    {
        /// <summary>
        /// Performs the hide layout action.
        /// </summary>
        /// <param name="sender">The label holding the name of the layout to hide.</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True</returns>
        public override bool Execute(object sender, ActionEventArgs args)
        {
            LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            Label text2 = sender as Label;
            // Sender must be a Label with content, or this throws.
            LayoutManager.LayoutElement layoutElement = layoutManager.GetLayoutElement(text2.Content.ToString());
            if (layoutElement != null)
            {
                // An element with an empty name is not hidden.
                if (layoutElement.Name != "")
                    layoutManager.HideLayout(layoutElement.Name);
            }

            return true;
        }
    }
}
