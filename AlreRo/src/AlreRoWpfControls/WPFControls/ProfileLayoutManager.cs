using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// The profile and layout manager. The first tab edits a copy of the profiles (the manager data
	/// set): pick a profile and a settings list, edit its values, add, rename, delete or open
	/// profiles. The second tab lists the layouts ("MyLayoutsListBox"): show/hide, lock and
	/// delete/restore each through the layout actions. After the window closes the caller compares
	/// GetManagerDataSet with profiles.xml and saves what the user accepts.
	/// </summary>
	public class ProfileLayoutManager : Window
	{
		#region Types
		public delegate void DataSetEventHandler(string message);
		#endregion

		#region Events
		/// <summary>
		/// Raised when profiles were added, renamed or deleted here, so the cached profile data
		/// is read again.
		/// </summary>
		public event DataSetEventHandler DataSetChanged;
		#endregion

		#region Data Area
		private const string PROFILES_TABLE = "Profiles";
		private ProfileData mManagerDataSet = new ProfileData();
		private string mCurrentProfile;
		private TabControl mTabs;
		private ComboBox mProfileCombo;
		private ListBox mSettingList;
		private DataGrid mGrid;
		private ListBox mLayoutsList;
		#endregion

		#region Constructor
		public ProfileLayoutManager(string[] availableLayouts, string[] lockedLayouts)
		{
			Title = "Profile and Layout Manager";
			Width = 720;
			Height = 520;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;
			NameScope.SetNameScope(this, new NameScope());

			mTabs = new TabControl();
			mTabs.Items.Add(CreateProfilesTab());
			mLayoutsList = new ListBox();
			RegisterName("MyLayoutsListBox", mLayoutsList);
			TabItem layouts = new TabItem();
			layouts.Header = "Layouts";
			layouts.Content = mLayoutsList;
			mTabs.Items.Add(layouts);
			Content = mTabs;

			LoadValues(availableLayouts, lockedLayouts);

			// The window is kept and shown again, so closing only hides it.
			Closing += delegate(object sender, System.ComponentModel.CancelEventArgs e) { e.Cancel = true; Hide(); };
		}

		private TabItem CreateProfilesTab()
		{
			mProfileCombo = new ComboBox();
			mProfileCombo.MinWidth = 180;
			mProfileCombo.SelectionChanged += delegate { ShowSettings(); };

			StackPanel top = new StackPanel();
			top.Orientation = Orientation.Horizontal;
			top.Margin = new Thickness(4);
			top.Children.Add(new Label() { Content = "Profile:" });
			top.Children.Add(mProfileCombo);
			top.Children.Add(MakeButton("Open", delegate { OpenSelectedProfile(); }));
			top.Children.Add(MakeButton("New...", delegate { NewProfile(); }));
			top.Children.Add(MakeButton("Rename...", delegate { RenameProfile(); }));
			top.Children.Add(MakeButton("Delete", delegate { DeleteProfile(); }));
			DockPanel.SetDock(top, Dock.Top);

			mSettingList = new ListBox();
			mSettingList.MinWidth = 180;
			foreach (DataTable table in mManagerDataSet.Tables)
				mSettingList.Items.Add(DisplayName(table.TableName));
			mSettingList.SelectionChanged += delegate { ShowSettings(); };
			DockPanel.SetDock(mSettingList, Dock.Left);

			mGrid = new DataGrid();
			mGrid.AutoGenerateColumns = true;
			mGrid.CanUserAddRows = false;
			mGrid.CanUserDeleteRows = false;

			DockPanel panel = new DockPanel();
			panel.Children.Add(top);
			panel.Children.Add(mSettingList);
			panel.Children.Add(mGrid);

			TabItem tab = new TabItem();
			tab.Header = "Profiles";
			tab.Content = panel;
			return tab;
		}

		private static Button MakeButton(string text, RoutedEventHandler click)
		{
			Button button = new Button();
			button.Content = text;
			button.Margin = new Thickness(4, 0, 0, 0);
			button.Click += click;
			return button;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The profile the program runs on.
		/// </summary>
		public string CurrentProfile
		{
			get { return mCurrentProfile; }
			set { mCurrentProfile = value; }
		}
		#endregion

		#region Public methods
		/// <summary>
		/// The profiles as edited here.
		/// </summary>
		public ProfileData GetManagerDataSet()
		{
			return mManagerDataSet;
		}

		/// <summary>
		/// Starts editing a copy of the given profiles.
		/// </summary>
		public void UpdateDataset(ProfileData dataset)
		{
			mManagerDataSet = (ProfileData)dataset.Copy();
			ReloadProfileCombo(mCurrentProfile);
		}

		/// <summary>
		/// Lists the profiles of the manager data set and selects the given one.
		/// </summary>
		public void ReloadProfileCombo(string profileName)
		{
			mProfileCombo.Items.Clear();
			foreach (DataRow row in mManagerDataSet.Profiles.Rows)
			{
				string name = row["Name"].ToString();
				// The temporary copy SaveForManager writes is no profile of the user's.
				if (name != "ManagerCurrent")
					mProfileCombo.Items.Add(name);
			}
			SelectProfile(profileName);
		}

		/// <summary>
		/// Reloads the profile list and starts on the given profile.
		/// </summary>
		public void ResetDefaultProfileCombo(string profileName)
		{
			ReloadProfileCombo(profileName);
		}

		public void SelectProfile(string profileName)
		{
			mProfileCombo.SelectedItem = profileName;
		}

		/// <summary>
		/// Shows a settings list, named as the Show…Options actions name it ("General Options",
		/// "C Map Options", "Profiles" …).
		/// </summary>
		public void SetSettingListBox(string settingList)
		{
			string wanted = settingList.Replace(" ", "");
			foreach (object item in mSettingList.Items)
			{
				if (item.ToString().Replace(" ", "").Equals(wanted, StringComparison.OrdinalIgnoreCase))
				{
					mSettingList.SelectedItem = item;
					return;
				}
			}
		}

		public void ChangeFocusedTab(int tab)
		{
			mTabs.SelectedIndex = tab;
		}

		/// <summary>
		/// Lists the layouts: each visible or locked layout once, with its show, lock and
		/// delete/restore switches and its file name.
		/// </summary>
		public void LoadValues(string[] availableLayouts, string[] lockedLayouts)
		{
			mLayoutsList.Items.Clear();
			List<string> names = new List<string>();
			foreach (string name in availableLayouts)
				if (name != null && !names.Contains(name))
					names.Add(name);
			foreach (string name in lockedLayouts)
				if (name != null && !names.Contains(name))
					names.Add(name);

			foreach (string name in names)
			{
				Label label = new Label();
				label.Content = Path.GetFileName(name);

				ToggleButton visible = new ToggleButton();
				visible.Content = "Show";
				visible.IsChecked = Array.IndexOf(availableLayouts, name) >= 0;
				visible.Click += delegate { RunLayoutAction("Action.ChangeLayoutVisibility", label); };

				ToggleButton locked = new ToggleButton();
				locked.Content = "Lock";
				locked.IsChecked = Array.IndexOf(lockedLayouts, name) >= 0;
				locked.Click += delegate { RunLayoutAction("Action.ChangeLockStatus", label); };

				Button delete = new Button();
				delete.Content = "Delete/Restore";
				delete.Click += delegate { RunLayoutAction("Action.DeleteRestoreLayout", label); };

				StackPanel item = new StackPanel();
				item.Orientation = Orientation.Horizontal;
				item.Children.Add(visible);
				item.Children.Add(locked);
				item.Children.Add(delete);
				item.Children.Add(label);
				mLayoutsList.Items.Add(new ListBoxItem() { Content = item });
			}
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The name a settings list shows: the table name in words ("GeneralOptions" is "General
		/// Options"); the ZenriTix options are the "C Map Options".
		/// </summary>
		private static string DisplayName(string tableName)
		{
			if (tableName == "ZenriTixOptions")
				return "C Map Options";
			if (tableName == "AISARPAOptions")
				return "AIS ARPA Options";
			return Regex.Replace(tableName, "(?<=[a-z0-9])(?=[A-Z])", " ");
		}

		private DataTable SelectedTable()
		{
			if (mSettingList.SelectedItem == null)
				return null;
			string name = mSettingList.SelectedItem.ToString();
			name = name == "C Map Options" ? "ZenriTixOptions" : name.Replace(" ", "");
			return mManagerDataSet.Tables[name];
		}

		/// <summary>
		/// Shows the selected profile's row of the selected settings list for editing.
		/// </summary>
		private void ShowSettings()
		{
			DataTable table = SelectedTable();
			string profile = mProfileCombo.SelectedItem as string;
			if (table == null || profile == null)
			{
				mGrid.ItemsSource = null;
				return;
			}
			string key = table.TableName == PROFILES_TABLE ? "Name" : "Profile";
			DataView view = new DataView(table);
			view.RowFilter = key + " = '" + profile.Replace("'", "''") + "'";
			mGrid.ItemsSource = view;
		}

		private void RunLayoutAction(string name, Label label)
		{
			IAction action = Binder.GetAction(name);
			if (action != null)
				action.Execute(label, ActionEventArgs.Empty);
		}

		/// <summary>
		/// Switches the program to the selected profile.
		/// </summary>
		private void OpenSelectedProfile()
		{
			string profile = mProfileCombo.SelectedItem as string;
			IAction action = Binder.GetAction("Action.GetProfileName");
			if (profile == null || action == null)
				return;
			action.Execute(profile, ActionEventArgs.Empty);
			ReloadProfileCombo(profile);
		}

		private string AskName(string prompt, string title)
		{
			EnterTextControl dialog = new EnterTextControl(prompt, title);
			dialog.ShowDialog();
			if (!dialog.WasOKClicked)
				return null;
			string name = dialog.UserEnteredText == null ? "" : dialog.UserEnteredText.Trim();
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || mProfileCombo.Items.Contains(name))
			{
				MessageBox.Show("\"" + name + "\" can't be a new profile's name.", title);
				return null;
			}
			return name;
		}

		/// <summary>
		/// A new profile holding the selected profile's settings. It gets a row in every table (a
		/// blank one where the selected profile has none), as saving an imported profile expects.
		/// </summary>
		private void NewProfile()
		{
			string source = mProfileCombo.SelectedItem as string;
			string name = AskName("Name of the new profile:", "New Profile");
			if (source == null || name == null)
				return;
			foreach (DataTable table in mManagerDataSet.Tables)
			{
				string key = table.TableName == PROFILES_TABLE ? "Name" : "Profile";
				DataRow[] rows = table.Select(key + " = '" + source.Replace("'", "''") + "'");
				DataRow copy = table.NewRow();
				if (rows.Length > 0)
					copy.ItemArray = rows[0].ItemArray;
				copy[key] = name;
				if (table.TableName == PROFILES_TABLE)
					copy["Data"] = DBNull.Value;
				table.Rows.Add(copy);
			}
			Directory.CreateDirectory(Path.Combine(ProductInfo.ProfilesPath, name));
			ProfilesChanged("Profile added: " + name, name);
		}

		/// <summary>
		/// Renames the selected profile's rows and its layout folder. On saving, the new name comes
		/// in as an imported profile and the old one goes as a deleted one.
		/// </summary>
		private void RenameProfile()
		{
			string oldName = mProfileCombo.SelectedItem as string;
			// The program keeps saving under the name of the profile in use, so that one stays.
			if (oldName == null || oldName == mCurrentProfile)
			{
				MessageBox.Show("The profile in use can't be renamed.", "Rename Profile");
				return;
			}
			string name = AskName("New name of profile \"" + oldName + "\":", "Rename Profile");
			if (name == null)
				return;
			foreach (DataTable table in mManagerDataSet.Tables)
			{
				string key = table.TableName == PROFILES_TABLE ? "Name" : "Profile";
				DataRow[] rows = table.Select(key + " = '" + oldName.Replace("'", "''") + "'");
				foreach (DataRow row in rows)
					row[key] = name;
				// The renamed profile is saved as an imported one, which needs a row in every table.
				if (rows.Length == 0)
				{
					DataRow row = table.NewRow();
					row[key] = name;
					table.Rows.Add(row);
				}
			}
			string oldFolder = Path.Combine(ProductInfo.ProfilesPath, oldName);
			if (Directory.Exists(oldFolder))
				Directory.Move(oldFolder, Path.Combine(ProductInfo.ProfilesPath, name));
			ProfilesChanged("Profile renamed: " + oldName + " to " + name, name);
		}

		/// <summary>
		/// Deletes the selected profile's rows; the profile the program runs on stays.
		/// </summary>
		private void DeleteProfile()
		{
			string name = mProfileCombo.SelectedItem as string;
			if (name == null || name == mCurrentProfile)
			{
				MessageBox.Show("The profile in use can't be deleted.", "Delete Profile");
				return;
			}
			foreach (DataTable table in mManagerDataSet.Tables)
			{
				string key = table.TableName == PROFILES_TABLE ? "Name" : "Profile";
				foreach (DataRow row in table.Select(key + " = '" + name.Replace("'", "''") + "'"))
					table.Rows.Remove(row);
			}
			ProfilesChanged("Profile deleted: " + name, mCurrentProfile);
		}

		private void ProfilesChanged(string message, string select)
		{
			ReloadProfileCombo(select);
			if (DataSetChanged != null)
				DataSetChanged(message);
		}
		#endregion
	}
}
