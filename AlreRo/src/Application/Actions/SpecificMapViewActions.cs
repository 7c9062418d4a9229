/*
 * Map-view actions, each registered under a string identifier that its constructor also passes to
 * the base Action. Most Execute methods fetch the manager they need from the component registry by
 * name on every call. The tide and current actions take an optional coordinate from the parameters
 * and fall back to ActionHelpers.CurrentLocation and the focused view. They then choose a dialog
 * by the active data source and by the type of station found. The toggle actions flip one flag on
 * a manager or option object and report that flag through On. ToggleWorldTime and
 * ToggleDeadReckoning also subscribe to change events in their constructors so changes are
 * signalled through OnPropertyChanged, and they unsubscribe in their finalizers.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Environment.Current;
using AlreRo.Common.Modeling.Environment.Tide;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Interactive.Managers;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Interactive.Navigation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    [ActionBinder("Action.ShowTideDialog")]
    public class ShowTideDialogAction : Action
    {
        public ShowTideDialogAction()
            : base("Action.ShowTideDialog")
        {
        }

        /// <summary>
        /// The first parameter may be a Coordinate or a ZenriTixObject, and both as casts run, so
        /// whichever type matches is kept and the other stays null. For example, a tide-station
        /// context menu passes the object, c stays null and falls back to the current location. An
        /// optional second parameter selects the view.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            Coordinate c = null;
            ZenriTixObject zenritixObject = null;
            IMapView mapView = null;
            if (e.Parameters != null && e.Parameters.Length > 0)
            {
                object argInParameter = e.Parameters[0];
                c = argInParameter as Coordinate;
                zenritixObject = argInParameter as ZenriTixObject;
                if (e.Parameters.Length > 1)
                {
                    mapView = e.Parameters[1] as IMapView;
                }
            }

            if (c == null)
            {
                c = ActionHelpers.CurrentLocation;
            }
            if (mapView == null)
            {
                mapView = ActionHelpers.FocusedView;
            }

            // There are three branches by data source. The first takes a station pointer from the
            // passed object or from the nearest station to c. The second ignores c and uses a Guid
            // parameter or the view's nearest station. The last searches the shared tide object
            // manager.
            if (mapView.InZenriTixDataSource)
            {
                ZenriTixObjectPtr ptr = null;
                if (zenritixObject != null) //context menu request from Tide Station Map Object
                {
                    ptr = zenritixObject.Ptr;
                }
                else
                {
                    //get tide station ptr of area using current focused view
                    ZenriTixViewState viewState = mapView.ViewState as ZenriTixViewState;
                    // Distance is measured from c, which is either the passed coordinate or the
                    // fallback current location.
                    ptr = viewState.GetNearestTideStation(c);
                }

                //call ZenriTixTideDialog
                if (ptr != null)
                {
                    ApplicationManager.ShowDialog("Dialogs.ZenriTixTideDialog", new ZenriTixTideInfo(ptr));
                }
                else
                {
                    DialogResult result = MessageBox.Show("No Tide Stations Found!");
                    return false;
                }
            }
            else if (mapView.InZenriTixMaxProDataSource)
            {
                //call MaxProTideDialog
                IModuleViewState viewState = mapView.ViewState as IModuleViewState;
                ITideInfo tideInfo = null;
                // A Guid is used only when it is the sole parameter. If a second view parameter is
                // present, or the Guid matches nothing, the view's nearest station is used
                // instead.
                if (e.Parameters != null && e.Parameters.Length == 1 && e.Parameters[0] is Guid)
                {
                    Guid id = (Guid)e.Parameters[0];
                    tideInfo = viewState.GetTideInfo(id);
                }

                if (tideInfo == null)
                {
                    tideInfo = viewState.GetNearestTideStation();
                }

                if (tideInfo != null)
                {
                    ApplicationManager.ShowDialog("Dialogs.MaxProTideDialog", tideInfo);
                }
                // This branch returns false whether or not a dialog was shown, and it shows no
                // message when no station is found.
                return false;
            }
            else
            {
                //find the nearest tide station to the current position
                TideObjectManager tideManager = (TideObjectManager)ComponentToolbox.GetComponent("TideObjectManager");
                int index = tideManager.GetNearestTideStationIndex(c);
                // Checking the index against Count as well as against zero means an out-of-range
                // result is reported as no station instead of reaching the indexer.
                if (index < 0 || index >= tideManager.Count)
                {
                    DialogResult result = MessageBox.Show("No Tide Stations Found!");
                    return false;
                }

                StationInfo info = (StationInfo)tideManager[index];
                // CHS stations open their own dialog; every other StationInfo type opens the other
                // tide dialog.
                if (info is CHSTideStationInfo)
                {
                    ApplicationManager.ShowDialog("Dialogs.CHSTideDialog", info);
                }
                else
                {
                    ApplicationManager.ShowDialog("Dialogs.MaptechTideDialog", info);
                }
            }

            return true;
        }
    }

    [ActionBinder("Action.ShowCurrentDialog")]
    public class ShowCurrentDialogAction : Action
    {
        public ShowCurrentDialogAction()
            : base("Action.ShowCurrentDialog")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            Coordinate coordinate = null;

            if (e.Parameters != null)
            {
                if (e.Parameters.Length > 0)
                {
                    object argInParameter = e.Parameters[0];
                    coordinate = argInParameter as Coordinate;
                }
            }

            if (coordinate == null)
            {
                coordinate = ActionHelpers.CurrentLocation;
            }

            ViewManager viewManager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
            // Stations are looked up only when the primary view is in the other data source.
            // Otherwise the action returns false without showing anything, though the coordinate
            // has already been resolved.
            if (viewManager.PrimaryInOtherDataSource)
            {
                CurrentObjectManager currentManager = (CurrentObjectManager)ComponentToolbox.GetComponent("CurrentObjectManager");

                int index = currentManager.GetNearestCurrentStationIndex(coordinate);
                if (index < 0 || index >= currentManager.Count)
                {
                    DialogResult result = MessageBox.Show("No Current Stations Found!");
                    return false;
                }

                // The entry is tried as both station types. An entry that is neither is reported
                // as no station, and CurrentStationInfo takes precedence when an entry matches
                // both.
                CurrentStationInfo info = currentManager[index] as CurrentStationInfo;
                CHSCurrentStationInfo currentChs = currentManager[index] as CHSCurrentStationInfo;
                if (info == null && currentChs == null)
                {
                    DialogResult result = MessageBox.Show("No Current Stations Found!");
                    return false;
                }

                if (info != null)
                {
                    ApplicationManager.ShowDialog("Dialogs.MaptechCurrentDialog", info);
                }
                else if (currentChs != null)
                {
                    ApplicationManager.ShowDialog("Dialogs.CHSCurrentDialog", currentChs);
                }
                return true;
            }
            else
                return false;
        }
    }

    [ActionBinder("Action.ToggleWorldTime")]
    public class ToggleWorldTime : Action
    {
        /// <summary>
        /// The constructor subscribes to TimeLocked so that On is re-signalled when the lock
        /// changes, sets the Ctrl+T shortcut, and has the playback manager refresh its drawing
        /// data.
        /// </summary>
        public ToggleWorldTime()
            : base("Action.ToggleWorldTime")
        {
            TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
            tm.TimeLocked += new TimeManager.TimeLockedEvent(Instance_TimeLocked);
            Shortcut = Shortcut.CtrlT;

            PlaybackManager pm = (PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager");
            pm.UpdateDrawingData();
        }

        ~ToggleWorldTime()
        {
            TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
            // Removing a newly created delegate works because delegate equality compares target
            // and method, so it matches the handler added in the constructor.
            tm.TimeLocked -= new TimeManager.TimeLockedEvent(Instance_TimeLocked);
        }

        public override bool On
        {
            get
            {
                TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
                return tm.Locked;
            }
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
            tm.Locked = !tm.Locked;
            // After the toggle, the docking cell reloads and the views redraw. A redraw failure is
            // swallowed, so the toggle still reports success.
            NavigationManager.InvokeReloadDockingCell();


            try
            {
                ViewManager vmgr = (ViewManager)ViewManager.Instance;
                vmgr.Redraw(true);
            }
            catch (Exception)
            {
            }

            return true;
        }

        private void Instance_TimeLocked(bool locked)
        {
            OnPropertyChanged();
        }
    }

    [ActionBinder("Action.TogglePlaying")]
    public class TogglePlaying : Action
    {
        public TogglePlaying()
            : base("Action.TogglePlaying")
        {

        }


        public override bool On
        {
            get
            {
                TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
                return tm.Play;
            }
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
            // On reads this same Play flag, so the flip is what On reports afterwards.
            tm.Play = !tm.Play;
            return true;
        }
    }

    [ActionBinder("Action.SetToRealTime")]
    public class SetToRealTime : Action
    {
        public SetToRealTime()
            : base("Action.SetToRealTime")
        {

        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            PlaybackManager pm = (PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager");
            TimeManager tm = (TimeManager)ComponentToolbox.GetComponent("TimeManager");
            // Snaps the current time back to world time only while playback is active; otherwise
            // nothing changes, yet true is still returned.
            if (pm.IsActive)
                tm.UTCCurrentTime = tm.UTCWorldTime;
            return true;
        }
    }

    [ActionBinder("Action.JumpToLocation")]
    public class JumpToLocation : Action
    {
        public JumpToLocation()
            : base("Action.JumpToLocation")
        {

        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            bool lengthIs1 = ActionEventArgs.CheckLength(e, 1);
            // A first parameter that is not a Coordinate leaves position null, and the action then
            // just returns true.
            Coordinate position = e.Parameters[0] as Coordinate;
            if (position != null)
            {
                ViewManager manager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
                manager.JumpToLocation(position);
            }

            return true;
        }
    }

    [ActionBinder("Action.ToggleDeadReckoning")]
    public class ToggleDeadReckoning : Action
    {
        public ToggleDeadReckoning()
            : base("Action.ToggleDeadReckoning")
        {
            DeadReckoningOptions dr = (DeadReckoningOptions)ComponentToolbox.GetComponent("DeadReckoningOptions");
            // The subscription routes each EnableDeadReckoningChanged event to OnPropertyChanged
            // so that On is re-read.
            dr.EnableDeadReckoningChanged += new DeadReckoningOptions.EnableDeadReckoningChangedHandler(dr_EnableDeadReckoningChanged);
        }

        ~ToggleDeadReckoning()
        {
            DeadReckoningOptions dr = (DeadReckoningOptions)ComponentToolbox.GetComponent("DeadReckoningOptions");
            dr.EnableDeadReckoningChanged -= new DeadReckoningOptions.EnableDeadReckoningChangedHandler(dr_EnableDeadReckoningChanged);
        }

        private void dr_EnableDeadReckoningChanged()
        {
            OnPropertyChanged();
        }


        public override bool Execute(object sender, ActionEventArgs e)
        {
            DeadReckoningOptions dr = (DeadReckoningOptions)ComponentToolbox.GetComponent("DeadReckoningOptions");
            dr.EnableDeadReckoning = !dr.EnableDeadReckoning;
            return true;
        }

        public override bool On
        {
            get
            {
                DeadReckoningOptions dr = (DeadReckoningOptions)ComponentToolbox.GetComponent("DeadReckoningOptions");
                return dr.EnableDeadReckoning;
            }
        }
    }

    [ActionBinder("Action.GoToBoat")]
    public class GoToBoat : Action
    {
        public GoToBoat()
            : base("Action.GoToBoat")
        {
            Shortcut = Shortcut.CtrlB;
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {

            Coordinate location = ActionHelpers.CurrentLocation;
            // Only a location strictly inside ±90 latitude and ±180 longitude recentres the view,
            // so exactly 90 or -180 is rejected. With no playback and no valid fix,
            // CurrentLocation is the focused view's own centre, so the view is set to where it
            // already is.
            if (Math.Abs(location.LatitudeD) < 90)
            {
                if (Math.Abs(location.LongitudeD) < 180)
                {
                    // The centre is changed directly on the view state, and the map views are then
                    // invalidated and redrawn so the move appears.
                    ActionHelpers.FocusedView.ViewState.CenterCoordinate = location;
                    ViewManager manager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
                    manager.InvalidateMapViews();
                    manager.Redraw(true);
                }
            }

            return true;
        }
    }

    [ActionBinder("Action.HideShowAISShip")]
    public class HideShowAISShip : Action
    {
        public HideShowAISShip()
            : base("Action.HideShowAISShip")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            AISManager AISManager = (AISManager)ComponentToolbox.GetComponent("AISManager");
            // Execute and On both work on the AIS manager's IsVisible flag, so On reports the
            // state this toggle leaves.
            AISManager.IsVisible = !AISManager.IsVisible;
            return true;
        }

        public override bool On
        {
            get
            {
                AISManager AISManager = (AISManager)ComponentToolbox.GetComponent("AISManager");
                return AISManager.IsVisible;
            }
        }
    }

    [ActionBinder("Action.HideShowGPSShip")]
    public class HideShowGPSShip : Action
    {
        public HideShowGPSShip()
            : base("Action.HideShowGPSShip")
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            GPSManager gpsManager = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
            // Execute and On both work on the GPS manager's IsVisible flag, so On reports the
            // state this toggle leaves.
            gpsManager.IsVisible = !gpsManager.IsVisible;
            return true;
        }

        public override bool On
        {
            get
            {
                GPSManager gpsManager = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
                return gpsManager.IsVisible;
            }
        }
    }

    [ActionBinder("Action.HideShowExtendedVectors")]
    public class HideShowExtendedVectors : Action
    {
        public HideShowExtendedVectors()
            : base("Action.HideShowExtendedVectors")
        {
            Shortcut = Shortcut.CtrlShiftV;
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // This setting lives on the Options singleton rather than on a registry component.
            Options.Instance.ExtendedVectors = !Options.Instance.ExtendedVectors;
            return true;
        }

        public override bool On
        {
            get
            {
                return Options.Instance.ExtendedVectors;
            }
        }
    }

    [ActionBinder("Action.ResetTripA")]
    public class ResetTripA : Action
    {
        public ResetTripA()
            : base("Action.ResetTripA")
        {

        }
        public override bool Execute(object sender, ActionEventArgs e)
        {
            NavigationControllerManager nav = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
            // Trip A is reset through a property on the controller manager itself, while trip B
            // below is reached through its Tripometer.
            nav.TripLengthA = Length.Default;
            return true;
        }
    }

    [ActionBinder("Action.ResetTripB")]
    public class ResetTripB : Action
    {
        public ResetTripB()
            : base("Action.ResetTripB")
        {

        }
        public override bool Execute(object sender, ActionEventArgs e)
        {
            NavigationControllerManager nav = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
            nav.Tripometer.TripLengthB = Length.Default;
            return true;
        }
    }
}
