/*
 * Builds options dialogs for device setup pages, either a single AIS, GPS or gyro page or all
 * three together. The constructor is private, so every instance comes from one of the static
 * factories. Each factory wraps fresh setup objects in an array for the base display. The help
 * page shown follows whichever page is current.
 */
using System;
using AlreRo.Common.Components.AutoDisplay;
using System.Collections;
using AlreRo.Common.Interactive.Devices;

namespace AlreRo.Application.Dialogs.Devices
{
    public class DeviceSetupDisplay : OptionsDisplay
    {
        private DeviceSetupDisplay(DeviceSetup[] pages)
            :
            base(pages, "Device Setup", false)
        {
        }

        public static DeviceSetupDisplay CreateFrom(DeviceSetup ds)
        {
            return new DeviceSetupDisplay(new DeviceSetup[] { ds });
        }

        /// <summary>
        /// Uses the help page of the current page's source when that source is a DeviceSetup. Any
        /// other source falls back to the general devices page.
        /// </summary>
        protected override string HelpTopicPage
        {
            get
            {
                PropertyControlsDisplay pc = GetCurrentPropertyControls();

                DeviceSetup ds = pc.Source as DeviceSetup;

                if (ds == null)
                    return "devices.html";

                return ds.HelpTopicPage;
            }
        }

        public static DeviceSetupDisplay CreateAIS()
        {
            return DeviceSetupDisplay.CreateFrom(new AISSetup());
        }

        public static DeviceSetupDisplay CreateGPS()
        {
            return DeviceSetupDisplay.CreateFrom(new GPSSetup());
        }

        public static DeviceSetupDisplay CreateGyro()
        {
            return DeviceSetupDisplay.CreateFrom(new GyroSetup());
        }

        /// <summary>
        /// Maps a binder action name to a one-page display. Any other string, null included,
        /// matches no case and returns null, so callers must check the result.
        /// </summary>
        public static DeviceSetupDisplay CreateFrom(string binder)
        {
            switch (binder)
            {
                case "Action.ShowAISSetup":
                    return DeviceSetupDisplay.CreateFrom(new AISSetup());
                case "Action.ShowGPSSetup":
                    return DeviceSetupDisplay.CreateFrom(new GPSSetup());
                case "Action.ShowGyroSetup":
                    return DeviceSetupDisplay.CreateFrom(new GyroSetup());
            }

            return null;
        }

        /// <summary>
        /// Builds one display holding all three pages, in the order GPS, AIS, gyro. This order is
        /// the order of the array handed to the base.
        /// </summary>
        public static DeviceSetupDisplay CreateAll()
        {
            ArrayList list = new ArrayList();

            list.Add(new GPSSetup());
            list.Add(new AISSetup());
            list.Add(new GyroSetup());

            // ToArray with the element type yields a typed DeviceSetup array, which is what the
            // constructor takes.
            DeviceSetup[] setups = list.ToArray(typeof(DeviceSetup)) as DeviceSetup[];

            return new DeviceSetupDisplay(setups);
        }
    }
}
