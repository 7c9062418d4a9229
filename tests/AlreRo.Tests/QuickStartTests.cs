using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using Xunit;

namespace AlreRo.Tests
{
	/// <summary>
	/// The wizard runs a modal window; Mono's WinForms takes no other window work beside it.
	/// </summary>
	[CollectionDefinition("Modal windows", DisableParallelization = true)]
	public class ModalWindows
	{
	}

	[Collection("Modal windows")]
	public class QuickStartTests
	{
		/// <summary>
		/// The chart import wizard's selection step as ApplyS57Updates starts it (file names handed
		/// in with AddData); the import page, which needs the chart layer, is stood in for by the
		/// wizard's finished page.
		/// </summary>
		private class ChartSelectionWizard : Wizard
		{
			public ChartSelectionWizard() : base(null) { }
			public override string Name { get { return "Chart Selection"; } }
			public override string Description { get { return "Select charts."; } }
			public override WizardPage FirstPage { get { return GetPage("SelectCharts"); } }

			public override void Initialize()
			{
				Clear();
				AddPage("SelectCharts", new SelectChartsPage());
				AddPage("ImportCharts", new FinishedPage());
				base.Initialize();
			}
		}

		[Fact]
		public void Wizard_PagesHandTheSelectedChartsOnAndFinish()
		{
			ChartSelectionWizard wizard = new ChartSelectionWizard();
			wizard.Initialize();
			wizard.AddData("ChartFilenamesArrayList", new ArrayList { "a.kap", "b.000" });

			List<string> shown = new List<string>();
			Timer timer = new Timer { Interval = 100 };
			timer.Tick += delegate
			{
				Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				WizardPage page = form == null ? null : form.Controls.OfType<WizardPage>().FirstOrDefault();
				if (page == null || shown.Contains(page.Caption))
					return;
				shown.Add(page.Caption);
				ListView charts = page.Controls.OfType<ListView>().FirstOrDefault();
				if (charts != null)
				{
					Assert.Equal(2, charts.Items.Count);
					charts.Items[1].Checked = false;
				}
				string button = charts != null ? "mNextButton" : "mCancelButton";
				page.Controls.OfType<Button>().First(b => b.Name == button).PerformClick();
			};
			timer.Start();
			wizard.Execute(null);
			timer.Stop();

			Assert.Equal(new[] { "Chart Import Wizard: Select Charts to Import", "Chart Import Wizard: Finished" }, shown);
			Assert.Equal(new ArrayList { "a.kap" }, wizard.GetData("ChartFilenamesArrayList"));
		}
	}
}
