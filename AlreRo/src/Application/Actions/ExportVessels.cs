/*
 * Lets the user save the vessel list to an XML file of their choice. It loads the Vessels dataset
 * from Vessels.xml in the profiles folder when that file exists, then writes the dataset to the
 * chosen path.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using System.Windows.Forms;
using AlreRo.AlreRoWpfControls.DataSets;
using System.IO;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ExportVessels")]
	public class ExportVessels : Action
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ExportVessels()
			: base("Action.ExportVessels")
		{
		}

		/// <summary>
		/// Overridden from Action.
		/// </summary>
		/// <param name="sender">The sender of the trigger event.</param>
		/// <param name="e">The event args.</param>
		/// <returns>True on success.</returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			string export = string.Empty;
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.AddExtension = true;
			saveFileDialog.ValidateNames = true;
			saveFileDialog.Filter = "Vessels (*.xml)|*.xml|All files (*.*)|*.*";

			saveFileDialog.FilterIndex = 1;
			// The dialog result is not checked. A cancelled dialog leaves FileName empty, and the
			// length test below then skips the export.
			DialogResult _result = saveFileDialog.ShowDialog();
			export = saveFileDialog.FileName;

			if (export != null && export.Length > 0)
			{
				Vessels vesselsDataSet = new Vessels();

				string fileName = Path.Combine(ProductInfo.ProfilesPath, "Vessels.xml");
				// If no saved Vessels.xml exists, the dataset stays empty and an empty vessel file
				// is still written.
				if (File.Exists(fileName))
				{
					vesselsDataSet.ReadXml(fileName);
				}
				vesselsDataSet.WriteXml(export);
			}
			// Returns true whether the user saved or cancelled.
			return true;
		}
	}
}
