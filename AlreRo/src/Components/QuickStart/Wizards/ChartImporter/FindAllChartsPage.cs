/*
 * A chart-search page that, once scanning finishes, goes on to the wizard page named ImportCharts.
 */
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class FindAllChartsPage : FindChartsPageBase
	{
		public FindAllChartsPage() : base()
		{
		}

		public override WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage("ImportCharts");
			}
		}
	}
}
