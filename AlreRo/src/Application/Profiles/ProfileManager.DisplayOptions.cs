/*
 * Moves per-profile display settings between live application components and the typed dataset
 * mDataSet, which holds one row per profile in each option table, keyed by ProfileName. The load
 * methods find the profile's row and push its values into a component fetched from
 * ComponentToolbox. The save methods find or create the row, copy the component's current values
 * into it, add a new row to its table, and then call AcceptChanges. Most methods return quietly
 * when their component or row is missing, and log exceptions through ErrorLog instead of
 * rethrowing. LoadS63Info copies the S63 row from mDataSet into the dataset of the ProfileManager
 * component, using EscapeFilterValue to build its row filters.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Principal;

using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.Units;

using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping.View;

using AlreRo.Common.Interactive.Options;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Fundamental.Utility.Units.Struct;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;


namespace AlreRo.Application.Profiles
{
    /// <summary>
    /// This class provide basic functionality for loading Profiles.
    /// </summary>
    public partial class ProfileManager
    {
        #region Fields

        #endregion

        #region Events

        #endregion

        #region Properties

        #endregion

        #region Constructor and Destructor

        #endregion

        #region Public Methods

        #endregion

        #region Private Methods
        /// <summary>
        /// Load the color options.
        /// </summary>
        private void LoadColorOptions()
        {
            // The lookup and all assignments sit inside the try, so any exception is logged by the
            // catch below and the method stops. Colors already assigned before the failure stay
            // applied.
            try
            {
                // The as-cast yields null when the lookup result is not a ProgramColors, and the
                // method then loads nothing.
                ProgramColors colors = ComponentToolbox.GetComponent("ProgramColors") as ProgramColors;
                if (colors == null)
                {
                    return;
                }
                ProfileData.ColorOptionsDataTable table = mDataSet.ColorOptions;
                // A profile that never saved colors has no row here, so the colors currently in
                // use are left as they are.
                ProfileData.ColorOptionsRow row = table.FindByProfile(ProfileName);
                if (row == null)
                {
                    return;
                }
                // SaveColorOptions stores each color as its ToArgb integer, and FromArgb reverses
                // that. For example, a stored -16777216 (0xFF000000) becomes opaque black.
                Color backColorDay = Color.FromArgb(row.DayBackColor);
                Color foreColorDay = Color.FromArgb(row.DayForeColor);
                Color textForeColorDay = Color.FromArgb(row.DayTextColor);
                Color backColorDusk = Color.FromArgb(row.DuskBackColor);
                Color foreColorDusk = Color.FromArgb(row.DuskForeColor);
                Color textForeColorDusk = Color.FromArgb(row.DuskTextColor);
                Color backColorNight = Color.FromArgb(row.NightBackColor);
                Color foreColorNight = Color.FromArgb(row.NightForeColor);
                Color textForeColorNight = Color.FromArgb(row.NightTextColor);
                // Set when any of the nine colors differs from the value in use. This lets
                // OnColorsChanged run once after all assignments instead of once per property, and
                // not at all when the profile matches what is already set.
                bool refreshTimer = false;
                // System.Drawing color equality also compares the known-color name. A current
                // named color such as Color.Black therefore counts as different from the same ARGB
                // built by FromArgb, and it is reassigned.
                if (colors.BackColor_Day != backColorDay)
                {
                    colors.BackColor_Day = backColorDay;
                    refreshTimer = true;
                }
                if (colors.ForeColor_Day != foreColorDay)
                {
                    colors.ForeColor_Day = foreColorDay;
                    refreshTimer = true;
                }
                if (colors.TextBackColor_Day != textForeColorDay)
                {
                    colors.TextBackColor_Day = textForeColorDay;
                    refreshTimer = true;
                }
                if (colors.BackColor_Dusk != backColorDusk)
                {
                    colors.BackColor_Dusk = backColorDusk;
                    refreshTimer = true;
                }
                if (colors.ForeColor_Dusk != foreColorDusk)
                {
                    colors.ForeColor_Dusk = foreColorDusk;
                    refreshTimer = true;
                }
                if (colors.TextBackColor_Dusk != textForeColorDusk)
                {
                    colors.TextBackColor_Dusk = textForeColorDusk;
                    refreshTimer = true;
                }
                if (colors.BackColor_Night != backColorNight)
                {
                    colors.BackColor_Night = backColorNight;
                    refreshTimer = true;
                }
                if (colors.ForeColor_Night != foreColorNight)
                {
                    colors.ForeColor_Night = foreColorNight;
                    refreshTimer = true;
                }
                if (colors.TextBackColor_Night != textForeColorNight)
                {
                    colors.TextBackColor_Night = textForeColorNight;
                    refreshTimer = true;
                }
                // Runs only after every day, dusk and night slot has been updated, so whatever it
                // triggers sees the complete palette rather than a partly updated one.
                if (refreshTimer)
                {
                    colors.OnColorsChanged();
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller does not see the
                // failure.
                ErrorLog.Add(ex, "Error loading Color Options");
            }
        }

        /// <summary>
        /// Save the options that save General Options.
        /// </summary>
        private void SaveGeneralOptions()
        {
            // Unlike the load methods, the lookup and FindByProfile sit outside the try. An
            // exception there reaches the caller instead of ErrorLog.
            Option options = ComponentToolbox.GetComponent("GeneralOptions") as Option;
            if (options == null)
            {
                return;
            }
            ProfileData.GeneralOptionsDataTable table = mDataSet.GeneralOptions;
            ProfileData.GeneralOptionsRow row = table.FindByProfile(ProfileName);
            // Records whether the row came from NewGeneralOptionsRow. Such a row is detached and
            // must be added to table.Rows in the finally block, while a row found by FindByProfile
            // is already in the table.
            bool newRow = false;
            try
            {
                if (row == null)
                {
                    newRow = true;
                    row = table.NewGeneralOptionsRow();
                }
                // Writing the key on every pass gives a new row the Profile value that
                // FindByProfile searches on the next time.
                row.Profile = ProfileName;
                row.AutoLoadChartsInSingleChartMode = options.AutoLoadCharts;
                row.BiDirectionalDistanceTools = options.BiDirectionalDistanceTools;
                row.Bold = options.BoldFont;
                row.ChartBorders = options.ChartBorders;
                row.ConfirmExitDialog = options.ConfirmExit;
                // Measured quantities are stored as plain numbers taken from BaseValue, not as
                // unit-bearing objects. Code that reads them back must rebuild them in that same
                // base.
                row.CostOfFuel = options.CostOfFuel.BaseValue;
                row.DefaultRouteSpeed = options.DefaultRouteSpeed.BaseValue;
                row.DrawActiveTrackPoints = options.DrawActiveTrackPoints;
                row.DrawWaypointIcons = options.DrawWaypointIcons;
                row.MarkerNames = options.MarkerNames;
                row.RouteArrows = options.RouteArrows;
                row.RouteLegInfo = options.RouteLegInfo;
                row.RouteLegWidth = options.RouteLegWidth;
                row.QuickInfoDisplayEnum = options.QuickInfoDisplay;
                row.ShowWaypointNames = options.ShowWaypointNames;
                row.RouteArrowsAtHead = options.DisplayArrowAtHead;
                row.ShowXTD = options.ShowXtd;
                row.ShowXTDOutlines = options.ShowXtdOutlines;
                row.ShowXTDFill = options.ShowXtdFill;
                row.XTDFillTransparency = options.XtdFillTransparency;
                row.XTDOutlineWidth = options.XtdOutlineWidth;
                // Enum-typed options go into the *Enum columns as their numeric value. Renumbering
                // such an enum changes the meaning of rows already saved.
                row.XTDLineStyleEnum = (int)options.XtdLineStyle;
                row.ShowWizardOnStartup = options.ShowWizardonStartup;
                row.ShowOnboardOnStartup = options.ShowOnboardOnStartup;
                row.FontName = options.Font;
                row.FontSize = options.FontSize;
                row.Italic = options.ItalicFont;
                row.ThumbnailPreviewInNavManager = options.ShowThumbnailPreviewInNavManager;
                row.ShowChartNotes = options.ShowChartNotes;
                row.ApplicationColorModeEnum = (int)options.ApplicationColorMode;
                row.AutomaticColorModeSwitch = options.AutomaticNightMode;
                row.DawnTime = options.Dawn_Time;
                row.DayTime = options.Day_Time;
                row.DuskTime = options.Dusk_Time;
                row.NightTime = options.Night_Time;
                row.ShowDateInArrivalTimes = options.ShowDateInArrivalTimes;
                row.ShowDistanceTags = options.ShowDistanceBearingTags;
                row.ShowLocks = options.ShowLocks;
                row.ShowTextCellUnits = options.ShowTextCellUnits;
                row.Underline = options.UnderlineFont;
                row.UseRouteLegSpeeds = options.UseRouteLegSpeedsForETAs;
                row.CalculateDistancesUsingTurningCircles = options.UseTurningCirclesForDistances;
                row.CalculateETAsUsingTurningCircles = options.UseTurningCirclesForETAs;
                row.ShowCurrentGraphUnderFilled = options.ShowCurrentGraphUnderFilled;
                row.ShowHighLatitudes = options.ShowHighLatitudes;
                // Fetched with a direct cast rather than as. If the lookup returns null, reading
                // its members throws, the catch logs it, and the remaining fields of the row keep
                // their previous values.
                RangeAlarmOptions range = (RangeAlarmOptions)ComponentToolbox.GetComponent("RangeAlarmOptions");
                row.PredictorsForCorridorAlarmZone = range.PredictorZoneAlarmLength;
                // The corridor zone color is packed into one ARGB integer, the same encoding the
                // color table uses.
                row.CorridorAlarmZoneColor = range.CorridorAlarmZoneColor.ToArgb();
                row.CorridorAlarmZoneTransparencyEnum = (int)range.CorridorAlarmZoneTransparency;
                // The offset is converted with ToMeter, unlike the BaseValue fields above, so this
                // column always holds meters.
                row.DefaultCorridorOffset = options.DefaultCorridorOffset.ToMeter();
                row.DefaultCorridorOffsetDirectionEnum = options.DefaultCorridorOffsetDirection;
                row.TabletMode = options.TabletMode;
                // When no toolbar instance exists, the ToolbarOrder column keeps whatever it held
                // before.
                if (WPFToolbarWrapper.ToolBarInstance != null)
                    row.ToolbarOrder = WPFToolbarWrapper.ToolBarInstance.CustomizeString;
                // Read from a static member of PilotDashboard rather than from the options
                // component.
                row.DashboardRouteSortingConvention = PilotDashboard.RouteSortingConvention;
                row.ShowWheelOverText = options.ShowWheelOverText;
                row.ShowTurningRadiusLabel = options.ShowTurningRadiusLabel;
                row.WaypointSizeEnum = (int)options.WaypointSize;
                row.MarkerSizeEnum = (int)options.MarkerSize;
                row.ZonePointSizeEnum = (int)options.ZonePointSize;
                row.CorridorPointSizeEnum = (int)options.CorridorPointSize;
                row.TideCurrentStationSizeEnum = (int)options.TideAndCurrentStationSize;
                row.AisStationSizeEnum = (int)options.AisStationSize;
                row.ShowMeetingPlaceDateLabel = options.ShowMeetingPlaceDateLabel;
                // A second lookup of the same component, this time null-checked. The proximity
                // radius is stored in meters.
                RangeAlarmOptions rangeOptions = ComponentToolbox.GetComponent("RangeAlarmOptions") as RangeAlarmOptions;
                if (rangeOptions != null)
                {
                    row.ProximityRange = rangeOptions.ProximityRadius.ToMeter();
                }
            }
            catch (Exception e)
            {
                // Logged and not rethrown, so the finally block still commits the row.
                ErrorLog.Add(e, "Error saving General Options");
            }
            finally
            {
                // Runs whether or not the try block threw. A new row is added and everything is
                // committed with whatever fields were set before any exception.
                if (newRow)
                {
                    table.Rows.Add(row);
                }
                // AcceptChanges marks the row and table unchanged. GetChanges no longer reports
                // these writes, and a later RejectChanges cannot undo them.
                row.AcceptChanges();
                table.AcceptChanges();
            }
        }

        /// <summary>
        /// Save the options that save Vessel Options.
        /// </summary>
        private void SaveVesselOptions()
        {
            // Vessel dimensions come from the real-time controller's shape and the predictor
            // settings come from Options.Instance. Nothing is saved unless all three are
            // available.
            NavigationControllerManager manager =
                ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
            if (manager == null)
            {
                return;
            }
            GPSShape Shape = null;
            try
            {
                // Any exception while reading the controller or its shape is swallowed. That case
                // is treated like a missing shape, and the method returns without saving.
                Shape = manager.RealTimeNavigationController.Shape;
            }
            catch (Exception)
            { }
            if (Shape == null)
            {
                return;
            }
            Options recordOptions = Options.Instance;
            if (recordOptions == null)
            {
                return;
            }
            // The lookup is outside the try, so an exception in FindByProfile reaches the caller
            // rather than ErrorLog.
            ProfileData.VesselOptionsDataTable table = mDataSet.VesselOptions;
            ProfileData.VesselOptionsRow row = table.FindByProfile(ProfileName);
            bool newRow = false;

            try
            {
                if (row == null)
                {
                    newRow = true;
                    row = table.NewVesselOptionsRow();
                }
                row.Profile = ProfileName;
                row.COGLookAheadEnabled = recordOptions.COGLookAheadEnabled;
                row.HDGLookAheadEnabled = recordOptions.HDGLookAheadEnabled;
                row.ExtendedVectors = recordOptions.ExtendedVectors;
                row.VesselPredictorEnabled = recordOptions.VesselPredictorEnable;
                row.SweptPathEnabled = recordOptions.ShowSweptPath;
                row.COGPredictor = recordOptions.COGLookAheadTime;
                // Shape dimensions are stored as BaseValue numbers. The turning radius further
                // down is the exception, because it is converted to nautical miles.
                row.ConningXOffsetLength = Shape.ConningOffsetX.BaseValue;
                row.ConningYOffsetLength = Shape.ConningOffsetY.BaseValue;
                row.DraftLength = Shape.Draft.BaseValue;
                row.HDGPredictor = recordOptions.HDGLookAheadTime;
                row.Length = Shape.Length.BaseValue;
                row.LocationOfOriginEnum = (int)recordOptions.COGVectorLocation;
                row.NumberOfPredictedHeadings = recordOptions.NumberOfPredictorShips;
                row.ROTPredictor = recordOptions.VesselPredictorTime;
                row.VesselPredictorAsOutline = recordOptions.VesselPredictorAsOutline;
                row.VesselPredictorWeight = recordOptions.VesselPredictorWeight;
                row.VesselPredictorDayOpacity = recordOptions.VesselPredictorDayOpacity;
                row.VesselPredictorNightOpacity = recordOptions.VesselPredictorNightOpacity;

                // Predictor colors are saved as ARGB integers, for example -1 for opaque white.
                row.VesselPredictorDayColor = recordOptions.VesselPredictorDayColor.ToArgb();
                row.VesselPredictorNightColor = recordOptions.VesselPredictorNightColor.ToArgb();


                row.VesselPredictorOutlineWhenSolid = recordOptions.VesselPredictorOutlineWhenSolid;
                // Only the polygon's name is stored, not its points, so reading code has to
                // resolve the outline from that name.
                row.Shape = Shape.Polygon.Name;
                row.ShowBullsEyeWhenNotToScale = Shape.ShowBullsEyeWhenNotToScale;
                row.WidthLength = Shape.Width.BaseValue;
                // Stored in nautical miles through ToNauticalMile, unlike the other shape lengths.
                row.TurningRadius = Shape.TurningRadius.ToNauticalMile();
                row.ShowOnlyPrimary = recordOptions.ShowOnlyPrimary;
            }
            catch (Exception e)
            {
                // Logged and not rethrown, so the finally block below still runs.
                ErrorLog.Add(e, "Error saving Vessel Options.");
            }
            finally
            {
                // Same commit pattern as SaveGeneralOptions: add the row if it was new, then
                // AcceptChanges on the row and the table.
                if (newRow)
                {
                    table.Rows.Add(row);
                }
                row.AcceptChanges();
                table.AcceptChanges();
            }
 
        }

        /// <summary>
        /// Save the options that save Unit Options.
        /// </summary>
        private void SaveUnitOptions()
        {
            // Nothing is written when the lookup does not yield a UnitSystem.
            UnitSystem unitSystem = ComponentToolbox.GetComponent("UnitSystem") as UnitSystem;
            if (unitSystem == null)
            {
                return;
            }
            ProfileData.UnitOptionsDataTable table = mDataSet.UnitOptions;
            ProfileData.UnitOptionsRow row = table.FindByProfile(ProfileName);
            bool newRow = false;
            try
            {
                if (row == null)
                {
                    newRow = true;
                    row = table.NewUnitOptionsRow();
                }
                row.Profile = ProfileName;
                row.BearingDecimalPlaces = unitSystem.BearingDecimalPlaces;
                row.BearingUnitsEnum = (int)unitSystem.BearingUnits;
                row.BoatDimensionUnitsEnum = (int)unitSystem.BoatDimensionUnits;
                row.CoordinateUnitsEnum = (int)unitSystem.CoordinateUnits;
                row.DecimalPlaces = unitSystem.DecimalPlaces;
                row.DepthUnitsEnum = (int)unitSystem.DepthUnits;
                row.DistanceDecimalPlaces = unitSystem.DistanceDecimalPlaces;
                // The distance threshold is a quantity, so it is stored as its BaseValue number
                // rather than as a unit selection.
                row.DistanceThreshold = unitSystem.DistanceThreshold.BaseValue;
                row.DistanceUnitsEnum = (int)unitSystem.DistanceUnits;
                row.ElevationUnitsEnum = (int)unitSystem.ElevationUnits;
                row.FuelRateUnitsEnum = (int)unitSystem.FuelRateUnits;
                row.AngleUnitsEnum = (int)unitSystem.AngularUnits;
                row.FuelUnitsEnum = (int)unitSystem.FuelUnits;
                // The latitude/longitude and time formats are stored as the format strings
                // themselves, not as enum numbers.
                row.LatLonFormat = unitSystem.LatLongFormatString;
                row.ShowDaysInTimeInterval = unitSystem.ShowDaysInTimeInterval;
                row.ShowSecondsInTimeInterval = unitSystem.ShowSecondsInTimeInterval;
                row.SpeedDecimalPlaces = unitSystem.SpeedDecimalPlaces;
                // The turn-rate column always gets degreesPerMinute, and nothing is read from
                // unitSystem for it.
                row.TurnRateUnitsEnum = (int)TurnRateUnits.degreesPerMinute;
                row.XTEDecimalPlaces = unitSystem.XTEDecimalPlaces;
                row.XTEUnitsEnum = (int)unitSystem.XTEUnits;
                row.SpeedUnitsEnum = (int)unitSystem.SpeedUnits;
                row.TimeIntervalUnitsEnum = (int)unitSystem.TimeIntervalUnits;
                row.TemperatureUnitsEnum = (int)unitSystem.TemperatureUnits;
                row.TimeFormat = unitSystem.TimeFormatString;
                row.DopplerSpeedUnits = unitSystem.DopplerSpeedEnum;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error saving Unit Options");
            }
            finally
            {
                // Commits exactly as the other save methods do, including after a logged
                // exception.
                if (newRow)
                {
                    table.Rows.Add(row);
                }
                row.AcceptChanges();
                table.AcceptChanges();
            }

        }

        /// <summary>
        /// Save the options that save Color Options.
        /// </summary>
        private void SaveColorOptions()
        {
            // Mirrors LoadColorOptions. Each column that LoadColorOptions reads is written here
            // from the same ProgramColors property, so saving and then loading returns the same
            // palette.
            ProgramColors colors = ComponentToolbox.GetComponent("ProgramColors") as ProgramColors;
            if (colors == null)
            {
                return;
            }
            ProfileData.ColorOptionsDataTable table = mDataSet.ColorOptions;
            ProfileData.ColorOptionsRow row = table.FindByProfile(ProfileName);
            bool newRow = false;
            try
            {
                if (row == null)
                {
                    newRow = true;
                    row = table.NewColorOptionsRow();
                }
                row.Profile = ProfileName;
                // ToArgb packs alpha, red, green and blue into one int, so opaque white is stored
                // as -1.
                row.DayBackColor = colors.BackColor_Day.ToArgb();
                row.DayForeColor = colors.ForeColor_Day.ToArgb();
                row.DayTextColor = colors.TextBackColor_Day.ToArgb();
                row.DuskBackColor = colors.BackColor_Dusk.ToArgb();
                row.DuskForeColor = colors.ForeColor_Dusk.ToArgb();
                row.DuskTextColor = colors.TextBackColor_Dusk.ToArgb();
                row.NightBackColor = colors.BackColor_Night.ToArgb();
                row.NightForeColor = colors.ForeColor_Night.ToArgb();
                row.NightTextColor = colors.TextBackColor_Night.ToArgb();
            }
            catch (Exception e)
            {
                // Logged and not rethrown, so the finally block still commits the row.
                ErrorLog.Add(e, "Error saving Color Options.");
            }
            finally
            {
                if (newRow)
                {
                    table.Rows.Add(row);
                }
                row.AcceptChanges();
                table.AcceptChanges();
            }
        }

        /// <summary>
        /// Load the Chart View Options.
        /// </summary>
        private void LoadChartViewOptions()
        {
            try
            {
                // Both the ViewManager and its ChartViewOptions must exist, or nothing is loaded.
                ViewManager viewManager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
                if (viewManager == null)
                {
                    return;
                }
                ChartViewOptions options = viewManager.ChartViewOptions;
                if (options == null)
                {
                    return;
                }
                ProfileData.ChartViewOptionsDataTable table = mDataSet.ChartViewOptions;
                ProfileData.ChartViewOptionsRow row = table.FindByProfile(ProfileName);

                // A profile without saved chart-view settings leaves the current ones untouched.
                if (row == null)
                {
                    return;
                }
                // Follow views are cast straight from the stored int without a range check, so any
                // number is accepted.
                options.DefaultAISFollowView = (ChartViewOptions.FollowView)row.DefaultAISFollowViewEnum;
                options.DefaultNavigationFollowView = (ChartViewOptions.FollowView)row.DefaultNavigationFollowViewEnum;
                // Stored numbers 0 to 4 map to None, Center, Screen, Point and Ellipse. Any other
                // number matches no case and leaves the current primary follow mode unchanged.
                switch (row.PrimaryFollowModeEnum)
                {
                    case 0:
                        {
                            options.PrimaryFollowMode = FollowMode.None;
                        }break;
                    case 1:
                        {
                            options.PrimaryFollowMode = FollowMode.Center;
                        }break;
                    case 2:
                        {
                            options.PrimaryFollowMode = FollowMode.Screen;
                        }break;
                    case 3:
                        {
                            options.PrimaryFollowMode = FollowMode.Point;
                        }break;
                    case 4:
                        {
                            options.PrimaryFollowMode = FollowMode.Ellipse;
                        }break;
                }
                // Rotation modes are checked with Enum.IsDefined. A stored number with no matching
                // RotationMode member falls back to AutoRotation instead of being cast through.
                if (Enum.IsDefined(typeof(RotationMode), row.PrimaryRotationModeEnum))
                {
                    options.PrimaryRotationMode = (RotationMode)row.PrimaryRotationModeEnum;
                }
                else
                {
                    options.PrimaryRotationMode = RotationMode.AutoRotation;
                }
                // The filter and screen-follow time are copied as stored, with no conversion or
                // range check.
                options.RotationFilter = row.RotationFilter;
                options.ScreenFollowModeTime = row.ScreenFollowModeTime;
                // Uses the same 0 to 4 mapping as the primary mode, and an unmatched number again
                // leaves the secondary mode as it was.
                switch (row.SecondaryFollowModeEnum)
                {
                    case 0:
                        {
                            options.SecondaryFollowMode = FollowMode.None;
                        }break;
                    case 1:
                        {
                            options.SecondaryFollowMode = FollowMode.Center;
                        }break;
                    case 2:
                        {
                            options.SecondaryFollowMode = FollowMode.Screen;
                        }break;
                    case 3:
                        {
                            options.SecondaryFollowMode = FollowMode.Point;
                        }break;
                    case 4:
                        {
                            options.SecondaryFollowMode = FollowMode.Ellipse;
                        }break;
                }
                // Falls back to AutoRotation on an undefined stored value, the same rule as for
                // the primary rotation mode.
                if (Enum.IsDefined(typeof(RotationMode), row.SecondaryRotationModeEnum))
                {
                    options.SecondaryRotationMode = (RotationMode)row.SecondaryRotationModeEnum;
                }
                else
                {
                    options.SecondaryRotationMode = RotationMode.AutoRotation;
                }



            }
            catch (Exception e)
            {
                // Logged and not rethrown, and any settings assigned before the failure stay
                // applied.
                ErrorLog.Add(e, "Error loading Chart View Options");
            }
        }

        /// <summary>
        /// Load the ZenriTix Options.
        /// </summary>
        private void LoadZenriTixOptions()
        {
            try
            {
                // Nothing is loaded when the ZenriTixOptions instance is null.
                ZenriTixOptions options = ZenriTixOptions.Instance;
                if (options == null)
                {
                    return;
                }
                ProfileData.ZenriTixOptionsDataTable table = mDataSet.ZenriTixOptions;
                ProfileData.ZenriTixOptionsRow row = table.FindByProfile(ProfileName);
                // When no row exists, the current ZenriTix settings stay as they are.
                if (row == null)
                {
                    return;
                }
                options.AeroIDs = row.AeroIDs;
                options.Airports = row.Airports;
                options.AreaContours = row.AreaContours;
                options.AreaPatterns = row.AreaPatterns;
                options.Buoys = row.Buoys;
                // Enum-typed settings are cast from their stored numbers without validation,
                // unlike the rotation modes in LoadChartViewOptions.
                options.CDGPriority = (ZenriTixOptions.CartridgePriority)row.CartridgeEnum;
                options.CautionAreas = row.CautionAreas;
                options.ChartLock = row.ChartLock;
                options.ControlledAirspace = row.ControlledAirspace;
                options.CulturalFeatures = row.CulturalFeatures;
                options.DepthContourLabels = row.DepthCountourLabels;
                options.Depths = row.Depths;
                options.EnableAntiClutter = row.EnableAntiClutter;
                options.EnableObjectOverlap = row.EnableObjectOverlap;
                options.EnRouteCommunicationObjects = row.EnrouteComms;
                options.FIR = row.FIR;
                options.Grid = row.Grid;
                options.Icon_TextSize = (ZenriTixOptions.IconTextSize)row.IconTextSizeEnum;
                options.Intersection = row.Intersection;
                options.Landmarks = row.Landmarks;
                options.LightAnimations = row.LightAnimations;
                options.LightLetters = row.LightLetters;
                options.Lights = row.Lights;
                options.LightSectors = row.LightSectors;
                options.MarinePresentationMode = (ZenriTixOptions.MarinePresentation)row.MarineEnum;
                options.MixingLevels = row.MixingLevels;
                options.MORA = row.MORA;
                options.Names = row.Names;
                options.NaturalFeatures = row.NaturalFeatures;
                options.NatureOfSeabed = row.NatureOfSeabed;
                options.NDB = row.NDB;
                options.OverZoom = row.OverZoom;
                options.PointOfInterestMode = (ZenriTixOptions.POIMode)row.PointOfEnum;
                options.Ports = row.Ports;
                options.Railways = row.Railways;
                options.RestrictedAreas = row.RestrictedAreas;
                options.Rivers = row.Rivers;
                options.Roads = row.Roads;
                // The safety contour and depth are stored as plain numbers and rebuilt as Length
                // values through Length.CreateDefault.
                options.SafetyContour = Length.CreateDefault(row.SafetyContourLength);
                options.SafetyDepth = Length.CreateDefault(row.SafetyDepthLength);
                options.ShowValueAddedData = row.ShowValueAddedData;
                options.Signals = row.Signals;
                options.SkipEmptyLevels = row.SkipEmptyLevels;
                options.Soundings = row.Soundings;
                options.TextRotation = (ZenriTixOptions.NamesRotation)row.TextRotationEnum;
                options.TidesCurrents = row.TidesCurrents;
                options.TracksRoutes = row.TracksRoutes;
                options.TrueScales = row.TrueScales;
                options.TwoColorShading = row.TwoColorShading;
                options.UnderWaterObjects = row.UnderWaterObjects;
                options.UseHumanDataDictionary = row.UseHumanDataDictionary;
                options.VerticalObstructions = row.VerticalObstructions;
                options.VirtualCartography = row.VirtualCatography;
                options.VOR = row.VOR;
            }
            catch (Exception e)
            {
                // Logged and not rethrown, so an exception midway leaves the earlier assignments
                // in place.
                ErrorLog.Add(e, "Error loading C-Map Options");
            }
        }

        /// <summary>
        /// Load the S63 Info.
        /// </summary>
        private void LoadS63Info()
        {
            // The copy target is the dataset and Name of the ProfileManager component. The source
            // row comes from this object's mDataSet, selected by ProfileName.
            ProfileManager profManager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

            DataSet ps = profManager.GetDataset();






            ProfileData.S63InfoDataTable infosTable = mDataSet.S63Info;
            // Select takes a DataColumn filter expression. The name is escaped so that an
            // apostrophe in it does not end the quoted literal early.
            ProfileData.S63InfoRow[] rows = infosTable.Select("Profile = '" + EscapeFilterValue(ProfileName) + "'") as ProfileData.S63InfoRow[];
            ProfileData.S63InfoRow row = infosTable.NewS63InfoRow();
            // Only the first matching source row is used. When there is none, the method returns
            // without touching the target dataset.
            if (rows.Length > 0)
            {
                row = rows[0];
            }
            else
            {
                return;
            }

            // Target rows are matched by the component's Name rather than by ProfileName, and only
            // the first match is updated below.
            DataRow[] s63rows = ps.Tables["S63Info"].Select("Profile='" + EscapeFilterValue(profManager.Name) + "'");
            object fileLocator = ComponentToolbox.GetComponent("S63FileLocater");

            string prof = profManager.Name;
            string permitFile = row.PermitFile;
            string productsFile = row.ProductsFile;
            string userPermit = row.UserPermit;

            if (s63rows.Length > 0)
            {
                // Columns are written by ordinal. The S63Info table must therefore keep profile,
                // permit file, products file and user permit in columns 0 to 3.
                s63rows[0][0] = prof;
                s63rows[0][1] = permitFile;
                s63rows[0][2] = productsFile;
                s63rows[0][3] = userPermit;
            }
            else
            {
                // The new row uses the same ordinal layout. Rows.Add leaves it in the Added state,
                // because no AcceptChanges follows here.
                DataRow newRow = ps.Tables["S63Info"].NewRow();
                newRow[0] = prof;
                newRow[1] = permitFile;
                newRow[2] = productsFile;
                newRow[3] = userPermit;
                ps.Tables["S63Info"].Rows.Add(newRow);
            }

        }

        /// <summary>
        /// Escape a value for use inside a quoted row filter expression.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            // Doubles each single quote, which is how a quote is escaped inside a quoted
            // DataColumn filter literal. For example, Dock's becomes Dock''s, giving Profile =
            // 'Dock''s'. A null value is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }


        #endregion
    }
}
