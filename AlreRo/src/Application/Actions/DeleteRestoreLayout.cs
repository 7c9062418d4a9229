using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Application.Layouts;
using System.Windows.Controls;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Represents an action that will delete or restore a layout.
    /// </summary>
    [ActionBinder("Action.DeleteRestoreLayout")]
    public class DeleteRestoreLayout : Action
    {
        /// <summary>
        /// Performs the DeleteRestoreLayout action.
        /// </summary>
        /// <param name="sender">The object passed to action to use in performing the action. (Default = null)</param>
        /// <param name="e">ActionEventArgs that contains information for the Action (Default = ActionEventArgs.Empty)</param>
        /// <returns>True</returns>
        public override bool Execute(object sender, ActionEventArgs args)
        {
            LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            Label mLabel = sender as Label;
            // The label must name a known layout; a null element throws on the next line, which is
            // outside any try.
            LayoutManager.LayoutElement layoutElement = layoutManager.GetLayoutElement(mLabel.Content.ToString());
            // Layouts that have a default are restored, not deleted; all others are deleted from
            // disk.
            bool isDefaultLayout = layoutManager.HasDefaultLayout(layoutElement.Name);

            // Restore Layout
            if (isDefaultLayout == true)
            {
                // Locked layouts are never restored or deleted and return false before any
                // refresh.
                if (!layoutElement.Locked)
                    layoutManager.RestoreDefaultLayout(layoutElement.Name);
                else
                    return false;
            }

            // Delete Layout
            else
            {
                //delete the layout
                try
                {
                    if (!layoutElement.Locked)
                        File.Delete(layoutElement.Name);
                    else
                        return false;
                }
                catch { }
            }

            // Need to update tab order
            if ((layoutManager.Active != null) && (!isDefaultLayout))
            {
                layoutManager.Active.DeleteTab(layoutElement.Name);
                layoutManager.Active.UpdateLayoutOrder();
            }

            layoutManager.UpdateList(false);
            layoutManager.UpdateTabs();
            //reload all without a chart, otherwise we may try to open a chart that isn't there anymore!
            layoutManager.ReloadAll(false);
            return true;
        }
    }
}
