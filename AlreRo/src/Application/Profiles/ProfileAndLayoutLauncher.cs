/*
 * Opens the modal profile and layout manager window, then reconciles what the user edited there
 * with the stored profile data. Each launch entry point first saves the active layout to disk.
 * LaunchProfileManagerToTab then gets the ProfileManager, LayoutManager and ProfileLayoutManager
 * components from ComponentToolbox, fills the window with layout names and the current profile,
 * and shows it. After the window closes, the edited dataset is compared table by table with the
 * profile dataset on disk, and imported and deleted profiles are added to that change list. A
 * SettingsOnClose window confirms the changes, which are then applied and saved; SaveProfile runs
 * the same path on the window's current dataset without showing the manager.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows;
using System.Data;
using System.Linq;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Profiles
{
    /// <summary>
    /// Static entry points for the profile/layout window. They share no fields, so all state is
    /// fetched from ComponentToolbox on every call.
    /// </summary>
    public static class ProfileAndLayoutLauncher
    {
        /// <summary>
        /// Opens tab 0 with an empty setting list, which LaunchProfileManagerToTab turns into
        /// "Profiles".
        /// </summary>
        public static bool LaunchProfileManager()
        {
            SaveCurrentLayoutToDisk();
            return ProfileAndLayoutLauncher.LaunchProfileManagerToTab(0, "");
        }

        /// <summary>
        /// Like the parameterless overload, but chooses which setting list is selected. An empty
        /// string still becomes "Profiles". A null value makes the Equals check throw, and the
        /// catch in LaunchProfileManagerToTab turns that into a false result.
        /// </summary>
        public static bool LaunchProfileManager(string startOption)
        {
            SaveCurrentLayoutToDisk();
            return ProfileAndLayoutLauncher.LaunchProfileManagerToTab(0, startOption);
        }


        /// <summary>
        /// Opens the same window as the profile manager, but focused on tab 1.
        /// </summary>
        public static bool LaunchLayoutManager()
        {
            SaveCurrentLayoutToDisk();
            return ProfileAndLayoutLauncher.LaunchProfileManagerToTab(1, "");
        }

        /// <summary>
        /// Returns false when no ProfileManager is registered or when any step throws. It returns
        /// true once the dialog has closed and its changes have been processed. The tab index is
        /// passed straight to ChangeFocusedTab.
        /// </summary>
        public static bool LaunchProfileManagerToTab(int tab,string selectSettingList)
        {
            SaveCurrentLayoutToDisk();
            try
            {
                // The as-cast yields null when the component is missing or is another type. That
                // is the only missing-component case handled before the window is touched.
                ProfileManager profileManager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

                if (profileManager == null)
                {
                    return false;
                }

                // Called before the update action below, which refreshes the management window's
                // datasets.
                profileManager.SaveForManager();

                // update the management tool's datasets

                Common.Fundamental.Actions.IAction updateAction = Common.Fundamental.Binders.Binder.GetAction("Action.UpdateProfileLayoutManagerDataset");

                updateAction.Execute(null, Common.Fundamental.Actions.ActionEventArgs.Empty);

                // now launch the tool

                AlreRoWpfControls.WPFControls.ProfileLayoutManager profileAndLayoutManager = (AlreRo.AlreRoWpfControls.WPFControls.ProfileLayoutManager)
                    ComponentToolbox.GetComponent("ProfileLayoutManager");

                // This component is not null-checked. If it is absent, reading AvailableLayouts
                // throws and the outer catch logs the error and returns false.
                Application.Layouts.LayoutManager layoutManager = ComponentToolbox.GetComponent("LayoutManager") as Application.Layouts.LayoutManager;

                // Both arrays are sized to the full layout count and filled from the front. With 5
                // layouts of which 3 are visible and 1 is locked, the first array holds 3 names
                // and 2 nulls, and the second holds 1 name and 4 nulls.
                string[] availableLayoutNameArray = new string[layoutManager.AvailableLayouts.Length];
                string[] lockedLayoutNameArray = new string[layoutManager.AvailableLayouts.Length];

                int availableCounter = 0;
                int lockedCounter = 0;

                foreach (Application.Layouts.LayoutManager.LayoutElement le in layoutManager.AvailableLayouts)
                {
                    // A layout that is both visible and locked lands in both arrays.
                    if (le.Visible)
                    {
                        availableLayoutNameArray[availableCounter] = le.Name;
                        ++availableCounter;
                    }

                    if (le.Locked)
                    {
                        lockedLayoutNameArray[lockedCounter] = le.Name;
                        ++lockedCounter;
                    }
                }

                // The active profile name preselects the profile in the window and is also used as
                // the key for the GeneralOptions lookup after the dialog.
                string selectedProfile = profileManager.Name;


                profileAndLayoutManager.ResetDefaultProfileCombo(selectedProfile);
                profileAndLayoutManager.LoadValues(availableLayoutNameArray, lockedLayoutNameArray);
                profileAndLayoutManager.ChangeFocusedTab(tab);

                if (selectSettingList.Equals(""))
                {
                    selectSettingList = "Profiles";
                }

                // Runs after LoadValues and ChangeFocusedTab, so the selection applies to the
                // freshly loaded lists.
                profileAndLayoutManager.SelectProfile(selectedProfile);
                profileAndLayoutManager.SetSettingListBox(selectSettingList);

                AlreRoWpfControls.UtilityClasses.WPFGlobals.ReparentWindow(profileAndLayoutManager);

                // Blocks until the user closes the window. Everything below works on the dataset
                // as the user left it.
                profileAndLayoutManager.ShowDialog();

                // start by getting the new profile data tables and an empty table to record changes

                ProfileData newProfileDataSet = profileAndLayoutManager.GetManagerDataSet();

                // If the current profile file does not exist, the comparison runs against this
                // empty dataset, so every table is diffed against empty tables of the same names.
                ProfileData oldProfileDataSet = new ProfileData();
                try
                {
                    oldProfileDataSet = profileManager.GetCurrentProfileDataSet();
                }
                catch (System.IO.FileNotFoundException)
                {
                }

                // Starts with no columns. DataTable.Merge adds the schema of the first merged
                // difference table, and later merges append rows to it.
                DataTable changeDataTable = new DataTable();

                // This window is created here, but it is only shown if at least one change is
                // found.
                SettingsOnClose settingsOnCloseWindow = new SettingsOnClose();

                // Write the CHS file out (sorry, done in a bulk fashion)
                oldProfileDataSet.ChartUpdaterCHSSettings.Clear();
                // Only the chart updater table of the old dataset takes the new values. The
                // profiles.xml written next therefore holds the old settings plus the new chart
                // updater settings.
                oldProfileDataSet.ChartUpdaterCHSSettings.Merge(newProfileDataSet.ChartUpdaterCHSSettings);

                try
                {
                    // A failed write is logged and processing continues, so the settings
                    // comparison still runs.
                    oldProfileDataSet.WriteXml(Path.Combine(Common.Fundamental.Foundation.ProductInfo.ProfilesPath,
                                                            "profiles.xml"));
                }
                catch (Exception newEx)
                {
                    ErrorLog.Add(newEx, "ProfileAndLayoutLauncher.LaunchProfileManagerToTab");
                }

                // Every other table is diffed against the table of the same name in the old
                // dataset, with UnitOptions passed along on each call. All resulting rows are
                // merged into one change table.
                foreach (DataTable table in newProfileDataSet.Tables)
                {
                    // skip over the last profile, AIS list state, chart updater and
                    // WPF sizing tables since they are handled elsewhere
                    if (!table.ToString().Equals("LastProfile"))
                    {
                        if (!table.ToString().Equals("AISListState"))
                        {
                            if (!table.ToString().Equals("ChartUpdaterCHSSettings"))
                            {
                                if (!table.TableName.Equals("WPFSizing"))  // don't save WPFSizing to the profile
                                {
                                    DataTable localTable = settingsOnCloseWindow.Difference(table, oldProfileDataSet.Tables[table.TableName], newProfileDataSet.Tables["UnitOptions"]);
                                    changeDataTable.Merge(localTable);
                                }
                            }
                        }
                    }
                }


                // Both calls compare the Profiles tables of the old and new datasets. Any rows
                // they return become part of the change list.
                DataTable tempTable = settingsOnCloseWindow.GetImportedProfiles(oldProfileDataSet.Profiles,
                                                                                newProfileDataSet.Profiles);

                DataTable tempDeletedTable = settingsOnCloseWindow.GetDeletedProfiles(oldProfileDataSet.Profiles,
                                                                                newProfileDataSet.Profiles);

                // The profile manager takes the new dataset before its imported or deleted rows
                // are added to the change list.
                if (tempTable.Rows.Count > 0)
                {
                    profileManager.UpdateDataSet(newProfileDataSet);
                    changeDataTable.Merge(tempTable);
                }

                if (tempDeletedTable.Rows.Count > 0)
                {
                    profileManager.UpdateDataSet(newProfileDataSet);
                    changeDataTable.Merge(tempDeletedTable);
                }


               // With no differences and no imported or deleted profiles, nothing beyond
               // profiles.xml is written and the method returns true.
               if (changeDataTable.Rows.Count > 0)
                {
                    settingsOnCloseWindow.LoadChanges(changeDataTable);

                    DataRow currentProfileRow = newProfileDataSet.GeneralOptions.Rows.Find(selectedProfile);
                    int profileRowIndex = newProfileDataSet.GeneralOptions.Rows.IndexOf(currentProfileRow);

                    // Modal: the accepted subset is read from ChangesToSave only after the user
                    // closes this window.
                    settingsOnCloseWindow.ShowDialog();

                    // the original table might be update after this, so it is reloaded
                    DataTable changesAccepted = settingsOnCloseWindow.ChangesToSave;

                    profileManager.UpdateDataSet(newProfileDataSet);

                    // Update for UI control changes
                    foreach (DataRow changeRow in changesAccepted.Rows)
                    {
                        
                        // Spaces are removed so a label such as "General Options" becomes
                        // "GeneralOptions", which matches the dataset's table name. Setting names
                        // are normalized the same way to match column names.
                        string settingTable = changeRow["SettingTable"].ToString().Replace(" ", "");
                        string settingName = changeRow["SettingName"].ToString().Replace(" ", "");
                        string profile = changeRow["Profile"].ToString();
                        string saveValue = changeRow["SaveValue"].ToString();

                        // break leaves the foreach, so rows listed after such a marker row are not
                        // applied in this loop.
                        if (settingTable.Equals("Imported") && profile.Equals(string.Empty) && saveValue.Equals(string.Empty))
                        {
                            // these are just rows inserted to force an update to the profiles combo box 
                            // from the save that will happen next and can be ignored.
                            break;
                        }

                        // Single quotes are doubled for the DataTable filter expression, so a
                        // profile named A'B is searched as 'A''B'.
                        DataRow[] profileRows = newProfileDataSet.Profiles.Select("Name = '" + profile.Replace("'", "''") + "'");

                        // The deletion branch below is reached only when the profile name no
                        // longer exists in the new Profiles table.
                        if (profileRows.Length > 0)
                        {
                            // Get profile row instead of General Options so
                            // that profiles without General tag are supported. The index is that
                            // of its row in the setting table, as the tables may list profiles in
                            // different orders; a table with no row for the profile is skipped.
                            int profileIndex = newProfileDataSet.Tables[settingTable] == null ? -1 : newProfileDataSet.Tables[settingTable].Rows.IndexOf(newProfileDataSet.Tables[settingTable].Select("Profile = '" + profile.Replace("'", "''") + "'").FirstOrDefault());

                            if (settingTable != null)
                            {
                                if (newProfileDataSet.Tables[settingTable] != null && profileIndex >= 0 &&
                                    newProfileDataSet.Tables[settingTable].Rows.Count > profileIndex)
                                {
                                    // The value is stored as a string. settingName must name a
                                    // column of that table, otherwise the indexer throws and the
                                    // outer catch ends the method with false.
                                    newProfileDataSet.Tables[settingTable].Rows[profileIndex][settingName] = saveValue;
                                }
                            }
                        }

                        else if (settingTable.Equals("Deleted"))
                        {
                            // do deletions
                            // delete <profile name> directory

                            try
                            {
                                // Builds the per-profile folder under LocalApplicationData, in the
                                // form ...\AlreRo Technology Inc\Argus\Profiles\<settingName>.
                                string userProfilesPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + "\\AlreRo Technology Inc\\" + "Argus".ToString();
                                if (settingName != "" &&
                                    settingName != null &&
                                    Directory.Exists(userProfilesPath + "\\Profiles\\" + settingName))
                                {
                                    // Recursive delete, so files inside the profile folder are
                                    // removed along with it.
                                    Directory.Delete(userProfilesPath + "\\Profiles\\" + settingName,
                                                     true);
                                }
                            }
                            catch (Exception)
                            {
                                // ignore this, we are deleting an empty profile anyway
                            }
                        }
                    }

                    // SaveAccepted receives only the rows accepted in the confirmation window.
                    if (settingsOnCloseWindow.AreThereChangesToSave)
                    { // only save if the ProfileManager or LayoutManager UI was used
                        profileManager.SaveAccepted(changesAccepted);
                    }
                    else
                    {   // but always update the dataset
                        // Name changes are stored first, and then the profile manager's data is
                        // written to disk.
                        profileManager.SaveProfileNameChanges(changesAccepted);
                        profileManager.SaveToDisk();
                    }
                }

                changeDataTable = null;
                newProfileDataSet = null;
                oldProfileDataSet = null;

                profileAndLayoutManager = null;
                changeDataTable = null;
                settingsOnCloseWindow = null;
            }
            catch (Exception newEx)
            {
                // An exception here may come after some accepted values were already written into
                // the new dataset but before the save calls ran.
                ErrorLog.Add(newEx, "ProfileAndLayoutLauncher.LaunchProfileManagerToTab");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the same comparison and save as LaunchProfileManagerToTab on the manager window's
        /// current dataset, without showing either window. It has no outer try/catch, so exceptions
        /// other than the handled ones reach the caller.
        /// </summary>
        public static void SaveProfile()
        {
            // The direct cast throws InvalidCastException if the component has another type, and
            // null is not checked before GetManagerDataSet is called on it.
            AlreRoWpfControls.WPFControls.ProfileLayoutManager profileAndLayoutManager = (AlreRo.AlreRoWpfControls.WPFControls.ProfileLayoutManager)
                ComponentToolbox.GetComponent("ProfileLayoutManager");

            ProfileManager profileManager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

            if (profileManager == null)
            {
                return;
            }

            // start by getting the new profile data tables and an empty table to record changes

            ProfileData newProfileDataSet = profileAndLayoutManager.GetManagerDataSet();

            string selectedProfile = profileManager.Name;

            // Same fallback as in the launch method: a missing profile file leaves the comparison
            // against an empty dataset.
            ProfileData oldProfileDataSet = new ProfileData();
            try
            {
                oldProfileDataSet = profileManager.GetCurrentProfileDataSet();
            }
            catch (System.IO.FileNotFoundException)
            {
            }

            DataTable changeDataTable = new DataTable();

            SettingsOnClose settingsOnCloseWindow = new SettingsOnClose();

            // Write the CHS file out (sorry, done in a bulk fashion)
            oldProfileDataSet.ChartUpdaterCHSSettings.Clear();
            // As in the launch method, only the chart updater table of the old dataset is replaced
            // before profiles.xml is written.
            oldProfileDataSet.ChartUpdaterCHSSettings.Merge(newProfileDataSet.ChartUpdaterCHSSettings);


            try
            {
                oldProfileDataSet.WriteXml(Path.Combine(Common.Fundamental.Foundation.ProductInfo.ProfilesPath,
                                                        "profiles.xml"));
            }
            catch (Exception newEx)
            {
                ErrorLog.Add(newEx, "ProfileAndLayoutLauncher.SaveProfile()");
            }

            // The same four tables are skipped here as in the launch method.
            foreach (DataTable table in newProfileDataSet.Tables)
            {
                // skip over the last profile, AIS list state, chart updater and
                // WPF sizing tables since they are handled elsewhere
                if (!table.ToString().Equals("LastProfile"))
                {
                    if (!table.ToString().Equals("AISListState"))
                    {
                        if ((!table.ToString().Equals("ChartUpdaterCHSSettings")))
                        {
                            if (!table.TableName.Equals("WPFSizing"))  // don't save WPFSizing to the profile
                            {

                                DataTable localTable = settingsOnCloseWindow.Difference(table, oldProfileDataSet.Tables[table.TableName], newProfileDataSet.Tables["UnitOptions"]);

                                changeDataTable.Merge(localTable);
                            }
                        }
                    }
                }
            }


            // Imported and deleted profiles are detected by the same pair of Profiles comparisons
            // as in the launch method.
            DataTable tempTable = settingsOnCloseWindow.GetImportedProfiles(oldProfileDataSet.Profiles,
                                                                            newProfileDataSet.Profiles);

            DataTable tempDeletedTable = settingsOnCloseWindow.GetDeletedProfiles(oldProfileDataSet.Profiles,
                                                                            newProfileDataSet.Profiles);

            if (tempTable.Rows.Count > 0)
            {
                profileManager.UpdateDataSet(newProfileDataSet);
                changeDataTable.Merge(tempTable);
            }

            if (tempDeletedTable.Rows.Count > 0)
            {
                profileManager.UpdateDataSet(newProfileDataSet);
                changeDataTable.Merge(tempDeletedTable);
            }


            // Without any differences the method returns after writing profiles.xml.
            if (changeDataTable.Rows.Count > 0)
            {
                settingsOnCloseWindow.LoadChanges(changeDataTable);

                DataRow currentProfileRow = newProfileDataSet.GeneralOptions.Rows.Find(selectedProfile);
                int profileRowIndex = newProfileDataSet.GeneralOptions.Rows.IndexOf(currentProfileRow);

                // The OK handler is invoked directly instead of ShowDialog, so ChangesToSave is
                // read without the window being displayed.
                settingsOnCloseWindow.ButtonOkClick(null, null);

                // the original table might be update after this, so it is reloaded
                DataTable changesAccepted = settingsOnCloseWindow.ChangesToSave;

                profileManager.UpdateDataSet(newProfileDataSet);

                // Update for UI control changes
                foreach (DataRow changeRow in changesAccepted.Rows)
                {

                    // Spaces are stripped so labels match dataset table and column names, as in
                    // the launch method.
                    string settingTable = changeRow["SettingTable"].ToString().Replace(" ", "");
                    string settingName = changeRow["SettingName"].ToString().Replace(" ", "");
                    string profile = changeRow["Profile"].ToString();
                    string saveValue = changeRow["SaveValue"].ToString();

                    if (settingTable.Equals("Imported") && profile.Equals(string.Empty) && saveValue.Equals(string.Empty))
                    {
                        // these are just rows inserted to force an update to the profiles combo box 
                        // from the save that will happen next and can be ignored.
                        break;
                    }

                    // Quotes are doubled so the profile name is a valid literal in the filter
                    // expression.
                    DataRow[] profileRows = newProfileDataSet.Profiles.Select("Name = '" + profile.Replace("'", "''") + "'");

                    if (profileRows.Length > 0)
                    {
                        // Get profile row instead of General Options so
                        // that profiles without General tag are supported; the index is that of
                        // its row in the setting table, as in the launch method.
                        int profileIndex = newProfileDataSet.Tables[settingTable] == null ? -1 : newProfileDataSet.Tables[settingTable].Rows.IndexOf(newProfileDataSet.Tables[settingTable].Select("Profile = '" + profile.Replace("'", "''") + "'").FirstOrDefault());

                        if (settingTable != null)
                        {
                            if (newProfileDataSet.Tables[settingTable] != null && profileIndex >= 0 &&
                                newProfileDataSet.Tables[settingTable].Rows.Count > profileIndex)
                            {
                                newProfileDataSet.Tables[settingTable].Rows[profileIndex][settingName] = saveValue;
                            }
                        }
                    }

                    else if (settingTable.Equals("Deleted"))
                    {
                        // do deletions
                        // delete <profile name> directory

                        try
                        {
                            // Same per-profile folder layout under LocalApplicationData as in the
                            // launch method.
                            string userProfilesPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) +
                                                      "\\AlreRo Technology Inc\\" + "Argus".ToString();
                            if (settingName != "" &&
                                settingName != null &&
                                Directory.Exists(userProfilesPath + "\\Profiles\\" + settingName))
                            {
                                Directory.Delete(userProfilesPath + "\\Profiles\\" + settingName,
                                                 true);
                            }
                        }
                        catch (Exception)
                        {
                            // ignore this, we are deleting an empty profile anyway
                        }
                    }
                }

                // Chooses between saving the accepted rows and saving only profile name changes
                // followed by a full write to disk.
                if (settingsOnCloseWindow.AreThereChangesToSave)
                { // only save if the ProfileManager or LayoutManager UI was used
                    profileManager.SaveAccepted(changesAccepted);
                }

                else
                {
                    profileManager.SaveProfileNameChanges(changesAccepted);
                    profileManager.SaveToDisk();
                }

            }

            changeDataTable = null;
            newProfileDataSet = null;
            oldProfileDataSet = null;
            profileAndLayoutManager = null;
            changeDataTable = null;
            settingsOnCloseWindow = null;
        }

        /// <summary>
        /// Saves the active layout before the manager opens. Any failure, such as a missing
        /// LayoutManager component or no active layout, is logged and swallowed, so launching
        /// continues.
        /// </summary>
        private static void SaveCurrentLayoutToDisk()
        {
            try
            {
                Layouts.LayoutManager lm = ComponentToolbox.GetComponent("LayoutManager") as Application.Layouts.LayoutManager;
                lm.Active.SaveLayout();
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "ProfileAndLayoutLauncher.LaunchLayoutManager()");
            }
        }
    }
}
