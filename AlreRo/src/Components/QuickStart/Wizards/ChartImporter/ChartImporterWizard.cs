using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Importer;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	/// <summary>
	/// Wizard that guides the user through importing charts.
	/// </summary>
    public class ChartImporterWizard : Wizard
	{
		#region Data Area
        Importer mImporter;
		#endregion

		#region Constructor
        public ChartImporterWizard(Importer importer, Form owner)
            : base(owner)
		{
            mImporter = importer;
        }
		#endregion

		#region Methods
		///<summary>
		/// This method initializes the windows.
		///</summary>
		public override void Initialize()
		{
			// Clearing first means a repeated Initialize does not leave duplicate pages.
			Clear();

			// These page keys are the names that lookups use. "Intro" and "SelectCharts" must stay
			// in sync with FirstPage.
			AddPage("Intro", new IntroPage());
            AddPage("SearchOptions", new SearchOptionsPage());
			AddPage("FindAllCharts", new FindAllChartsPage()); 
			AddPage("FindCharts", new FindChartsPage()); 
			AddPage("BrowseForChart", new BrowseChartPage());
			AddPage("ChartFormats", new ChartFormatPage());
            AddPage("SelectCharts", new SelectChartsPage());
            // The import page is the only page that gets the importer passed in through the
            // constructor.
            AddPage("ImportCharts", new ImportChartsPage(mImporter));

			AddPage("FinishedPage", new FinishedPage());

			// The base is initialized only after every page has been registered.
			base.Initialize();
		}

		/// <summary>
		/// Starts the wizard.
		/// </summary>
		/// <see cref="Wizard.Execute"/>
		public override void Execute(Form owner)
		{
			// The primary data source is set to "Default" before the base starts, so it is already
			// in place when the wizard opens.
			ApplicationManager.PrimaryDataSource = "Default";
			base.Execute(owner);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the name of the wizard.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Chart Import Wizard";
			}
		}
		/// <summary>
		/// Gets the descriptions of the wizard.
		/// </summary>
		public override string Description
		{
			get
			{
				return "Import charts from your computer.";
			}
		}
		/// <summary>
		/// Gets the first page of the wizard: the chart selection when chart files were handed in
		/// ("ChartFilenamesArrayList", as ApplyS57Updates does), else the introduction.
		/// </summary>
		public override WizardPage FirstPage
		{
			get
			{
				if (GetData("ChartFilenamesArrayList") != null)
					return base.GetPage("SelectCharts");
				return base.GetPage("Intro");
			}
		}
		#endregion
    }
}
