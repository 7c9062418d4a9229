/*
 * Builds a status-bar panel of four image buttons: one for track recording and three that show the
 * connection health of the GPS, AIS and gyro devices. The constructor loads and recolours the
 * button bitmaps, hooks colour-mode and options events, and starts a 10-second timer, but the
 * buttons are only added and sized after Init has subscribed to the three device managers and set
 * mInitialized. From then on, device connect, disconnect, data-timeout and data-started events,
 * the timer and resizes all post UpdateControls to the UI thread. UpdateControls refreshes each
 * device button's tri-state and tooltip, then resizes the buttons to the panel height.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.NMEA;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Components.Buttons;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Utility.SerialComm;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Interactive.CPA.AIS;
using GyroManager = AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Boat;
using AlreRo.Common.Utility;
using AlreRo.Common.Interactive;
using AlreRo.Common.Fundamental.Foundation;


namespace AlreRo.Application.Layouts
{
    /// <summary>
    /// Panel hosting the tracking toggle and the three device status buttons; ButtonsUpdated lets
    /// other code react whenever a device button is refreshed.
    /// </summary>
    public class LayoutStatusBar : System.Windows.Forms.Panel
    {
        // Member Variables


        /// <summary>
        /// Fired when a button on the status bar is updated
        /// </summary>
        public event EventHandler ButtonsUpdated;

        /// <summary>
        /// Signature used with BeginInvoke so UpdateControls can be queued onto the thread that
        /// owns this control's handle.
        /// </summary>
        private delegate void UpdateControlsDelegate();


        // GPS toggle
        readonly private TriStateButton mGPSStatusBtn = new TriStateButton();
        /// <summary>
        /// Action bound to the GPS status button; the constructor casts the button to BitmapButton
        /// for it, so the status button also opens its device setup action.
        /// </summary>
        readonly private PushButtonAction mGPSDeviceAction;

        // AIS Toggles
        readonly private TriStateButton mAISStatusBtn = new TriStateButton();
        readonly private PushButtonAction mAISDeviceAction;

        // Gyro Toggles
        readonly private TriStateButton mGyroStatusBtn = new TriStateButton();
        readonly private PushButtonAction mGyroDeviceAction;

        // Tracking
        readonly private ToggleButton mTrackingBtn = new ToggleButton();
        readonly private ToggleButtonAction mTrackingAction;
        /// <summary>
        /// Shared tooltip component; UpdateDeviceButtonControl and BoatOptions_Modified overwrite
        /// the text for their button on every refresh.
        /// </summary>
        readonly private System.Windows.Forms.ToolTip mToolTip;
        /// <summary>
        /// Stays false until Init has subscribed to all three device managers; UpdateControls
        /// returns immediately while it is false.
        /// </summary>
        private bool mInitialized = false;

        // Update Timer
        readonly private System.Windows.Forms.Timer mUpdateTimer;
        
        public LayoutStatusBar()
        {
            // mToolTip stuff
            mToolTip = new System.Windows.Forms.ToolTip(new System.ComponentModel.Container());

            // Each action is created before ReloadImages so the buttons are already wrapped before
            // their bitmaps are assigned.
            mTrackingAction = new ToggleButtonAction("Action.GPSTracking", mTrackingBtn);
            mGPSDeviceAction = new PushButtonAction("Action.ShowGPSSetup", mGPSStatusBtn as BitmapButton);
            mAISDeviceAction = new PushButtonAction("Action.ShowAISSetup", mAISStatusBtn as BitmapButton);
            mGyroDeviceAction = new PushButtonAction("Action.ShowGyroSetup", mGyroStatusBtn as BitmapButton);

            // Create images and Layout the toolbar
            ReloadImages();

            // Returns at once here because mInitialized is still false; buttons are only added to
            // Controls once Init has run.
            UpdateControls();

            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).ColorModeChanged += new EventHandler(Instance_ColorModeChanged);

            // Any options change re-reads the recording state so the tracking button and its
            // tooltip follow it.
            Options.Instance.ModifiedEvent += new AlreRo.Common.Interactive.Options.RecordOptions.Modified(BoatOptions_Modified);

            // Applies back colour, fore colour and font to the panel and the four buttons from the
            // start, before any colour-mode change fires.
            UpdateColors();

            mUpdateTimer = new System.Windows.Forms.Timer();
            // 10000 ms, so even with no device events the button states are re-polled every ten
            // seconds.
            mUpdateTimer.Interval = 10000;
            mUpdateTimer.Tick += new EventHandler(mUpdateTimer_Tick);
            mUpdateTimer.Enabled = true;

            // Reload the images when the color mode changes
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).ColorModeChanged += new EventHandler(LayoutStatusBar_ColorModeChanged);
        }

        /// <summary>
        /// Finalizer that detaches this panel's handlers from the options object, the timer and the
        /// three device managers; each manager is looked up again and skipped when absent.
        /// </summary>
        ~LayoutStatusBar()
        {
            ((Option)ComponentToolbox.GetComponent("GeneralOptions")).ColorModeChanged -= new EventHandler(Instance_ColorModeChanged);

            Options.Instance.ModifiedEvent -= new AlreRo.Common.Interactive.Options.RecordOptions.Modified(BoatOptions_Modified);

            if (mUpdateTimer != null)
            {
                mUpdateTimer.Tick -= new EventHandler(mUpdateTimer_Tick);
            }

            // Removal with a freshly created delegate works because delegates compare equal by
            // target and method.
            GPSManager mGPSManager = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
            if (mGPSManager != null)
            {
                mGPSManager.Listener.Connected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                mGPSManager.Listener.Disconnected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                mGPSManager.DataReceivedTimeOut -= new EventHandler(DataReceivedTimeOut);
                mGPSManager.DataReceiveStarted -= new EventHandler(DataReceiveStarted);
            }
            AISManager mAISManager = (AISManager)ComponentToolbox.GetComponent("AISManager");
            if (mAISManager != null)
            {
                mAISManager.Listener.Connected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                mAISManager.Listener.Disconnected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                mAISManager.DataReceivedTimeOut -= new EventHandler(DataReceivedTimeOut);
                mAISManager.DataReceiveStarted -= new EventHandler(DataReceiveStarted);
            }
            // Also drops the ListenerChanged handler, which Init adds only for the gyro manager.
            GyroManager.GyroManager mGyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager.GyroManager;
            if (mGyroManager != null)
            {
                mGyroManager.Listener.Connected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                mGyroManager.Listener.Disconnected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                mGyroManager.DataReceivedTimeOut -= new EventHandler(DataReceivedTimeOut);
                mGyroManager.DataReceiveStarted -= new EventHandler(DataReceiveStarted);
                mGyroManager.ListenerChanged -= new AlreRo.Common.Interactive.GyroManager.GyroManager.ListenerChangedDelegate(GyroListenerChanged);
            }
        }

        /// <summary>
        /// Second ColorModeChanged handler; Instance_ColorModeChanged handles the colours and this
        /// one rebuilds the bitmaps.
        /// </summary>
        private void LayoutStatusBar_ColorModeChanged(object sender, EventArgs e)
        {
            ReloadImages();
        }

        /// <summary>
        /// Creates each device button's images from one resource loaded several times, each copy
        /// recoloured. Normal is green, On is yellow, Off is red, and the tracking button uses red
        /// when off and green when on. The top-left pixel of each bitmap is treated as background
        /// and then made transparent.
        /// </summary>
        private void ReloadImages()
        {
            ResourceManager mResourceManager = (ResourceManager)(ComponentToolbox.GetComponent("ResourceManager"));
            Bitmap Normal;
            Bitmap On;
            Bitmap Off;
            // 1x1 bitmap passed as the tracking toggle's unused third image.
            Bitmap Empty = new Bitmap(1, 1);

            // Logging Button
            Normal = mResourceManager.LoadBitmap(@"statusbar.Record-Active.png");
            // UpdateForeColor edits the bitmap in place, which is why each state needs its own
            // LoadBitmap call rather than a shared copy.
            UpdateForeColor(Normal, Color.Red);

            On = mResourceManager.LoadBitmap(@"statusbar.Record-Active.png");
            UpdateForeColor(On, Color.Green);

            // Nullify pixel at (0,0) */
            Normal.MakeTransparent(Normal.GetPixel(0, 0));
            // Must follow UpdateForeColor: recolouring compares against pixel (0,0), so making it
            // transparent first would change the colour that counts as background.
            On.MakeTransparent(On.GetPixel(0, 0));

            mTrackingBtn.SetImages(Normal, On, Empty);
            mTrackingBtn.CenterImage = true;
            mTrackingBtn.Dock = System.Windows.Forms.DockStyle.Right;

            Normal = mResourceManager.LoadBitmap(@"statusbar.GPS-Device-Status.png");
            UpdateForeColor(Normal, Color.Green);

            On = mResourceManager.LoadBitmap(@"statusbar.GPS-Device-Status.png");
            UpdateForeColor(On, Color.Yellow);

            Off = mResourceManager.LoadBitmap(@"statusbar.GPS-Device-Status.png");
            UpdateForeColor(Off, Color.Red);

            // Nullify pixel at (0,0) */
            Normal.MakeTransparent(Normal.GetPixel(0, 0));
            On.MakeTransparent(On.GetPixel(0, 0));
            Off.MakeTransparent(Off.GetPixel(0, 0));

            // Set the images for the GPS Toggle 
            mGPSStatusBtn.SetImages(Normal, On, Off);
            mGPSStatusBtn.Dock = DockStyle.Right;
            mGPSStatusBtn.CenterImage = true;

            Normal = mResourceManager.LoadBitmap(@"statusbar.AIS-Device-Status.png");
            UpdateForeColor(Normal, Color.Green);

            On = mResourceManager.LoadBitmap(@"statusbar.AIS-Device-Status.png");
            UpdateForeColor(On, Color.Yellow);

            Off = mResourceManager.LoadBitmap(@"statusbar.AIS-Device-Status.png");
            UpdateForeColor(Off, Color.Red);

            // Nullify pixel at (0,0) */
            Normal.MakeTransparent(Normal.GetPixel(0, 0));
            On.MakeTransparent(On.GetPixel(0, 0));
            Off.MakeTransparent(Off.GetPixel(0, 0));

            // Set the images for the AIS Toggle 
            mAISStatusBtn.SetImages(Normal, On, Off);
            mAISStatusBtn.Dock = DockStyle.Right;
            mAISStatusBtn.CenterImage = true;

            Normal = mResourceManager.LoadBitmap(@"statusbar.Gyro-Device-Status.png");
            UpdateForeColor(Normal, Color.Green);
            On = mResourceManager.LoadBitmap(@"statusbar.Gyro-Device-Status.png");
            UpdateForeColor(On, Color.Yellow);

            Off = mResourceManager.LoadBitmap(@"statusbar.Gyro-Device-Status.png");
            UpdateForeColor(Off, Color.Red);

            // Nullify pixel at (0,0) */
            Normal.MakeTransparent(Normal.GetPixel(0, 0));
            On.MakeTransparent(On.GetPixel(0, 0));
            Off.MakeTransparent(Off.GetPixel(0, 0));
            
            // Set the images for the Gyro Toggle 
            mGyroStatusBtn.SetImages(Normal, On, Off);
            mGyroStatusBtn.Dock = DockStyle.Right;
            mGyroStatusBtn.CenterImage = true;

            // Light/Color Toggle
            Normal = mResourceManager.LoadBitmap(@"statusbar.Day-Dusk-Night-Slider-Icon.png");
            On = mResourceManager.LoadBitmap(@"statusbar.Day-Dusk-Night-Slider-Icon.png");
            Off = mResourceManager.LoadBitmap(@"statusbar.Day-Dusk-Night-Slider-Icon.png");

            Normal.MakeTransparent(Normal.GetPixel(0, 0));
            On.MakeTransparent(On.GetPixel(0, 0));
            Off.MakeTransparent(Off.GetPixel(0, 0));
        }

        /// <summary>
        /// Device manager callback; it only queues a refresh, so it can be raised from any thread.
        /// </summary>
        void DataReceivedTimeOut(object sender, EventArgs e)
        {
            InvokeUpdateControls();
        }

        /// <summary>
        /// Paints every pixel whose ARGB differs from the top-left pixel with tmpColor, turning a
        /// one-colour icon into a coloured one. For example, with a white background and a black
        /// glyph, asking for Color.Red makes every black pixel red and leaves white untouched. The
        /// same bitmap is returned.
        /// </summary>
        private Bitmap UpdateForeColor(Bitmap tmpMap, Color tmpColor)
        {
            Color tmpBackColor = tmpMap.GetPixel(0, 0);
            for (int i = 0; i < tmpMap.Width; i++)
            {
                for (int j = 0; j < tmpMap.Height; j++)
                {
                    Color tmpPixelColor = tmpMap.GetPixel(i, j);
                    // Compares ARGB integers so that the match covers the exact colour value,
                    // including alpha.
                    if (tmpPixelColor.ToArgb() != tmpBackColor.ToArgb())
                    {
                        tmpMap.SetPixel(i, j, tmpColor);
                    }
                }
            }
            return tmpMap;
        }

        void DataReceiveStarted(object sender, EventArgs e)
        {
            InvokeUpdateControls();
        }

        /// <summary>
        /// Queues UpdateControls on the thread that owns the handle and returns without waiting;
        /// before the handle exists, the request is dropped and a later timer tick or event fills
        /// the gap.
        /// </summary>
        protected void InvokeUpdateControls()
        {
            if (this.IsHandleCreated)
            {
                BeginInvoke(new UpdateControlsDelegate(UpdateControls));
            }
        }

        /// <summary>
        /// Raises ButtonsUpdated with null sender and args; it runs once per device button, so
        /// three times for each UpdateControls.
        /// </summary>
        public void OnDeviceReconnectSetupChanged() 
        {
            if (ButtonsUpdated != null)
            {
                ButtonsUpdated(null, null);
            }
        }

        /// <summary>
        /// Refreshes one device button from its manager and adds the button to the panel the first
        /// time. A disconnected device shows Off. A device that is connected with no data in its
        /// timeout period, or a primary positioning device with no fix, shows On. Anything else
        /// shows Normal. It also performs side effects per manager type before setting the tooltip.
        /// </summary>
        private void UpdateDeviceButtonControl(TriStateButton pb, ITransportLayerListenerManager tllm)
        {
            bool Contains = this.Controls.Contains(pb);
            if (!Contains) 
            {
                this.Controls.Add(pb);
            }

            bool IsConnected = tllm.IsConnected;
            // True when data arrived within the manager's timeout period, despite the local name;
            // the state checks below all treat false as "no recent data".
            bool IsTimedOut = tllm.DataReceivedWithinTimeOutPeriod;
            bool isBadState = IsConnected && !IsTimedOut;
            bool gpsInvalid = false;
            // Same value as isBadState but never altered by the no-fix check, so the tooltip can
            // tell missing data apart from an invalid fix.
            bool IsBadState = IsConnected && !IsTimedOut;

            // Only a device that reports position fixes and is the primary positioning source can
            // turn the button yellow for lacking a fix.
            if (tllm is IPositionFixWarning && ((IPositionFixWarning)tllm).PrimaryPositioningDevice)
            {

                if (((IPositionFixWarning)tllm).PositionFixType == FixType.typeNoFix)
                {
                    isBadState = true;
                    gpsInvalid = true;
                }
            }
            if (tllm is GPSManager)
            {
                // When GPS is disconnected or silent, its DOP values are cleared and the
                // navigation display is redrawn so stale precision figures are not shown.
                if (!IsConnected || !IsTimedOut)
                {
                    GPSManager mGPSManager = ComponentToolbox.GetComponent("GPSManager") as GPSManager;
                    if (mGPSManager != null)
                    {
                        mGPSManager.ResetDOPValues();
                        NavigationBinders.InvokeDisplayUpdate();
                    }
                }
            }

            if (tllm is GyroManager.GyroManager )
            {
                // Connected gyro with no recent data: the manager's timeout handler is called
                // once, guarded by DeviceHasTimedOut so repeated refreshes do not repeat it.
                if (IsConnected && !IsTimedOut)
                {
                    GyroManager.GyroManager mGyroManager = ComponentToolbox.GetComponent("GyroManager") as GyroManager.GyroManager;
                    if (mGyroManager != null)
                    {
                        if (!mGyroManager.DeviceHasTimedOut)
                        {
                            mGyroManager.OnDataReceivedTimeOut();
                        }
                    }
                }
            }
            LayoutManager layoutManager;

            if (tllm is AISManager)
            {
                // A disconnected AIS device clears the layout caption by passing null to
                // UpdateCaption.
                if (!IsConnected)
                {
                    layoutManager = ComponentToolbox.GetComponent("LayoutManager") as LayoutManager;
                    if (layoutManager != null)
                    {
                        layoutManager.UpdateCaption(null);
                    }
                }
            }
            
            // Disconnected takes priority, so a disconnected device is red even if it also has no
            // fix.
            if (!IsConnected)
            {
                pb.Status = TriStateButton.TriState.Off;
            }
            else if (isBadState)
            {
                pb.Status = TriStateButton.TriState.On;
            }
            else
            {
                pb.Status = TriStateButton.TriState.Normal;
            }

            string Tooltip = tllm.Name + ": ";

            Tooltip += IsConnected ? "Connected" : "Disconnected";
            // When data is missing, only "No Data Received" is appended, even if the fix is also
            // invalid; for example, a connected silent primary GPS reads "GPS: Connected - No Data
            // Received".
            if (IsBadState)
            {
                Tooltip += " - No Data Received";
            }
            else if (gpsInvalid)
            {
                Tooltip += " - Invalid Position Fix";
            }

            mToolTip.SetToolTip(pb, Tooltip);

            OnDeviceReconnectSetupChanged();
        }

        /// <summary>
        /// Runs on the UI thread: adds the tracking button, syncs it with the recording state,
        /// refreshes the three device buttons, then sizes every button.
        /// </summary>
        protected void UpdateControls()
        {
            if (!mInitialized) return;

            if (!this.Controls.Contains(mTrackingBtn))
            {
                this.Controls.Add(mTrackingBtn);
            }

            BoatOptions_Modified(Options.Instance);

            UpdateDeviceButtonControl(mGPSStatusBtn, (GPSManager)ComponentToolbox.GetComponent("GPSManager"));
            UpdateDeviceButtonControl(mAISStatusBtn, (AISManager)ComponentToolbox.GetComponent("AISManager"));
            UpdateDeviceButtonControl(mGyroStatusBtn, (GyroManager.GyroManager)ComponentToolbox.GetComponent("GyroManager"));

            // Sizing is skipped while the panel has no area, such as before layout.
            if ((this.Size.Height > 0) && (this.Size.Width > 0))
            {
                // Makes square-ish buttons from the smaller dimension. For the default 225x100
                // panel: 224x99 after the decrements, Height becomes min(99,224)=99 and Width
                // becomes 99+1=100, so each button is 100 wide by 99 high.
                Size Sizing = this.Size;
                Sizing.Height -= 1;
                Sizing.Width -= 1;

                Sizing.Height = System.Math.Min(Sizing.Height, Sizing.Width);
                Sizing.Width = System.Math.Min(Sizing.Height, Sizing.Width) + 1;

                Control[] Buttons = GetButtons();
                foreach (Control Control in Buttons)
                {
                    // Combo boxes keep their own size; all other returned controls get the
                    // computed size.
                    if (Control is ComboBox)
                    {
                        // No. Don't Resize the ComboBox. 
                    }
                    else
                    {
                        Control.Size = Sizing;
                    }
                }
            }
        }

        // Support Methods

        internal void UpdateColors()
        {
            // Applies the appearance settings to the panel and to the buttons returned by
            // GetButtons.
            Control[] mControls = GetButtons();

            ProjectAppearance.FormatControl(this,
                ProjectAppearance.FormatOptions.BackColor |
                ProjectAppearance.FormatOptions.ForeColor |
                ProjectAppearance.FormatOptions.Font,
                mControls);
        }

        /// <summary>
        /// Handler for option changes, also called directly by UpdateControls. It reads whether
        /// navigation is recording and mirrors that on the tracking toggle. The tooltip text is set
        /// directly, or through BeginInvoke when called off the UI thread.
        /// </summary>
        private void BoatOptions_Modified(Common.Interactive.Options.RecordOptions sender)
        {
            // Throws if the NavigationControllerManager component is absent, because the cast
            // result is used directly.
            bool isRecording = ((NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager")).IsRecording;

            System.Windows.Forms.MethodInvoker SetToolTip = delegate
            {
                mToolTip.SetToolTip(mTrackingBtn, isRecording ? "Recording: Click to Stop" : "Not Recording: Click to Start");
            };

            mTrackingBtn.IsOn = isRecording;

            if (mToolTip != null)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(SetToolTip);
                }
                else
                {
                    SetToolTip();
                }
            }
        }

        private void Instance_ColorModeChanged(object sender, System.EventArgs e)
        {
            UpdateColors();
        }



        private void mUpdateTimer_Tick(object sender, System.EventArgs e)
        {
            InvokeUpdateControls();
        }

        /// <summary>
        /// Fixed order: tracking, GPS, AIS, gyro; used both for colour formatting and for sizing.
        /// </summary>
        private Control[] GetButtons()
        {
            // Buttons Down the Right Toolbar
            ArrayList mControlList = new ArrayList();

            mControlList.Add(mTrackingBtn);
            mControlList.Add(mGPSStatusBtn);
            mControlList.Add(mAISStatusBtn);
            mControlList.Add(mGyroStatusBtn);

            Control[] mControls = mControlList.ToArray(typeof(Control)) as Control[];

            return mControls;
        }


        /// <summary>
        /// Any resize re-runs UpdateControls so button sizes track the panel height; it is a no-op
        /// before Init.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.UpdateControls();
        }

        /// <summary>
        /// Must be called once the device managers exist. It subscribes this panel to each
        /// manager's connection and data events, and to the gyro's listener swaps. If any lookup or
        /// subscription throws, the error is logged and mInitialized stays false, so a later call
        /// tries again. Handlers already added before the failure stay attached.
        /// </summary>
        internal void Init()
        {
            if (!mInitialized)
            {
                try
                {
                    GPSManager mGPSManager = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
                    mGPSManager.Listener.Connected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                    mGPSManager.Listener.Disconnected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                    mGPSManager.DataReceivedTimeOut += new EventHandler(DataReceivedTimeOut);
                    mGPSManager.DataReceiveStarted += new EventHandler(DataReceiveStarted);

                    AISManager mAISManager = (AISManager)ComponentToolbox.GetComponent("AISManager");
                    mAISManager.Listener.Connected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                    mAISManager.Listener.Disconnected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                    mAISManager.DataReceivedTimeOut += new EventHandler(DataReceivedTimeOut);
                    mAISManager.DataReceiveStarted += new EventHandler(DataReceiveStarted);

                    GyroManager.GyroManager mGyroManager = (GyroManager.GyroManager)ComponentToolbox.GetComponent("GyroManager");
                    mGyroManager.Listener.Connected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                    mGyroManager.Listener.Disconnected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
                    mGyroManager.DataReceivedTimeOut += new EventHandler(DataReceivedTimeOut);
                    mGyroManager.DataReceiveStarted += new EventHandler(DataReceiveStarted);
                    mGyroManager.ListenerChanged += new GyroManager.GyroManager.ListenerChangedDelegate(GyroListenerChanged);

                    mInitialized = true;
                }
                catch (Exception exp)
                {
                    ErrorLog.Add(exp, "LayoutStatusBar.Init()");
                }

                // Called whether or not setup succeeded; after a failure it returns immediately
                // because of the initialization guard.
                UpdateControls();
            }
        }

        #region public properties
        /// <summary>
        /// Exposes the same button instances, so status and images set here are visible to the
        /// caller.
        /// </summary>
        public TriStateButton GPSStatusBtn { get { return mGPSStatusBtn; } }
        public TriStateButton AISStatusBtn { get { return mAISStatusBtn; } }
        public TriStateButton GyroStatusBtn { get { return mGyroStatusBtn; } }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // LayoutStatusBar
            // 
            this.Size = new System.Drawing.Size(225, 100);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Keeps connection events attached to the gyro's current serial listener. Connected and
        /// Disconnected are moved from the old listener to the new one, while the manager-level
        /// timeout events stay as they were.
        /// </summary>
        void GyroListenerChanged(SerialListener oldListener, SerialListener newListener)
        {
            oldListener.Connected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
            oldListener.Disconnected -= new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);

            newListener.Connected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
            newListener.Disconnected += new AlreRo.Common.Utility.SerialComm.ConnectedDelegate(InvokeUpdateControls);
        }


    }
}
