using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace AlreRo.AlreRoWpfControls.WPFControls
{
	/// <summary>
	/// Lists the settings that differ between the running profiles and profiles.xml (and the
	/// profiles imported or deleted) when the program or the profile manager closes, and lets
	/// the user pick which to save. Save keeps the ticked changes; Don't Save keeps only the
	/// profile-list changes; Cancel (or closing the window) also stops the close.
	/// </summary>
	public class SettingsOnClose : Window
	{
		#region Data Area
		private DataTable mChanges;
		private DataTable mChangesToSave;
		private bool mAreThereChangesToSave;
		private bool mDialogCanceledOrClosed = true;
		private bool mClosed;
		private ListBox mList;
		private List<CheckBox> mChecks = new List<CheckBox>();
		#endregion

		#region Constructor
		public SettingsOnClose()
		{
			Title = "Save Settings";
			Width = 560;
			Height = 420;
			WindowStartupLocation = WindowStartupLocation.CenterScreen;

			TextBlock prompt = new TextBlock();
			prompt.Text = "These settings have changed. Tick the ones to save:";
			prompt.Margin = new Thickness(8);
			DockPanel.SetDock(prompt, Dock.Top);

			StackPanel buttons = new StackPanel();
			buttons.Orientation = Orientation.Horizontal;
			buttons.HorizontalAlignment = HorizontalAlignment.Right;
			buttons.Margin = new Thickness(4);
			buttons.Children.Add(MakeButton("Save", new RoutedEventHandler(ButtonOkClick)));
			buttons.Children.Add(MakeButton("Don't Save", new RoutedEventHandler(ButtonNoClick)));
			Button cancel = MakeButton("Cancel", new RoutedEventHandler(ButtonCancelClick));
			cancel.IsCancel = true;
			buttons.Children.Add(cancel);
			DockPanel.SetDock(buttons, Dock.Bottom);

			mList = new ListBox();
			mList.Margin = new Thickness(8, 0, 8, 0);

			DockPanel panel = new DockPanel();
			panel.Children.Add(prompt);
			panel.Children.Add(buttons);
			panel.Children.Add(mList);
			Content = panel;
		}

		private static Button MakeButton(string text, RoutedEventHandler click)
		{
			Button button = new Button();
			button.Content = text;
			button.MinWidth = 75;
			button.Margin = new Thickness(4);
			button.Click += click;
			return button;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The changes to apply: SettingTable, SettingName, Profile, SaveValue. After Save the
		/// ticked setting changes and the profile-list changes; otherwise the profile-list
		/// changes only.
		/// </summary>
		public DataTable ChangesToSave
		{
			get { return mChangesToSave; }
			set { mChangesToSave = value; }
		}

		/// <summary>True when the user chose Save.</summary>
		public bool AreThereChangesToSave
		{
			get { return mAreThereChangesToSave; }
		}

		/// <summary>True when the window was cancelled or closed rather than answered.</summary>
		public bool DialogCanceledOrClosed
		{
			get { return mDialogCanceledOrClosed; }
		}
		#endregion

		#region Change Lists
		private static DataTable NewChangeTable()
		{
			DataTable table = new DataTable();
			table.Columns.Add("SettingTable");
			table.Columns.Add("SettingName");
			table.Columns.Add("Profile");
			table.Columns.Add("CurrentValue");
			table.Columns.Add("NewValue");
			return table;
		}

		/// <summary>
		/// The settings whose value in newTable differs from oldTable, matched by profile: one
		/// row (table, setting, profile, current value, new value) each. A profile missing from
		/// oldTable is new and shows up through GetImportedProfiles instead. unitOptions is the
		/// profiles' unit table, kept for callers comparing unit-bearing values.
		/// </summary>
		public DataTable Difference(DataTable newTable, DataTable oldTable, DataTable unitOptions)
		{
			DataTable result = NewChangeTable();
			if (newTable == null || oldTable == null || !newTable.Columns.Contains("Profile") || !oldTable.Columns.Contains("Profile"))
				return result;
			foreach (DataRow newRow in newTable.Rows)
			{
				string profile = newRow["Profile"].ToString();
				DataRow[] oldRows = oldTable.Select("Profile = '" + profile.Replace("'", "''") + "'");
				if (oldRows.Length == 0)
					continue;
				foreach (DataColumn column in newTable.Columns)
				{
					if (column.ColumnName == "Profile" || !oldTable.Columns.Contains(column.ColumnName))
						continue;
					string newValue = newRow[column].ToString();
					string oldValue = oldRows[0][column.ColumnName].ToString();
					if (newValue != oldValue)
						result.Rows.Add(newTable.TableName, column.ColumnName, profile, oldValue, newValue);
				}
			}
			return result;
		}

		/// <summary>The profiles in newProfiles that oldProfiles lacks, as "Imported" rows.</summary>
		public DataTable GetImportedProfiles(DataTable oldProfiles, DataTable newProfiles)
		{
			return ProfileListChanges("Imported", newProfiles, oldProfiles);
		}

		/// <summary>The profiles in oldProfiles that newProfiles lacks, as "Deleted" rows.</summary>
		public DataTable GetDeletedProfiles(DataTable oldProfiles, DataTable newProfiles)
		{
			return ProfileListChanges("Deleted", oldProfiles, newProfiles);
		}

		private static DataTable ProfileListChanges(string kind, DataTable from, DataTable other)
		{
			DataTable result = NewChangeTable();
			if (from == null)
				return result;
			foreach (DataRow row in from.Rows)
			{
				string name = row["Name"].ToString();
				if (other == null || other.Select("Name = '" + name.Replace("'", "''") + "'").Length == 0)
					result.Rows.Add(kind, name, "", "", "");
			}
			return result;
		}

		/// <summary>Shows the changes, each ticked.</summary>
		public void LoadChanges(DataTable changes)
		{
			mChanges = changes;
			mChecks.Clear();
			mList.Items.Clear();
			foreach (DataRow row in changes.Rows)
			{
				CheckBox check = new CheckBox();
				check.IsChecked = true;
				string table = row["SettingTable"].ToString();
				if (table == "Imported" || table == "Deleted" || table == "RenamedTo")
					check.Content = "Profile " + table.ToLower() + ": " + row["SettingName"];
				else
					check.Content = row["Profile"] + " - " + table + " - " + row["SettingName"] + ": " + row["CurrentValue"] + " -> " + row["NewValue"];
				mChecks.Add(check);
				mList.Items.Add(check);
			}
		}
		#endregion

		#region Buttons
		/// <summary>Keeps the ticked changes and closes.</summary>
		public void ButtonOkClick(object sender, RoutedEventArgs e)
		{
			Answer(true);
		}

		private void ButtonNoClick(object sender, RoutedEventArgs e)
		{
			Answer(false);
		}

		private void ButtonCancelClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>Leaving without an answer keeps the profile-list changes only.</summary>
		protected override void OnClosed(EventArgs e)
		{
			mClosed = true;
			if (mChangesToSave == null)
			{
				Answer(false);
				mDialogCanceledOrClosed = true;
			}
			base.OnClosed(e);
		}

		/// <summary>
		/// Fills ChangesToSave: profile-list changes always, setting changes when saving and
		/// ticked.
		/// </summary>
		private void Answer(bool save)
		{
			mAreThereChangesToSave = save;
			mDialogCanceledOrClosed = false;
			mChangesToSave = new DataTable();
			mChangesToSave.Columns.Add("SettingTable");
			mChangesToSave.Columns.Add("SettingName");
			mChangesToSave.Columns.Add("Profile");
			mChangesToSave.Columns.Add("SaveValue");
			if (mChanges != null)
			{
				for (int i = 0; i < mChanges.Rows.Count; i++)
				{
					DataRow row = mChanges.Rows[i];
					string table = row["SettingTable"].ToString();
					bool listChange = table == "Imported" || table == "Deleted" || table == "RenamedTo";
					if (listChange || (save && mChecks[i].IsChecked == true))
						mChangesToSave.Rows.Add(table, row["SettingName"], row["Profile"], row["NewValue"]);
				}
			}
			if (IsVisible && !mClosed)
				Close();
		}
		#endregion
	}
}
