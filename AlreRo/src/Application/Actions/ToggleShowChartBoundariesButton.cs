/*
 * Forwards a chart-boundary toggle to the "Action.ShowChartUpdaterChartOutlines" action. It passes
 * true only when the overlay name is the chart updater. Nothing is forwarded unless there is an
 * active layout with a loaded Layout and the name is non-empty. Execute returns false in every
 * case, whatever the forwarded action reports.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Application.Layouts;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.AlreRoWpfControls.WPFControls;
using Action = AlreRo.Common.Fundamental.Actions.Action;


namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Action that toggles the display of chart boundaries.
    /// </summary>
    [ActionBinder("Action.ToggleShowChartBoundariesButton")]
    public class ToggleShowChartBoundariesButton : Action
    {
        /// <summary>
        /// Performs the toggle chart boundaries action.
        /// </summary>
        /// <param name="sender">RNCOoverlayName: the name of the custom chart overlay</param>
        /// <param name="args">Not used.</param>
        /// <returns>False</returns>
        public override bool Execute(object sender, ActionEventArgs args)
        {
            string overlayName = sender as string;
            LayoutManager mngr = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            LayoutController activeLayout = LayoutManager.ActiveLayoutManager.Active;

            if (activeLayout != null && activeLayout.Layout != null)
            {
                ChartBoundaryManager chartBoundaryManager = (ChartBoundaryManager)ComponentToolbox.GetComponent("ChartBoundaryManager");                

                if (!string.IsNullOrEmpty(overlayName))
                {
                    // Matching ignores case and surrounding spaces: " chart updater " becomes
                    // "CHART UPDATER" and yields true, while "Custom" yields false.
                    bool isChartUpdater = ((overlayName != null) && (overlayName.ToUpper().Trim() == "CHART UPDATER"));

                    // A non-empty name other than the chart updater still triggers this call, with
                    // false boxed as the sender.
                    bool success = AlreRo.Common.Fundamental.Binders.Binder.GetAction("Action.ShowChartUpdaterChartOutlines").Execute(isChartUpdater, ActionEventArgs.Empty);
                }
            }

            return false;
        }
    }

}
