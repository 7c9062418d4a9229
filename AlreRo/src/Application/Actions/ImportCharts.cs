/*
 * Runs the chart import wizard against the active layout manager. It then refreshes the chart
 * updater's list when that module is associated with the product.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Layouts;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using AlreRo.ChartUpdaterLibrary.Controls;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ImportCharts")]
	public class ImportCharts : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportCharts"/> class.
		/// </summary>
		public ImportCharts()
			: base("Action.ImportCharts")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			// The wizard gets a FileImporter for the active layout manager and the active layout's
			// form as its parent form.
			ChartImporterWizard imp = new ChartImporterWizard(new FileImporter(Application.Layouts.LayoutManager.ActiveLayoutManager), Application.Layouts.LayoutManager.ActiveLayoutManager.Active.Form);
			imp.Initialize();
			// Execute is called with a null argument.
			imp.Execute(null);

			// The ChartUpdaterManager component is looked up only when the module is associated.
			// Otherwise the refresh is skipped.
			if (ProductInfo.ChartUpdaterModuleAssociated)
			{
				var chartUpdater = (ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");
				chartUpdater.UpdateChartList();
			}

			return true;
		}
	}
}
