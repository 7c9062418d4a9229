using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using AlreRo.AlreRoWpfControls.DataSets;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Asks which profile to open: lists the profiles of profiles.xml, starting on the current one.
	/// OK gives the chosen name in Selection (OKClicked true); Cancel or closing leaves OKClicked
	/// false.
	/// </summary>
	public class ProfileDialog : Window
	{
		#region Data Area
		private Label mLabel;
		private ListBox mList;
		private bool mOKClicked;
		private string mSelection;
		#endregion

		#region Constructor
		public ProfileDialog(ProfileData.ProfilesDataTable profiles, string currentProfile)
		{
			Title = "Open Profile";
			Width = 320;
			Height = 360;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			mLabel = new Label();
			mLabel.Content = "Select a profile to open";
			DockPanel.SetDock(mLabel, Dock.Top);

			mList = new ListBox();
			mList.Margin = new Thickness(8, 0, 8, 0);
			foreach (DataRow row in profiles.Rows)
			{
				string name = row["Name"].ToString();
				mList.Items.Add(name);
				if (name == currentProfile)
					mList.SelectedItem = name;
			}
			mList.MouseDoubleClick += delegate { OK(); };

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			DockPanel.SetDock(buttons, Dock.Bottom);
			Button ok = new Button();
			ok.Content = "OK";
			ok.IsDefault = true;
			ok.MinWidth = 75;
			ok.Margin = new Thickness(4);
			ok.Click += delegate { OK(); };
			Button cancel = new Button();
			cancel.Content = "Cancel";
			cancel.IsCancel = true;
			cancel.MinWidth = 75;
			cancel.Margin = new Thickness(4);
			buttons.Children.Add(ok);
			buttons.Children.Add(cancel);

			DockPanel panel = new DockPanel();
			panel.Children.Add(mLabel);
			panel.Children.Add(buttons);
			panel.Children.Add(mList);
			Content = panel;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The text above the list.
		/// </summary>
		public object LabelContent
		{
			get { return mLabel.Content; }
			set { mLabel.Content = value; }
		}

		public bool OKClicked
		{
			get { return mOKClicked; }
		}

		/// <summary>
		/// The chosen profile's name; null when none was chosen.
		/// </summary>
		public string Selection
		{
			get { return mSelection; }
		}
		#endregion

		private void OK()
		{
			mOKClicked = true;
			mSelection = mList.SelectedItem as string;
			Close();
		}
	}
}
