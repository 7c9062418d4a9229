/*
 * Provides an action that reconnects or resets the GPS, AIS and gyro devices, each looked up by
 * name through ComponentToolbox. The constructor subscribes to option changes, to each device
 * listener's connect and disconnect events and to status bar button updates, and every one of
 * these leads to OnPropertyChanged so that readers of Enabled can query it again. Enabled and
 * Execute share three per-device checks. A device qualifies when the device wizard has it checked,
 * when it is connected, when its serial options ask to connect on start-up, or when its status bar
 * button is not in the Normal state. Execute connects each idle qualifying device and flags a
 * reset on each connected one.
 */
using System;
using System.Windows;
using AlreRo.Common.Fundamental.Actions;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Utility.SerialComm;
using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Foundation;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
    [ActionBinder("Action.ReconnectDevices")]
    public class ReconnectDevices : Action
    {
        /// <summary>
        /// Each subscription is skipped when its component is not registered, so the action can
        /// still be built without a device manager or layout controller. The same pair of handlers
        /// serves all three device listeners.
        /// </summary>
        public ReconnectDevices()
            : base("Action.ReconnectDevices")
        {
            Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;

            if (option != null)
                option.DeviceReconnectSetupChanged += new EventHandler(DeviceReconnectSetupChanged);
            

            GPSManager gpsManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
            if (gpsManager != null)
            {
                gpsManager.Listener.Connected += new ConnectedDelegate(Listener_Connected);
                gpsManager.Listener.Disconnected += new ConnectedDelegate(Listener_Disconnected);
            }


            AISManager aisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;
            if (aisManager != null)
            {
                aisManager.Listener.Connected += new ConnectedDelegate(Listener_Connected);
                aisManager.Listener.Disconnected += new ConnectedDelegate(Listener_Disconnected);
            }


            GyroManager gyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager;

            if (gyroManager != null)
            {
                gyroManager.Listener.Connected += new ConnectedDelegate(Listener_Connected);
                gyroManager.Listener.Disconnected += new ConnectedDelegate(Listener_Disconnected);
            }

            LayoutController lc = ComponentToolbox.GetComponent("LayoutController") as LayoutController;
            if (lc != null)
            {
                if (lc.StatusBar != null)
                    lc.StatusBar.ButtonsUpdated += new EventHandler(StatusBar_ButtonsUpdated);
            }
        }

        /// <summary>
        /// Delegates compare by target and method, so each newly created delegate here removes the
        /// handler added in the constructor. The status bar is read from the active layout of
        /// LayoutManager rather than from the registered LayoutController component.
        /// </summary>
        ~ReconnectDevices()
        {
            Option option = ComponentToolbox.GetComponent("GeneralOptions") as Option;
            if (option != null)
                option.DeviceReconnectSetupChanged -= new EventHandler(DeviceReconnectSetupChanged);

            GPSManager gpsManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
            if (gpsManager != null)
            {
                gpsManager.Listener.Connected -= new ConnectedDelegate(Listener_Connected);
                gpsManager.Listener.Disconnected -= new ConnectedDelegate(Listener_Disconnected);
            }

            AISManager aisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;
            if (aisManager != null)
            {
                aisManager.Listener.Connected -= new ConnectedDelegate(Listener_Connected);
                aisManager.Listener.Disconnected -= new ConnectedDelegate(Listener_Disconnected);
            }

            GyroManager gyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager;
            if (gyroManager != null)
            {
                gyroManager.Listener.Connected -= new ConnectedDelegate(Listener_Connected);
                gyroManager.Listener.Disconnected -= new ConnectedDelegate(Listener_Disconnected);
            }

            LayoutController lc = LayoutManager.ActiveLayoutManager.Active;
            if (lc != null)
            {
                if (lc.StatusBar != null)
                    lc.StatusBar.ButtonsUpdated -= new EventHandler(StatusBar_ButtonsUpdated);
            }
        }

        /// <summary>
        /// Connect, disconnect and button-update notifications carry no arguments that matter, so
        /// each handler passes nulls on to DeviceReconnectSetupChanged.
        /// </summary>
        void Listener_Disconnected()
        {
            DeviceReconnectSetupChanged(null, null);
        }
        void StatusBar_ButtonsUpdated(object sender, EventArgs e)
        {
            DeviceReconnectSetupChanged(null, null);
        }
        void Listener_Connected()
        {
            DeviceReconnectSetupChanged(null, null);
        }

        /// <summary>
        /// Every change notification for this action passes through here, so a listener re-reads
        /// Enabled after any device or setup change.
        /// </summary>
        void DeviceReconnectSetupChanged(object sender, EventArgs e)
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// Returns false when no GPS manager is registered. Otherwise the first three tests
        /// short-circuit to true. Only when none of them holds is the status bar consulted: any GPS
        /// button state other than Normal counts, and a missing layout controller, status bar or
        /// button leaves the result false. For example, a disconnected GPS with ConnectOnStartUp
        /// off and its button in Normal gives false.
        /// </summary>
        private bool GPSRestartConditionsSet()
        {
            GPSManager gpsManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
            if (gpsManager == null)
                return false;
            // The options object is cast to SerialOptions, and null options count as no start-up
            // connection.
            if (AlreRoWpfControls.WPFControls.DeviceWizardWindow.GpsChecked || gpsManager.IsConnected || (gpsManager.Options != null ? ((SerialOptions)gpsManager.Options).ConnectOnStartUp : false))
                return true;
            bool flag = false;
            LayoutController layoutController = ComponentToolbox.GetComponent("LayoutController") as LayoutController;
            if (layoutController != null && layoutController.StatusBar != null && layoutController.StatusBar.GPSStatusBtn != null)
                flag = layoutController.StatusBar.GPSStatusBtn.Status != Common.Fundamental.Components.TriStateButton.TriState.Normal;
            return flag;
        }

        /// <summary>
        /// Same test as the GPS check, except that the start-up flag comes from the nested
        /// AISSerialPortOptions and the button is AISStatusBtn.
        /// </summary>
        private bool AISRestartConditionsSet()
        {
            AISManager aisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;
            if (aisManager == null)
                return false;
            if (AlreRoWpfControls.WPFControls.DeviceWizardWindow.AisChecked || aisManager.IsConnected || (aisManager.Options != null ? ((SerialOptions)aisManager.Options.AISSerialPortOptions).ConnectOnStartUp : false))
                return true;
            bool flag = false;
            LayoutController layoutController = ComponentToolbox.GetComponent("LayoutController") as LayoutController;
            if (layoutController != null && (layoutController.StatusBar != null && layoutController.StatusBar.AISStatusBtn != null))
                flag = layoutController.StatusBar.AISStatusBtn.Status != Common.Fundamental.Components.TriStateButton.TriState.Normal;
            return flag;
        }

        /// <summary>
        /// Same test again for the gyro, reading GyroOptions and GyroStatusBtn.
        /// </summary>
        private bool GyroRestartConditionsSet()
        {
            GyroManager gyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager;
            if (gyroManager == null)
                return false;
            if (AlreRoWpfControls.WPFControls.DeviceWizardWindow.GyroChecked || gyroManager.IsConnected || (gyroManager.GyroOptions != null ? ((SerialOptions)gyroManager.GyroOptions).ConnectOnStartUp : false))
                return true;
            bool flag = false;
            LayoutController layoutController = ComponentToolbox.GetComponent("LayoutController") as LayoutController;
            if (layoutController != null && layoutController.StatusBar != null && layoutController.StatusBar.GyroStatusBtn != null)
                flag = layoutController.StatusBar.GyroStatusBtn.Status != Common.Fundamental.Components.TriStateButton.TriState.Normal;
            return flag;
        }

        /// <summary>
        /// Each device is handled separately, so a missing or non-qualifying device does not stop
        /// the others. A qualifying device that is not connected is sent Connect(); one that is
        /// already connected gets UserRequestedReset set instead. Returns true even when no device
        /// qualified.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            GPSManager gpsManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
            AISManager aisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;
            GyroManager gyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager;
             
            if (gpsManager != null)
            {
                if (GPSRestartConditionsSet())
                {
                    if (!gpsManager.IsConnected)
                        gpsManager.Connect();
                    else
                        gpsManager.UserRequestedReset = true;
                }
            }
            if (aisManager != null)
            {
                if (AISRestartConditionsSet())
                {
                    if (!aisManager.IsConnected)
                        aisManager.Connect();
                    else
                        aisManager.UserRequestedReset = true;
                }
            }
            if (gyroManager != null)
            {
                if (GyroRestartConditionsSet())
                {
                    if (!gyroManager.IsConnected)
                        gyroManager.Connect();
                    else
                        gyroManager.UserRequestedReset = true;
                }
            }
          
            return true;
        }

        /// <summary>
        /// True when at least one device qualifies; the checks run GPS, then AIS, then gyro, and
        /// stop at the first true. Any exception from them, such as a failed cast of an options
        /// object, is caught and reported as disabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                try
                {
                    return GPSRestartConditionsSet() || AISRestartConditionsSet() || GyroRestartConditionsSet();
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
