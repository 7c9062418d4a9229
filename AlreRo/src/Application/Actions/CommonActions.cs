/*
 * Defines the named UI actions that the binder attribute strings register. Each Execute either
 * opens a dialog, hands off to a launcher, or flips one boolean option on a shared component that
 * ComponentToolbox looks up by string key. Toggle actions report their state through On, and
 * several of them subscribe to option change events so bound controls refresh when the value
 * changes elsewhere. BluetoothRestart records which devices were connected and disconnects them.
 * It then runs a PowerShell script twice to switch Bluetooth off and on, shows progress through
 * another bound action, and reconnects the devices on a thread-pool worker.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Security;
using System.Threading;
using AlreRo.Components;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Application;
using AlreRo.Common.Components;
using AlreRo.Common.Components.QuickStart.Wizards;
using AlreRo.Common.Interactive;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart;
using AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder;
using AlreRo.Application.Layouts;
using AlreRo.Application.Profiles;
using System.Windows.Forms;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{  
    /// <summary>
    /// The binder key repeats the name passed to the base constructor, and most actions below
    /// follow the same pairing, so change both strings together.
    /// </summary>
    [ActionBinderAttribute("Action.ShowOptions.AlarmsRanges")]
    public class ShowAlarmsRangesOptions : Action
    {
        #region Constants
        /// <summary>
        /// The constructor assigns the same shortcut as a literal rather than using this constant,
        /// so editing SHORTCUT alone does not change the shortcut that is actually bound.
        /// </summary>
        public const Shortcut SHORTCUT  = Shortcut.CtrlShiftA;
        public const string   ACTION_TEXT = "Show Alarm Manager";
        #endregion
        public ShowAlarmsRangesOptions() : base("Action.ShowOptions.AlarmsRanges")
        {
            Shortcut = Shortcut.CtrlShiftA;
        }
    
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // ShowDialog opens the WPF window modally and blocks until it closes; Execute reports
            // true however the window was closed.
            AlreRo.AlreRoWpfControls.WPFControls.AlarmOptionsWindow alOptions = new AlreRo.AlreRoWpfControls.WPFControls.AlarmOptionsWindow();
            alOptions.ShowDialog();
            return true;
        }
    }
    
    [ActionBinderAttribute("Action.ShowOptions.Simulation")]
    public class ShowSimulationOptions : Action
    {
        public ShowSimulationOptions() : base("Action.ShowOptions.Simulation")
        {}
        
        public override bool Execute(object sender, ActionEventArgs e)
        {   
            // The result comes straight from the launcher, so this action can report false, unlike
            // the dialog actions that always return true.
            return ProfileAndLayoutLauncher.LaunchProfileManager("Simulation Options");
        }
    }

    [ActionBinderAttribute("Action.ShowOptions.AISARPA")]
    public class ShowAISARPAOptions : Action
    {
        public ShowAISARPAOptions() : base("Action.ShowOptions.AISARPA")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Same hand-off as the simulation action, with a different page title string and the
            // launcher's result passed through unchanged.
            return ProfileAndLayoutLauncher.LaunchProfileManager("AIS ARPA Options");
        }
    }

    [ActionBinderAttribute("Action.Toggle.AISTargetNames")]
    public class ToggleAISTargetNames : Action
    {
        public ToggleAISTargetNames() : base("Action.Toggle.AISTargetNames")
        { 
            Shortcut = Shortcut.CtrlL;
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            AISOptions aisOptions = (ComponentToolbox.GetComponent("AISManager") as AISManager).Options as AISOptions;
            
            // Flips the label flag on AISManager's options object, so every reader of those
            // options sees the new value.
            aisOptions.ShowAISLabels = !aisOptions.ShowAISLabels;
            return true;
        }
    }

    [ActionBinderAttribute("Action.Toggle.AISTargetVectors")]
    public class ToggleAISTargetVectors : Action
    {
        public ToggleAISTargetVectors() : base("Action.Toggle.AISTargetVectors")
        {
            Shortcut = Shortcut.CtrlV;

            // Subscribing here lets On be re-queried when target vectors are switched from
            // anywhere else; if the options do not resolve, no handler is attached and outside
            // changes go unreported.
            AISOptions aisOptions = (ComponentToolbox.GetComponent("AISManager") as AISManager).Options as AISOptions;
            if (aisOptions != null)
                aisOptions.AISTargetVectorsChanged += new EventHandler(AISTargetVectorsChanged);
        }
        /// <summary>
        /// The finalizer looks the options up again and removes the handler by method.
        /// </summary>
        ~ToggleAISTargetVectors()
        {
            AISOptions aisOptions = (ComponentToolbox.GetComponent("AISManager") as AISManager).Options as AISOptions;
            if (aisOptions != null)
                aisOptions.AISTargetVectorsChanged -= new EventHandler(AISTargetVectorsChanged);
        }
        private void AISTargetVectorsChanged(object sender, EventArgs e)
        {
            // Forwards the options event as a property change, so toggle controls bound to this
            // action read On again.
            this.OnPropertyChanged();
        }
        public override bool Execute(object sender, ActionEventArgs e)
        {
            AISOptions aisOptions = (ComponentToolbox.GetComponent("AISManager") as AISManager).Options as AISOptions;
            if (aisOptions != null)
                aisOptions.ShowTargetVectors = !aisOptions.ShowTargetVectors;
            return true;
        }

        public override bool On
        {
        	get
        	{
                // Any failure while resolving the component or reading the flag makes the getter
                // report off instead of throwing into UI binding.
                try
                {
                    AISOptions aisOptions = (ComponentToolbox.GetComponent("AISManager") as AISManager).Options as AISOptions;
                    return aisOptions.ShowTargetVectors;
                }
                catch
                { }
                return false;
            }
        }
    }

    [ActionBinderAttribute("Actoin.Toggle.ToggleScamin")]
    public class ToggleScamin : Action
    {
        public ToggleScamin() : base("Actoin.Toggle.ToggleScamin")
        {
            // Same subscription pattern as the AIS vector toggle, but on PLOptions' ScaminChanged
            // event, so On follows scale-range changes made elsewhere.
            PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
            if (plOptions != null)
                plOptions.ScaminChanged += new EventHandler(ScaminChanged);
        }

        ~ToggleScamin()
        {
            PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
            if (plOptions != null)
                plOptions.ScaminChanged -= new EventHandler(ScaminChanged);
        }

        private void ScaminChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged();
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
            if (plOptions != null)
            {
                // The views are invalidated before the forced redraw so that the redraw uses the
                // changed option. Nothing is flipped or redrawn when PLOptions is missing.
                plOptions.UseScaleRanges = !plOptions.UseScaleRanges;               
                ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).InvalidateMapViews();
                ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw(true);
            }
            return true;
        }

        public override bool On
        {
            get
            {
                try
                {
                    // Returns false both when PLOptions is missing and when the lookup throws.
                    PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
                    if (plOptions != null)
                    {
                        return plOptions.UseScaleRanges;
                    }
                }
                catch
                { }
                return false;
            }
        }
    }

    [ActionBinderAttribute("Actoin.Toggle.ToggleDeclutter")]
    public class ToggleDeclutter : Action
    {
        public ToggleDeclutter() : base("Actoin.Toggle.ToggleDeclutter")
        {
            // Mirrors ToggleScamin, but tracks the dynamic declutter setting through
            // DynamicDeclutterChanged.
            PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
            if (plOptions != null)
                plOptions.DynamicDeclutterChanged += new EventHandler(DynamicDeclutterChanged);
        }

        ~ToggleDeclutter()
        {
            PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
            if (plOptions != null)
                plOptions.DynamicDeclutterChanged -= new EventHandler(DynamicDeclutterChanged);
        }

        private void DynamicDeclutterChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged();
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
            if (plOptions != null)
            {
                // Flip, invalidate, then redraw, in the same order and for the same reason as in
                // ToggleScamin.
                plOptions.EnableDynamicDeclutter = !plOptions.EnableDynamicDeclutter;
                ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).InvalidateMapViews();
                ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw(true);
            }
            return true;
        }

        public override bool On
        {
            get
            {
                try
                {
                    // A missing component or an exception during lookup both make On report false.
                    PLOptions plOptions = ComponentToolbox.GetComponent("PLOptions") as PLOptions;
                    if (plOptions != null)
                    {
                        return plOptions.EnableDynamicDeclutter;
                    }
                }
                catch
                { }
                return false;
            }
        }
    }


    [ActionBinderAttribute("Action.Toggle.ToggleBMIO")]
    public class ToggleBMIO : Action
    {
        public ToggleBMIO()
            : base("Action.Toggle.ToggleBMIO")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // ShowBMIO is a static flag on S57VectorChart, so it applies process-wide rather than
            // per view. This toggle redraws through ViewManager.Instance without calling
            // InvalidateMapViews.
            S57VectorChart.ShowBMIO = !S57VectorChart.ShowBMIO;
            ViewManager.Instance.Redraw(true);
            return true;
        }

        public override bool On
        {
            get
            {
                // Reads the static flag directly, with no guard, since no component lookup is
                // involved.
                return S57VectorChart.ShowBMIO;
            }
        }
    }

    [ActionBinderAttribute("Action.TogglePredictors")]
    public class ToggleVesselPredictors : Action
    {
        public ToggleVesselPredictors()
            : base("Action.TogglePredictors")
        { }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                // Read-modify-write on the shared boat options singleton; any exception is logged
                // under this method's name and reported as false.
                AlreRo.Common.Interactive.Boat.Options.Instance.VesselPredictorEnable = !AlreRo.Common.Interactive.Boat.Options.Instance.VesselPredictorEnable;
                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "ToggleVesselPredictors.Execute");
                return false;
            }
        }

        public override bool On
        {
            get
            {
                try
                {
                    // Any exception while reading the option makes the toggle show as off.
                    return AlreRo.Common.Interactive.Boat.Options.Instance.VesselPredictorEnable;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }  

    /// <summary>
    /// Show the quick info display options form.
    /// </summary>
    [ActionBinderAttribute("Action.ShowOptions.QuickInfoDisplayOptions")]
    public class ShowQuickInfoDisplayOptions : Action
    {
        public ShowQuickInfoDisplayOptions(){}

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // The shared quick-info options object is passed to the dialog. The dialog's return
            // value is stored but not inspected, so Execute returns true regardless.
            QuickInfoOptions options = QuickInfoDisplayOptions.Options;
            object result = ApplicationManager.ShowDialog("AutoDisplay.OptionsDisplay", options); 
            return true;
        }
    }
    [ActionBinderAttribute("Action.ShowDeviceWizard")]
    public class ShowDeviceWizard : Action
    {
        public ShowDeviceWizard() : 
            base("Action.ShowDeviceWizard"){}

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // The active layout's form is passed both to the wizard constructor and to Execute.
            // Initialize runs before Execute.
            DeviceFinderWizard aWizard = new DeviceFinderWizard(LayoutManager.ActiveLayoutManager.Active.Form);
            aWizard.Initialize();
            aWizard.Execute(LayoutManager.ActiveLayoutManager.Active.Form);
            return true;
        }
    }

    /// <summary>
    /// Carries no binder attribute of its own; the subclasses below bind it under their names, and
    /// the action Name is what the wizard window receives.
    /// </summary>
    public class ShowSetup : Action
    {
        public ShowSetup(string name)
            : base(name)
        {
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Passes this action's Name, for example "Action.ShowGPSSetup" for ShowGPSSetup, so
            // each subclass opens the window with its own key.
            var setup = new AlreRo.AlreRoWpfControls.WPFControls.DeviceWizardWindow(this.Name);
            setup.ShowDialog();
            return true;
        }
    }

    [ActionBinderAttribute("Action.ShowAISSetup")]
    public class ShowAISSetup : ShowSetup
    {
        public ShowAISSetup() : base("Action.ShowAISSetup")
        {   }
    }

    [ActionBinderAttribute("Action.ShowGPSSetup")]
    public class ShowGPSSetup : ShowSetup
    {
        public ShowGPSSetup()
            : base("Action.ShowGPSSetup")
        { }
    }

    [ActionBinderAttribute("Action.ShowGyroSetup")]
    public class ShowGYROSetup : ShowSetup
    {
        public ShowGYROSetup()
            : base("Action.ShowGyroSetup")
        { }
    }

    [ActionBinderAttribute("Action.ShowDeviceSetup")]
    public class ShowDeviceSetup : Action
    {
        public ShowDeviceSetup() : base("Action.ShowDeviceSetup")
        {

        }
        public override bool Execute(object sender, ActionEventArgs e)
        {
            // Passes its own binder name as a literal, giving the same result as ShowSetup passing
            // Name.
            var ourSetup = new AlreRo.AlreRoWpfControls.WPFControls.DeviceWizardWindow("Action.ShowDeviceSetup");
            ourSetup.ShowDialog();
            return true;
        }
    }



    /// <summary>
    /// The Create value matches the name of the static Instance property at the end of this class.
    /// </summary>
    [ActionBinderAttribute("Action.BluetoothRestart", Create = "Instance")]
    public class BluetoothRestart : Action
    {
        private static BluetoothRestart mInstance;

        private PPNManager _PPNManager;

        private List<string> mHardwareIdsToEnable;

        /// <summary>
        /// Caches the PPNManager lookup on first success. While the lookup returns null the field
        /// stays null, so the lookup is retried on every access.
        /// </summary>
        private PPNManager mPPNManager
        {
            get
            {
                if (_PPNManager == null)
                    _PPNManager = ComponentToolbox.GetComponent("PPNManager") as PPNManager;

                return _PPNManager;
            }
        }

        public BluetoothRestart() : base("Action.BluetoothRestart")
        {
        }

        /// <summary>
        /// Disconnects the GPS, AIS and gyro devices, turns Bluetooth off and back on, then reconnects the devices.
        /// </summary>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            try
            {
                //Get the managers
                var aGpsManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
                // Each manager is used without a null check, so a missing component raises an
                // exception that the general catch below reports to the user.
                var aAisManager = ComponentToolbox.GetComponent("AISManager") as AISManager;
                var aGyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager;

                //Store their connection states
                var aWasGpsConnected = aGpsManager.IsConnected;
                var aWasAisConnected = aAisManager.IsConnected;
                var aWasGyroConnected = aGyroManager.IsConnected;

                //Disconnect
                aGpsManager.Disconnect();
                // The disconnect results are kept in locals but not inspected; the restart
                // proceeds whatever they return.
                var aAisResult = aAisManager.Disconnect();
                var aGyroResult = aGyroManager.Disconnect();

                // The numeric first argument is passed unchanged to the notification action
                // together with the title and text.
                TriggerNotification(3, "Restarting Bluetooth", "Please wait...");

                //Restart bluetooth
                if (!RestartBluetooth())
                {
                    TriggerNotification(2, "Bluetooth Restart failed", "Bluetooth could not be restarted.");
                }
                else
                {
                    //Done
                    TriggerNotification(0, "Bluetooth restarted", "Bluetooth has reinitialized. Please wait for your device(s) to be reconnected...");
                }

                //Re-connect on a worker thread, as the devices were before, whether the restart
                //succeeded or not
                ThreadPool.QueueUserWorkItem(obj =>
                {
                    try
                    {
                        //Only connect if it was connected before or is set to connect on start up
                        if (aWasGpsConnected || aGpsManager.Options.ConnectOnStartUp)
                            aGpsManager.Connect();

                        if (aWasAisConnected || aAisManager.Options.AISSerialPortOptions.ConnectOnStartUp)
                            aAisManager.Connect();

                        if (aWasGyroConnected || aGyroManager.GyroOptions.ConnectOnStartUp)
                            aGyroManager.Connect();
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Add(ex, "BluetoothRestart thread pool connect");
                    }
                });
            }
            catch (SecurityException s)
            {
                TriggerNotification(2, "Bluetooth Restart failed", "Access was denied when attempting to restart Bluetooth.  Please ensure the software was run as administrator.");

                ErrorLog.Add(s, "ReconnectDevices.Execute");
            }
            catch (Exception ex)
            {
                TriggerNotification(2, "Bluetooth Restart failed", "An unexpected error occurred while restarting Bluetooth: " + ex.Message);

                ErrorLog.Add(ex, "ReconnectDevices.Execute");
            }

            // Returns true even when the restart failed; the outcome reaches the user only through
            // the notifications.
            return true;
        }

        /// <summary>
        /// Shows alert to user.  Used by Execute.
        /// </summary>
        private void TriggerNotification(int severity, string title, string text)
        {
            // The notification action is fetched by name on every call. Its arguments are an
            // object array in the order severity, title, text, and its result is ignored.
            var aNotify = Binder.GetAction("Action.NotificationBalloon.Show");
            var aResult = aNotify.Execute(this, new ActionEventArgs(new object[] { severity, title, text }));
        }

        /// <summary>
        /// Is this BT restart control enabled?
        /// </summary>
        public override bool Enabled
        {
            // Disabled only when a PPN manager exists and ConnectToPPN is set; if no PPN manager
            // is found, the restart stays enabled.
            get
            {
                //Not if connecting to ppn
                if (mPPNManager != null)
                {
                    if (mPPNManager.ConnectToPPN)
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Runs the btscript.ps1 PowerShell script to turn Bluetooth off and back on.
        /// </summary>
        /// <returns>True if bluetooth was restarted</returns>
        private bool RestartBluetooth()
        {
            // Returns false on a non-zero exit code from either script run or on any exception. If
            // the Off run fails, the On run is never attempted.
            try
            {
                var aProcessInfo = new ProcessStartInfo();

                // "sysnative" lets a 32-bit process reach the 64-bit PowerShell under the Windows
                // folder instead of being redirected to the 32-bit copy.
                var syspath = System.Environment.ExpandEnvironmentVariables(@"%WINDIR%");
                //Gets the root path of the Windows folder using windir environment variable

                aProcessInfo.FileName = syspath + @"\sysnative\windowspowershell\v1.0\powershell.exe";
                //constructs path to powershell file
                var ourParameters = "-ExecutionPolicy Unrestricted -File \"" + AppDomain.CurrentDomain.BaseDirectory +
                                    "btscript.ps1" + "\"";

                aProcessInfo.Arguments = (ourParameters + " Off");

                //contructs execution policy parameter -ExecutionPolicy Unrestricted
                //Bypasses the default PolicyExceptionError that powershell would throw because of 
                //any modifications to the .ps1 file made after installation.

                aProcessInfo.UseShellExecute = false;
                aProcessInfo.RedirectStandardError = true;
                aProcessInfo.RedirectStandardOutput = true;
                aProcessInfo.CreateNoWindow = true;

                var aProcess = new Process();
                aProcess.StartInfo = aProcessInfo;
                // Only standard error lines are logged. Standard output is read asynchronously so
                // the child process does not block on a full pipe, but its text is discarded.
                aProcess.ErrorDataReceived += P_ErrorDataReceived;
                aProcess.Start();
                aProcess.BeginErrorReadLine();
                aProcess.BeginOutputReadLine();
                // WaitForExit without a timeout blocks the calling thread until the script ends,
                // so HasExited is true when it is checked below.
                aProcess.WaitForExit();

                if (aProcess.HasExited)
                {
                    if (aProcess.ExitCode != 0)
                    {
                        return false;
                    }
                }

                // aProcess.StartInfo refers to this same object, so changing Arguments here
                // changes the command for the second Start on the same Process.
                aProcessInfo.Arguments = (ourParameters + " On");
                aProcess.Start();

                aProcess.WaitForExit();

                if (aProcess.HasExited)
                {
                    if (aProcess.ExitCode != 0)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "BT Restart Failed");
                return false;
            }

        }

        /// <summary>
        /// The error event also fires with null Data when the stream closes, which logs just the
        /// header line.
        /// </summary>
        private void P_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            ErrorLog.Add("Bluetooth Restart \r\n" + e.Data);
        }

        /// <summary>
        /// Singleton instance of action.
        /// </summary>
        public static BluetoothRestart Instance
        {
            get
            {
                // Created on first access and the same instance is returned afterwards.
                return mInstance ?? (mInstance = new BluetoothRestart());
            }
        }
    }
}
