using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Imports layout files into the current profile's layouts and lists how each went. Each file
	/// goes through Action.AddLayoutsToManager; afterwards Action.UpdateLayoutManager refreshes the
	/// list and the tabs.
	/// </summary>
	public class LayoutImporter : Window
	{
		#region Data Area
		private string mCurrentProfile;
		private ListBox mResults;
		#endregion

		#region Constructor
		public LayoutImporter()
		{
			Title = "Import Layouts";
			Width = 420;
			Height = 300;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			Button close = new Button();
			close.Content = "Close";
			close.MinWidth = 75;
			close.Margin = new Thickness(4);
			close.HorizontalAlignment = HorizontalAlignment.Right;
			close.Click += delegate { Hide(); };
			DockPanel.SetDock(close, Dock.Bottom);

			mResults = new ListBox();
			mResults.Margin = new Thickness(8);

			DockPanel panel = new DockPanel();
			panel.Children.Add(close);
			panel.Children.Add(mResults);
			Content = panel;

			// Kept and shown again for the next import, so closing only hides it.
			Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = true; Hide(); };
		}
		#endregion

		/// <summary>
		/// The profile whose layouts the files join.
		/// </summary>
		public string CurrentProfile
		{
			get { return mCurrentProfile; }
			set
			{
				mCurrentProfile = value;
				Title = "Import Layouts into Profile " + value;
			}
		}

		/// <summary>
		/// Imports the files and lists the outcome of each.
		/// </summary>
		public void Import(string[] files)
		{
			mResults.Items.Clear();
			IAction add = Binder.GetAction("Action.AddLayoutsToManager");
			foreach (string file in files)
			{
				bool imported = add != null && add.Execute(file, ActionEventArgs.Empty);
				mResults.Items.Add(Path.GetFileName(file) + (imported ? ": imported" : ": not imported"));
			}
			IAction update = Binder.GetAction("Action.UpdateLayoutManager");
			if (update != null)
				update.Execute(null, ActionEventArgs.Empty);
		}
	}
}
