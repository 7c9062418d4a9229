/*
 * Toggles the visibility of the layout named by a Label sender, through the shared LayoutManager
 * component. An unlocked layout has its Visible flag flipped; if that hides it, the manager hides
 * the layout and the active controller drops its tab. The controller then reorders, tabs are
 * refreshed and layouts reload for that name. A locked layout returns false with no changes, and
 * so does a label without content.
 */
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
    /// Action that changes the visibility of a layout.
    /// </summary>
    [ActionBinder("Action.ChangeLayoutVisibility")]
    public class ChangeLayoutVisibility : Action
    {
        /// <summary>
        /// Performs the ChangeLayoutVisibility action
        /// </summary>
        /// <param name="sender">The label holding the name of the layout.</param>
        /// <param name="e"></param>
        /// <returns>True if the visibility was changed, false otherwise.</returns>
        public override bool Execute(object sender, ActionEventArgs args)
        {
            LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            // The sender is cast straight to Label, so any other sender type throws instead of
            // returning false.
            if (((Label)sender).HasContent)
            {
                LayoutManager.LayoutElement layoutElement = layoutManager.GetLayoutElement(((Label)sender).Content.ToString());
                if (layoutElement != null)
                {
                    if (!layoutElement.Locked)
                    {
                        // The flag is flipped before it is tested, so the check below sees the new
                        // state: a layout that was visible is now hidden.
                        layoutElement.Visible = !layoutElement.Visible;
                        if (!layoutElement.Visible)
                            layoutManager.HideLayout(layoutElement.Name);
                    }
                    else
                        return false;
                }

                // Need to update tab order
                if ((layoutManager.Active != null) && (layoutElement != null) && (!layoutElement.Locked))
                {
                    // Only a layout that was just hidden loses its tab; one that was just shown
                    // only triggers the reorder.
                    if (!layoutElement.Visible)
                        layoutManager.Active.DeleteTab(layoutElement.Name);
                    layoutManager.Active.UpdateLayoutOrder();
                }

                // When no element matches the label text, tabs are still refreshed and true is
                // returned, but nothing is reloaded.
                layoutManager.UpdateTabs();
                if (layoutElement != null)
                {
                    layoutManager.ReloadAll(false, layoutElement.Name);
                }

                return true;
            }
            return false;
        }
    }
}
