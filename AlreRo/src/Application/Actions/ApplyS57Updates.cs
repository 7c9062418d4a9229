/*
 * Lets the user pick one or more files of any type and passes them to the chart importer wizard.
 * The wizard gets a FileImporter for the active layout manager and the active window's form. It is
 * initialized first, and the primary view's repository is opened. The chosen file names then go
 * into the wizard's data as an ArrayList under "ChartFilenamesArrayList", and the wizard runs over
 * the active window.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ApplyS57Updates")]
	public class ApplyS57Updates : Common.Fundamental.Actions.Action
	{
		public ApplyS57Updates() : base("Action.ApplyS57Updates")
		{
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Multiselect = true;
			openFileDialog.Filter = "All Files (*.*)|*.*";
			// Cancelling the file picker ends the action with false before any wizard or
			// repository work is done.
			if (openFileDialog.ShowDialog() != DialogResult.OK)
			{
				return false;
			}
			ChartImporterWizard chartImporterWizard = new ChartImporterWizard(new FileImporter(LayoutManager.ActiveLayoutManager), LayoutManager.ActiveLayoutManager.Active.Form);
			chartImporterWizard.Initialize();
			ViewManager viewManager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
			viewManager.PrimaryView.OpenRepository();
			// The key string is how the wizard finds the file list, so it must match what the
			// wizard reads; the list keeps the picker's order.
			chartImporterWizard.AddData("ChartFilenamesArrayList", new ArrayList(openFileDialog.FileNames));
			chartImporterWizard.Execute(LayoutManager.ActiveLayoutManager.Active.Form);
			return true;
		}
	}
}
