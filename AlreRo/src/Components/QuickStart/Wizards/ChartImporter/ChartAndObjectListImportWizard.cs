/*
 * Imports a list of object files. AddChartList stores the file names as wizard data, Initialize
 * registers an import page and a finished page, and Execute sets the primary data source to
 * "Default" before running the base wizard.
 */
namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	using System.Collections;
	using System.Windows.Forms;
	using AlreRo.Common.Fundamental.Foundation;
	using AlreRo.Common.Interactive.Importer;
	using AlreRo.Components.QuickStart.Wizards.ObjectImporter;
	
	public class ChartAndObjectListImportWizard : Wizard
	{
		private Importer mImporter;

		public ChartAndObjectListImportWizard(Importer importer,Form owner):base(owner)
		{
			mImporter = importer;
		}
		
		public override void Initialize()
		{
			// Clearing first keeps a repeated Initialize from registering the two pages twice.
			this.Clear();

			this.AddPage("ImportObjects", new ImportObjectsPage(this.mImporter));

			ObjectImporter.FinishedPage finishedPage = new ObjectImporter.FinishedPage();
			finishedPage.RemoveImportMore();
			this.AddPage("FinishedPage",finishedPage);

			base.Initialize();
		}

		public override void Execute(Form owner) 
		{ 
			ApplicationManager.PrimaryDataSource = "Default";
			base.Execute(owner);
		}

		public void AddChartList(string[] files)
		{
			ArrayList files1 = new ArrayList(files);
			this.AddChartList(files1);
		}


		public void AddChartList(ArrayList files)
		{
			//remember the filenames
			this.AddData("ObjectFilenamesArrayList",new ArrayList(files));
		}

		#region Override Members

		public override string Name
		{
			get
			{ return "Object Import Wizard"; }
		}

		public override string Description
		{
			get
			{ return "Import objects list of objects."; }
		}

		public override WizardPage FirstPage
		{ 
			get
			{ return this.GetPage("ImportObjects"); }
		}

		#endregion

	}
}
