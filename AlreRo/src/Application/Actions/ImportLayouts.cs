/*
 * Asks the user for one or more .nsl layout files and hands the chosen paths to the LayoutImporter
 * window, shown as a WPF window. If the dialog is cancelled, nothing is imported, and true is
 * returned either way.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using System.Windows.Forms;

using AlreRo.AlreRoWpfControls.WPFControls;
using System.Windows;
using Action = AlreRo.Common.Fundamental.Actions.Action;


namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ImportLayouts")]
	public class ImportLayouts : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ImportLayouts"/> class.
		/// </summary>
	    public ImportLayouts()
		{
			
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			
			OpenFileDialog _fileOpenDialog = new OpenFileDialog();
			// Only files ending in .nsl are listed.
			_fileOpenDialog.Filter = "AlreRo Layout Files (.nsl)|*.nsl;";
			// Multiselect lets FileNames carry several paths, and all of them are passed on
			// together.
			_fileOpenDialog.Multiselect = true;
			_fileOpenDialog.ValidateNames = true;
			DialogResult result = _fileOpenDialog.ShowDialog();
   
			if(result == DialogResult.OK)
			{
                LayoutImporter importWindow = ComponentToolbox.GetComponent("LayoutImporter") as LayoutImporter;
				((Window)importWindow).Show();
			    // The window is shown before Import runs, so it is already visible while the files
			    // are processed.
			    importWindow.Import(_fileOpenDialog.FileNames);
			}

			return true;

		}
	}
}
