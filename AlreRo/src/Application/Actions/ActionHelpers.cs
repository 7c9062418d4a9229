/*
 * Static helpers that give actions access to shared map and navigation state through the component
 * registry. Each property looks up its manager by registered name on every read, so callers get
 * the current focused, primary or secondary view rather than a cached one. CurrentLocation picks a
 * position in priority order: playback position, then a valid navigation fix, then the centre of
 * the focused view. The tide, current and go-to-boat actions use it as their default coordinate.
 * FormatBearing and ShowForm are small display utilities and share no state.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Interactive.Mapping.View;

using AlreRo.Common.Interactive.Mapping;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Interactive.Navigation;

using AlreRo.Common.Modeling.Mapping.View;

namespace AlreRo.Application.Actions
{
    public class ActionHelpers
    {
        public ActionHelpers()
        {
        }

        /// <summary>
        /// Returns current location for shpi for calulcations.  This is used in cases we need to determine if we are using vessle or GPS needs
        /// to fall back on vessle GPS
        /// </summary>
        public static Coordinate CurrentLocation
        {
            get
            {
                // Playback is checked first, so a replayed position drives calculations even when
                // a live fix is also valid.
                NavigationControllerManager manager = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
                if (manager.Playback)
                {
                    PlaybackManager m = (PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager");
                    return m.Position;
                }
                else if (manager.ValidPosition)
                {
                    return manager.Position;
                }
                else
                {
                    // With neither playback nor a valid fix, the focused view's own centre becomes
                    // the location.
                    return FocusedView.ViewState.CenterCoordinate;
                }
            }
        }

        /// <summary>
        /// Converts to whole degrees and pads to three digits, adding 360 once for negative values.
        /// For example, -10 becomes 350 and prints "350°", and 5.4 rounds to 5 and prints "005°".
        /// Math.Round uses banker's rounding by default, so 2.5 gives "002°".
        /// </summary>
        public static string FormatBearing(Angle brg)
        {
            double b = brg.ToDegree();
            if (b < 0) b += 360;
            int degree = (int)Math.Round(b);
            string heading = degree.ToString().PadLeft(3, '0') + "°";
            return heading;
        }

        /// <summary>
        /// Show does not restore a minimized window, so the state is reset to Normal before
        /// Activate brings it to the front.
        /// </summary>
        public static void ShowForm(Form f)
        {
            f.Show();
            if (f.WindowState == FormWindowState.Minimized)
                f.WindowState = FormWindowState.Normal;
            f.Activate();
        }

        public static MapView FocusedView
        {
            get
            {
                ViewManager manager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
                // The as cast yields null when the focused view is not a MapView, so callers
                // receive null instead of an exception; the same holds for PrimaryView and
                // SecondaryView.
                MapView view = manager.FocusedView as MapView;
                return view;
            }
        }
        
        public static MapView PrimaryView
        {
            get
            {
                ViewManager manager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
                MapView view = manager.PrimaryView as MapView;
                return view;
            }
        }

        public static MapManager MapManager
        {
            get
            {
                // The map manager is reached through the view manager rather than looked up by its
                // own registry name.
                ViewManager manager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
                return manager.MapManager;
            }
        }

        public static MapView SecondaryView
        {
            get
            {
                ViewManager manager = (ViewManager)ComponentToolbox.GetComponent("ViewManager");
                MapView view = manager.SecondaryView as MapView;
                return view;
            }
        }

    }
}
