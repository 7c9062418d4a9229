/*
 * Action classes, each tied by an ActionBinder attribute to an action name, which the action
 * framework runs through Execute and, for toggles, queries through On to show their state. Most
 * fetch shared components such as GribWeatherManager, ViewManager or MeetingPlaceManager from
 * ComponentToolbox by name on every call instead of holding references. The weather actions do
 * nothing unless ProductInfo.WeatherModuleAssociated is set. The window toggles keep their open
 * window in static fields on the window classes, so opening and closing depend on those fields
 * being set and cleared in step.
 */
using System;
using System.Drawing;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Components.Dialogs;
using AlreRo.AlreRoWpfControls.UtilityClasses;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.WPFControls.CellWPFs;
using AlreRo.AlreRoWpfControls.WPFControls.NavManager;
using AlreRo.AlreRoWpfControls.WPFControls.Weather;
using System.Windows.Interop;
using AlreRo.Common.Modeling.Weather;
using Microsoft.Win32;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.ScreenBrightness;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Flips the visibility of the GRIB weather overlay held by the GribWeatherManager component;
    /// the manager is fetched by name on every call, so the action keeps no state of its own.
    /// </summary>
    [ActionBinder("Action.ToggleWeatherOverlays")]
    public class ToggleWeatherOverlays : AlreRo.Common.Fundamental.Actions.Action
    {
        public ToggleWeatherOverlays() : base("Action.ToggleWeatherOverlays")
        {
        }

        ~ToggleWeatherOverlays()
        {
        }

        public override bool On
        {
            get
            {
                // Without the weather module the toggle reports off, so a bound button shows
                // unchecked and the component is never touched.
                if (ProductInfo.WeatherModuleAssociated)
                {
                    return ((GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager")).IsVisible;
                }
                return false;
            }
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (ProductInfo.WeatherModuleAssociated)
            {
                AlreRo.Common.Interactive.Objects.GribWeatherManager weatherManager = (AlreRo.Common.Interactive.Objects.GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager");
                weatherManager.IsVisible = !weatherManager.IsVisible;
            }

            // Returns true whether or not the module is present; without it the call is a no-op
            // that still reports success.
            return true;
        }
    }

    /// <summary>
    /// Toggles the display of plan waypoint weather icons
    /// </summary>
    [ActionBinder("Action.ToggleWaypointWeather")]
    public class ToggleWaypointWeather : AlreRo.Common.Fundamental.Actions.Action
    {
        public ToggleWaypointWeather()
         : base("Action.ToggleWaypointWeather")
        {
        }

        ~ToggleWaypointWeather()
        {
        }

        public override bool On
        {
            get
            {
                // Reads the icon flag straight from the GribWeatherManager component fetched by
                // name; Execute below inverts the same flag.
                return ((GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager")).ShowWaypointWeatherIcons;
            }
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (ProductInfo.WeatherModuleAssociated)
            {
                AlreRo.Common.Interactive.Objects.GribWeatherManager weatherManager = (AlreRo.Common.Interactive.Objects.GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager");
                weatherManager.ShowWaypointWeatherIcons = !weatherManager.ShowWaypointWeatherIcons;
            }

            return true;
        }
    }

    /// <summary>
    /// Toggles the display of plan waypoint weather details
    /// </summary>
    [ActionBinder("Action.ToggleWaypointWeatherDetails")]
    public class ToggleWaypointWeatherDetails : AlreRo.Common.Fundamental.Actions.Action
    {
        public ToggleWaypointWeatherDetails()
         : base("Action.ToggleWaypointWeatherDetails")
        {
        }

        ~ToggleWaypointWeatherDetails()
        {
        }

        public override bool On
        {
            get
            {
                if (ProductInfo.WeatherModuleAssociated)
                {
                    // The details flag lives on RouteManager, not on the weather manager, so this
                    // toggle and the icon toggle above act on different components.
                    return ((RouteManager)ComponentToolbox.GetComponent("RouteManager")).ShowWaypointWeatherDetails;
                }
                return false;
            }
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (ProductInfo.WeatherModuleAssociated)
            {
                // Despite the local's name, this holds the RouteManager component, and its details
                // flag is inverted in place.
                AlreRo.Common.Interactive.Objects.RouteManager weatherManager = (AlreRo.Common.Interactive.Objects.RouteManager)ComponentToolbox.GetComponent("RouteManager");
                weatherManager.ShowWaypointWeatherDetails = !weatherManager.ShowWaypointWeatherDetails;
            }

            return true;
        }
    }

    /// <summary>
    /// Display Weather Details Dialog
    /// </summary>
    [ActionBinder("Action.DisplayWeatherDetails")]
    public class DisplayWeatherDetails : AlreRo.Common.Fundamental.Actions.Action
    {
        public DisplayWeatherDetails()
            : base("Action.DisplayWeatherDetails")
        {
        }

        /// <summary>
        /// Shows a non-modal forecast dialog for the first element of e.Parameters; with no weather
        /// module, null parameters or an empty array the dialog is skipped, and true is returned
        /// either way.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (ProductInfo.WeatherModuleAssociated)
            {
                if (e.Parameters != null)
                {
                    if (e.Parameters.Length > 0)
                    {
                        // The as-cast turns a first parameter of another type into null, which is
                        // still passed to the dialog constructor.
                        GribWeatherDetailObject weatherObject = e.Parameters[0] as GribWeatherDetailObject;
                        WeatherForecastDialog weatherDialog = new WeatherForecastDialog(weatherObject);

                        // WindowInteropHelper sets the Win32 handle of the active layout's form as
                        // owner of this WPF window, so the dialog is owned by the main WinForms
                        // window.
                        WindowInteropHelper wih = new WindowInteropHelper(weatherDialog);
                        LayoutManager manager = (LayoutManager)ComponentToolbox.GetComponent("LayoutManager");
                        wih.Owner = manager.Active.Form.Handle;
                        // Show rather than ShowDialog, so Execute returns at once while the dialog
                        // stays open.
                        weatherDialog.Show();
                    }
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Action that shows a quick store position dialog on the focused view.
    /// </summary>
    [ActionBinder("Action.StorePosition")]
    public class StorePositionAction : AlreRo.Common.Fundamental.Actions.Action
    {
        public StorePositionAction()
            : base("Action.StorePosition")
        {
        }

        /// <summary>
        /// Seeds the add-waypoint dialog with the focused view's centre and scale, and records a
        /// StoredPosition only when the user confirms a new entry; returns true only in that case.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                ViewManager manager = ComponentToolbox.GetComponent("ViewManager") as ViewManager;
                if (manager == null)
                    return false;

                // Get the focused view center coordinate
                Coordinate pos = manager.FocusedView.ViewState.CenterCoordinate;
                // The cast truncates, e.g. a view scale of 25000.7 becomes 25000; the same int
                // goes to both the dialog and the stored position.
                int scale = (int)manager.FocusedView.ViewState.Scale;

                // Display add waypoint dialog
                AddWaypoint addPos = new AddWaypoint();
                addPos.WaypointCoord = pos;
                addPos.SetTitle("Store Position");
                addPos.Scale = scale;
                // Modal, so execution waits here until the dialog closes.
                addPos.ShowDialog ();

                if (addPos.AddedNew)
                {
                    // The coordinate is read back from the dialog rather than reusing pos, so
                    // whatever WaypointCoord holds after the dialog closes is what gets stored.
                    StoredPosition position = new StoredPosition(
                        addPos.WaypointName,
                        addPos.WaypointCoord);
                    position.Scale = scale;
                    position.Description = addPos.WaypointDescription;
                    // The position is added both to the StoredPositionsCell list and to the quad
                    // chart view.
                    StoredPositionsCell.StoredPositions.Add(position);
                    QuadChartViewControl.AddStoredPosition(position);

                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                // Any exception from the view lookup, the dialog or the stores is logged under
                // this method's name and reported as false instead of propagating.
                ErrorLog.Add(ex, "StorePositionAction.Execute");
                return false;
            }
        }
    }

    [ActionBinder("Action.RefreshPrimaryView")]
    public class RefreshPrimaryView : AlreRo.Common.Fundamental.Actions.Action
    {
        public RefreshPrimaryView()
            : base("Action.RefreshPrimaryView")
        {
        }

        /// <summary>
        /// Asks the ViewManager component to redraw all of its content and always reports success.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw();
            return true;
        }
    }

    /// <summary>
    /// Passes weather display data for a waypoint or a marker on to the WaypointWeatherManager; the
    /// data arrives in sender rather than in e, as either a bool or an eight-element object array.
    /// </summary>
    [ActionBinder("Action.DrawWaypointWeather")]
    public class DrawWaypointWeather : AlreRo.Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// These fields hold the values unpacked by the latest call so ShowWaypoint and ShowMarker
        /// can pass them on; each call overwrites them and none are cleared.
        /// </summary>
        private string mETA;
        private Bitmap mWeatherImage;
        private string mTemperature;
        private string mPrecip;
        private string mPressure;
        private string mWind;
        private Point mPosition;

        private Waypoint mCurrentWaypoint;
        private Marker mCurrentMarker;

        public DrawWaypointWeather()
            : base("Action.DrawWaypointWeather")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (ProductInfo.WeatherModuleAssociated)
            {                
                // Check for icon display setting
                if ((sender is bool) && ((bool)sender == false))
                {
                    WaypointWeatherManager waypointWeather = (WaypointWeatherManager)ComponentToolbox.GetComponent("WaypointWeatherManager");
                    waypointWeather.CloseWaypointWeatherWindows();
                }

                // Check for valid params
                if (sender is object[])
                {
                    // Expected layout: 0 ETA text, 1 weather bitmap, 2 temperature, 3
                    // precipitation, 4 pressure, 5 wind, 6 screen Point, 7 Waypoint or Marker; a
                    // slot of the wrong type becomes null through the as-casts.
                    object[] senderParams = sender as object[];

                    mETA = senderParams[0] as string;
                    mWeatherImage = senderParams[1] as Bitmap;
                    mTemperature = senderParams[2] as string;
                    mPrecip = senderParams[3] as string;
                    mPressure = senderParams[4] as string;
                    mWind = senderParams[5] as string;
                    // Unboxing needs slot 6 to hold a boxed Point; any other type throws
                    // InvalidCastException here.
                    mPosition = (Point)senderParams[6];                                       

                    // Anything in slot 7 that is not a Waypoint is treated as a Marker, and the
                    // cast throws if it is neither.
                    if (senderParams[7] is Waypoint)
                    {
                        mCurrentWaypoint = (Waypoint)senderParams[7];

                        // Display the waypoint
                        ShowWaypoint();
                    }
                    else
                    {
                        mCurrentMarker = (Marker)senderParams[7];

                        // Display the marker
                        ShowMarker();
                    }

                    return true;
                }

                return false;
            }
            // Without the weather module the call does nothing and reports true.
            return true;
        }

        /// <summary>
        /// Reads every display value from the fields set by Execute, so it has to run after they
        /// are assigned; the module flag is checked again here.
        /// </summary>
        private void ShowWaypoint()
        {
            if (ProductInfo.WeatherModuleAssociated)
            {
                WaypointWeatherManager waypointWeather = (WaypointWeatherManager)ComponentToolbox.GetComponent("WaypointWeatherManager");
                waypointWeather.DisplayWaypoint(mETA, mWeatherImage, mTemperature, mPrecip, mPressure, mWind, mPosition, mCurrentWaypoint);                
            }
        }

        private void ShowMarker()
        {
            if (ProductInfo.WeatherModuleAssociated)
            {
                WaypointWeatherManager waypointWeather = (WaypointWeatherManager)ComponentToolbox.GetComponent("WaypointWeatherManager");
                waypointWeather.DisplayMarker(mETA, mWeatherImage, mTemperature, mPrecip, mPressure, mWind, mPosition, mCurrentMarker);
            }
        }
    }

    /// <summary>
    /// Raises screen brightness through a new Brightness instance created on each call; always
    /// returns true.
    /// </summary>
    [ActionBinder("Action.IncreaseScreenBrightness")]
    public class screenbrightnessincrease : AlreRo.Common.Fundamental.Actions.Action
    {
        public screenbrightnessincrease()
            : base("Action.IncreaseScreenBrightness")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            AlreRo.Common.Interactive.ScreenBrightness.Brightness increase = new Brightness();
            increase.Increase();

            return true;

        }
    }

    /// <summary>
    /// Lowers screen brightness the same way, with a fresh Brightness instance per call.
    /// </summary>
    [ActionBinder("Action.DecreaseScreenBrightness")]
    public class screenbrightnessdecrease : AlreRo.Common.Fundamental.Actions.Action
    {
        public screenbrightnessdecrease()
            : base("Action.DecreaseScreenBrightness")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            AlreRo.Common.Interactive.ScreenBrightness.Brightness decrease = new Brightness();
            decrease.Decrease();

            return true;

        }
    }  


    [ActionBinder("Action.IncreasePredictorTime")]
    public class IncreasePredictorTime : AlreRo.Common.Fundamental.Actions.Action
    {
        public IncreasePredictorTime()
            : base("Action.IncreasePredictorTime")
        {
        }
        /// <summary>
        /// Adds 15 seconds to the shared vessel predictor time on each call; no upper bound is
        /// applied here.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {            
            AlreRo.Common.Interactive.Boat.Options options = AlreRo.Common.Interactive.Boat.Options.Instance;

            if (options != null)
            {
                TimeSpan tempTime = TimeSpan.FromSeconds(15);
                // For example, a predictor time of 0:01:00 becomes 0:01:15.
                options.VesselPredictorTime = options.VesselPredictorTime.Add(tempTime);
            }
            
            return true;
        }
    }

    [ActionBinder("Action.DecreasePredictorTime")]
    public class DecreasePredictorTime : AlreRo.Common.Fundamental.Actions.Action
    {
        public DecreasePredictorTime()
            : base("Action.IncreasePredictorTime")
        {
        }
        /// <summary>
        /// Subtracts 15 seconds but keeps the old value when the result would be negative.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {            
            AlreRo.Common.Interactive.Boat.Options options = AlreRo.Common.Interactive.Boat.Options.Instance;

            if (options != null)
            {
                TimeSpan tempTime = TimeSpan.FromSeconds(15);

                TimeSpan mathResultTime = new TimeSpan();
                mathResultTime = options.VesselPredictorTime.Subtract(tempTime);

                // In a negative TimeSpan the non-zero components are negative. E.g. 0:00:10 minus
                // 15 s is -0:00:05, Seconds is -5, so nothing changes; 0:01:10 minus 15 s is
                // 0:00:55, every component is at least 0, so the time becomes 55 s. At exactly
                // 0:00:15 the result is zero and is accepted.
                if (mathResultTime.Hours >= 0)
                {
                    if (mathResultTime.Minutes >= 0)
                    {
                        if (mathResultTime.Seconds >= 0)
                        {
                            options.VesselPredictorTime = options.VesselPredictorTime.Subtract(tempTime);
                        }
                    }
                }
            }

            return true;
        }
    }
    

    /// <summary>
    /// Toggles whether the meeting place can be moved and manages the PlannedMeetingPlace window
    /// stored in that class's static Window field; Create = "Instance" in the binder names the
    /// static Instance property below.
    /// </summary>
    [ActionBinder("Action.ShowPMPWindow", Create ="Instance")]
    public class ShowPlannedMeetingPlace : AlreRo.Common.Fundamental.Actions.Action
    {
        /// <summary>
        /// Backing field for the lazily created instance returned by Instance.
        /// </summary>
        private static ShowPlannedMeetingPlace mInstance = null;
        public ShowPlannedMeetingPlace()
            : base("Action.ShowPMPWindow")
        {
        }

        /// <summary>
        /// Reports on while the MeetingPlaceManager component exists and its movable flag is set; a
        /// missing component reads as off.
        /// </summary>
        public override bool On
        {
            get
            {
                MeetingPlaceManager mgr = ComponentToolbox.GetComponent("MeetingPlaceManager") as MeetingPlaceManager;
                if (mgr != null && mgr.IsMovableMeetingPlace)
                    return true;
                return false;
            }
        }
                

        /// <summary>
        /// If movable: no parameters switch movability off and close the window; a first parameter
        /// of "true" switches it off and closes the window when one is open; any other string
        /// creates the window if needed and shows it, leaving the flag set. If not movable, the
        /// flag is turned on and a window is created and shown only if none exists. Every path
        /// returns false.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            MeetingPlaceManager mgr = ComponentToolbox.GetComponent("MeetingPlaceManager") as MeetingPlaceManager;

            if (mgr.IsMovableMeetingPlace)
            {
                if (e.Parameters == null)
                {
                    mgr.IsMovableMeetingPlace = false;
                    if (PlannedMeetingPlace.Window != null)
                    {
                        PlannedMeetingPlace.Window.Close();
                        // Clearing the static reference makes a later call create a fresh window
                        // instead of reusing the closed one.
                        PlannedMeetingPlace.Window = null;
                    }
                }
                else
                {
                    string value = e.Parameters[0] as string;
                    //This toggle is called when a window is closed by way of the exit button.  If so, then we can set the button state.
                    if (value.Equals("true") && (PlannedMeetingPlace.Window != null))
                    {
                        mgr.IsMovableMeetingPlace = false;
                        PlannedMeetingPlace.Window.Close();
                        PlannedMeetingPlace.Window = null;

                    }
                    //This toggle is called when one of the menue buttons is clicked on the meeting place window title bar
                    else if (value.Equals("true"))
                    {
                        mgr.IsMovableMeetingPlace = false;
                    }
                    else
                    {
                        if (PlannedMeetingPlace.Window == null)
                        {
                            PlannedMeetingPlace.Window = new PlannedMeetingPlace();
                        }

                        // Runs whether the window was just created or already existed, so an
                        // existing window is shown again.
                        WPFGlobals.ReparentAndShowWindow(PlannedMeetingPlace.Window);
                    }
                }
            }
            else
            {
                mgr.IsMovableMeetingPlace = true;
                // An existing window is left as it is and is not shown again on this path.
                if (PlannedMeetingPlace.Window == null)
                {
                    PlannedMeetingPlace.Window = new PlannedMeetingPlace();
                    WPFGlobals.ReparentAndShowWindow(PlannedMeetingPlace.Window);
                }
            }
            
            return false;
        }
        /// <summary>
        /// Creates one shared instance on first access and returns that same object afterwards.
        /// </summary>
        public static ShowPlannedMeetingPlace Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new ShowPlannedMeetingPlace();

                return mInstance;
            }
        }
    }

    /// <summary>
    /// Opens or closes the controlled turns settings dialog.
    /// </summary>
    [ActionBinder("Action.ShowControlledTurnSettings")]
    public class ShowControlledTurnSettings : AlreRo.Common.Fundamental.Actions.Action
    {
        #region constructor
        /// <summary>
        /// Opens or closes the controlled turns settings dialog.
        /// </summary>
        public ShowControlledTurnSettings()
            : base("Action.ShowControlledTurnSettings")
        {

        }
        #endregion

        #region public methods
        /// <summary>
        /// Executes this action.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {         
            // The static CteblWindow field decides the toggle: null opens a new settings window,
            // otherwise the current one is closed.
            if (ControlledTurns.CteblWindow == null)
            {
                ControlledTurns settings = new ControlledTurns();
                WPFGlobals.ReparentAndShowWindow(settings);
                return true;
            }

            // The current controlled turn is cleared before the window closes, and the field is
            // reset so the next call opens a new window.
            ControlledTurns.ClearControlledTurn();
            ControlledTurns.CteblWindow.Close();
            ControlledTurns.CteblWindow = null;
            return true;
        }
        #endregion

        #region Properties
        public override bool On
        {
            get
            {
                // Reports on while a settings window is stored; any exception while reading the
                // field reports off.
                try
                {
                    return ControlledTurns.CteblWindow != null;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
        #endregion
    }

    [ActionBinder("Action.ToggleXTD", Create = "Instance")]
    public class ToggleXTD : AlreRo.Common.Fundamental.Actions.Action
    {
        private static ToggleXTD mInstance = null;
        public ToggleXTD()
            : base("Action.ToggleXTD")
        {

        }

        /// <summary>
        /// Inverts ShowXtd on the GeneralOptions component; On reads the same flag, so a bound
        /// button follows the setting.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            Common.Fundamental.Utility.Option options = ComponentToolbox.GetComponent("GeneralOptions") as Common.Fundamental.Utility.Option;
            options.ShowXtd = !options.ShowXtd;
            
            return true;
        }

        public override bool On
        {
            get
            {
                Common.Fundamental.Utility.Option options = ComponentToolbox.GetComponent("GeneralOptions") as Common.Fundamental.Utility.Option;
                return options.ShowXtd;
            }
        }
        /// <summary>
        /// Same lazy single-instance pattern as ShowPlannedMeetingPlace, returning one shared
        /// ToggleXTD.
        /// </summary>
        public static ToggleXTD Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new ToggleXTD();

                return mInstance;
            }
        }
    }
}
