/*
 * Copies per-profile settings between live application components and rows of the profile data
 * set, keyed by ProfileName: track-to-route converter options, window positions and device wizard
 * check boxes, the AIS target list's columns, sort and watch list, dead-reckoning options, and
 * stored chart positions. Components are fetched by name from ComponentToolbox, and much of the
 * state lives in static members of AISTargetListControl, DeviceWizardWindow, StoredPositionsCell
 * and QuadChartViewControl. Every save method finds the profile's row or creates one, copies
 * values inside a try, then in finally adds any new row to its table and calls AcceptChanges.
 * Every load method returns without changes when the profile has no row, and logs failures to
 * ErrorLog instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using AlreRo.Common;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.WPFControls.CellWPFs;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Profiles
{
    public partial class ProfileManager
    {
        /// <summary>
        /// Writes the TrackToRouteConverterOptions component's thresholds into the profile's
        /// TrackToRouteOptions row, creating that row the first time a profile is saved.
        /// </summary>
        private void SaveTrackToRouteOptions()
        {
            // When the component has not been registered there is nothing to save, so the method
            // leaves the table untouched and no new row is created.
            TrackToRouteConverterOptions trtOpt = ComponentToolbox.GetComponent("TrackToRouteConverterOptions") as TrackToRouteConverterOptions;

            if (trtOpt == null)
            {
                return;
            }

            ProfileData.TrackToRouteOptionsDataTable dt = mDataSet.TrackToRouteOptions;

            ProfileData.TrackToRouteOptionsRow row = dt.FindByProfile(ProfileName);

            // Records whether the row is new, so finally knows to add it to the table; a row from
            // NewTrackToRouteOptionsRow is detached until Rows.Add is called.
            bool AddNew = false;
            try
            {
                if (row == null)
                {

                    AddNew = true;
                    row = dt.NewTrackToRouteOptionsRow();
                }

                row.Profile = ProfileName;
                // Only BaseValue is stored, so the unit in which each quantity is shown does not
                // affect what is persisted.
                row.CourseChangeAngle = trtOpt.CourseChange.BaseValue;
                row.MinDistance = trtOpt.MinimumDistance.BaseValue;
                row.SpeedChange = trtOpt.SpeedChange.BaseValue;
                row.StoppedSpeed = trtOpt.StoppedSpeed.BaseValue;
                row.UseMinDistance = trtOpt.UseMinimumDistance;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error saving Track to Route Converter Options.");
            }
            finally
            {

                // Runs even if copying a field threw, so a new row is still added, holding
                // whatever fields were set before the failure.
                if (AddNew)
                {
                    dt.Rows.Add(row);
                }

                // AcceptChanges on the row and then the table marks these edits as the unchanged
                // baseline in the data set, so they are no longer reported as pending changes.
                row.AcceptChanges();

                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Restores alarm dialog layout, device manager position and device wizard check boxes from
        /// the profile's WPFSizing row; it is the reverse of SaveWPFSizings field for field.
        /// </summary>
        private void LoadWPFSizings()
        {
            try
            {
                ProfileData.WPFSizingDataTable dt = mDataSet.WPFSizing;

                ProfileData.WPFSizingRow row = dt.FindByProfile(ProfileName);

                // A profile that has never been saved keeps the values already held by the
                // components.
                if (row == null)
                {
                    return;
                }

                AlarmManager manager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");

                Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;

                // The assignments run in order inside one try, so an exception partway through
                // leaves the earlier fields restored and the later ones at their current values.
                manager.mShowMain = row.ShowMain;
                manager.mShowNavObj = row.ShowNavObj;
                manager.mShowUtilities = row.ShowUtilities;
                manager.mDialogX = row.AlarmDialogX;
                manager.mDialogY = row.AlarmDialogY;

                options.DeviceManagerX = row.DeviceManagerX;
                options.DeviceManagerY = row.DeviceManagerY;

                // These flags are static on DeviceWizardWindow, so they apply to every wizard
                // instance, not to one open window.
                DeviceWizardWindow.GpsChecked = row.GpsChecked;
                DeviceWizardWindow.AisChecked = row.AisChecked;
                DeviceWizardWindow.GyroChecked = row.GyroChecked;
                DeviceWizardWindow.ArpaChecked = row.ArpaChecked;
                DeviceWizardWindow.AnemometerChecked = row.AnemometerChecked;
                DeviceWizardWindow.DepthChecked = row.DepthSounderChecked;
                DeviceWizardWindow.AutopilotChecked = row.AutopilotChecked;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error loading WPF Sizes");
            }
        }

        /// <summary>
        /// Captures the alarm manager's panel flags and dialog position, the device manager
        /// position and the device wizard check boxes into the profile's WPFSizing row.
        /// </summary>
        private void SaveWPFSizings()
        {
            ProfileData.WPFSizingDataTable dt = mDataSet.WPFSizing;

            ProfileData.WPFSizingRow row = dt.FindByProfile(ProfileName);

            AlarmManager manager = (AlarmManager)ComponentToolbox.GetComponent("AlarmManager");

            Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;

            bool AddNew = false;
            try
            {
                if (row == null)
                {
                    AddNew = true;
                    row = dt.NewWPFSizingRow();
                }

                row.Profile = ProfileName;
                row.ShowMain = manager.mShowMain;
                row.ShowNavObj = manager.mShowNavObj;
                row.ShowUtilities = manager.mShowUtilities;
                row.AlarmDialogX = manager.mDialogX;
                row.AlarmDialogY = manager.mDialogY;

                // If Options were not created before we cant access device manager props.
                if (options != null)
                {
                    row.DeviceManagerX = options.DeviceManagerX;
                    row.DeviceManagerY = options.DeviceManagerY;
                }
                row.GpsChecked = DeviceWizardWindow.GpsChecked;
                row.AisChecked = DeviceWizardWindow.AisChecked;
                row.GyroChecked = DeviceWizardWindow.GyroChecked;
                row.ArpaChecked = DeviceWizardWindow.ArpaChecked;
                row.AnemometerChecked = DeviceWizardWindow.AnemometerChecked;
                row.DepthSounderChecked = DeviceWizardWindow.DepthChecked;
                row.AutopilotChecked = DeviceWizardWindow.AutopilotChecked;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error saving WPF Sizings.");
            }
            finally
            {
                // row can still be null here if NewWPFSizingRow threw, so the add and
                // AcceptChanges are guarded; the table-level AcceptChanges runs regardless.
                if (row != null)
                {
                    if (AddNew)
                    {
                        dt.Rows.Add(row);
                    }

                    row.AcceptChanges();
                }

                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Saves the AIS target list's sort, font, watch list and each column's width, order and
        /// visibility into the profile's AISListState row, reading from the live
        /// AISTargetListControl.mInstance and its static members.
        /// </summary>
        private void SaveAISListState()
        {
            // ListVisible is true when no control instance exists; in that case only the Profile
            // field is written, and the row keeps its earlier column, sort and watch list values.
            bool ListVisible = AISTargetListControl.mInstance == null;
            GridView GV = null;
            List<GridViewColumn> HiddenColumns = null;
            if (!ListVisible)
            {
                // The GridView and the list of columns the user removed are captured up front;
                // both feed the column loops below.
                GV = AISTargetListControl.mInstance.FindName("TargetsGV") as GridView;
                HiddenColumns = AISTargetListControl.RemovedColumns;
            }

            ProfileData.AISListStateDataTable dt = mDataSet.AISListState;

            ProfileData.AISListStateRow row = dt.FindByProfile(ProfileName);
            bool AddNew = false;
            try
            {

                if (row == null)
                {
                    AddNew = true;
                    row = dt.NewAISListStateRow();
                }

                row.Profile = ProfileName;
                //Sorting info
                int index = 0;
                if (!ListVisible)
                {
                    ListView TargetsListView = AISTargetListControl.mInstance.FindName("TargetsListView") as ListView;
                    // The first sort description on the list view's items supplies direction and
                    // property; WatchListHidden and FontSize are saved only when such a
                    // description exists.
                    if (TargetsListView != null && TargetsListView.Items.SortDescriptions.Count > 0)
                    {
                        System.ComponentModel.SortDescription aSort = TargetsListView.Items.SortDescriptions[0];
                        row.AscendingSort = aSort.Direction == ListSortDirection.Ascending;
                        row.SortBy = aSort.PropertyName;
                        row.WatchListHidden = AISTargetListControl.WatchListHidden;
                        row.FontSize = AISTargetListControl.Font;
                    }

                    // The control's static SortBy and AscendingSort then replace what came from
                    // the sort description, so the stored sort always matches the static values.
                    if (AISTargetListControl.SortBy != row.SortBy)
                    {
                        row.SortBy = AISTargetListControl.SortBy;
                    }

                    row.AscendingSort = AISTargetListControl.AscendingSort;

                    // index runs across visible columns and then hidden ones, so hidden columns
                    // are ordered after all visible ones; with three visible and two hidden
                    // columns, the visible get 0, 1, 2 and the hidden 3, 4.
                    if (GV != null)
                    {
                        // Visible Columns.
                        foreach (GridViewColumn column in GV.Columns)
                        {
                            // Each header must be a TextBlock whose text maps, through
                            // getDBVarName, to a column prefix in the table; a header of another
                            // type throws and ends the save inside the catch.
                            string header = getDBVarName(((TextBlock)column.Header).Text);

                            // The DataRow string indexer builds column names such as
                            // CallSignWidth; if a name has no matching column it throws, so later
                            // columns and the watch list are not saved.
                            row[header + "Width"] = column.Width;
                            row[header + "Index"] = index;
                            row[header + "Visible"] = true;
                            index++;
                        }
                    }

                    // Hidden Columns.
                    if (HiddenColumns != null)
                    {
                        // Removed columns keep their width and continue the index count after the
                        // visible ones, with Visible set to false so LoadAISListState can hide
                        // them again.
                        foreach (GridViewColumn column in HiddenColumns)
                        {
                            string header = getDBVarName(((TextBlock)column.Header).Text);

                            row[header + "Width"] = column.Width;
                            row[header + "Index"] = index;
                            row[header + "Visible"] = false;
                            index++;
                        }
                    }

                    // Each MMSI is written followed by a space, so {123, 456} becomes "123 456 ";
                    // LoadAISListState splits on spaces and drops the trailing empty entry.
                    if (AISTargetListControl.WatchListMMSIs != null)
                    {
                        string data = string.Empty;
                        foreach (int mmsi in AISTargetListControl.WatchListMMSIs)
                        {
                            data = data + mmsi.ToString() + " ";
                        }
                        row.WatchList = data;
                    }
                }
            }
            catch (Exception e)
            {
                // The error is logged by message only; finally still adds a new row and accepts
                // it, keeping any fields set before the failure.
                ErrorLog.Add("Error saving AIS List Column State.", e.Message);
            }
            finally
            {
                // row is null only if NewAISListStateRow itself threw; that case is logged with
                // the table name instead of being added.
                if (row != null)
                {
                    if (AddNew)
                    {
                        dt.Rows.Add(row);
                    }
                    row.AcceptChanges();
                }
                else
                {
                    ErrorLog.Add("ProfileManager.SaveAisListState - null row found" + Environment.NewLine + dt.TableName);
                }

                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Gets the reference that is used in our database. Some column names we 
        /// use come back differently than what we want to save as.
        /// IE. Call Sign = CallSign.
        /// 
        /// We Dont pass in references to the column header because they need to be localized.
        /// </summary>
        /// <param name="name">Name of the column when pushed to database</param>
        /// <returns></returns>
        private string getDBVarName(string name)
        {
            // Matching is exact and case-sensitive on the header text; the returned prefix is
            // joined with Width, Index or Visible to form a column name, e.g. "Call Sign" gives
            // CallSignWidth, CallSignIndex and CallSignVisible.
            if (name.Equals("Beam"))
            {
                return "Width";
            }

            if (name.Equals("Call Sign"))
            {
                return "CallSign";
            }

            if (name.Equals("Type"))
            {
                return "ShipType";
            }

            if (name.Equals("Cargo"))
            {
                return "CargoType";
            }

            if (name.Equals("Position Acc."))
            {
                return "PositionAccuracy";
            }

            if (name.Equals("IMO Num."))
            {
                return "IMONumber";
            }

            if (name.Equals("Nav. Status"))
            {
                return "NavStatus";
            }

            if (name.Equals("ETA to Dest."))
            {
                return "ETA";
            }

            if (name.Equals("MP"))
            {
                return "MeetingPlace";
            }

            if (name.Equals("MP Time/Date"))
            {
                return "MeetingTime";
            }

            // Names with no mapping are used as they are, so "COG" addresses COGWidth; such a
            // header must therefore already equal a column prefix in the table.
            return name;
        }

        /// <summary>
        /// Rebuilds the AIS target list's column states, sort, font size and watch list from the
        /// profile's AISListState row, writing them into AISTargetListControl's static members.
        /// </summary>
        private void LoadAISListState()
        {
            try
            {
                ProfileData.AISListStateDataTable dt = mDataSet.AISListState;

                ProfileData.AISListStateRow row = dt.FindByProfile(ProfileName);

                if (row == null)
                {
                    return;
                }

                // One ColumnState is built per stored column, each pairing a header with that
                // column's Index, Width and Visible fields; a fresh instance is created before
                // each one so the list entries are distinct objects.
                List<ColumnState> CS = new List<ColumnState>();
                ColumnState state = new ColumnState();

                // Headers use the display text that getDBVarName maps from, so "Call Sign" here
                // matches the CallSign fields used when saving.
                state.mHeader = "Age";
                state.mIndex = row.AgeIndex;
                state.mWidth = row.AgeWidth;
                state.mVisible = row.AgeVisible;

                CS.Add(state);
                state = new ColumnState();
                state.mHeader = "BRG";
                state.mIndex = row.BRGIndex;
                state.mWidth = row.BRGWidth;
                state.mVisible = row.BRGVisible;

                CS.Add(state);
                state = new ColumnState();
                state.mHeader = "Call Sign";
                state.mIndex = row.CallSignIndex;
                state.mWidth = row.CallSignWidth;
                state.mVisible = row.CallSignVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Class";
                state.mIndex = row.ClassIndex;
                state.mWidth = row.ClassWidth;
                state.mVisible = row.ClassVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Distance";
                state.mIndex = row.DistanceIndex;
                state.mWidth = row.DistanceWidth;
                state.mVisible = row.DistanceVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "CPA";
                state.mIndex = row.CPAIndex;
                state.mWidth = row.CPAWidth;
                state.mVisible = row.CPAVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "TCPA";
                state.mIndex = row.TCPAIndex;
                state.mWidth = row.TCPAWidth;
                state.mVisible = row.TCPAVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "COG";
                state.mIndex = row.COGIndex;
                state.mWidth = row.COGWidth;
                state.mVisible = row.COGVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "SOG";
                state.mIndex = row.SOGIndex;
                state.mWidth = row.SOGWidth;
                state.mVisible = row.SOGVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Draft";
                state.mIndex = row.DraftIndex;
                state.mWidth = row.DraftWidth;
                state.mVisible = row.DraftVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Name";
                state.mIndex = row.NameIndex;
                state.mWidth = row.NameWidth;
                state.mVisible = row.NameVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "MMSI";
                state.mIndex = row.MMSIIndex;
                state.mWidth = row.MMSIWidth;
                state.mVisible = row.MMSIVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Length";
                state.mIndex = row.LengthIndex;
                state.mWidth = row.LengthWidth;
                state.mVisible = row.LengthVisible;
                CS.Add(state);

                state = new ColumnState();
                // This entry uses the header "Width" and reads the WidthWidth, WidthIndex and
                // WidthVisible fields, the same fields a "Beam" header is saved into.
                state.mHeader = "Width";
                state.mIndex = row.WidthIndex;
                state.mWidth = row.WidthWidth;
                state.mVisible = row.WidthVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Type";
                state.mIndex = row.ShipTypeIndex;
                state.mWidth = row.ShipTypeWidth;
                state.mVisible = row.ShipTypeVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Cargo";
                state.mIndex = row.CargoTypeIndex;
                state.mWidth = row.CargoTypeWidth;
                state.mVisible = row.CargoTypeVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Position";
                state.mIndex = row.PositionIndex;
                state.mWidth = row.PositionWidth;
                state.mVisible = row.PositionVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Position Acc.";
                state.mIndex = row.PositionAccuracyIndex;
                state.mWidth = row.PositionAccuracyWidth;
                state.mVisible = row.PositionAccuracyVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Heading";
                state.mIndex = row.HeadingIndex;
                state.mWidth = row.HeadingWidth;
                state.mVisible = row.HeadingVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "ROT";
                state.mIndex = row.ROTIndex;
                state.mWidth = row.ROTWidth;
                state.mVisible = row.ROTVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Nav. Status";
                state.mIndex = row.NavStatusIndex;
                state.mWidth = row.NavStatusWidth;
                state.mVisible = row.NavStatusVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "IMO Num.";
                state.mIndex = row.IMONumberIndex;
                state.mWidth = row.IMONumberWidth;
                state.mVisible = row.IMONumberVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "Destination";
                state.mIndex = row.DestinationIndex;
                state.mWidth = row.DestinationWidth;
                state.mVisible = row.DestinationVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "ETA to Dest.";
                state.mIndex = row.ETAIndex;
                state.mWidth = row.ETAWidth;
                state.mVisible = row.ETAVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "MP";
                state.mIndex = row.MeetingPlaceIndex;
                state.mWidth = row.MeetingPlaceWidth;
                state.mVisible = row.MeetingPlaceVisible;
                CS.Add(state);

                state = new ColumnState();
                state.mHeader = "MP Time/Date";
                state.mIndex = row.MeetingTimeIndex;
                state.mWidth = row.MeetingTimeWidth;
                state.mVisible = row.MeetingTimeVisible;
                CS.Add(state);


                // Column states are handed to the control before the sort is checked, so a bad
                // stored sort property does not affect column layout.
                AISTargetListControl.ColumnStates = CS.ToArray();

                state = new ColumnState();
                state.mHeader = row.SortBy;

                // The stored sort property counts only if it equals one of the column headers
                // above, compared exactly.
                bool found = false;
                foreach (ColumnState s in CS)
                {
                    string header = s.mHeader;
                    if (header.Equals(row.SortBy))
                    {
                        found = true;
                    }                    
                }

                if (found)
                {
                    AISTargetListControl.SortBy = row.SortBy;
                }
                else
                {
                    // An unknown or empty stored sort property falls back to sorting by Name.
                    AISTargetListControl.SortBy = "Name";
                }

                AISTargetListControl.AscendingSort = row.AscendingSort;
                AISTargetListControl.Font = row.FontSize;
                AISTargetListControl.WatchListHidden = row.WatchListHidden;
                // The watch list is cleared before parsing, so the loaded list contains only the
                // stored MMSIs, not a merge with the current ones.
                AISTargetListControl.WatchListMMSIs.Clear();
                // Empty entries from a trailing or doubled space are skipped by the IsNullOrEmpty
                // test below.
                string[] MmsIs = row.WatchList.Split(' ');
                foreach(string s in MmsIs)
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(s))
                        {
                            // An entry consisting of exactly two double-quote characters is
                            // skipped instead of being parsed.
                            if (s.Equals("\"\""))
                            {
                                continue;
                            }
                            int iVal = int.Parse(s);

                            // Duplicate MMSIs in the stored string are added only once.
                            if (!AISTargetListControl.WatchListMMSIs.Contains(iVal))
                            {
                                AISTargetListControl.WatchListMMSIs.Add(iVal);
                            }

                        }
                    }
                    catch
                    {
                        // A non-numeric or out-of-range entry is dropped here, and parsing
                        // continues with the next entry.
                        Console.WriteLine();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error Loading AIS-List State");
            }
        }

        /// <summary>
        /// Restores course, enable flag and speed of the DeadReckoningOptions component from the
        /// profile's DeadReckoningOptions row.
        /// </summary>
        private void LoadDeadReckoningOptions()
        {
            try
            {

                DeadReckoningOptions opt = ComponentToolbox.GetComponent("DeadReckoningOptions") as DeadReckoningOptions;

                if (opt == null)
                {
                    return;
                }
                ProfileData.DeadReckoningOptionsDataTable dt = mDataSet.DeadReckoningOptions;
                ProfileData.DeadReckoningOptionsRow row = dt.FindByProfile(ProfileName);

                if (row == null)
                {
                    return;
                }

                // The stored numbers are the BaseValue written by SaveDeadReckoningOptions, so
                // CreateDefault rebuilds the Angle and Speed from those base values.
                opt.TrueCourse = Angle.CreateDefault(row.CourseAngle);
                opt.EnableDeadReckoning = row.EnableWhenNoPositionFix;
                opt.DeadReckoningSpeed = Speed.CreateDefault(row.Speed);
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error loading Dead-Reckoning Options");
            }
        }

        /// <summary>
        /// Writes the DeadReckoningOptions component's course, enable flag and speed into the
        /// profile's row, creating the row if needed; nothing is saved when the component is
        /// absent.
        /// </summary>
        private void SaveDeadReckoningOptions()
        {
            DeadReckoningOptions opt = ComponentToolbox.GetComponent("DeadReckoningOptions") as DeadReckoningOptions;

            if (opt == null)
            {
                return;
            }

            ProfileData.DeadReckoningOptionsDataTable dt = mDataSet.DeadReckoningOptions;
            ProfileData.DeadReckoningOptionsRow row = dt.FindByProfile(ProfileName);
            bool AddNew = false;
            try
            {
                if (row == null)
                {
                    AddNew = true;
                    row = dt.NewDeadReckoningOptionsRow();
                }

                row.Profile = ProfileName;
                row.CourseAngle = opt.TrueCourse.BaseValue;
                row.EnableWhenNoPositionFix = opt.EnableDeadReckoning;
                row.Speed = opt.DeadReckoningSpeed.BaseValue;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error saving DR Options.");
            }
            finally
            {
                // A new row is added even when copying failed, and both row and table are accepted
                // so the edits become the unchanged baseline.
                if (AddNew)
                {
                    dt.Rows.Add(row);
                }
                row.AcceptChanges();
                dt.AcceptChanges();
            }
        }

        /// <summary>
        /// Rebuilds StoredPositionsCell's list and the four QuadChartViewControl corner positions
        /// from the profile's StoredPositions row, then refreshes the quad chart's dropdowns.
        /// </summary>
        private void LoadStoredPositions()
        {
            try
            {

                // Loading stops here when the DeadReckoningOptions component is absent, though
                // nothing from it is read below.
                DeadReckoningOptions opt = ComponentToolbox.GetComponent("DeadReckoningOptions") as DeadReckoningOptions;

                if (opt == null)
                {
                    return;
                }

                ProfileData.StoredPositionsDataTable dt = mDataSet.StoredPositions;
                ProfileData.StoredPositionsRow row = dt.FindByProfile(ProfileName);

                if (row == null)
                {
                    return;
                }

                // Names, descriptions, positions and scales are pipe-separated lists read in
                // parallel, so entry i of each belongs to the same stored position.
                string[] names = row.Names.Split('|');
                string[] descriptions = row.Descriptions.Split('|');
                string[] positions = row.Positions.Split('|');
                string[] scales = row.Scales.Split('|');

                // The list is cleared before the corners are parsed, so if a corner throws, the
                // list stays empty and the dropdowns are not reset.
                StoredPositionsCell.StoredPositions.Clear();

                // Each corner is "lat,lon" parsed with the invariant culture, as SaveStoredPositions
                // writes it; fewer than two parts leaves that corner untouched, while a non-numeric
                // part throws and skips all later corners and the list.
                string[] coordinate = row.TopLeftCoord.Split(',');
                if (coordinate.Length >= 2)
                {
                    double lat = double.Parse(coordinate[0], CultureInfo.InvariantCulture);
                    double longitude = double.Parse(coordinate[1], CultureInfo.InvariantCulture);
                    Coordinate coord = new Coordinate(lat, longitude);
                    
                    QuadChartViewControl.TopLeftStoredPosition = new StoredPosition(row.TopLeftName, coord);
                }

                coordinate = row.TopRightCoord.Split(',');
                if (coordinate.Length >= 2)
                {
                    double lat = double.Parse(coordinate[0], CultureInfo.InvariantCulture);
                    double longitude = double.Parse(coordinate[1], CultureInfo.InvariantCulture);
                    Coordinate coord = new Coordinate(lat, longitude);
                    
                    QuadChartViewControl.TopRightStoredPosition = new StoredPosition(row.TopRightName, coord);
                }

                coordinate = row.BotLeftCoord.Split(',');

                if (coordinate.Length >= 2)
                {
                    double lat = double.Parse(coordinate[0], CultureInfo.InvariantCulture);
                    double longitude = double.Parse(coordinate[1], CultureInfo.InvariantCulture);
                    Coordinate coord = new Coordinate(lat, longitude);
                    
                    QuadChartViewControl.BotLeftStoredPosition = new StoredPosition(row.BotLeftName, coord);
                }

                coordinate = row.BotRightCoord.Split(',');
                if (coordinate.Length >= 2)
                {
                    double lat = double.Parse(coordinate[0], CultureInfo.InvariantCulture);
                    double longitude = double.Parse(coordinate[1], CultureInfo.InvariantCulture);
                    Coordinate coord = new Coordinate(lat, longitude);

                    QuadChartViewControl.BotRightStoredPosition = new StoredPosition(row.BotRightName, coord);
                }

                // Positions drives the loop; an index past the end of names, descriptions or
                // scales throws for that entry only and is logged below.
                for (int i = 0; i < positions.Length; i++)
                {
                    try
                    {
                        // An empty position entry, as produced by a trailing pipe, is skipped
                        // without an error.
                        if (string.IsNullOrEmpty(positions[i]))
                        {
                            continue;
                        }
                        // Each position is "lat,lon" parsed with the invariant culture, so a
                        // decimal point is expected whatever the current culture; an entry with
                        // fewer than two parts throws and is skipped.
                        string[] pos = positions[i].Split(',');
                        double lat = double.Parse(pos[0], CultureInfo.InvariantCulture);
                        double lon = double.Parse(pos[1], CultureInfo.InvariantCulture);
                        StoredPosition store = new StoredPosition(names[i],
                            new Coordinate(lat, lon));
                        store.Description = descriptions[i];
                        // The scale must be a whole number in the current culture's integer
                        // format; otherwise the entry throws and is not added.
                        store.Scale = int.Parse(scales[i]);
                        StoredPositionsCell.StoredPositions.Add(store);
                    }
                    catch (Exception e) 
                    {
                        // A failure on one entry is logged and the loop continues, so one
                        // malformed position does not prevent the rest from loading.
                        ErrorLog.Add(e, "ProfileManager.LoadStoredPositions()");
                    }
                }

                // Reset the dropdowns on the quad chart.
                QuadChartViewControl.ResetStoredPositions(StoredPositionsCell.StoredPositions);
            }
            catch (Exception e)
            {
                // Reached from a corner parse failure or a missing field on the row; positions
                // already applied stay in place.
                ErrorLog.Add(e, "Error loading stored positions.");
            }
        }
    }
}
