using System;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Windows.Threading;

using AlreRo.AlreRoWpfControls;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Interactive;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Drawing;
using AlreRo.Common.Fundamental.Utility;
using Units = AlreRo.Common.Fundamental.Utility.Units;

namespace AlreRo.Application.Profiles
{   
    #region ProfileManager class
    /// <summary>
    /// ProfileManager class - Manager for all profiles
    /// </summary>
    public partial class ProfileManager
    {
        #region Reading/Writing Helpers

        /// <summary>
        /// Reads profiles.xml.   If profiles.xml is not available, we prompt the user and show them a recovery message.
        /// </summary>
        private static ProfileData ReadProfilesXmlWithRecoveryAndMessageBox()
        {
            // Reads profiles.xml and falls back in order: the main file, then profiles.xml.backup,
            // then a new empty ProfileData. Every fallback rewrites profiles.xml, so the next
            // start reads a readable file. This method never throws except from the final WriteXml
            // calls.
            string profileFile = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
            ProfileData retVal;

            // try to read the file
            try
            {
                retVal = new ProfileData();
                retVal.ReadXml(profileFile);
                return retVal;
            }
            catch (Exception ex)
            {
                // tried to load the file normally; for some reason it didn't load

                // log it
                ErrorLog.Add(ex, "ProfileManager.ReadProfilesXmlWithRecoveryAndMessageBox()");

                // the path/filename of the backup
                string profileFileBackup = profileFile + ".backup";

                // look for backup
                if (File.Exists(profileFileBackup))
                {
                    // Only the backup is tried here. A failure in the read or the rewrite below
                    // drops to the catch, which replaces the file with empty data.
                    try
                    {
                        retVal = new ProfileData();
                        retVal.ReadXml(profileFileBackup);

                        // write the backup out to the normal file; 
                        // we know the logic that calls WriteXmlWithBackup always makes a backup of the file before writing the new file, so we should be fine not making 
                        // a backup in this case
                        retVal.WriteXml(profileFile);

                        // get the write time of the file
                        DateTime backupTimeStamp = DateTime.MinValue;
                        try
                        {
                            // The time shown to the user comes from the backup file, not the
                            // rewritten main file. If the lookup fails it stays DateTime.MinValue,
                            // and the dialog prints that value.
                            backupTimeStamp = File.GetLastWriteTime(profileFile + ".backup");
                        }
                        catch
                        {
                        }

                        // The log entry is written before the dialog so it is recorded even if the
                        // dialog is never dismissed.
                        ErrorLog.AddWithCallStacks("Profile AutoRecovery: Backup profiles " + profileFileBackup + " loaded successfully.");

                        // tell the user
                        System.Windows.Forms.DialogResult result =
                            System.Windows.Forms.MessageBox.Show("There was an error loading profile settings.  A profile backup dated " + backupTimeStamp.ToString() + " has been restored.", "Profile AutoRecovery", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);

                        // The backup file is left in place after the restore, so a later failed
                        // write still has this copy to fall back on.
                        return retVal;
                    }
                    catch (Exception ex2)
                    {
                        // error loading the backup; major error; we'll go into the next logic block for making a new file
                        ErrorLog.Add(ex2, "ProfileManager.ReadProfilesXmlWithRecoveryAndMessageBox -- error loading " + profileFileBackup);

                        // make a new profile file
                        retVal = new ProfileData();
                        // The backup stays on disk untouched. Only the main file is overwritten
                        // with empty profile data, and no dialog is shown on this path.
                        retVal.WriteXml(profileFile);
                        return retVal;
                    }
                }
                else
                {
                    // backup file didn't exist; write a new file
                    System.Windows.Forms.MessageBox.Show("There was an error loading profile settings.  A backup of settings has been partially recovered.  Where settings are not recoverable, default settings have been loaded.\r\n\r\nYou can use these settings, import a profile via Profile Manager, or call AlreRo Support at 1-800-555-0100 ext. 5 or email support@helpdesk.example for assistance.", "Profile AutoRecovery", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    // The user is told before the default file is written, and the write below
                    // runs whatever they click.
                    ErrorLog.AddWithCallStacks("Profile backup " + profileFileBackup + " not found.");

                    // make a new profile file
                    retVal = new ProfileData();
                    // Writing an empty ProfileData means the next start reads this file
                    // successfully and does not come back into recovery.
                    retVal.WriteXml(profileFile);
                    return retVal;
                }
            }
        }

        /// <summary>
        /// Reads GlobalSettings.xml with safeguard and autorecovery features. We don't give warning boxes, we simply replace erroneous files in this case.
        /// </summary>
        private static GlobalSettings ReadGlobalSettingsWithAutoRecovery()
        {
            // This follows the same recovery order as profiles.xml but never shows a dialog.
            // Damage is only recorded in the error log.
            string globalSettingsFile = GlobalSettingsFilePath;
            GlobalSettings retVal;

            // try to read the file
            try
            {
                retVal = new GlobalSettings();
                retVal.ReadXml(globalSettingsFile);
                return retVal;
            }
            catch (Exception ex)
            {
                // tried to load the file normally; for some reason it didn't load

                // log it
                ErrorLog.Add(ex, "ReadGlobalSettingsWithAutoRecovery()");

                // the path/filename of the backup
                string globalSettingsFileBackup = globalSettingsFile + ".backup";

                // look for backup
                if (File.Exists(globalSettingsFileBackup))
                {
                    try
                    {
                        // Reads the backup and rewrites the main file from it. Either step failing
                        // sends control to the empty-settings catch below.
                        retVal = new GlobalSettings();
                        retVal.ReadXml(globalSettingsFileBackup);

                        // write the backup out to the normal file; 
                        // we know the logic that calls WriteGlobalSettingsWithBackup always makes a backup of the file before writing the new file, so we should be fine not making 
                        // a backup in this case
                        retVal.WriteXml(globalSettingsFile);

                        ErrorLog.AddWithCallStacks("Global Settings AutoRecovery: Global Settings " + globalSettingsFileBackup + " loaded successfully.");

                        return retVal;
                    }
                    catch (Exception ex2)
                    {
                        // error loading the backup; major error; we'll go into the next logic block for making a new file
                        ErrorLog.Add(ex2, "ProfileManager.ReadGlobalSettingsWithAutoRecovery() -- error loading " + globalSettingsFileBackup);

                        // make a new Global Settings file
                        retVal = new GlobalSettings();
                        // The backup file is not removed, so it survives being replaced with
                        // defaults here.
                        retVal.WriteXml(globalSettingsFile);
                        return retVal;
                    }
                }
                else
                {
                    // backup file didn't exist; write a new file
                    ErrorLog.AddWithCallStacks("Global Settings backup " + globalSettingsFileBackup + " not found.");

                    // make a new Global Settings file
                    retVal = new GlobalSettings();
                    retVal.WriteXml(globalSettingsFile);
                    return retVal;
                }
            }
        }

        /// <summary>
        /// Writes the provided data into the global settings file.  This function will make a backup of the current global settings file before writing the new one.
        /// </summary>
        /// <param name="globalSettings"></param>
        private static void WriteGlobalSettingsWithBackup(DataSet globalSettings)
        {
            // A null argument is only logged. The method carries on into the delete and move below
            // regardless.
            if (globalSettings == null)
            {
                ErrorLog.AddWithCallStacks("Warning: null globalSettings passed into WriteGlobalSettingsWithBackup");
            }

            // Order matters: delete the old backup, move the current file to .backup, then write
            // the new file. The read path relies on .backup holding the previous good copy.
            string globalSettingsFile = GlobalSettingsFilePath;
            string globalSettingsFileBackup = globalSettingsFile + ".backup";

            // if already has a backup file, delete it
            if (File.Exists(globalSettingsFileBackup))
            {
                try
                {
                    // File.Move throws if the destination already exists, so the old backup has to
                    // be deleted first. If the delete fails, the move below fails too and the
                    // previous backup is kept.
                    File.Delete(globalSettingsFileBackup);
                }
                catch (Exception ex)
                {
                    ErrorLog.Add(ex, "ProfileManager.WriteGlobalSettingsWithBackup - error deleting previous Global Settings backup");
                }
            }

            // move current file to backup; 
            try
            {
                // When the main file does not exist yet, such as on the first save, Move throws.
                // The failure is only logged, and the new file is still written.
                File.Move(globalSettingsFile, globalSettingsFile + ".backup");
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.WriteGlobalSettingsWithBackup - error backing up profile");
            }

            // write out the new user info
            try
            {
                // If this write fails after a successful move, no main file remains. The next read
                // then takes the recovery path and restores from .backup.
                globalSettings.WriteXml(globalSettingsFile);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.WriteGlobalSettingsWithBackup");
            }
        }
        #endregion

        #region Open
        /// <summary>
        /// Puts up the password screen for the profile ProfileName names (both Open overloads).
        /// True when the password was refused and the name went back to the previous profile, so
        /// nothing is to be reloaded.
        /// </summary>
        private bool PasswordRefused(string oldProfile)
        {
            // Put up the password screen for the new profile
            PasswordControl pwd = new PasswordControl(ProfileName, GetProfileData(ProfileName));
            // The control may already count as verified on construction, and then no dialog is
            // shown. The profile's stored data is passed in, which is null when no row matches the
            // name.
            if (!pwd.Verified)
                pwd.ShowDialog();

            // if the user didn't re-enter the password, reset everything.
            if (!pwd.Verified)
            {
                // With no previous profile (no prompt, or nothing to go back to), a refused
                // password falls through and loads the default profile. Otherwise the old name is
                // restored and nothing is reloaded.
                if (string.IsNullOrEmpty(oldProfile))
                    ProfileName = DEFAULT_PROFILE_NAME;
                else
                {
                    ProfileName = oldProfile;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens ProfileManager's currently defined profile
        /// </summary>
        /// <param name="promptForName">Whether or not to prompt the user for a profile name</param>
        public void Open(bool promptForName)
        {
            // The flag is reset only at the end of a full load. The early returns below leave it
            // as it is.
            mProfileOpening = true;

            // Step 1. Get the data set from the profiles.xml file.
            ReadDataSetFromFile();
            string oldProfile = "";

            if (promptForName)
            {
                // The dialog is seeded with the current profile name so it can start on that
                // entry.
                ProfileDialog dlg = new ProfileDialog(mDataSet.Profiles, ProfileName);
                dlg.ShowDialog();
                if (dlg.OKClicked)
                {
                    if (dlg.Selection == null)
                        return;

                    if (dlg.Selection.Equals(""))
                        return;

                    // The outgoing profile is saved while ProfileName still names it, before the
                    // switch below.
                    SaveToDisk();
                    // The previous name is kept so a refused password can switch back to it.
                    oldProfile = ProfileName;
                    ProfileName = dlg.Selection;
                }
                else
                {
                    return;
                }
            }
            // if no profile name specified, return
            if (ProfileName == null)
                return;

            if (mDataSet == null)
                ReadDataSetFromFile();

            if (PasswordRefused(oldProfile))
                return;

            // Step 5. Load the the application properties, i.e. memory hold
            Load();

            LoadLayouts();

            try
            {
                ProfileLayoutManager profileLayoutManager = (ProfileLayoutManager)ComponentToolbox.GetComponent("ProfileLayoutManager");
                // A missing or wrongly typed ProfileLayoutManager is only logged. The open still
                // completes and the flag below is cleared.
                profileLayoutManager.DataSetChanged += new ProfileLayoutManager.DataSetEventHandler(ProfileManager_DataSetChanged);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.Open(bool)");
            }

            mProfileOpening = false;
        }

        /// <summary>
        /// Opens ProfileManager's specified profile
        /// </summary>
        /// <param name="promptForName">Whether or not to prompt the user for a profile name</param>
        public void Open(bool promptForName, string ProfileToOpen)
        {
            mProfileOpening = true;
            // The previous name is kept so the outgoing profile is saved under it and a refused
            // password can switch back to it.
            string oldProfile = ProfileName;
            // The requested name is set before the file is read, so the dialog starts on it.
            ProfileName = ProfileToOpen;
            ReadDataSetFromFile();
            if (promptForName)
            {
                ProfileDialog dlg = new ProfileDialog(mDataSet.Profiles, ProfileName);
                dlg.ShowDialog();
                if (dlg.OKClicked)
                {
                    // An empty selection is not rejected here, unlike the other overload. Only
                    // null aborts.
                    if (dlg.Selection == null)
                        return;

                    ProfileName = oldProfile;
                    SaveToDisk();
                    ProfileName = dlg.Selection;
                }
                else
                {
                    return;
                }
            }

            // if no profile name specified, return
            if (ProfileName == null)
                return;

            if (PasswordRefused(oldProfile))
                return;

            // Step 2. Load the the application properties, i.e. memory hold
            Load();

            LoadLayouts();

            try
            {
                ProfileLayoutManager profileLayoutManager = (ProfileLayoutManager)ComponentToolbox.GetComponent("ProfileLayoutManager");
                profileLayoutManager.DataSetChanged += new ProfileLayoutManager.DataSetEventHandler(ProfileManager_DataSetChanged);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.Open(bool, string)");
            }

            mProfileOpening = false;

            // Only this overload records the last-used profile itself. The other relies on its
            // caller, as LoadLastProfile does.
            UpdateLastProfileFile();
        }

        private string GetProfileData(string profileName)
        {
            // A null or empty name returns null without touching mDataSet.
            if (profileName == null) { return null; }
            if (profileName.Equals("")) { return null; }

            try
            {
                ProfileData.ProfilesRow pr;

                // Rows already in memory are used as they are. Only an absent or empty table
                // causes profiles.xml to be read again, and the read result replaces mDataSet.
                if (mDataSet != null && mDataSet.Profiles != null && mDataSet.Profiles.Rows.Count > 0)
                {
                    pr = ExtractProfileRow(profileName);
                    if (pr == null) { return null; }
                    else
                    {
                        return pr.Data;
                    }
                }
                else
                {
                    // Extract the data of the requested profile. so that it can be manipulated for different modes
                    string target = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
                    ProfileData tData = new ProfileData();
                    // This read has no backup recovery. A missing or damaged file is logged by the
                    // catch below, and the method returns null.
                    tData.ReadXml(target);
                    mDataSet = tData;
                    if (mDataSet != null)
                    {
                        pr = ExtractProfileRow(profileName);
                        if (pr == null) { return null; }
                        else
                        {
                            return pr.Data;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ProfileManager.GetProfileData: Profile Data Retrevial Error");
            }
            return null;
        }

        private ProfileData.ProfilesRow ExtractProfileRow(string profileName)
        {
            if (mDataSet != null && mDataSet.Profiles != null && mDataSet.Profiles.Rows.Count > 0)
            {
                // DataTable.Select takes a filter expression in which a single quote ends a string
                // literal, so each quote is doubled. For example, Bob's Boat becomes Name =
                // 'Bob''s Boat'.
                string safeName = profileName == null ? profileName : profileName.Replace("'", "''");
                string query = "Name = '" + safeName + "'";
                // A null result from the cast is treated the same as no match.
                ProfileData.ProfilesRow[] profiles = mDataSet.Profiles.Select(query) as ProfileData.ProfilesRow[];
                if (profiles == null || profiles.Length == 0) { return null; }
                // Duplicate names are logged, not rejected. The first row Select returns is the
                // one used.
                if (profiles.Length > 1)
                {
                    ErrorLog.Add("More than one profile found with the name - " + profileName);
                }
                return profiles[0];
            }

            return null;
        }

        /// <summary>
        /// Loads the application into the last active profile.  If an error arises, default settings are used instead.
        /// </summary>
        public void LoadLastProfile()
        {
            // Decides which profile to open at startup. Every path that does not return early ends
            // in UpdateLastProfileFile, so the text file names what was opened.
            string lastUsedProfileFile = Path.Combine(ProductInfo.ProfilesPath, "last-used-profile.txt");
            string profileFile = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
            string profileName = string.Empty;

            // Set first so an empty, unreadable or missing file still leaves a usable name.
            ProfileName = DEFAULT_PROFILE_NAME; //In case file is empty or corrupt

            // Check to see if its the first time around or the user deleted profiles.xml and last-used-profile.txt
            if ((!File.Exists(lastUsedProfileFile)) || (!File.Exists(profileFile)))
            {
                ProfileName = DEFAULT_PROFILE_NAME;
                SaveToDisk();
            }
            else
            {
                using (System.IO.StreamReader sr = System.IO.File.OpenText(lastUsedProfileFile))
                {
                    // Only the first line is used. ReadLine returns null for an empty file, and
                    // that case is handled in the else branch below.
                    profileName = sr.ReadLine();
                }
                
                // if profileName.txt's data starts with a \0, the file is corrupt, open PM instead.
                if (profileName != null && profileName.StartsWith("\0"))
                {

                    // This read uses the recovery routine, so a damaged profiles.xml may show a
                    // dialog before the profile list appears.
                    mDataSet = ReadProfilesXmlWithRecoveryAndMessageBox();
                    // With no profiles to choose from, the default profile is saved, and no dialog
                    // is shown.
                    if (mDataSet.Profiles.Count == 0)
                    {
                        ProfileName = DEFAULT_PROFILE_NAME;
                        SaveToDisk();
                    }
                    else
                    {
                        ProfileDialog dlg = new ProfileDialog(mDataSet.Profiles, "");
                        dlg.LabelContent = "Failed to load last used profile. Please select a profile to load";
                        dlg.ShowDialog();
                        // Cancel or an empty choice returns before UpdateLastProfileFile, so the
                        // corrupt text file is left as it was.
                        if (dlg.OKClicked)
                        {
                            if (dlg.Selection == null)
                                return;

                            if (dlg.Selection.Equals(""))
                                return;

                            ProfileName = dlg.Selection;
                            // Open(false) skips the name dialog but still shows the password
                            // check.
                            Open(false);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // Checking to see if the profile in the last-used-profile.txt file is indeed a valid profile
                else
                {
                    // A blank or whitespace-only name falls back to the default. A name with no
                    // matching row is still passed to Open.
                    if (profileName != null && profileName.Trim() != string.Empty)
                    {
                        ProfileName = profileName;
                        Open(false); // Open last saved profile
                    }
                    else
                    {
                        ProfileName = DEFAULT_PROFILE_NAME;
                        SaveToDisk();
                    }
                }
            }

            // Records the profile name as it stands after whichever branch ran.
            UpdateLastProfileFile();
        }
        #endregion

        #region Get Current Profile
        /// <summary>
        /// Replaces the cached data set with a fresh read of profiles.xml, then calls Save.
        /// </summary>
        public ProfileData GetCurrentProfileDataSet()
        {
            string target = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
            try
            {
                if (mDataSet != null)
                {
                    // The old set is disposed before the read. If the file is missing, mDataSet
                    // stays the empty ProfileData created next, and Save runs on that.
                    mDataSet.Dispose();
                }
                mDataSet = new ProfileData();
                ProfileData tData = new ProfileData();
                tData.ReadXml(target);
                mDataSet = tData;
            }
            catch (FileNotFoundException ex)
            {
                ErrorLog.Add(ex, "ProfileManager could not read profiles.xml when trying to load profile " + ProfileName);
            }


            Save();
            return mDataSet;
        }
        #endregion

        #region Private methods for loading data

        /// <summary>
        /// Copies the current profile's GeneralOptions row into the shared Option component and the
        /// range alarm, toolbar and dashboard settings. Any exception is logged, and the fields
        /// already set are kept.
        /// </summary>
        private void LoadGeneralOptions()
        {
            try
            {
                Option opt = ComponentToolbox.GetComponent("GeneralOptions") as Option;
                if (opt == null) return;

                // The data set is read only when none is cached yet. A missing file ends the load
                // without changing any option.
                if (mDataSet == null)
                {
                    // Extract the data of the profile
                    mDataSet = new ProfileData();
                    string target = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");
                    try
                    {
                        ProfileData tData = new ProfileData();
                        tData.ReadXml(target);
                        mDataSet = tData;
                    }
                    catch (FileNotFoundException ex)
                    {
                        ErrorLog.Add(ex, "ProfileManager.LoadGeneralOptions");
                        return;
                    }
                }

                ProfileData.GeneralOptionsDataTable optionTable = mDataSet.GeneralOptions;
                ProfileData.GeneralOptionsRow dataRow;

                // No row for the current name means every option keeps its present value.
                dataRow = optionTable.FindByProfile(ProfileName);
                if (dataRow == null)
                    return;

                // General
                opt.ApplicationColorMode = (ApplicationColorMode)dataRow.ApplicationColorModeEnum;
                opt.AutoLoadCharts = dataRow.AutoLoadChartsInSingleChartMode;
                opt.BiDirectionalDistanceTools = dataRow.BiDirectionalDistanceTools;
                opt.BoldFont = dataRow.Bold;
                opt.ChartBorders = dataRow.ChartBorders;
                opt.ConfirmExit = dataRow.ConfirmExitDialog;
                opt.CostOfFuel = Units.FuelCost.CreateDefault(dataRow.CostOfFuel);
                opt.DefaultRouteSpeed = Units.Speed.CreateDefault(dataRow.DefaultRouteSpeed);
                opt.DrawActiveTrackPoints = dataRow.DrawActiveTrackPoints;
                opt.DrawWaypointIcons = dataRow.DrawWaypointIcons;
                opt.MarkerNames = dataRow.MarkerNames;
                opt.RouteArrows = dataRow.RouteArrows;
                opt.RouteLegInfo = dataRow.RouteLegInfo;
                opt.RouteLegWidth = dataRow.RouteLegWidth;
                opt.QuickInfoDisplay = dataRow.QuickInfoDisplayEnum;
                opt.ShowWaypointNames = dataRow.ShowWaypointNames;
                opt.DisplayArrowAtHead = dataRow.RouteArrowsAtHead;
                opt.ShowWheelOverText = dataRow.ShowWheelOverText;
                opt.ShowTurningRadiusLabel = dataRow.ShowTurningRadiusLabel;
                opt.ShowXtd = dataRow.ShowXTD;
                opt.ShowXtdOutlines = dataRow.ShowXTDOutlines;
                opt.ShowXtdFill = dataRow.ShowXTDFill;
                opt.XtdFillTransparency = dataRow.XTDFillTransparency;
                opt.XtdOutlineWidth = dataRow.XTDOutlineWidth;
                opt.XtdLineStyle = (DashStyle)dataRow.XTDLineStyleEnum;

                opt.Font = dataRow.FontName;
                opt.FontSize = dataRow.FontSize;

                opt.ItalicFont = dataRow.Italic;
                opt.ShowThumbnailPreviewInNavManager = dataRow.ThumbnailPreviewInNavManager;
                opt.ShowChartNotes = dataRow.ShowChartNotes;
                opt.ShowWizardonStartup = dataRow.ShowWizardOnStartup;
                opt.ShowOnboardOnStartup = dataRow.ShowOnboardOnStartup;
                opt.ShowDateInArrivalTimes = dataRow.ShowDateInArrivalTimes;
                opt.ShowDistanceBearingTags = dataRow.ShowDistanceTags;
                opt.ShowLocks = dataRow.ShowLocks;
                opt.ShowTextCellUnits = dataRow.ShowTextCellUnits;
                opt.UnderlineFont = dataRow.Underline;
                opt.UseRouteLegSpeedsForETAs = dataRow.UseRouteLegSpeeds;
                opt.UseTurningCirclesForDistances = dataRow.CalculateDistancesUsingTurningCircles;
                opt.UseTurningCirclesForETAs = dataRow.CalculateETAsUsingTurningCircles;

                // Colors
                opt.ApplicationColorMode = (ApplicationColorMode)dataRow.ApplicationColorModeEnum;

                // Dawn/Day/Dusk/Night
                opt.Dawn_Time = dataRow.DawnTime;
                opt.Day_Time = dataRow.DayTime;
                opt.Dusk_Time = dataRow.DuskTime;
                opt.Night_Time = dataRow.NightTime;
                opt.AutomaticNightMode = dataRow.AutomaticColorModeSwitch;

                // Listeners are notified once, after the bulk assignment, so they see a consistent
                // set. The properties set after this line do not raise these events.
                opt.InvokeChangedEvents();

                opt.OnChartBordersChanged();
                opt.ShowCurrentGraphUnderFilled = dataRow.ShowCurrentGraphUnderFilled;
                opt.ShowHighLatitudes = dataRow.ShowHighLatitudes;

                RangeAlarmOptions ro = (RangeAlarmOptions)ComponentToolbox.GetComponent("RangeAlarmOptions");
                ro.PredictorZoneAlarmLength = dataRow.PredictorsForCorridorAlarmZone;
                // FromArgb(int) takes the stored value as packed ARGB, so the alpha byte is
                // restored too.
                ro.CorridorAlarmZoneColor = System.Drawing.Color.FromArgb(dataRow.CorridorAlarmZoneColor);
                ro.CorridorAlarmZoneTransparency = (RangeAlarmOptions.PredictorAlarmZoneTransparency)dataRow.CorridorAlarmZoneTransparencyEnum;

                opt.DefaultCorridorOffset = new Units.Length.Meter(dataRow.DefaultCorridorOffset);
                opt.DefaultCorridorOffsetDirection = dataRow.DefaultCorridorOffsetDirectionEnum;
                
                // TabletMode is written only when it differs. During startup the change is applied
                // without setting the restart flag.
                if (opt.TabletMode != dataRow.TabletMode)
                {
                    opt.TabletMode = dataRow.TabletMode;

                    if (!AlreRo.Common.Fundamental.Foundation.ApplicationManager.StartingUp)
                    {
                        // trigger a Argus startup after all components are loaded
                        mWasTabletModeChanged = true;
                    }
                }
                opt.WaypointSize = (SizeEnum)dataRow.WaypointSizeEnum;
                opt.MarkerSize = (SizeEnum)dataRow.MarkerSizeEnum;
                opt.ZonePointSize = (SizeEnum)dataRow.ZonePointSizeEnum;
                opt.CorridorPointSize = (SizeEnum)dataRow.CorridorPointSizeEnum;
                opt.TideAndCurrentStationSize = (SizeEnum)dataRow.TideCurrentStationSizeEnum;
                opt.AisStationSize = (SizeEnum)dataRow.AisStationSizeEnum;

                opt.ShowMeetingPlaceDateLabel = dataRow.ShowMeetingPlaceDateLabel;

                if (AlreRo.AlreRoWpfControls.WPFControlWrappers.WPFToolbarWrapper.ToolBarInstance != null)
                    AlreRo.AlreRoWpfControls.WPFControlWrappers.WPFToolbarWrapper.ToolBarInstance.CustomizeString = dataRow.ToolbarOrder;
                // Reordering is skipped during shutdown. CustomizeString is still assigned above
                // in that case.
                if ( AlreRo.AlreRoWpfControls.WPFControlWrappers.WPFToolbarWrapper.ToolBarInstance != null &&
                     !AlreRo.Common.Fundamental.Foundation.ApplicationManager.ShuttingDown)
                {
                    AlreRo.AlreRoWpfControls.WPFControlWrappers.WPFToolbarWrapper.ToolBarInstance.ReorderCustomize();
                }

                // Proximity Radius is a RangeAlarmOption, but store in Profile GeneralOptions table
                PilotDashboard.RouteSortingConvention = dataRow.DashboardRouteSortingConvention;
                // This is a second lookup of the same component, done with "as", so a missing
                // component skips only the proximity radius.
                RangeAlarmOptions rao = ComponentToolbox.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
                if (rao != null)
                {
                    rao.ProximityRadius = Length.CreateDefault(dataRow.ProximityRange);
                }

            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error loading General Options");
            }
        }

        /// <summary>
        /// Copies the current profile's VesselOptions row into Options and the live vessel shape.
        /// Without a navigation controller, a vessel shape or a row, nothing is changed.
        /// </summary>
        private void LoadVesselOptions()
        {
            try
            {
                NavigationControllerManager ncm = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
                if (ncm == null)
                    return;

                GPSShape vesselModel = ncm.RealTimeNavigationController.Shape;

                if (vesselModel == null)
                    return;
                
                else
                {
                    Options options = Options.Instance;
                    if (options == null)
                        return;

                    // Manage the data for the TabPages
                    ProfileData.VesselOptionsDataTable vesselOptionTable = mDataSet.VesselOptions;
                    ProfileData.VesselOptionsRow dataRow;

                    dataRow = vesselOptionTable.FindByProfile(ProfileName);
                    if (dataRow == null)
                        return;
                    
                    //Use dataRow
                    // Vessel Switches
                    options.COGLookAheadEnabled = dataRow.COGLookAheadEnabled;
                    options.HDGLookAheadEnabled = dataRow.HDGLookAheadEnabled;
                    options.ExtendedVectors = dataRow.ExtendedVectors; // legacy support to DB <= Profile v4
                    // These two lines go the other way: the current option values are copied into
                    // the row, not the row into the options.
                    dataRow.VesselPredictorEnabled = options.VesselPredictorEnable; // legacy support to DB <= Profile v4
                    dataRow.SweptPathEnabled = options.ShowSweptPath; // legacy support to DB <= Profile v4
                    // Vessel Data
					vesselModel.Length = Units.Length.CreateDefault( dataRow.Length );
					vesselModel.Width = Units.Length.CreateDefault( dataRow.WidthLength );
                    options.COGLookAheadTime = dataRow.COGPredictor;
                    vesselModel.ConningOffsetX = Units.Length.CreateDefault(dataRow.ConningXOffsetLength);
                    vesselModel.ConningOffsetY = Units.Length.CreateDefault(dataRow.ConningYOffsetLength);
                    vesselModel.Draft = Units.Length.CreateDefault(dataRow.DraftLength);
                    options.HDGLookAheadTime = dataRow.HDGPredictor;

                    // db stores nm for compatibility between v4 and v39
                    Length l = new Length.NauticalMile(dataRow.TurningRadius);

                    // The stored value is taken as nautical miles whatever the display units are.
                    // For example, 0.25 means a turning radius of 0.25 nm.
                    vesselModel.TurningRadius = l;
                    options.COGVectorLocation = (COGVectorLocation)dataRow.LocationOfOriginEnum;
                    options.NumberOfPredictorShips = dataRow.NumberOfPredictedHeadings;
                    options.VesselPredictorTime = dataRow.ROTPredictor;
                    options.VesselPredictorAsOutline = dataRow.VesselPredictorAsOutline;
                    options.VesselPredictorWeight = dataRow.VesselPredictorWeight;
                    options.VesselPredictorDayOpacity = dataRow.VesselPredictorDayOpacity;
                    options.VesselPredictorNightOpacity = dataRow.VesselPredictorNightOpacity;
                    options.VesselPredictorDayColor = System.Drawing.Color.FromArgb(dataRow.VesselPredictorDayColor);
                    options.VesselPredictorNightColor = System.Drawing.Color.FromArgb(dataRow.VesselPredictorNightColor);
                    options.VesselPredictorOutlineWhenSolid = dataRow.VesselPredictorOutlineWhenSolid;
                    options.ShowOnlyPrimary = dataRow.ShowOnlyPrimary;
                    
                    // The shape is rebuilt from its stored identifier on every load.
                    vesselModel.Polygon = BasePolygon.GetShape(dataRow.Shape);
                    vesselModel.ShowBullsEyeWhenNotToScale = dataRow.ShowBullsEyeWhenNotToScale;

                    // Both modified events fire only after every field is set, with options first,
                    // then the vessel.
                    options.InvokeModifiedEvent(options);
                    vesselModel.InvokeModifiedEvent(vesselModel);
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error loading Vessel Options");
            }
        }

        /// <summary>
        /// Copies the current profile's UnitOptions row into the UnitSystem component. With no
        /// component or no row, the units are left as they are.
        /// </summary>
        private void LoadUnitOptions()
        {
            try
            {
                AlreRo.Common.Fundamental.Utility.Units.UnitSystem cm = ComponentToolbox.GetComponent("UnitSystem") as AlreRo.Common.Fundamental.Utility.Units.UnitSystem;
                if (cm == null)
                    return;
                ProfileData.UnitOptionsDataTable unitTable = mDataSet.UnitOptions;
                ProfileData.UnitOptionsRow dataRow;

                dataRow = unitTable.FindByProfile(ProfileName);
                if (dataRow == null)
                {
                    return;
                }

                cm.BearingDecimalPlaces = dataRow.BearingDecimalPlaces;
                cm.BearingUnits = (Units.UnitSystem.BearingUnit)dataRow.BearingUnitsEnum;
                cm.BoatDimensionUnits = (Units.UnitSystem.BoatDimensionUnit)dataRow.BoatDimensionUnitsEnum;
                cm.CoordinateUnits = (Units.UnitSystem.CoordinateUnit)dataRow.CoordinateUnitsEnum;
                cm.DecimalPlaces = dataRow.DecimalPlaces;
                cm.DepthUnits = (Units.UnitSystem.DepthUnit)dataRow.DepthUnitsEnum;
                cm.DistanceDecimalPlaces = dataRow.DistanceDecimalPlaces;
                cm.DistanceThreshold = Units.Length.CreateDefault(dataRow.DistanceThreshold);
                cm.DistanceUnits = (Units.UnitSystem.DistanceUnit)dataRow.DistanceUnitsEnum;
                cm.ElevationUnits = (Units.UnitSystem.ElevationUnit)dataRow.ElevationUnitsEnum;
                cm.FuelRateUnits = (Units.UnitSystem.FuelRateUnit)dataRow.FuelRateUnitsEnum;
                cm.AngularUnits = (Units.UnitSystem.AngularUnit)dataRow.AngleUnitsEnum;
                cm.FuelUnits = (Units.UnitSystem.FuelUnit)dataRow.FuelUnitsEnum;
                cm.DopplerSpeedEnum = dataRow.DopplerSpeedUnits;

                // A fresh UnitSystem is created only to read the list of formats this build
                // supports.
                AlreRo.Common.Fundamental.Utility.Units.UnitSystem us = new Units.UnitSystem();
                bool usesCurrentLatLonFormat = false;
                // The stored format must match one entry exactly, including case. Any other value
                // is replaced by the entry at index 10 of that list.
                foreach (string s in us.LatLongFormats)
                {
                    if (s.Equals(dataRow.LatLonFormat))
                    { usesCurrentLatLonFormat = true; }
                }
                // Assigning the value to itself leaves the row unchanged. Only the replacement
                // branch modifies the stored profile data.
                if (usesCurrentLatLonFormat) { dataRow.LatLonFormat = dataRow.LatLonFormat; }
                else { dataRow.LatLonFormat = us.LatLongFormats[10]; }

                cm.LatLongFormatString = dataRow.LatLonFormat;  //Use the Profile option, unless the chosen format is not supported in current application build
                
                cm.ShowDaysInTimeInterval = dataRow.ShowDaysInTimeInterval;
                cm.ShowSecondsInTimeInterval = dataRow.ShowSecondsInTimeInterval;
                cm.SpeedDecimalPlaces = dataRow.SpeedDecimalPlaces;
                // Turn rate is always reset to the enum default and is never read from the row.
                cm.TurnRateUnits = default(Units.UnitSystem.TurnRateUnit);
                cm.XTEDecimalPlaces = dataRow.XTEDecimalPlaces;
                cm.XTEUnits = (Units.UnitSystem.XTEUnit)dataRow.XTEUnitsEnum;
                cm.SpeedUnits = (Units.UnitSystem.SpeedUnit)dataRow.SpeedUnitsEnum;
                cm.TimeIntervalUnits = (Units.UnitSystem.TimeIntervalUnit)dataRow.TimeIntervalUnitsEnum;
                cm.TemperatureUnits = (Units.UnitSystem.TemperatureUnit)dataRow.TemperatureUnitsEnum;
                cm.TimeFormatString = dataRow.TimeFormat;
                // Notifies listeners once, after every unit field is set.
                cm.OnModified();
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error loading Unit Options");
            }

        }
        #endregion
    }
    #endregion

}
