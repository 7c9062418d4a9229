/*
 * A chart-search page that, once scanning finishes, goes on to the wizard page named SelectCharts.
 */
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class FindChartsPage : FindChartsPageBase
	{
		public FindChartsPage() : base()
		{
		}

		public override WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage("SelectCharts");
			}
		}
	}
}
