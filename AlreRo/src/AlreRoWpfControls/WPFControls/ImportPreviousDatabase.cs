/*
 * Builds a docked window in code: a prompt at the top, a file row where Browse fills the text box,
 * and Import and Cancel at the bottom. Import checks that the path exists, then passes it as a
 * one-element FileInfo array to the action found by name. The window sets DialogResult only when
 * that action reports success.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Imports the objects of a previous version's database (its Argus.nsd): the user picks the
	/// file and Action.ImportDatabase brings its marks, routes, tracks and other objects in.
	/// </summary>
	public class ImportPreviousDatabase : Window
	{
		#region Data Area
		/// <summary>
		/// Holds the path; the user may type it or fill it through Browse.
		/// </summary>
		private TextBox mFile;
		#endregion

		#region Constructor
		public ImportPreviousDatabase()
		{
			Title = "Import Previous Version";
			Width = 460;
			Height = 170;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TextBlock text = new TextBlock();
			text.Text = "Choose the database (Argus.nsd) of the previous version to import its objects from.";
			text.TextWrapping = TextWrapping.Wrap;
			text.Margin = new Thickness(8);
			// A DockPanel's last child fills the remaining space, so the order the children are
			// added below decides which element stretches.
			DockPanel.SetDock(text, Dock.Top);

			mFile = new TextBox();
			mFile.Margin = new Thickness(8, 0, 4, 0);
			Button browse = NewButton("Browse...");
			browse.Click += delegate { Browse(); };
			DockPanel.SetDock(browse, Dock.Right);
			DockPanel fileRow = new DockPanel();
			fileRow.Children.Add(browse);
			// Added after the Browse button docked right, so the text box takes the remaining
			// width.
			fileRow.Children.Add(mFile);
			DockPanel.SetDock(fileRow, Dock.Top);

			Button import = NewButton("Import");
			import.Click += delegate { Import(); };
			Button cancel = NewButton("Cancel");
			// IsCancel makes Escape close the window as well.
			cancel.IsCancel = true;
			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Children.Add(import);
			buttons.Children.Add(cancel);
			DockPanel.SetDock(buttons, Dock.Bottom);

			DockPanel panel = new DockPanel();
			panel.Children.Add(text);
			panel.Children.Add(fileRow);
			panel.Children.Add(buttons);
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

		private void Browse()
		{
			Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
			dialog.Filter = "Databases (*.nsd)|*.nsd|All files (*.*)|*.*";
			// Passing this as the owner keeps the file dialog modal to this window; on cancel the
			// text box keeps its previous text.
			if (dialog.ShowDialog(this) == true)
				mFile.Text = dialog.FileName;
		}

		/// <summary>Imports the chosen database; the window closes with true once it was imported.</summary>
		private void Import()
		{
			// File.Exists is also false for an empty or malformed path, so an empty box is caught
			// here.
			if (!File.Exists(mFile.Text))
			{
				MessageBox.Show(this, "Please choose an existing database file.", Title);
				return;
			}
			IAction import = Binder.GetAction("Action.ImportDatabase");
			// Setting DialogResult closes the window; if the action is not registered or returns
			// false, the window stays open for another try.
			if (import != null && import.Execute(new FileInfo[] { new FileInfo(mFile.Text) }, ActionEventArgs.Empty))
				DialogResult = true;
		}
		#endregion
	}
}
