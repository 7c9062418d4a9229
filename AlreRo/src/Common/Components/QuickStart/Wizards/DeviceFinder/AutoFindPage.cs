using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Devices;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GPS.Garmin;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.Templates;
using AlreRo.Common.Utility.SerialComm;




namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
    /// <summary>
    /// Wizard page to search for devices.  This will not do the actual searching,
    /// rather, it will spawn off a thread to find the devices and display the
    /// results to the user in a text box.
    /// </summary>
    public class AutoFindPage : TopLogoWizardPage
    {
        /// <summary>
        /// Delegates used to marshal calls from the scanning thread back to the UI thread.
        /// </summary>
        private delegate void OutputFromFinderDelegate(string s);
        private delegate void FinishedScanningDelegate();

        private System.ComponentModel.Container components = null;
        private Label mLabel;
        private Thread mThread;

        /// <summary>
        /// Filled only on the UI thread through BeginInvoke, then handed to the wizard as
        /// "NMEADevicesFound".
        /// </summary>
        private ArrayList mFoundDevices = new ArrayList();
        private ProgressBar mProgress;
        private TextBox mFoundDevicesLabel;
        private StringBuilder mLabelText = new StringBuilder();
        
        /// <summary>
        /// Construct the page
        /// </summary>
        public AutoFindPage()
        {
            // Required by designer
            InitializeComponent();
            
            // Set various default labels/etc.
            Caption = "Device Finding Wizard : Searching for Devices";
            LowerTitle = "Searching...";
            mFoundDevicesLabel.Text = "";

            // Back is disabled while the scan thread owns the page.
            mBackButton.Enabled = false;
        }

        /// <summary>
        /// Required by the designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.mLabel = new System.Windows.Forms.Label();
            this.mProgress = new System.Windows.Forms.ProgressBar();
            this.mFoundDevicesLabel = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // mLogoBox
            // 
            this.mLogoBox.Name = "mLogoBox";
            // 
            // mCaptionLabel
            // 
            this.mCaptionLabel.Name = "mCaptionLabel";
            // 
            // mNextButton
            // 
            this.mNextButton.Name = "mNextButton";
            // 
            // mBackButton
            // 
            this.mBackButton.Name = "mBackButton";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Name = "mCancelButton";
            // 
            // mBottomLine
            // 
            this.mBottomLine.Name = "mBottomLine";
            // 
            // mLowerTitleLabel
            // 
            this.mLowerTitleLabel.Name = "mLowerTitleLabel";
            // 
            // mLabel
            // 
            this.mLabel.Font = new System.Drawing.Font("Arial", 12F);
            this.mLabel.Location = new System.Drawing.Point(16, 72);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(480, 40);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "Please wait while we search your computer for external devices...";
            // 
            // mProgress
            // 
            this.mProgress.Location = new System.Drawing.Point(16, 320);
            this.mProgress.Name = "mProgress";
            this.mProgress.Size = new System.Drawing.Size(472, 23);
            this.mProgress.TabIndex = 10;
            // 
            // mFoundDevicesLabel
            // 
            this.mFoundDevicesLabel.AcceptsReturn = true;
            this.mFoundDevicesLabel.Location = new System.Drawing.Point(16, 120);
            this.mFoundDevicesLabel.Multiline = true;
            this.mFoundDevicesLabel.Name = "mFoundDevicesLabel";
            this.mFoundDevicesLabel.ReadOnly = true;
            this.mFoundDevicesLabel.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.mFoundDevicesLabel.Size = new System.Drawing.Size(472, 184);
            this.mFoundDevicesLabel.TabIndex = 11;
            this.mFoundDevicesLabel.Text = "textBox1";
            // 
            // AutoFindPage
            // 
            this.Controls.Add(this.mFoundDevicesLabel);
            this.Controls.Add(this.mProgress);
            this.Controls.Add(this.mLabel);
            this.Name = "AutoFindPage";
            this.Controls.SetChildIndex(this.mLabel, 0);
            this.Controls.SetChildIndex(this.mProgress, 0);
            this.Controls.SetChildIndex(this.mFoundDevicesLabel, 0);
            this.Controls.SetChildIndex(this.mLogoBox, 0);
            this.Controls.SetChildIndex(this.mCaptionLabel, 0);
            this.Controls.SetChildIndex(this.mNextButton, 0);
            this.Controls.SetChildIndex(this.mBackButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mBottomLine, 0);
            this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
            this.ResumeLayout(false);

        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called before we close the panel and (potentially) move on to another page.
        /// </summary>
        protected override void Next()
        {
            // Stop the thread
            if (mThread.IsAlive)
            {
                // Abort ends a scan that is still sleeping in its per-port timeout; Join waits
                // until the thread has really stopped before results are published.
                mThread.Abort();
                mThread.Join();
            }

            // Publishes whatever was found so far, so an early Next still passes on partial
            // results.
            FinishedScanning();

            // Now move on to the next page.
            base.Next();
        }

        /// <summary>
        /// When the scanning is complete, send the devices that were found to
        /// the appropriate spot in the WizardData.
        /// </summary>
        private void FinishedScanning()
        {
            // Copy the data from the class-data member to the wizard-data space.
            ParentWizard.AddData("NMEADevicesFound", mFoundDevices);
        }
        
        /// <summary>
        /// Activated is called when the page is about to become active.
        /// This is the ideal place to kick off our separate thread.
        /// </summary>
        public override void Activated()
        {
            // Clears the wait message.
            mLabel.Text = "";

            // A new thread is made on each activation, since a Thread object cannot be started
            // twice.
            mThread = new Thread(FindDevices);
            // Invariant culture keeps number formatting in the scan output independent of the
            // user's locale.
            mThread.CurrentCulture = CultureInfo.InvariantCulture;
            mThread.Name = "Auto Find Thread";
            // Background, so an unfinished scan does not keep the process alive on exit.
            mThread.IsBackground = true;
            mThread.Start();
        }

        /// <summary>
        /// Find an NMEA device at a particular speed and COM port.
        /// </summary>
        /// <param name="devices">Managers that listen on the port.</param>
        /// <param name="port">Port to search at.</param>
        /// <param name="baud">baud rate to search at.</param>
        /// <param name="timeout">how long to wait for a response</param>
        /// <returns>The devices found.</returns>
        private SerialDeviceDescription[] FindNMEADevice(ITransportLayerListenerManager[] devices, PortInfo port, int baud, int timeout)
        {
            // Listens on one port at one baud rate for the whole timeout, then stops and returns
            // what it heard.
            NMEADeviceFinder nmeaDeviceFinder = new NMEADeviceFinder(devices);
            nmeaDeviceFinder.OutputStream = new NMEADeviceFinder.OutputStreamDelegate(OutputFromFinder);
            nmeaDeviceFinder.SerialOptions.Baudrate = baud;
            nmeaDeviceFinder.SerialOptions.COMPort = port.strDevPath;
            nmeaDeviceFinder.SerialOptions.FriendlyName = port.strFriendlyName;

            nmeaDeviceFinder.Start();
            try
            {
                // The finder runs during this sleep; a device that answers after the timeout is not
                // reported.
                System.Threading.Thread.Sleep(timeout);
            }
            finally
            {
                // Stop is followed by StopForce so the port is released before the next combination
                // opens it.
                nmeaDeviceFinder.Stop();
                nmeaDeviceFinder.StopForce();
            }

            Scroll();

            return nmeaDeviceFinder.DevicesFound;
        }

        /// <summary>
        /// Find a Garmin device at a particular speed and COM port.
        /// </summary>
        /// <param name="devices">Managers that listen on the port.</param>
        /// <param name="port">Port to search at.</param>
        /// <param name="baud">baud rate to search at.</param>
        /// <param name="timeout">how long to wait for a response</param>
        /// <returns>The devices found.</returns>
        private SerialDeviceDescription[] FindGarminDevice(ITransportLayerListenerManager[] devices, PortInfo port, int baud, int timeout)
        {
            GPSManager gpsManager = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
            GarminDeviceFinder gatherer = new GarminDeviceFinder(gpsManager);
            gatherer.SerialOptions.COMPort = port.strDevPath;
            gatherer.SerialOptions.FriendlyName = port.strFriendlyName;
            gatherer.OutputStream = new GarminDeviceFinder.OutputStreamDelegate(OutputFromFinder);
            gatherer.SerialOptions.Baudrate = baud;
            // bUsbDevice is a numeric flag; only the value 1 marks a USB port.
            gatherer.SerialOptions.IsUSBPort = port.bUsbDevice == 1;

            gatherer.Start();
            try
            {
                System.Threading.Thread.Sleep(timeout);
            }
            finally
            {
                gatherer.Stop();
                gatherer.StopForce();
            }

            Scroll();

            return gatherer.DevicesFound;
        }

        /// <summary>
        /// This is a two-level loop.  We first loop over baud rates, then the ports for a
        /// particular baud rate.  We wait for a pre-determined amount of time to give the port
        /// a chance to respond.
        /// 
        /// The overall structure of this loop is necessary for several reasons:
        /// 1. The amount of time a device can take to respond is unknown.  On cheap USB chips,
        ///    this problem is aggravated by the fact that the USB chips have to be woken up,
        ///    and sometimes occasionally startup junk comes out of the port.  Thus, I have
        ///    opted to do ALL ports, for a single baud rate, and then switch baud rates and
        ///    repeat.
        /// 2. Because we are searching on garmin devices, we need to respond VERY quickly to
        ///    the response.  This means constantly switching baud rates within a single port
        ///    does not delay long enough for the Garmin device to respond.
        /// 3. On startup, when auto-search is on, this process can take (ports x baud rates x timeout (2 sec))
        ///    seconds.  This would mean the amount of time grows linearly with the number of ports installed.
        ///    By allowing N+1 baud rates, each set of ports gets a buffer time for identifying itself.  In other
        ///    words, ports will overlap each other by M baud rates. (M =~ amount of time it takes a port to
        ///    ouput an ID string / (ports x baud rates x timeout))
        /// 
        /// </summary>
        /// <param name="nmeaDevices">Managers that listen for NMEA devices.</param>
        /// <param name="ports">Ports to search.</param>
        /// <param name="baudrates">Baud rates to search at.</param>
        /// <param name="timeout">How long to wait for a response on each port.</param>
        private void FindNMEADevices(ITransportLayerListenerManager[] nmeaDevices, PortInfo[] ports, int[] baudrates, int timeout)
        {
            // Level 1, go through the baud rates
            for (int i = 0, nIterations = baudrates.Length; i < nIterations; i++)
            {

                // Baud rate is the outer loop, so every port is tried at one speed before the
                // speed changes.
                int baud = baudrates[i];
                OutputFromFinder("\r\nScanning ports @ " + baud + " baud... ");

                // Level 2, go through the ports
                for(int j = 0, nPorts = ports.Length; j < nPorts; j++)
                {
                    PortInfo port = ports[j];
                    OutputFromFinder("\r\nSearching " + port.strFriendlyName);

                    // This function searches for NMEA devices.
                    SerialDeviceDescription[] found = FindNMEADevice(nmeaDevices, port, baud, timeout);

                    // Found devices and progress are applied on the UI thread, since the ArrayList
                    // and ProgressBar are not touched from this thread.
                    IAsyncResult x = BeginInvoke(new MethodInvoker(delegate{
                        if (found != null && found.Length > 0)
                        {
                            mFoundDevices.AddRange(found);
                        }

                        // One progress step for each port and baud rate pair.
                        mProgress.Value += 1;
                    }));
                }
            }
        }

        /// <summary>
        /// This works similarly to FindNMEADevices, but it sends the packets for finding Garmin devices.
        /// </summary>
        /// <param name="garminDevices">Managers that listen for Garmin devices.</param>
        /// <param name="ports">Ports to search.</param>
        /// <param name="baudrates">Baud rates to search at.</param>
        /// <param name="timeout">How long to wait for a response on each port.</param>
        private void FindGarminDevices(ITransportLayerListenerManager[] garminDevices, PortInfo[] ports, int[] baudrates, int timeout)
        {
            // Go through the baud rates
            for (int i = 0, nIterations = baudrates.Length; i < nIterations; i++)
            {
                int baud = baudrates[i];
                OutputFromFinder("\r\nScanning ports @ " + baud + " baud... ");

                // Go through the ports
                for (int j = 0, nPorts = ports.Length; j < nPorts; j++)
                {
                    PortInfo port = ports[j];
                    OutputFromFinder("\r\nSearching " + port.strFriendlyName);

                    // This function is Garmin specific.
                    SerialDeviceDescription[] found = FindGarminDevice(garminDevices, port, baud, timeout);

                    // Same UI-thread update as the NMEA pass; both passes share one progress bar.
                    BeginInvoke(new MethodInvoker(delegate
                    {
                        if (found != null && found.Length > 0)
                        {
                            mFoundDevices.AddRange(found);
                        }

                        mProgress.Value += 1;
                    }));
                }
            }
        }

        /// <summary>
        /// Runs the NMEA pass, then the optional Garmin pass, and sizes the progress bar for both.
        /// </summary>
        private void FindDevices(ITransportLayerListenerManager[] nmeaDevices, ITransportLayerListenerManager[] garminDevices, PortInfo[] ports, int[] baudrates, int timeout, bool findGarminDevices)
        {
            // Number of combinations to search for - used to compute the progress bar.
            int iCombinations = ports.Length * baudrates.Length*2;

            // Number of milliseconds that our search will take
            int iMilliseconds = iCombinations * timeout;

            // TimeSpan object - so we can compute how long our *entire* search
            // might take, or how far along we are, whatever.
            TimeSpan span = TimeSpan.FromMilliseconds(iMilliseconds);

            // Just echo some stuff...
            OutputFromFinder("No. Ports: " + ports.Length);
            OutputFromFinder("No. Baud Rates: " + baudrates.Length);
            OutputFromFinder("Approximate completion time: " + span);

            //
            // Set the progress bar
            //
            Invoke(new MethodInvoker(delegate
            {
                mProgress.Minimum = 1;
                // Maximum is one above the count because the bar starts at 1.
                mProgress.Maximum = iCombinations + 1;
                mProgress.Value = 1;
            }));

            OutputFromFinder("");
            OutputFromFinder("Finding NMEA devices...");

            // Perform the search for NMEA devices.
            FindNMEADevices(nmeaDevices, ports, baudrates, timeout);

            // Look for Garmin devices only if the user selected to do so.
            if (findGarminDevices)
            {
                OutputFromFinder("Finding Garmin devices...");
                FindGarminDevices(garminDevices, ports, baudrates, timeout);
            }
        }

        /// <summary>
        /// Invoke the scroll to the bottom of the box.
        /// </summary>
        private void Scroll()
        {
            // Skips the UI post once the page is disposed, since posting to a destroyed handle
            // would throw.
            if (IsDisposed || Disposing)
            {
                return;
            }

            IAsyncResult rslt = BeginInvoke(new EventHandler(ScrollToBottom), 
                                           new object[] { this, EventArgs.Empty });
        }

        /// <summary>
        /// This is called in turn from the scroller thread, to scroll to the bottom of the output
        /// text box for us.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScrollToBottom(object sender, EventArgs e)
        {
            // Keep the caret at the end
            int selStart = 0;
            if (mFoundDevicesLabel.Text != null)
            {
                selStart = mFoundDevicesLabel.Text.Length;
            }
            // Selecting the last character moves the caret to the end; on empty text this gives a
            // start of -1.
            mFoundDevicesLabel.Select(selStart - 1, 1);
            mFoundDevicesLabel.ScrollToCaret();
        }


        /// <summary>
        /// Do the actual search for all NMEA and Garmin devices on the system.
        /// </summary>
        private void FindDevices()
        {
            // Get the data from the wizard
            ArrayList portList = ParentWizard.GetData("ComPorts") as ArrayList;
            int[] baudrates = ParentWizard.GetData("BaudRates") as int[];
            // A direct cast, so a missing "SearchGarmin" entry throws on this thread.
            bool findGarminDevices = (bool)ParentWizard.GetData("SearchGarmin");

            // A null port list throws here before the null check below is reached.
            PortInfo[] ports = (PortInfo[])portList.ToArray(typeof(PortInfo)) as PortInfo[];
            if (ports == null) return;

            // Quickly return if we dont have any ports to search
            int nPorts = ports.Length;
            // With no ports, the scan ends without calling FinishedScanningX, so the page does not
            // advance by itself.
            if (nPorts == 0) return;

            DeviceManager deviceManager = new DeviceManager();
            TimeOutManager[] nmeaDevices = deviceManager.DeviceManagers;

            TimeOutManager[] garminDevices = new TimeOutManager[1] {
				(GPSManager)ComponentToolbox.GetComponent("GPSManager")
			};

            // The wait on each port and baud rate pair, in milliseconds.
            const int winCEtimeout = 2000;

            // Do the actual search for devices.
            FindDevices(nmeaDevices, garminDevices, ports, baudrates, winCEtimeout, findGarminDevices);

            // Echo to the output text box that we are finished, then activate the
            // wizard page
            BeginInvoke(new FinishedScanningDelegate(FinishedScanningX), null);
        }

        private void OutputFromFinder(string s)
        {
            // Calls from the scan thread are re-posted asynchronously so the scan never waits on
            // the UI.
            if (InvokeRequired)
            {
                IAsyncResult rslt = BeginInvoke(new OutputFromFinderDelegate(OutputFromFinder), new object[] { s });
            }
            else
            {
                if (s != null)
                {
                    // The full log is rebuilt in the text box on every line, so output stays in
                    // arrival order.
                    mLabelText.Append(s);
                    mLabelText.Append ("\r\n");
                    mFoundDevicesLabel.Text = mLabelText.ToString();
                    Scroll();
                }
            }
        }

        /// <summary>
        /// Called when we have finished scanning.  This simply
        /// updates the UI and moves on to the next page.
        /// </summary>
        private void FinishedScanningX()
        {
            FinishedScanning();
            // Next checks mThread.IsAlive; the thread has just posted this call and is finishing,
            // so Join returns quickly.
            Next();
        }

        /// <summary>
        /// Retrieve the next page to move to.  It will depend upon
        /// whether or not there were any NMEA devices found.
        /// </summary>
        public override WizardPage NextPage
        {
            // Chooses the next page from the published results, so FinishedScanning must run
            // before this is read.
            get
            {
                // Retrieve and cast the data
                ArrayList devices = (ArrayList)ParentWizard.GetData("NMEADevicesFound");

                // Do some sanity checking...
                if (devices == null || devices.Count < 1)
                    return ParentWizard.GetPage("NoDevices");

                return ParentWizard.GetPage("RemainConnected");
            }
        }

        protected override void Cancel()
        {
            // Stop the thread
            if (mThread.IsAlive)
            {
                // Same stop sequence as Next, so a cancel also publishes the partial results.
                mThread.Abort();
                mThread.Join();
            }

            FinishedScanning();

            base.Cancel();
        }
    }
}
