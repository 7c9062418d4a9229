/*
 * Keeps the application's settings in named profiles, all stored in one profiles.xml under
 * ProductInfo.ProfilesPath. It also keeps, per profile, the visibility, lock and order of each
 * layout in LayoutsState.xml, held in a static table shared by every instance. SaveForManager and
 * SaveToDisk dispose mDataSet, read it fresh from disk, call Save to run the per-group Save
 * methods and SaveLayouts, and then write the set back. SaveAccepted applies edited values to
 * mDataSet, calls Load and then Save, and keeps one backup of the previous file before writing.
 * Profile imports, renames and deletions bypass mDataSet: private helpers each read profiles.xml,
 * change their own copy and write it straight back.
 */
namespace AlreRo.Application.Profiles
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using AlreRo.ChartUpdaterLibrary.Controls;
    using AlreRo.Common.Fundamental.Foundation;
    using AlreRo.AlreRoWpfControls;
    using AlreRo.AlreRoWpfControls.DataSets;
    using AlreRo.Application.Layouts;

    public partial class ProfileManager
    {
        /// <summary>
        /// The working profile set. SaveForManager and SaveToDisk dispose it and replace it with a
        /// fresh read of profiles.xml before calling Save, so anything changed in memory but not
        /// yet written is dropped on those paths.
        /// </summary>
        private ProfileData mDataSet;
        public string DEFAULT_PROFILE_NAME = "Default";
        /// <summary>
        /// Static, so every ProfileManager shares one layout-state table. Each constructor call
        /// replaces it through InitializeDataTable and refills it from LayoutsState.xml. Rows are
        /// keyed by profile plus layout name, so one file holds the layout state of all profiles.
        /// </summary>
        private static DataTable mLayoutState;
        private string mProfileName;
        /// <summary>
        /// Copied from ProfileName in SaveToDisk before the empty-name check, so it is set even
        /// when that save returns early with an empty name.
        /// </summary>
        private string mLastProfileName;
        private bool mProfileOpening;
        /// <summary>
        /// Checked at the end of SaveAccepted. When it is set, the active layout and its tabs are
        /// reloaded and the flag is cleared.
        /// </summary>
        private bool mWasTabletModeChanged;

        /// <summary>
        /// Builds an empty ProfileData and rebuilds the shared layout table. It then fills that
        /// table from LayoutsState.xml when the file exists. A read failure, such as malformed XML,
        /// is logged and does not stop construction; the table keeps the schema set by
        /// InitializeDataTable.
        /// </summary>
        public ProfileManager()
        {
            mDataSet = new ProfileData();
            InitializeDataTable();
            
            try
            {
                String file = Path.Combine(ProductInfo.ProfilesPath, "LayoutsState.xml");
                
                if (File.Exists(file))
                {
                    // ReadXml loads into the table's existing schema, so the columns and the
                    // two-part key defined in InitializeDataTable apply to the rows read.
                    mLayoutState.ReadXml(file);                    
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add("Error reading in Layouts state.  Error message: " + e.Message.ToString());
            }
            
        }

        /// <summary>
        /// Creates a new table object rather than clearing the old one, so any reference held to
        /// the previous table keeps its old rows. Visibility and Locked are added by name only and
        /// are therefore string columns. The bool values stored by SaveLayoutState are kept as
        /// their text, for example "True".
        /// </summary>
        public void InitializeDataTable()
        {
            mLayoutState = new DataTable();
            mLayoutState.TableName = "State of Layouts When Saving";
            
            DataColumn profileColumn = new DataColumn("Profile");
            mLayoutState.Columns.Add(profileColumn);

            DataColumn layoutNameColumn = new DataColumn("LayoutName");
            mLayoutState.Columns.Add(layoutNameColumn);

            // The key is the pair, so one layout name may appear once for each profile.
            // SaveLayoutState looks rows up by this pair with Rows.Find, and adding a second row
            // with the same pair throws.
            mLayoutState.PrimaryKey = new DataColumn[] { profileColumn, layoutNameColumn };

            DataColumn visibilityColumn = mLayoutState.Columns.Add("Visibility");
            DataColumn isLockedColumn = mLayoutState.Columns.Add("Locked");

            // Index is an Int32 column that rejects DBNull and defaults to -1. A row added without
            // an Index value therefore reads back as -1, the same value SaveLayouts stores for the
            // chart updater row.
            DataColumn idx = new DataColumn();
            idx.DataType = System.Type.GetType("System.Int32");
            idx.AllowDBNull = false;
            idx.Caption = "Index";
            idx.ColumnName = "Index";
            idx.DefaultValue = -1;
            mLayoutState.Columns.Add(idx);
        }

        /// <summary>
        /// Runs the per-group Load methods in a fixed order. The tides-and-currents group and the
        /// docking group run only when ProductInfo reports that module as associated. SaveAccepted
        /// calls this after writing accepted edits into mDataSet and before Save.
        /// </summary>
        private void Load()
        {
            LoadGeneralOptions();
            LoadAISARPAOptions();
            LoadAlarmOptions();
            LoadChartViewOptions();
            LoadZenriTixOptions();
            LoadColorOptions();
            LoadDeadReckoningOptions();
            LoadRadarOptions();
            LoadRecordingOptions();
            LoadS57Options();
            LoadSimulationOptions();
            LoadTrackToRouteOptions();
            LoadUnitOptions();
            LoadVesselOptions();
            LoadUserInfo();
            LoadCommsManagerSettings();
            LoadGPSSettings();
            LoadAISSettings();
            LoadARPASettings();
            LoadDepthSounderSettings();
            LoadGyroSettings();
            LoadAnemometerSettings();
            LoadAutopilotSettings();
            LoadWPFSizings();
            LoadStoredPositions();
            LoadCurvedEBLSettings();
            if (ProductInfo.TidesCurrentModuleAssociated)
            {
                LoadNOAATidesAndCurrentsOptions();
            }
            LoadAISListState();
            if (ProductInfo.DockingModuleAssociated)
            {
                LoadDockingModuleOptions();
            }
        }

        /// <summary>
        /// Makes sure mDataSet has a Profiles row for ProfileName, runs the per-group Save methods,
        /// and runs SaveLayouts last. It does not write profiles.xml itself; SaveForManager,
        /// SaveToDisk and SaveAccepted write the set after it returns. mDataSet must be non-null,
        /// because VerifyProfileExists reads it first.
        /// </summary>
        public void Save()
        {
            VerifyProfileExists();

            SaveGeneralOptions();
            SaveAISARPAOptions();
            SaveAlarmOptions();
            SaveChartViewOptions();
            SaveZenriTixOptions();
            SaveColorOptions();
            SaveDeadReckoningOptions();
            SaveRadarOptions();
            SaveRecordingOptions();
            SaveS57Options();
            SaveSimulationOptions();
            SaveTrackToRouteOptions();
            SaveUnitOptions();
            SaveVesselOptions();
            SaveCommsManagerSettings();
            SaveGPSSettings();
            SaveAISSettings();
            SaveARPASettings();
            SaveDepthSounderSettings();
            SaveGyroSettings();
            SaveAnemometerSettings();
            SaveWPFSizings();
            SaveStoredPositions();
            SaveAISListState();
            SaveUserInfo();
            SaveCurvedEBLSettings();
            if (ProductInfo.TidesCurrentModuleAssociated)
            {
                SaveNOAATidesAndCurrentsOptions();
            }
            if (ProductInfo.DockingModuleAssociated)
            {
                SaveDockingModuleOptions();
            }

            // ProfileName is used here as a folder name under the profiles path. The folder
            // creation and the LayoutsState.xml write inside SaveLayouts sit outside its try
            // block, so their exceptions propagate out of Save.
            SaveLayouts();
        }

        
        /// <summary>
        /// Saves the current settings under the fixed profile name "ManagerCurrent" rather than the
        /// active name. The name is swapped, mDataSet is reloaded from profiles.xml, Save fills in
        /// that profile, the name is restored, and the set is written back. Because ProfileName is
        /// "ManagerCurrent" during Save, the Profiles row and, when a LayoutManager is registered,
        /// the layout folder are created for that name. On reading, only a missing file is
        /// tolerated; other read errors propagate.
        /// </summary>
        public void SaveForManager()
        {
            string profileName = this.ProfileName;
            this.ProfileName = "ManagerCurrent";

            // The old set is disposed and replaced by an empty one first. If profiles.xml does not
            // exist, Save starts from empty tables and the written file holds only what Save adds.
            if (this.mDataSet != null) this.mDataSet.Dispose();
            this.mDataSet = new ProfileData();

            string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
            try
            {
                ProfileData profileData = new ProfileData();
                // Reading into a separate object and assigning it only after ReadXml returns keeps
                // mDataSet as the empty set when the read throws.
                profileData.ReadXml(path);
                this.mDataSet = profileData;
            }
            catch (FileNotFoundException)
            {
            }

            this.Save();
            this.ProfileName = profileName;
            try
            {
                this.mDataSet.WriteXml(path);
            }
            catch (Exception exception)
            {
                ErrorLog.Add(exception, "Could not write profile xml file");
                MessageBox.Show("An error occured saving the profile.");
            }
            this.ProfileName = profileName;
        }

        /// <summary>
        /// Runs the same reload, Save and write cycle as SaveForManager, but under the active
        /// ProfileName. A null or empty name writes nothing, although mLastProfileName is still
        /// updated for a non-null name.
        /// </summary>
        public void SaveToDisk()
        {
            if (this.ProfileName != null)
            {
                // String.Clone returns the same instance; because strings are immutable, the copy
                // still cannot change when ProfileName is later reassigned.
                this.mLastProfileName = (string)this.ProfileName.Clone();
            }

            if ((this.ProfileName == null) || this.ProfileName.Equals(string.Empty))
            {
                return;
            }

            string filename = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

            try
            {
                if (mDataSet != null) mDataSet.Dispose();
                this.mDataSet = new ProfileData();
                // Unlike SaveForManager, this checks that the file exists before reading, so a
                // missing file leaves the empty set without reaching the catch. The catch still
                // covers the file disappearing between the check and the read.
                if (File.Exists(filename))
                {
                    ProfileData profileData = new ProfileData();
                    profileData.ReadXml(filename);
                    this.mDataSet = profileData;
                }
            }
            catch (FileNotFoundException)
            {
            }

            // Save works on the set just read from disk, so the rows of other profiles are exactly
            // those in the file when it is written back.
            this.Save();
            try
            {
                this.mDataSet.WriteXml(filename);
            }
            catch (Exception exception)
            {
                ErrorLog.Add(exception, "Could not write profile xml file");
                MessageBox.Show("An error occured saving the profile.");
            }
        }

        /// <summary>
        /// Given a list of accepted changes, adds them to the existing profile and saves it back to disk
        /// </summary>
        public void SaveAccepted(DataTable Changes)
        {
            // Falls back to GetCurrentProfileDataSet only when no set is loaded; otherwise the
            // edits go into the set already in memory. Each row of Changes is read by position:
            // column 0 names the table, column 1 the column and column 3 the new value. The
            // "Profile" column names the profile, and an empty value there means the active
            // profile.
            if (this.mDataSet == null) this.mDataSet = GetCurrentProfileDataSet();

            foreach (DataRow rowChanged in Changes.Rows)
            {
                string profile = rowChanged["Profile"].ToString();
                // Spaces are removed from the table and column names, so "My Table" and "My
                // Column" address table MyTable and column MyColumn. For the same reason, the
                // marker "Renamed To" is compared below as "RenamedTo".
                string tableName = rowChanged[0].ToString().Replace(" ", "");
                string columnName = rowChanged[1].ToString().Replace(" ", "");

                if (profile.Equals("")) profile = this.ProfileName;
                // The profile's rows are found by name in each table, as the tables may list
                // profiles in different orders.
                string select = "Profile = '" + profile.Replace("'", "''") + "'";

                // Rows.Find uses the Profiles primary key. When no row matches, it returns null
                // and IndexOf(null) returns -1, which marks the profile as new.
                ProfileData.ProfilesRow pro_rowProfile = mDataSet.Profiles.Rows.Find(profile) as ProfileData.ProfilesRow;
                int iRow = mDataSet.Profiles.Rows.IndexOf(pro_rowProfile);

                // For a new profile, one row is added to every table.
                if (iRow < 0)
                {
                    foreach (DataTable dtProfile in this.mDataSet.Tables)
                    {
                        DataRow newRow = dtProfile.NewRow();
                        if (dtProfile.TableName.Equals("Profiles"))
                        {
                            newRow["Name"] = profile;
                        }
                        else
                        {
                            newRow["Profile"] = profile;
                        }
                        dtProfile.Rows.Add(newRow);
                        // done this way because adding a row with the same key as existing rows, even if in a different table, throws an exception... :<
                    }

                    // The target table now holds the row just added for this profile. That row is
                    // replaced at the same index by one carrying only the profile name and the new
                    // value, so the other columns of a new profile's row start at their defaults.
                    DataRow profileRow = mDataSet.Tables[tableName].Select(select)[0];
                    int index = mDataSet.Tables[tableName].Rows.IndexOf(profileRow);

                    DataRow r = mDataSet.Tables[tableName].NewRow();
                    r["Profile"] = profile;
                    r[columnName] = rowChanged[3].ToString();

                    mDataSet.Tables[tableName].Rows.RemoveAt(index);
                    mDataSet.Tables[tableName].Rows.InsertAt(r, index);
                }

                // Rows marked Imported, RenamedTo or Deleted, and rows with an empty table or
                // column name, change no value here. SaveProfileNameChanges acts on the Imported,
                // "Renamed To" and Deleted markers.
                if (!tableName.Equals("Imported") && !tableName.Equals("RenamedTo"))
                {
                    if (!tableName.Equals("Deleted"))
                    {
                        if (!tableName.Equals("") && !columnName.Equals(""))
                        {
                            // A target table with no row for this profile gets one, and the row
                            // index is that of the profile's row in this table.
                            if (mDataSet.Tables[tableName].Select(select).Length == 0)
                            {
                                DataRow row = mDataSet.Tables[tableName].NewRow();
                                row["Profile"] = profile;
                                mDataSet.Tables[tableName].Rows.Add(row);
                            }
                            // iRow is reused here as the row index within the target table, which
                            // may differ from the profile's index in Profiles.
                            iRow = mDataSet.Tables[tableName].Rows.IndexOf(mDataSet.Tables[tableName].Select(select)[0]);

                            // For an existing column, an empty value leaves the stored value
                            // unchanged. For a column the table lacks, a string column is added
                            // and the value is written even when empty. For example, "" sent to an
                            // existing column keeps the old value, while "" sent to a new column
                            // Extra adds Extra and stores "".
                            if (mDataSet.Tables[tableName].Columns.Contains(columnName))
                            {
                                if (mDataSet.Tables[tableName].Rows.Count > iRow)
                                {
                                    if (!rowChanged[3].ToString().Equals(""))
                                        mDataSet.Tables[tableName].Rows[iRow][columnName] = rowChanged[3].ToString();
                                }
                            }
                            else if (mDataSet.Tables[tableName].Rows.Count > iRow)
                            {
                                mDataSet.Tables[tableName].Columns.Add(columnName);
                                mDataSet.Tables[tableName].Rows[iRow][columnName] = rowChanged[3].ToString();
                            }
                        }
                    }
                }
            }

            // Marks every row in the set as Unchanged before Load and Save read from it.
            this.mDataSet.AcceptChanges();

            // This must be called before saving the profile so that we have the latest settings
            // saved.
            Load();

            // Save runs on this same set rather than on a fresh read, so the edits applied above
            // remain in what is written below.
            this.Save();

            string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
            string backupProfilesFile = path + ".backup";

            // Delete previous backup file
            if (File.Exists(backupProfilesFile))
            {
                try
                {
                    File.Delete(backupProfilesFile);
                }
                catch (Exception exception1)
                {
                    ErrorLog.Add(exception1, "ProfileManager.SaveAccepted - error deleting previous profile backup");
                }
            }

            // Save the current profile as a backup
            try
            {
                // The move throws if profiles.xml is missing or if the old backup could not be
                // deleted. Either failure is logged and the write below still runs. When the move
                // succeeds, profiles.xml does not exist until WriteXml recreates it.
                File.Move(path, path + ".backup");
            }
            catch (Exception exception)
            {
                ErrorLog.Add(exception, "ProfileManager.SaveAccepted - error backing up profile");
            }

            try
            {
                // If this write fails after a successful move, the previous contents survive only
                // in profiles.xml.backup.
                this.mDataSet.WriteXml(path);
            }
            catch (Exception exception)
            {
                ErrorLog.Add(exception, "Could not write profile xml file");
                MessageBox.Show("An error occured saving the profile.");
            }

            // The reload runs after the file write, and the flag is then cleared so later calls
            // skip the reload until the flag is set again.
            if (mWasTabletModeChanged)
            {
                LayoutManager layoutManager = (LayoutManager)ComponentToolbox.GetComponent("LayoutManager");
                layoutManager.Active.ReloadLayout(false);
                layoutManager.Active.UpdateTabs();
                mWasTabletModeChanged = false;
            }
        }

        /// <summary>
        /// Adds a Profiles row named ProfileName when none exists and accepts it at once, so the
        /// new row is Unchanged like rows read from disk. FindByName searches by the Profiles key,
        /// so calling this again with the same name adds nothing.
        /// </summary>
        private void VerifyProfileExists()
        {
            if (mDataSet.Profiles.FindByName(ProfileName) == null)
            {
                ProfileData.ProfilesRow pro_rowProfile = mDataSet.Profiles.NewProfilesRow();
                pro_rowProfile.Name = ProfileName;
                mDataSet.Profiles.AddProfilesRow(pro_rowProfile);
                pro_rowProfile.AcceptChanges();
                mDataSet.Profiles.AcceptChanges();
            }
        }

        /// <summary>
        /// Save changes to the list of profiles, if a profile name was changed, added or deleted, for example
        /// </summary>
        public void SaveProfileNameChanges(DataTable changesTable)
        {
            // Each change row is read as a marker. Column 0 holds Imported, "Renamed To" or
            // Deleted, matched with spaces kept, unlike in SaveAccepted. For Imported and Deleted,
            // column 1 holds the profile name rather than a column name. Rows with any other value
            // in column 0 are ignored.
            foreach (DataRow rowChanged in changesTable.Rows)
            {
                // Clone copies the schema of mDataSet without its rows, so changes starts empty
                // for each change row and receives only the imported profile's rows.
                ProfileData changes = (ProfileData)this.mDataSet.Clone();
                string tableName = rowChanged[0].ToString();
                string columnName = rowChanged[1].ToString();

                if (tableName.Equals("Imported"))
                {
                    foreach (DataTable dtProfile in this.mDataSet.Tables)
                    {
                        string select = "";
                        if (dtProfile.TableName == "Profiles")
                        {
                            select = "Name = '" + columnName.Replace("'", "''") + "'";
                        }
                        else
                        {
                            select = "Profile = '" + columnName.Replace("'", "''") + "'";
                        }
                        DataRow[] drs = dtProfile.Select(select);
                        // This uses the first match; a table with no row for the imported profile
                        // is passed over.
                        if (drs.Length == 0)
                            continue;
                        int index = dtProfile.Rows.IndexOf(drs[0]);
                        DataRow newRow = changes.Tables[dtProfile.TableName].NewRow();
                        // ItemArray copies every column value, including the profile name, so the
                        // appended row keeps the name it has in mDataSet.
                        newRow.ItemArray = dtProfile.Rows[index].ItemArray;
                        changes.Tables[dtProfile.TableName].Rows.Add(newRow);
                    }

                    // AppendToDataSet writes profiles.xml directly; mDataSet itself gains no rows
                    // from an import.
                    this.AppendToDataSet(changes);
                }
                else if (tableName.Equals("Renamed To"))
                {
                    // On a rename, the list of profile names comes from the subfolder names of a
                    // fixed Profiles folder under the local application data folder, and column 1
                    // is not read. RenameProfilesInDataSet then brings profiles.xml in line with
                    // that list.
                    string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                        "\\AlreRo Technology Inc\\" + "Argus" + "\\Profiles";
                    string[] fileEntries = Directory.GetDirectories(path);
                    string[] profiles = new string[fileEntries.Length];
                    for (int ii = 0; ii < fileEntries.Length; ii++)
                    {
                        profiles[ii] = Path.GetFileName(fileEntries[ii]);
                    }

                    this.RenameProfilesInDataSet(profiles);
                }
                else if (tableName.Equals("Deleted"))
                {
                    this.RemoveProfileFromDataSet(columnName);
                }
            }
        }

        /// <summary>
        /// Brings the profiles file in line with the profile folders: profiles without a folder are removed,
        /// and for folders not yet listed the current data is added.
        /// </summary>
        private void RenameProfilesInDataSet(string[] folders)
        {
            // Works on its own copy read from profiles.xml, which starts empty when the file is
            // missing. mDataSet serves only as the source of the rows copied for new folders.
            ProfileData setToChange = new ProfileData();
            string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

            try
            {
                ProfileData toAdd = new ProfileData();
                toAdd.ReadXml(path);
                setToChange = toAdd;
            }
            catch (FileNotFoundException)
            {
            }

            // Remove the rows that have been deleted
            List<string> fldrs = new List<string>(folders);
            bool removed = false;
            // RemoveProfileFromDataSet reads and writes profiles.xml itself, so this loop only
            // reads names from setToChange and never changes the collection it iterates. For
            // example, folders {A, C} against a file listing A and B removes B from the file.
            foreach (DataRow row in setToChange.Profiles.Rows)
            {
                if (!fldrs.Contains(row["Name"].ToString()))
                {
                    RemoveProfileFromDataSet(row["Name"].ToString());
                    removed = true;
                }
            }
            // Read the file again after the removals, so the write below does not put them back.
            if (removed)
            {
                setToChange = new ProfileData();
                setToChange.ReadXml(path);
            }

            foreach (string profile in folders)
            {
                DataRow[] profileInDataSet = setToChange.Profiles.Select("Name = '" + profile.Replace("'", "''") + "'");
                if (profileInDataSet.Length < 1)
                {
                    // A folder with no profile row receives copies of every row in mDataSet, as
                    // the summary says, named after the folder. Rows whose key is already present
                    // are skipped by the empty catch.
                    foreach (DataTable dtProfile in this.mDataSet.Tables)
                    {
                        foreach (DataRow row in dtProfile.Rows)
                        {
                            DataRow newRow = setToChange.Tables[dtProfile.TableName].NewRow();
                            newRow.ItemArray = row.ItemArray;
                            // Profiles rows carry the name in Name, and the other tables in
                            // Profile, so each copy is renamed to the folder name. For example, if
                            // mDataSet holds profiles X and Y and folder Z is new, the first
                            // Profiles copy becomes Z and the second Z is rejected as a duplicate
                            // key.
                            newRow[dtProfile.TableName == "Profiles" ? "Name" : "Profile"] = profile;
                            try
                            {
                                setToChange.Tables[dtProfile.TableName].Rows.Add(newRow);
                            }
                            catch { }
                        }
                    }
                }
            }
            
            try
            {
                // The file is written even when nothing was removed or added. Write errors are
                // logged but not shown to the user.
                setToChange.WriteXml(path);
            }
            catch (Exception exception2)
            {
                ErrorLog.Add(exception2, "ProfileManager.RenameProfilesInDataSet");
            }


        }

        /// <summary>
        /// From profiles.xml removes the rows associated with the profile name given.
        /// </summary>
        private void RemoveProfileFromDataSet(string profileName)
        {
            // Reads profiles.xml into its own set, removes from each table the first row for the
            // profile, and writes the result back; mDataSet is not touched. When the file is
            // missing, the empty set is written out. Apostrophes in the name are doubled so the
            // filter stays one string literal: Bob's becomes 'Bob''s'.
            ProfileData setToChange = new ProfileData();
            string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

            try
            {
                ProfileData toAdd = new ProfileData();
                toAdd.ReadXml(path);
                setToChange = toAdd;
            }
            catch (FileNotFoundException)
            {
            }

            // A table with no row for the profile is passed over.
            foreach (DataTable dtProfile in setToChange.Tables)
            {
                string select = "";
                if (dtProfile.TableName == "Profiles")
                {
                    select = "Name = '" + profileName.Replace("'", "''") + "'";
                }
                else
                {
                    select = "Profile = '" + profileName.Replace("'", "''") + "'";
                }
                DataRow[] drs = dtProfile.Select(select);
                if (drs.Length == 0)
                    continue;
                int index = dtProfile.Rows.IndexOf(drs[0]);
                // Only the first match in each table is removed, so a table holding two rows for
                // the profile keeps the second.
                dtProfile.Rows.RemoveAt(index);
            }

            try
            {
                setToChange.WriteXml(path);
            }
            catch (Exception exception2)
            {
                ErrorLog.Add(exception2, "ProfileManager.RemoveProfileFromDataSet");
            }
        }

        /// <summary>
        /// Appends the rows of the given data set to the profiles file.
        /// </summary>
        private void AppendToDataSet(DataSet changes)
        {
            // Rows whose key already exists in the file make Add throw and are skipped by the
            // empty catch, so existing rows win over incoming rows with the same key. Any other
            // failure on Add is swallowed the same way. Every table named in changes must exist in
            // ProfileData, because the name indexer returns null for an unknown table.
            ProfileData setToChange = new ProfileData();
            string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

            try
            {
                ProfileData toAdd = new ProfileData();
                toAdd.ReadXml(path);
                setToChange = toAdd;
            }
            catch (FileNotFoundException)
            {
            }

            foreach (DataTable dtProfile in changes.Tables)
            {
                foreach (DataRow row in dtProfile.Rows)
                {
                    DataRow newRow = setToChange.Tables[dtProfile.TableName].NewRow();
                    newRow.ItemArray = row.ItemArray;
                    try
                    {
                        setToChange.Tables[dtProfile.TableName].Rows.Add(newRow);
                    }
                    catch { }
                }
            }

            try
            {
                setToChange.WriteXml(path);
            }
            catch (Exception exception2)
            {
                ErrorLog.Add(exception2, "ProfileManager.AppendToDataSet");
            }
        }
        
        /// <summary>
        /// Replaces the profile data set with the one given.
        /// </summary>
        public void UpdateDataSet(ProfileData datasetToUpdateWith)
        {
            // The given object becomes mDataSet itself. The previous set is not disposed, and
            // later edits made through either reference affect the same set.
            this.mDataSet = datasetToUpdateWith;
        }

        /// <summary>
        /// Disposes the current set and reloads it from profiles.xml. A missing file is logged and
        /// leaves an empty set. Other read errors propagate and also leave the empty set in place.
        /// </summary>
        private void ProfileManager_DataSetChanged(string message)
        {
            this.mDataSet.Dispose();
            this.mDataSet = new ProfileData();

            string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

            try
            {
                ProfileData profileData = new ProfileData();
                profileData.ReadXml(path);
                this.mDataSet = profileData;
            }
            catch (FileNotFoundException exception)
            {
                ErrorLog.Add(exception, "ProfileManager.ProfileManager_DataSetChanged");
            }
        }

        /// <summary>
        /// Returns the Profile DataSet for when needed
        /// </summary>
        /// <returns> The profile Dataset.</returns>
        public ProfileData GetDataset()
        {
            // Returns the live set, so callers' edits land in the set that Save fills and that the
            // save paths write.
            return mDataSet;
        }

        /// <summary>
        /// Returns a datarow in global settings for when needed.
        /// </summary>
        /// <returns>The DeviceSettingsRow of the given device, created if it is not there yet.</returns>
        public GlobalSettings.DeviceSettingsRow GetDeviceSettingsRow(string device)
        {
            // Each call takes the GlobalSettings returned by ReadGlobalSettingsWithAutoRecovery. A
            // row created here belongs to that object only, and nothing in this method saves it.
            GlobalSettings gs = ReadGlobalSettingsWithAutoRecovery();
            GlobalSettings.DeviceSettingsRow row = gs.DeviceSettings.FindByDeviceType(device);
            if (row == null)
            {
                row = gs.DeviceSettings.NewDeviceSettingsRow();
                row.DeviceType = device;
                gs.DeviceSettings.AddDeviceSettingsRow(row);
            }
            return row;
        }

        /// <summary>
        /// Returns whether the device has specific global device settings
        /// </summary>
        public bool HasGlobalDeviceSettings(string device)
        {
            // Uses the same lookup as GetDeviceSettingsRow but never adds a row, so asking about
            // an unknown device leaves the settings unchanged.
            GlobalSettings gs = ReadGlobalSettingsWithAutoRecovery();
            GlobalSettings.DeviceSettingsRow row = gs.DeviceSettings.FindByDeviceType(device);
            if (row == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads layouts into main gui window.
        /// </summary>
        private void LoadLayouts()
        {
            // Runs in a fixed order: refresh the layout list with the default names, reload all
            // layouts, pass the shared mLayoutState to the manager, and rebuild the tabs. With no
            // LayoutManager registered, nothing is loaded. Failures are logged and shown, with
            // separate messages for permission and I/O errors.
            try
            {

                LayoutManager man = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
                if (man == null) return;

                // Add default fallback layout names to profile
                man.UpdateList(true);

                man.ReloadAll(false);
                man.LoadLayouts(mLayoutState);
                man.UpdateTabs();
            }
            catch (UnauthorizedAccessException ex)
            {
                ErrorLog.Add(ex, "ProfileManager.LoadLayouts");
                DialogResult result = MessageBox.Show("Loading layout failed: Could not get permissions.");
            }
            catch (IOException ex)
            {
                ErrorLog.Add(ex, "ProfileManager.LoadLayouts");
                MessageBox.Show("Loading layout failed: an I/O error occured. (" + ex.Message + ")");
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.LoadLayouts");
                DialogResult result = MessageBox.Show("Loading layout failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves layouts into profile.
        /// </summary>
        private void SaveLayouts()
        {
            // Does nothing when no LayoutManager is registered. Otherwise it ensures a folder
            // named after ProfileName exists and records each layout's state. It then writes
            // LayoutsState.xml and copies the user's layout files into that folder.
            LayoutManager man = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
            if (man == null) return;

            String newLayoutProfilePath = Path.Combine(ProductInfo.ProfilesPath, ProfileName);
            // Create new layout directory if it doesn't exist
            if (!Directory.Exists(newLayoutProfilePath))
            {
                Directory.CreateDirectory(newLayoutProfilePath);
            }

            // Save the state of the layouts when the profile was saved as an .xml file.
            foreach (LayoutController lc in man.GetAll())
            {
                lc.SaveLayout();
                SaveLayoutState(lc);
            }

            if (ProductInfo.ChartUpdaterModuleAssociated)
            {
                ChartUpdaterMainControl cuMainControl = (ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");
                // For the chart updater, Visibility holds CurrentChartSource instead of a
                // visibility flag, Locked is always true and Index is -1. An existing row for this
                // profile and control name is updated in place; otherwise one is added.
                DataRow[] clUpdaterRows = mLayoutState.Select("Profile='" + ProfileName.Replace("'", "''") + "' AND LayoutName='" + cuMainControl.Name.Replace("'", "''") + "'");
                if (clUpdaterRows.Length > 0)
                {
                    clUpdaterRows[0]["Profile"] = ProfileName;
                    clUpdaterRows[0]["LayoutName"] = cuMainControl.Name;
                    clUpdaterRows[0]["Visibility"] = cuMainControl.CurrentChartSource;
                    clUpdaterRows[0]["Locked"] = true;
                    clUpdaterRows[0]["Index"] = -1;
                }
                else
                {
                    DataRow row = mLayoutState.NewRow();
                    row["Profile"] = ProfileName;
                    row["LayoutName"] = cuMainControl.Name;
                    row["Visibility"] = cuMainControl.CurrentChartSource;
                    row["Locked"] = true;
                    row["Index"] = -1;
                    mLayoutState.Rows.Add(row);
                }
            }

            String filename = Path.Combine(ProductInfo.ProfilesPath, "LayoutsState.xml");
            // The table name is set again before writing because WriteXml uses it as the row
            // element name, which the constructor's ReadXml has to match.
            mLayoutState.TableName = "State of Layouts When Saving";
            // Rows for all profiles are written, not only the current one, because the table is
            // shared.
            mLayoutState.WriteXml(filename);

            string layoutProfilePath = null;
            //  Copy layout .nsl file to profile from \Settings directory
            try
            {
                new DirectoryInfo(newLayoutProfilePath);

                if (mLastProfileName != null)
                {
                    layoutProfilePath = Path.Combine(ProductInfo.ProfilesPath, mLastProfileName);
                }
                if (layoutProfilePath != null)
                {
                    new DirectoryInfo(layoutProfilePath);
                }

                // Copies each file in LayoutsPath into the profile folder, overwriting, unless its
                // name without extension matches a default layout name or it is the chart
                // updater's layout file. For example, Night.nsl is copied unless "Night" is among
                // the default names.
                DirectoryInfo di = new DirectoryInfo(ProductInfo.LayoutsPath);
                foreach (FileInfo file in di.GetFiles())
                {
                    // check if this layout is from the distribution, and don't save it
                    String fn = Path.GetFileNameWithoutExtension(file.Name);
                    bool isDistribLayout = false;
                    foreach (string distribLayoutName in LayoutManager.GetDefaultLayoutNames())
                    {
                        // Case-insensitive under the current culture, so a file named night.nsl
                        // matches the default name "Night".
                        if (distribLayoutName.Equals(fn, StringComparison.CurrentCultureIgnoreCase))
                        {
                            isDistribLayout = true;
                            break;
                        }
                    }

                    if (!isDistribLayout)
                    {
                        String fileToCopyTo = Path.Combine(newLayoutProfilePath, file.Name);
                        // In case chart updater is being used check whether, the layout accessed is the file used by
                        // chart updater. This avoids the layout overwrite when a profile is saved.
                        if (!file.Name.Equals("AlreRo Chart Updater 2.nsl"))
                        {
                            file.CopyTo(fileToCopyTo, true);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                ErrorLog.Add(ex, "ProfileManager.SaveLayouts");
                DialogResult result = MessageBox.Show("Saving layout failed: Could not get permissions.");
            }
            catch (IOException ex)
            {
                ErrorLog.Add(ex, "ProfileManager.SaveLayouts");
                string error = "Saving layout failed: an I/O error occured. (" + ex.GetType().ToString() + ": " + ex.Message + ")";
                MessageBox.Show(error);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.SaveLayouts");
                DialogResult result = MessageBox.Show("Saving layout failed: " + ex.GetType().ToString() + ": " + ex.Message);
            }
        }

        /// <summary>
        /// For each layout in the manager's list, writes a row keyed by (ProfileName,
        /// element.Name). An existing row is replaced at the same position rather than appended, so
        /// row order in LayoutsState.xml stays stable and other profiles' rows are untouched.
        /// </summary>
        private void SaveLayoutState(LayoutController lc)
        {
            foreach (LayoutManager.LayoutElement element in lc.Manager.AvailableLayouts)
            {
                object[] key = new object[2];
                key[0] = ProfileName;
                key[1] = element.Name;
                DataRow row = mLayoutState.Rows.Find(key);

                if (row == null)
                {
                    DataRow newRow = mLayoutState.NewRow();
                    newRow["Profile"] = ProfileName;
                    newRow["LayoutName"] = element.Name;
                    newRow["Visibility"] = element.Visible;
                    newRow["Locked"] = element.Locked;
                    newRow["Index"] = element.Index;
                    mLayoutState.Rows.Add(newRow);
                }
                else
                {
                    int i = mLayoutState.Rows.IndexOf(row);
                    DataRow newRow = mLayoutState.NewRow();
                    newRow["Profile"] = ProfileName;
                    newRow["LayoutName"] = element.Name;
                    newRow["Visibility"] = element.Visible;
                    newRow["Locked"] = element.Locked;
                    newRow["Index"] = element.Index;

                    mLayoutState.Rows.RemoveAt(i);
                    mLayoutState.Rows.InsertAt(newRow, i);
                }
            }
        }

        /// <summary>
        /// Replaces last-used-profile.txt with the bare current name and no newline. A null or
        /// empty name leaves the file as it is. Errors are logged only.
        /// </summary>
        public void UpdateLastProfileFile()
        {
            if (this.ProfileName == null || ProfileName.Equals(String.Empty))
            {
                return;
            }

            string path = Path.Combine(ProductInfo.ProfilesPath, "last-used-profile.txt");
            try
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                System.IO.StreamWriter file = File.CreateText(path);
                file.Write(ProfileName);
                file.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error storing name of most recently used profile");
            }
        }

        /// <summary>
        /// Disposes the current set before reading. What happens with a damaged file is left to
        /// ReadProfilesXmlWithRecoveryAndMessageBox.
        /// </summary>
        private void ReadDataSetFromFile()
        {
            if (mDataSet != null) mDataSet.Dispose();
            mDataSet = ReadProfilesXmlWithRecoveryAndMessageBox();
        }
    }
}
