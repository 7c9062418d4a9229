/*
 * Refreshes the chart updater's chart list when the chart updater module is associated with the
 * product, and otherwise does nothing but return true.
 */
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.ChartUpdaterLibrary.Controls;

namespace AlreRo.Application.Actions
{
    [ActionBinder("Action.UpdateChartListView")]
    public class UpdateChartListView : Action
    {
        public UpdateChartListView() : base("Action.UpdateChartListView")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // ChartUpdaterManager is looked up only when the module is associated, so without it
            // no lookup or cast happens.
            if (ProductInfo.ChartUpdaterModuleAssociated)
            {
                var chartUpdater = (ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");
                chartUpdater.UpdateChartList();
            }
            return true;
        }
    }
}
