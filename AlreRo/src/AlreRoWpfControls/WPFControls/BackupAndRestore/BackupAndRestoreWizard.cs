/*
 * Offers backup and restore of the program's databases from one small window and shows progress
 * and errors in a status line. Back Up commits and copies through BackupFiles and reports the
 * folder it made. Restore passes the backup's database files to the FileImporter given to the
 * constructor and starts it. The status changes to finished when the importer raises
 * ImportFinished. The window keeps the importer for its whole lifetime.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Importer;

namespace AlreRo.AlreRoWpfControls.WPFControls.BackupAndRestore
{
	/// <summary>
	/// Backup and restore (Action.BackupAndRestore): Back Up copies the data folder's databases
	/// into a backup folder in the folder chosen (BackupFiles); Restore imports the objects of a
	/// chosen backup folder's databases with the file importer given, into the current layouts.
	/// </summary>
	public class BackupAndRestoreWizard : Window
	{
		#region Data Area
		private FileImporter mImporter;
		private TextBlock mStatus = new TextBlock();
		#endregion

		public BackupAndRestoreWizard(FileImporter importer)
		{
			mImporter = importer;
			Title = "Backup and Restore";
			Width = 420;
			SizeToContent = SizeToContent.Height;
			ResizeMode = ResizeMode.NoResize;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// ImportFinished may be raised on a thread other than the window's, so the status
			// change is queued on the window's dispatcher instead of being set directly.
			mImporter.ImportFinished += delegate { Dispatcher.BeginInvoke((System.Action)delegate { mStatus.Text = "Restore finished."; }); };

			TextBlock text = new TextBlock();
			text.TextWrapping = TextWrapping.Wrap;
			text.Margin = new Thickness(12);
			text.Text = "Back Up copies your objects, tracks and charts list into a backup folder.\r\n" +
				"Restore imports the objects of a backup folder into the program.";
			mStatus.TextWrapping = TextWrapping.Wrap;
			mStatus.Margin = new Thickness(12, 0, 12, 0);

			Button backup = new Button();
			backup.Content = "Back Up...";
			backup.Click += new RoutedEventHandler(Backup_Click);
			Button restore = new Button();
			restore.Content = "Restore...";
			restore.Click += new RoutedEventHandler(Restore_Click);
			Button close = new Button();
			close.Content = "Close";
			close.IsCancel = true;
			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			foreach (Button button in new Button[] { backup, restore, close })
			{
				button.Width = 80;
				button.Margin = new Thickness(8);
				buttons.Children.Add(button);
			}
			StackPanel panel = new StackPanel();
			panel.Children.Add(text);
			panel.Children.Add(mStatus);
			panel.Children.Add(buttons);
			Content = panel;
		}

		#region Methods
		private static string ChooseFolder(string description)
		{
			using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				dialog.Description = description;
				// Returns null when the user cancels, and both button handlers then do nothing.
				return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
			}
		}

		private void Backup_Click(object sender, RoutedEventArgs e)
		{
			string destination = ChooseFolder("Choose where to put the backup.");
			if (destination == null)
				return;
			try
			{
				// Any exception from the commit or the copy is logged and shown in the status
				// line, so it does not leave the click handler.
				mStatus.Text = "Backed up to " + BackupFiles.Backup(ProductInfo.DataPath, destination);
			}
			catch (Exception ex)
			{
				ErrorLog.Add(ex, "BackupAndRestoreWizard.Backup");
				mStatus.Text = "The backup failed: " + ex.Message;
			}
		}

		private void Restore_Click(object sender, RoutedEventArgs e)
		{
			string folder = ChooseFolder("Choose the backup folder to restore.");
			if (folder == null)
				return;
			// GetDatabases returns an empty array when the folder does not exist or holds no .nsd
			// files, so such a folder is refused here before the importer is touched.
			string[] databases = BackupFiles.GetDatabases(folder);
			if (databases.Length == 0)
			{
				mStatus.Text = "The folder holds no backup.";
				return;
			}
			mStatus.Text = "Restoring...";
			// The importer is given the file list first and is then started. The status stays
			// "Restoring..." until the ImportFinished handler replaces it.
			mImporter.SetOperation_ImportSupportedFiles(databases);
			mImporter.Start();
		}
		#endregion
	}
}
