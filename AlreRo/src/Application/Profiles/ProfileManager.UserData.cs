/*
 * Copies per-profile user settings between live application components and the rows of mDataSet's
 * profile tables, keyed by ProfileName. Each Save method looks up the profile's row or creates a
 * new one and copies current values into it. In a finally block it adds a new row to its table and
 * calls AcceptChanges, so the row is kept even when filling it throws; the exception itself goes
 * to ErrorLog. Each Load method reads the same row back and pushes its values into static settings
 * classes or components fetched from ComponentToolbox by name, and changes nothing when the
 * profile has no row. A separate group of methods encodes a days-used count with a date into the
 * default profile's Data field in profiles.xml and later checks a count and date against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common.Interactive;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.CloudSync;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls;
using System.Data;
using AlreRo.Common.Fundamental.Utility;
using System.Security.Cryptography;
using System.Globalization;
using AlreRo.Modules.DockingAddOn;
using AlreRo.AlreRoWpfControls.WPFControls.Docking2;
using AlreRo.AlreRoWpfControls.WPFControls.CellWPFs;
using System.Drawing;
using AlreRo.Common.Modeling.Orienteering;
namespace AlreRo.Application.Profiles
{
    public partial class ProfileManager
    {
        #region Save / Load

        /// <summary>
        /// Writes the stored-position list and the four quad chart view corner positions into the
        /// profile's StoredPositions row as delimited strings.
        /// </summary>
        private void SaveStoredPositions()
        {
            // Saving is skipped entirely when no DeadReckoningOptions component is registered; the
            // component is used only as this gate and is not read further.
            DeadReckoningOptions options = ComponentToolbox.GetComponent("DeadReckoningOptions") as DeadReckoningOptions;

            if (options == null)
                return;

            #region Stored Positions

            ProfileData.StoredPositionsDataTable storedPositionTable = mDataSet.StoredPositions;

            // FindByProfile returns the profile's existing row or null. A null result leads to a
            // new row, which is attached to the table only in the finally block.
            ProfileData.StoredPositionsRow row = storedPositionTable.FindByProfile(ProfileName);

            // newRow records whether the row still has to be added in finally. A row returned by
            // FindByProfile already belongs to the table, and adding it again would throw
            // ArgumentException.
            bool newRow = false;

            try 
            {
                if (row == null)
                {
                    newRow = true;

                    row = storedPositionTable.NewStoredPositionsRow();
                }

                row.Profile = ProfileName;

                // Four parallel lists are built, one entry per stored position in the same order,
                // and every entry ends with "|", so the i-th field of each string belongs to the
                // same position. For example, "Dock" at 41.5,-70.25 and "Buoy" at 42,-71 give
                // Names "Dock|Buoy|" and Positions "41.5,-70.25|42,-71|".
                StringBuilder names = new StringBuilder();

                StringBuilder positions = new StringBuilder();

                StringBuilder description = new StringBuilder();

                StringBuilder scales = new StringBuilder();

                foreach (StoredPosition stored in StoredPositionsCell.StoredPositions)
                {
                    names.Append(stored.Name);

                    names.Append("|");

                    // The coordinates are formatted with the invariant culture, so the decimal
                    // separator never clashes with the "," used between latitude and longitude.
                    positions.Append(stored.Position.LatitudeD.ToString(CultureInfo.InvariantCulture));

                    positions.Append(",");

                    positions.Append(stored.Position.LongitudeD.ToString(CultureInfo.InvariantCulture));

                    positions.Append("|");

                    description.Append(stored.Description);

                    description.Append("|");

                    // Unlike the coordinates, the scale is written with the default ToString, so
                    // its text follows the current culture.
                    scales.Append(stored.Scale.ToString());

                    scales.Append("|");
                }

                // All four columns are overwritten on every save. An empty StoredPositions
                // collection stores four empty strings.
                row.Names = names.ToString();

                row.Scales = scales.ToString();

                row.Descriptions = description.ToString();

                row.Positions = positions.ToString();

                // Each quad chart corner is saved as a name plus a "lat,lon" string in the
                // invariant culture. An unset corner is written as two empty strings rather than
                // left at its old value, so clearing a corner is persisted.
                if (QuadChartViewControl.TopLeftStoredPosition != null)
                {
                    row.TopLeftName = QuadChartViewControl.TopLeftStoredPosition.Name;

                    row.TopLeftCoord = QuadChartViewControl.TopLeftStoredPosition.Position.LatitudeD.ToString(CultureInfo.InvariantCulture) + "," +
                                QuadChartViewControl.TopLeftStoredPosition.Position.LongitudeD.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    row.TopLeftName = string.Empty;
                    row.TopLeftCoord = string.Empty;
                }

                if (QuadChartViewControl.TopRightStoredPosition != null)
                {
                    row.TopRightName = QuadChartViewControl.TopRightStoredPosition.Name;

                    row.TopRightCoord = QuadChartViewControl.TopRightStoredPosition.Position.LatitudeD.ToString(CultureInfo.InvariantCulture) + "," +
                                QuadChartViewControl.TopRightStoredPosition.Position.LongitudeD.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    row.TopRightName = string.Empty;
                    row.TopRightCoord = string.Empty;
                }

                if (QuadChartViewControl.BotLeftStoredPosition != null)
                {
                    row.BotLeftName = QuadChartViewControl.BotLeftStoredPosition.Name;

                    row.BotLeftCoord = QuadChartViewControl.BotLeftStoredPosition.Position.LatitudeD.ToString(CultureInfo.InvariantCulture) + "," +
                                QuadChartViewControl.BotLeftStoredPosition.Position.LongitudeD.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    row.BotLeftName = string.Empty;
                    row.BotLeftCoord = string.Empty;
                }

                if (QuadChartViewControl.BotRightStoredPosition != null)
                {
                    row.BotRightName = QuadChartViewControl.BotRightStoredPosition.Name;

                    row.BotRightCoord = QuadChartViewControl.BotRightStoredPosition.Position.LatitudeD.ToString(CultureInfo.InvariantCulture) + "," +
                                QuadChartViewControl.BotRightStoredPosition.Position.LongitudeD.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    row.BotRightName = string.Empty;
                    row.BotRightCoord = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error saving stored positions.");
            }
            finally
            {
                // The finally block also runs after an exception above, so a row that was only
                // partly filled is still added and committed.
                if (newRow)
                {
                    storedPositionTable.Rows.Add(row);
                }

                // row.AcceptChanges marks this row as Unchanged. The table-level call then commits
                // every pending change in StoredPositions, not only this row.
                row.AcceptChanges();
                storedPositionTable.AcceptChanges();
            }

            #endregion Stored Positions
        }
        
        /// <summary>
        /// Restores the user's name and email into ErrorLogHelp and the cloud-sync settings into
        /// CloudSync. It changes nothing when the profile has no UserInfo row.
        /// </summary>
        private void LoadUserInfo()
        {
            try
            {
                ProfileData.UserInfoDataTable userInfoTable = mDataSet.UserInfo;

                ProfileData.UserInfoRow row = userInfoTable.FindByProfile(ProfileName);

                if (row == null)
                    return;

                ErrorLogHelp.NameOfUser = row.Name;

                ErrorLogHelp.UserEmail = row.Email;

                // CorridorManager is fetched only as a gate, and the cloud settings are applied
                // only when it is registered. The direct cast throws InvalidCastException if the
                // component under that name has another type, and the catch below logs it.
                CorridorManager corridorManager = (CorridorManager)ComponentToolbox.GetComponent("CorridorManager");

                if (corridorManager != null)
                {
                    CloudSync.CloudPath = row.CloudPath;
                    // The chained assignments put the username and the password into both
                    // CloudSync and the static fields on ProjectedShape, so both hold the same
                    // credentials after loading.
                    CloudSync.Username = ProjectedShape.sUserInfoCloudUsername = row.CloudUsername;
                    CloudSync.Password = ProjectedShape.sUserInfoCloudPassword = row.CloudPassword;
                    CloudSync.SyncOnStartup = row.SyncOnStartup;
                    // The TLSEncryption column is copied into CloudSync.mEncryptedFtp, the same
                    // field SaveUserInfo reads back.
                    CloudSync.mEncryptedFtp = row.TLSEncryption;
                }
            
            
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error loading User Info (name, email, etc)");
            }

        }

        /// <summary>
        /// Mirror of LoadUserInfo. It writes the name, email and cloud-sync settings into the
        /// profile's UserInfo row, creating the row when it is missing.
        /// </summary>
        private void SaveUserInfo()
        {
            ProfileData.UserInfoDataTable userInfoTable = mDataSet.UserInfo;

            ProfileData.UserInfoRow row = userInfoTable.FindByProfile(ProfileName);

            bool newRow = false;

            try
            {
                if (row == null)
                {
                    newRow = true;

                    row = userInfoTable.NewUserInfoRow();
                }

                row.Profile = ProfileName;

                // Name and email are trimmed before they are stored. If either value is null, Trim
                // throws; the catch logs it, and the finally block still stores the row with only
                // the fields set so far.
                row.Name = ErrorLogHelp.NameOfUser.Trim();

                row.Email = ErrorLogHelp.UserEmail.Trim();

                // As in LoadUserInfo, cloud settings are saved only when a CorridorManager
                // component is registered. Otherwise an existing row keeps its previous cloud
                // values.
                CorridorManager corridorManager = (CorridorManager)ComponentToolbox.GetComponent("CorridorManager");

                if (corridorManager != null)
                {
                    // Null cloud values are stored as empty strings, so these columns hold ""
                    // rather than null when LoadUserInfo reads them back.
                    row.CloudPath = CloudSync.CloudPath == null ? "" : CloudSync.CloudPath;
                    row.CloudUsername = CloudSync.Username == null ? "" : CloudSync.Username;
                    row.CloudPassword = CloudSync.Password == null ? "" : CloudSync.Password;
                    row.SyncOnStartup = CloudSync.SyncOnStartup;
                    row.TLSEncryption = CloudSync.mEncryptedFtp;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error saving User Info (name, email, etc.)");
            }
            finally
            {
                if (newRow)
                {
                    userInfoTable.Rows.Add(row);
                }

                row.AcceptChanges();
                userInfoTable.AcceptChanges();
            }

        }


        /// <summary>
        /// Saves the controlled-turn line thickness, line colour and show-text-on-curve flag from
        /// NavigationManager into the CurvedEBLSettings row.
        /// </summary>
        private void SaveCurvedEBLSettings()
        {
            ProfileData.CurvedEBLSettingsDataTable ebltable = mDataSet.CurvedEBLSettings;

            ProfileData.CurvedEBLSettingsRow row = ebltable.FindByProfile(ProfileName);

            bool newRow = false;

            try
            {
                if (row == null)
                {
                    newRow = true;

                    row = ebltable.NewCurvedEBLSettingsRow();
                }

                row.Profile = ProfileName;

                row.LineThickness = NavigationManager.CtLineThickness;

                // The colour is stored as a 32-bit ARGB integer, and LoadCurvedEBLSettings
                // rebuilds it with Color.FromArgb. For example, opaque red 0xFFFF0000 is stored as
                // -65536, because the alpha byte fills the sign bit.
                row.LineColor = NavigationManager.CtLineColor.ToArgb();

                row.ShowTextOnCurve = NavigationManager.ShowTextOnCurve;

            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error saving Controlled Turn Settings.");
            }
            finally
            {
                if (newRow)
                {
                    ebltable.Rows.Add(row);
                }

                // The same finally pattern as the other Save methods applies: a new row is added
                // once, and the table's pending changes are committed.
                row.AcceptChanges();
                ebltable.AcceptChanges();
            }
        }

        /// <summary>
        /// Restores the controlled-turn settings saved by SaveCurvedEBLSettings and leaves
        /// NavigationManager unchanged when the profile has no row.
        /// </summary>
        private void LoadCurvedEBLSettings()
        {
            try
            {
                ProfileData.CurvedEBLSettingsDataTable ebltable = mDataSet.CurvedEBLSettings;

                ProfileData.CurvedEBLSettingsRow row = ebltable.FindByProfile(ProfileName);

                if (row == null)
                    return;

                // Color.FromArgb(int) restores all four channels, including alpha, from the
                // integer written by ToArgb.
                NavigationManager.CtLineColor = Color.FromArgb(row.LineColor);

                NavigationManager.CtLineThickness = row.LineThickness;

                NavigationManager.ShowTextOnCurve = row.ShowTextOnCurve;

            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error loading Controlled Turn Settings.");
            }
        }

        /// <summary>
        /// Saves the current-prediction volume flags, the selected current years and the tide
        /// regions and years into the NOAATidesAndCurrentsOptions row. When neither manager is
        /// registered, the row is still saved with only Profile set.
        /// </summary>
        private void SaveNOAATidesAndCurrentsOptions()
        {
            CurrentObjectManager currentOM = ComponentToolbox.GetComponent("CurrentObjectManager") as CurrentObjectManager;

            ProfileData.NOAATidesAndCurrentsOptionsDataTable cuestable = mDataSet.NOAATidesAndCurrentsOptions;

            ProfileData.NOAATidesAndCurrentsOptionsRow row = cuestable.FindByProfile(ProfileName);

            bool newRow = false;

            try
            {
                if (row == null)
                {
                    newRow = true;

                    row = cuestable.NewNOAATidesAndCurrentsOptionsRow();
                }

                row.Profile = ProfileName;

                if (currentOM != null)
                {
                    // Each of the sixteen volume flags is copied one-to-one.
                    // LoadNOAATidesAndCurrentsOptions compares the same sixteen pairs to decide
                    // whether currents must be reloaded.
                    row.AtlanticCoastCurrents1 = currentOM.CurrentsAtlanticCoast1;

                    row.AtlanticCoastCurrents2 = currentOM.CurrentsAtlanticCoast2;

                    row.AtlanticCoastCurrents3 = currentOM.CurrentsAtlanticCoast3;

                    row.AtlanticCoastCurrents4 = currentOM.CurrentsAtlanticCoast4;

                    row.AtlanticCoastCurrents5 = currentOM.CurrentsAtlanticCoast5;

                    row.AtlanticCoastCurrents6 = currentOM.CurrentsAtlanticCoast6;

                    row.AtlanticCoastCurrents7 = currentOM.CurrentsAtlanticCoast7;

                    row.PacificCoastCurrents1 = currentOM.CurrentsPacificCoast1;

                    row.PacificCoastCurrents2 = currentOM.CurrentsPacificCoast2;

                    row.PacificCoastCurrents3 = currentOM.CurrentsPacificCoast3;

                    row.PacificCoastCurrents4 = currentOM.CurrentsPacificCoast4;

                    row.CHSCurrentsVol1 = currentOM.CHSCurrentsVol1;

                    row.CHSCurrentsVol2 = currentOM.CHSCurrentsVol2;

                    row.CHSCurrentsVol5 = currentOM.CHSCurrentsVol5;

                    row.CHSCurrentsVol6 = currentOM.CHSCurrentsVol6;

                    row.CHSCurrentsVol7 = currentOM.CHSCurrentsVol7;

                    // str collects a "year = bool, " entry for every year in NOAAYearsWithInfo,
                    // true when that year also appears in NOAAYearsToLoadDataFor. For example,
                    // years with info {2023, 2024} and years to load {2024} give "2023 = false,
                    // 2024 = true, ". It stays "" when NOAAYearsWithInfo is null.
                    string str = "";

                    #region YearsToLoadCurrents

                    if (currentOM.NOAAYearsWithInfo != null)
                    {
                        for (int i = 0; i < currentOM.NOAAYearsWithInfo.Length; ++i)
                        {
                            string innerStr = currentOM.NOAAYearsWithInfo[i] + " = false, ";

                            // A linear search of the selected years; break stops at the first
                            // match, so a year listed twice in NOAAYearsToLoadDataFor still yields
                            // one entry.
                            for (int j = 0; j < currentOM.NOAAYearsToLoadDataFor.Length; ++j)
                            {
                                if (currentOM.NOAAYearsWithInfo[i] == currentOM.NOAAYearsToLoadDataFor[j])
                                {
                                    innerStr = currentOM.NOAAYearsWithInfo[i] + " = true, ";

                                    break;
                                }
                            }

                            str += innerStr;
                        }
                    }

                    #endregion YearsToLoadCurrents


                    row.YearsToLoadCurrents = str;
                }

                // Tide settings are saved whether or not a CurrentObjectManager exists. Both
                // values are strings owned by TideObjectManager and are copied as they are.
                TideObjectManager tideOM = ComponentToolbox.GetComponent("TideObjectManager") as TideObjectManager;

                if (tideOM != null)
                {
                    row.RegionsToLoadTides = tideOM.TideRegionsToLoad;

                    row.YearsToLoadTides = tideOM.NOAAYearsToLoadString;
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error saving NOAA Tides and Currents Options.");
            }
            finally
            {
                if (newRow)
                {
                    cuestable.Rows.Add(row);
                }

                row.AcceptChanges();
                cuestable.AcceptChanges();
            }
        }

        /// <summary>
        /// Applies the saved options to the current and tide managers. It reloads currents or tides
        /// only when their settings changed or the application is starting up.
        /// </summary>
        private void LoadNOAATidesAndCurrentsOptions()
        {
            try
            {
                CurrentObjectManager currentOM = ComponentToolbox.GetComponent("CurrentObjectManager") as CurrentObjectManager;

                // Unlike the save path, a missing CurrentObjectManager ends the whole load, so
                // tide settings are not applied either.
                if (currentOM == null)
                    return;

                ProfileData.NOAATidesAndCurrentsOptionsDataTable cuestable = mDataSet.NOAATidesAndCurrentsOptions;

                ProfileData.NOAATidesAndCurrentsOptionsRow row = cuestable.FindByProfile(ProfileName);

                if (row == null)
                    return;

                // The comparison has to run before the assignments below; after them the manager
                // and the row would always match, and a profile change would never trigger a
                // currents reload.
                bool currentsTrial = false;

                if (currentOM.CurrentsAtlanticCoast1 != row.AtlanticCoastCurrents1 ||
                    currentOM.CurrentsAtlanticCoast2 != row.AtlanticCoastCurrents2 ||
                    currentOM.CurrentsAtlanticCoast3 != row.AtlanticCoastCurrents3 ||
                    currentOM.CurrentsAtlanticCoast4 != row.AtlanticCoastCurrents4 ||
                    currentOM.CurrentsAtlanticCoast5 != row.AtlanticCoastCurrents5 ||
                    currentOM.CurrentsAtlanticCoast6 != row.AtlanticCoastCurrents6 ||
                    currentOM.CurrentsAtlanticCoast7 != row.AtlanticCoastCurrents7 ||
                    currentOM.CurrentsPacificCoast1 != row.PacificCoastCurrents1 ||
                    currentOM.CurrentsPacificCoast2 != row.PacificCoastCurrents2 ||
                    currentOM.CurrentsPacificCoast3 != row.PacificCoastCurrents3 ||
                    currentOM.CurrentsPacificCoast4 != row.PacificCoastCurrents4 ||
                    currentOM.CHSCurrentsVol1 != row.CHSCurrentsVol1 ||
                    currentOM.CHSCurrentsVol2 != row.CHSCurrentsVol2 ||
                    currentOM.CHSCurrentsVol5 != row.CHSCurrentsVol5 ||
                    currentOM.CHSCurrentsVol6 != row.CHSCurrentsVol6 ||
                    currentOM.CHSCurrentsVol7 != row.CHSCurrentsVol7)
                {
                    currentsTrial = true;
                }

                currentOM.CurrentsAtlanticCoast1 = row.AtlanticCoastCurrents1;

                currentOM.CurrentsAtlanticCoast2 = row.AtlanticCoastCurrents2;

                currentOM.CurrentsAtlanticCoast3 = row.AtlanticCoastCurrents3;

                currentOM.CurrentsAtlanticCoast4 = row.AtlanticCoastCurrents4;

                currentOM.CurrentsAtlanticCoast5 = row.AtlanticCoastCurrents5;

                currentOM.CurrentsAtlanticCoast6 = row.AtlanticCoastCurrents6;

                currentOM.CurrentsAtlanticCoast7 = row.AtlanticCoastCurrents7;

                currentOM.CurrentsPacificCoast1 = row.PacificCoastCurrents1;

                currentOM.CurrentsPacificCoast2 = row.PacificCoastCurrents2;

                currentOM.CurrentsPacificCoast3 = row.PacificCoastCurrents3;

                currentOM.CurrentsPacificCoast4 = row.PacificCoastCurrents4;

                currentOM.CHSCurrentsVol1 = row.CHSCurrentsVol1;

                currentOM.CHSCurrentsVol2 = row.CHSCurrentsVol2;

                currentOM.CHSCurrentsVol5 = row.CHSCurrentsVol5;

                currentOM.CHSCurrentsVol6 = row.CHSCurrentsVol6;

                currentOM.CHSCurrentsVol7 = row.CHSCurrentsVol7;

                #region YearsToLoadCurrents

                // Parses the string written by SaveNOAATidesAndCurrentsOptions. "2023 = false,
                // 2024 = true, " splits on ',' into "2023 = false", " 2024 = true" and " ", and
                // the last part is skipped. int.Parse and bool.Parse accept the surrounding
                // spaces, so only 2024 is collected. A null or empty string leaves
                // NOAAYearsToLoadDataFor unchanged.
                if (!string.IsNullOrEmpty(row.YearsToLoadCurrents))
                {
                    List<int> yearsWithCurrents = new List<int>();

                    string[] cstr = row.YearsToLoadCurrents.Split(',');

                    for (int i = 0; i < cstr.Length; ++i)
                    {
                        string str1 = cstr[i];

                        if (!string.IsNullOrEmpty(str1) && !str1.Equals(" "))
                        {
                            string[] str = str1.Split('=');

                            // An entry without '=' or with a non-numeric year or non-boolean flag
                            // is dropped by the empty catch, and the remaining entries still
                            // parse.
                            try
                            {
                                int yr = int.Parse(str[0]);

                                bool isSelected = bool.Parse(str[1]);

                                if (isSelected)
                                {
                                    yearsWithCurrents.Add(yr);
                                }
                            }
                            catch
                            { }
                        }
                    }

                    // The selection is replaced as a whole, so years not marked true in the saved
                    // string are deselected.
                    currentOM.NOAAYearsToLoadDataFor = yearsWithCurrents.ToArray();
                }

                #endregion YearsToLoadCurrents

                TideObjectManager tom = ComponentToolbox.GetComponent("TideObjectManager") as TideObjectManager;

                bool tidesTrial = false;

                // Tide regions are reapplied only when the saved string differs from the manager's
                // current one, and any difference marks tides for reload.
                if (tom != null && tom.TideRegionsToLoad != row.RegionsToLoadTides.ToString())
                {
                    tidesTrial = true;

                    string tideRegions = row.RegionsToLoadTides;

                    // Saved region strings that contain "Alaska" are folded into "WestCoast".
                    // Alaska is replaced when WestCoast is not listed and removed when it is, so
                    // WestCoast never appears twice; for example, "Alaska" alone becomes
                    // "WestCoast". Replace acts on every occurrence.
                    if (tideRegions.Contains("Alaska"))
                    {
                        if (!tideRegions.Contains("WestCoast"))
                            tideRegions = tideRegions.Replace("Alaska", "WestCoast");
                        else
                            tideRegions = tideRegions.Replace("Alaska", "");
                    }

                    tom.TideRegionsToLoad = tideRegions;
                }

                // Tide years are compared and copied as a plain string, and a difference also
                // marks tides for reload.
                if (tom != null && tom.NOAAYearsToLoadString != row.YearsToLoadTides.ToString())
                {
                    tidesTrial = true;

                    tom.NOAAYearsToLoadString = row.YearsToLoadTides;
                }

                // OnProfileChanged runs on every successful load, before any reload of current
                // data.
                currentOM.OnProfileChanged();

                // During start-up, currents and tides load regardless of changes so their data is
                // present the first time. Later, only a changed setting triggers the comparatively
                // broad LoadCurrents or LoadTides call.
                if (currentsTrial || ApplicationManager.StartingUp)
                {
                    currentOM.LoadCurrents();
                }

                if (tom != null)
                {
                    if (tidesTrial || ApplicationManager.StartingUp)
                    {
                        tom.LoadTides();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error loading NOAA Tides & Currents Options");
            }
        }

        /// <summary>
        /// Checks a days-used count and a last-used date against the values encoded in the default
        /// profile's data. It returns true only when both match, and false on a mismatch or on any
        /// exception, which is logged.
        /// </summary>
        public bool VerifyTrialValues(int prevDaysUsed, DateTime prevLastUsed, int daysUsed)
        {
            try
            {
                string restrictions = GetProfileData(DEFAULT_PROFILE_NAME);

                // ParsePassword returns the question text that StoreDaysUsed built as "mis" + days
                // + "van". The two Substring calls strip three characters from each end, so
                // "mis42van" gives "42". A value that does not parse as int throws and yields
                // false.
                string strPrevDaysUsed = Password.ParsePassword(restrictions);

                strPrevDaysUsed = strPrevDaysUsed.Substring(3, strPrevDaysUsed.Length - 3);

                strPrevDaysUsed = strPrevDaysUsed.Substring(0, strPrevDaysUsed.Length - 3);

                int prevAppUsage = int.Parse(strPrevDaysUsed);

                string answer = Password.ParseAnswer(restrictions);

                // The parsed answer must equal the date string for prevLastUsed from
                // TimeLimits.GetDateString, the same function StoreDaysUsed uses for the current
                // time.
                string dateString = TimeLimits.GetDateString(prevLastUsed);

                if (prevAppUsage == prevDaysUsed)
                {
                    if (answer.Equals(dateString))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error verifying time trial period.");
            }

            return false;
        }

        /// <summary>
        /// Encodes a days-used count together with the current date string and writes the result
        /// into the default profile's Data column in profiles.xml. Failures are logged and not
        /// rethrown.
        /// </summary>
        public void StoreDaysUsed(int daysUsed)
        {
            try
            {
                // The count sits between a fixed three-character prefix and suffix;
                // VerifyTrialValues strips exactly three characters from each end to get it back.
                string question = "mis" + daysUsed.ToString() + "van";

                string answer = "Not concerned with the value of this statement";

                string dateString = TimeLimits.GetDateString(DateTime.Now);

                string passw = Password.EncodeData(question, answer, dateString, DEFAULT_PROFILE_NAME);

                bool used = StorePasswordData(DEFAULT_PROFILE_NAME, passw);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error storing time trial period.");
            }
        }

        /// <summary>
        /// Writes passwordData into the Data column of the first Profiles row whose Name matches
        /// profileName, reading and rewriting profiles.xml directly rather than going through
        /// mDataSet. It returns true once a row is found, even if writing then fails and is logged,
        /// and false for an empty name or no match.
        /// </summary>
        private bool StorePasswordData(string profileName, string passwordData)
        {
            if (profileName != "")
            {
                ProfileData data = new ProfileData();

                string path = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

                // A missing file leaves data as an empty ProfileData, so Select finds no row and
                // the method returns false. Only FileNotFoundException is caught here; other read
                // errors propagate to the caller.
                try
                {
                    ProfileData tmpData = new ProfileData();

                    tmpData.ReadXml(path);

                    data = tmpData;
                }
                catch (FileNotFoundException)
                {
                    //File does not exist
                }

                DataTable table = data.Tables[data.Tables.IndexOf("Profiles")];

                // Single quotes are doubled for DataTable filter syntax; for example, the name
                // Bob's becomes the literal 'Bob''s' in the expression.
                DataRow[] rows = table.Select("Name = '" + (profileName ?? "").Replace("'", "''") + "'");

                if (rows.Length > 0)
                {
                    // Only the first matching row is updated, even if several profiles share the
                    // name.
                    int ndx = table.Rows.IndexOf(rows[0]);

                    table.Rows[ndx]["Data"] = passwordData;

                    try
                    {
                        // The whole dataset read from the file is written back, so rows of other
                        // profiles are preserved alongside the changed Data value.
                        data.WriteXml(path);
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Add(ex, "ProfileManager.StorePasswordData");
                    }

                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Saves the docking-vector settings, the rollover display options and the on/off state of
        /// each docking point for the current vessel model. Nothing is saved when no DockManager is
        /// registered.
        /// </summary>
        private void SaveDockingModuleOptions()
        {
            DockManager dckManager = ComponentToolbox.GetComponent("DockManager") as DockManager;

            if (dckManager == null)
                return;

            ProfileData.DockingModuleOptionsDataTable dckTable = mDataSet.DockingModuleOptions;

            ProfileData.DockingModuleOptionsRow row = dckTable.FindByProfile(ProfileName);

            bool newRow = false;

            try
            {
                if (row == null)
                {
                    newRow = true;

                    row = dckTable.NewDockingModuleOptionsRow();
                }

                row.Profile = ProfileName;

                #region Docking Vector

                // The docking-vector time span and the bow/stern vector flag come from
                // NavigationManager; the rollover options below come from DockingSettings.
                row.DockingVectorTime = NavigationManager.DockingVectorTimeSpan;

                row.DisplayBowAndSternVectors = NavigationManager.ShowBowSternVectorInChartView;

                #endregion

                #region Docking Rollover Display

                row.ShowDistanceIndicators = DockingSettings.ShowDistanceBoxes;

                row.ShowApproachAngle = DockingSettings.ShowApproachAngle;

                row.ShowDockBearing = DockingSettings.ShowDockBearing;

                row.ShowDockName = DockingSettings.ShowDockNames;

                row.DecimalPlaces = DockingSettings.DecimalPlaces;

                // Units is stored as the integer value of its enum.
                row.Units = (int)DockingSettings.Units;

                #endregion

                #region Docking Points

                BoatDockingPoints boatDockingPoints = dckManager.DockingPoints;

                // The model name selects which set of columns receives the point flags, and each
                // point index maps to one fixed column. The order of points in BoatDockingPoints
                // must therefore match these cases. Indexes past the last case are ignored, and
                // models other than Ship, Ship2 and Boat save no point flags.
                string modelName = Options.Instance.Shape.Name;

                if (!string.IsNullOrEmpty(modelName))
                {
                    if (modelName.Equals("Ship"))
                    {
                        // The Ship model maps seven points, indexes 0 through 6, from the bow
                        // round the starboard side to the port front edge.
                        for (int i = 0; i < boatDockingPoints.Count; ++i)
                        {
                            DockingPoint pt = boatDockingPoints.GetDockingPoint(i);

                            switch (i)
                            {
                                case 0:
                                    row.ShipBowPoint = pt.IsOn;
                                    break;
                                case 1:
                                    row.ShipStarboardFrontEdgePoint = pt.IsOn;
                                    break;
                                case 2:
                                    row.ShipStarboardSidePoint = pt.IsOn;
                                    break;
                                case 3:
                                    row.ShipStarboardSternPoint = pt.IsOn;
                                    break;
                                case 4:
                                    row.ShipPortSternPoint = pt.IsOn;
                                    break;
                                case 5:
                                    row.ShipPortSidePoint = pt.IsOn;
                                    break;
                                case 6:
                                    row.ShipPortFrontEdgePoint = pt.IsOn;
                                    break;
                            }
                        }

                        // This return exits inside the try, so the finally block still adds and
                        // commits the row. It also skips the Ship2 and Boat branches below.
                        return;
                    }
                }

                //Ship2
                if (!string.IsNullOrEmpty(modelName) && modelName.Equals("Ship2"))
                {
                    // The Ship2 model maps nine points, adding back-edge points on each side
                    // compared with Ship.
                    for (int i = 0; i < boatDockingPoints.Count; ++i)
                    {
                        DockingPoint pt = boatDockingPoints.GetDockingPoint(i);

                        switch (i)
                        {
                            case 0:
                                row.Ship2BowPoint = pt.IsOn; break;
                            case 1:
                                row.Ship2StarboardFrontEdgePoint = pt.IsOn; break;
                            case 2:
                                row.Ship2StarboardSidePoint = pt.IsOn; break;
                            case 3:
                                row.Ship2StarboardBackEdgePoint = pt.IsOn; break;
                            case 4:
                                row.Ship2StarboardSternPoint = pt.IsOn; break;
                            case 5:
                                row.Ship2PortSternPoint = pt.IsOn; break;
                            case 6:
                                row.Ship2PortBackEdgePoint = pt.IsOn; break;
                            case 7:
                                row.Ship2PortSidePoint = pt.IsOn; break;
                            case 8:
                                row.Ship2PortFrontEdgePoint = pt.IsOn; break;
                        }
                    }
                }

                //Boat
                else if (!string.IsNullOrEmpty(modelName))
                {
                    if (modelName.Equals("Boat"))
                    {
                        // The Boat model maps eleven points, with separate front-side and
                        // back-side points on each side.
                        for (int i = 0; i < boatDockingPoints.Count; ++i)
                        {
                            DockingPoint pt = boatDockingPoints.GetDockingPoint(i);

                            switch (i)
                            {
                                case 0:
                                    row.BoatBowPoint = pt.IsOn;
                                    break;
                                case 1:
                                    row.BoatStarboardFrontEdgePoint = pt.IsOn;
                                    break;
                                case 2:
                                    row.BoatStarboardFrontSidePoint = pt.IsOn;
                                    break;
                                case 3:
                                    row.BoatStarboardBackSidePoint = pt.IsOn;
                                    break;
                                case 4:
                                    row.BoatStarboardBackEdgePoint = pt.IsOn;
                                    break;
                                case 5:
                                    row.BoatStarboardSternPoint = pt.IsOn;
                                    break;
                                case 6:
                                    row.BoatPortSternPoint = pt.IsOn;
                                    break;
                                case 7:
                                    row.BoatPortBackEdgePoint = pt.IsOn;
                                    break;
                                case 8:
                                    row.BoatPortBackSidePoint = pt.IsOn;
                                    break;
                                case 9:
                                    row.BoatPortFrontSidePoint = pt.IsOn;
                                    break;
                                case 10:
                                    row.BoatPortFrontEdgePoint = pt.IsOn;
                                    break;
                            }
                        }
                    }
                }
                #endregion

            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Error saving Chart View Options.");
            }
            finally
            {
                if (newRow)
                {
                    dckTable.Rows.Add(row);
                }

                // The row is committed even when the model name matched no branch, so the vector
                // and rollover settings are kept on their own.
                row.AcceptChanges();
                dckTable.AcceptChanges();
            }

        }

        #endregion
    }
}
