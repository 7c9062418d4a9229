/*
 * Gathers object file paths from an open-file dialog into one list, then on Import passes each
 * path, in list order, to the FileImporter given to the constructor and writes one result line per
 * file into a second list. The two same-name flags are locals of a single run, passed by reference
 * into every call, so whatever the importer sets in them carries on to the next file's call. After
 * a run the file list is emptied, while the results stay until the next run clears them.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Importer;

namespace AlreRo.AlreRoWpfControls.WPFControls.QuickStart
{
	/// <summary>
	/// Imports object files (marks, routes, tracks … in .nso or .gpx files): the user adds the
	/// files, Import hands each to the FileImporter and lists how each went.
	/// </summary>
	public class ObjectImportWizard : Window
	{
		#region Data Area
		private FileImporter mImporter;
		private ListBox mFiles;
		private ListBox mResults;
		#endregion

		#region Constructor
		public ObjectImportWizard(FileImporter importer)
		{
			mImporter = importer;
			Title = "Import Objects";
			Width = 480;
			Height = 360;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			Button add = NewButton("Add Files...");
			add.Click += delegate { AddFiles(); };
			Button import = NewButton("Import");
			import.Click += delegate { Import(); };
			Button close = NewButton("Close");
			// IsCancel also lets the Escape key trigger this button.
			close.IsCancel = true;
			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Children.Add(add);
			buttons.Children.Add(import);
			buttons.Children.Add(close);
			DockPanel.SetDock(buttons, Dock.Bottom);

			mFiles = new ListBox();
			mFiles.Margin = new Thickness(8);
			mFiles.Height = 120;
			DockPanel.SetDock(mFiles, Dock.Top);
			mResults = new ListBox();
			mResults.Margin = new Thickness(8);

			// Children dock in the order they are added: the buttons at the bottom, then the file
			// list at the top, and the results list, added last, fills the space left.
			DockPanel panel = new DockPanel();
			panel.Children.Add(buttons);
			panel.Children.Add(mFiles);
			panel.Children.Add(mResults);
			Content = panel;
		}
		#endregion

		#region Implementation
		private static Button NewButton(string text)
		{
			Button button = new Button();
			button.Content = text;
			button.MinWidth = 75;
			button.Margin = new Thickness(4);
			return button;
		}

		private void AddFiles()
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.Filter = ValidExtensions.ObjectFilterString;
			dialog.Multiselect = true;
			// ShowDialog returns a nullable bool, so a dialog that is cancelled or returns null
			// adds nothing; paths already listed are skipped by exact string comparison.
			if (dialog.ShowDialog(this) == true)
				foreach (string file in dialog.FileNames)
					if (!mFiles.Items.Contains(file))
						mFiles.Items.Add(file);
		}

		/// <summary>Imports the listed files; the answer about same-named objects holds for the run.</summary>
		private void Import()
		{
			mResults.Items.Clear();
			// Both flags start false on each run, so an answer given in one run does not carry
			// over to the next.
			bool applyToAll = false, replace = false;
			for (int i = 0; i < mFiles.Items.Count; i++)
			{
				string file = (string)mFiles.Items[i];
				// The last-file argument is true for the final path only; with three files it is
				// false for i = 0 and 1 and true for i = 2.
				bool imported = mImporter.ImportSingleFile(file, null, false, ref applyToAll, ref replace, i == mFiles.Items.Count - 1, null);
				// On failure the line takes the importer's ImportError as it is right after that
				// call, for example "route.gpx: " followed by the error text.
				mResults.Items.Add(Path.GetFileName(file) + (imported ? ": imported" : ": " + mImporter.ImportError));
			}
			mFiles.Items.Clear();
		}
		#endregion
	}
}
