/*
 * Drives program startup and shutdown for a Windows Forms and WPF chart navigation application.
 * Initialize builds the database, program state, options, navigation controllers, device and
 * object managers and the main layout window in dependency order. It registers each of them in
 * ComponentToolbox under a string key, reports every step on a WPF splash screen and returns an
 * ErrorCodes value. Run then shows the window, pumps the message loop and, on exit, stops
 * recording, closes the databases and restores system colors. The first maximize of the main form
 * triggers one-time post-load work that ends by raising StartupComplete, while command-line
 * switches and beta, demo and trial limits are handled separately.
 */
#region Using Statements
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using AlreRo.Application.Profiles;
using AlreRo.Application.Actions;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using ControlFP = AlreRo.Common.Fundamental.ControlFP;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Database.Formatter;
using AlreRo.Common.Fundamental.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Utility.Modules;
using AlreRo.Common.Geometry.Drawing;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.ExportBin;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.DepthFinder;
using AlreRo.Common.Interactive.WindInstrumentManager;
using AlreRo.Common.Interactive.Autopilot;
using AlreRo.Common.Interactive.CPA.ARPA;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Managers.RemovableStorage;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Objects.TrashBin;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.VectorChart;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Application;
using AlreRo.Application.Dialogs.NavManager;
using AlreRo.Application.Layouts;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;
using AlreRo.Products.MapCruiser.QuickStart;
using AlreRo.Products.MapCruiser.Resource;
using AlreRo.Products.MapCruiser.Views.Mapping;
using AlreRo.Common.Shared;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.Components.QuickStart.Wizards.ChartImporter;
using AlreRo.Common.Interactive.Boat;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.UtilityClasses;
using AlreRo.AlreRoWpfControls.WPFControls.Weather;
using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.AlreRoWpfControls.WPFControls.SerialDialogs;
using System.Windows.Interop;
using AlreRo.Common.Fundamental.Utility.Units;
using System.Windows;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Modules.DockingAddOn;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Interactive.CloudSync;
using System.Windows.Media;
#endregion
namespace AlreRo.Application
{
    /// <summary>
    /// Keeps every manager created at startup in a field so event handlers, the command-line parser
    /// and Run can reach them after Initialize returns. Callers must run Initialize and get
    /// ErrorCodes.OK before using ParseMultiCommandLineArgs or Run, since both rely on what it
    /// creates.
    /// </summary>
    public sealed class StartupManager
    {
        public StartupManager()
        {
        }

        /// <summary>
        /// One-shot timer created by EnsureSecurityPasses for beta, demo and trial builds and
        /// enabled in OnMainFormLoaded; its tick shows the trial dialog.
        /// </summary>
        private System.Windows.Forms.Timer mDemoTimer;
        private TimeLimits mTimeLimits;
        /// <summary>
        /// Starts true, so any licensing path that fails to clear it counts as expired; only
        /// EnsureSecurityPasses lowers it.
        /// </summary>
        private bool mDemoExpired = true;
        private EventHandler mStartupComplete;
        private ChartNoteManager mChartNoteManager;
        private BSBNoteLinkManager mBSBNoteLinkManager;
        private MarinaLocationManager mMarinaLocationManager;
        private PhotoLocationManager mPhotoLocationManager;
        /// <summary>
        /// Guards OnFormMaximized so the post-load work in OnMainFormLoaded runs once, even if the
        /// form is maximized again later.
        /// </summary>
        private bool mFormMaximized;
        private Operative mOperative;
        private BCToolbar mToolbar;
        private Option mOptions;
        private DatabaseManager mDatabaseManager;
        private MapManager mMapManager;
        private ViewManager mViewManager;
        private ObjectManager mObjectManager;
        private Printer mPrinter;
        private RouteManager mRouteManager;
        private MeetingPlaceManager mMeetingPlaceManager;
        private CorridorManager mCorridorManager;
        private MarkerManager mMarkerManager;
        private ZoneManager mZoneManager;
        private TrackManager mTrackManager;
        private TextAnnotationManager mTextAnnotationManager;
        private CircleAnnotationManager mCircleAnnotationManager;
        private LineAnnotationManager mLineAnnotationManager;
        private NumberServer mNumberServer;
        private VectorChartManager mVectorChartManager;
        private UnitSystem mUnitSystem;
        private ProgramState mProgramState;
        private ExportBin mExportBin;
        private TrashBin mTrashBin;
        private Primary mPrimary;
        private Primary mSecondary;
        /// <summary>
        /// Non-null while an automatic update runs; AutoUpdate clears it when it finishes and
        /// StopAutoUpdate clears it after aborting.
        /// </summary>
        private System.Threading.Thread mAutoUpdateThread;
        private QuickStartManager mQuickStartManager;
        private ResourceManager mResourceManager;
        private IconManager mIconManager;
        private ProgramColors mProgramColors;
        private TimeManager mTimeManager;
        private AlarmManager mAlarmManager;
        private NavigationControllerManager mNavigationControllerManager;
        private RangeAlarmOptions mRangeAlarmOptions;
        private SimulationManager mSimulationManager;
        private DeadReckoningOptions mDeadReckoningOptions;

        private WPFSplash mSplashScreen;
        private System.ComponentModel.BackgroundWorker mWorker;
        private SystemColorManager mColorManager;

        private BinaryFormatterTypeBindings mBinaryFormatterTypeBindings;

        private LayoutManager mLayoutManager;
        private InitialStateManager mInitialStateManager;
        private LayoutController mLayoutController;

        private TideObjectManager mTideObjectManager;
        private CurrentObjectManager mCurrentObjectManager;
        ChartUpdaterMainControl mChartDownloaderManager;
        ChartBoundaryManager mChartBoundaryManager;
        private DockManager mDockManager;

        private RecordingOptions mBoatRecordingOptions;
        private GPSManager mGPSManager;
        private AISManager mAISManager;
        private StationReportManager mStationReportManager;
        private GyroManager mGyroManager;
        private DeadReckoningManager mDeadReckoningManager;
        private PlaybackManager mPlaybackManager;
        private GribWeatherManager mGribWeatherManager;
        private WaypointWeatherManager mWaypointWeatherManager;
        private SpeedManager mSpeedManager;

        /// <summary>
        /// Static and created on the startup thread in Initialize; alarm popups reach it through
        /// its dispatcher.
        /// </summary>
        private static AlarmDialog mWPFAlarmDialog;

        private Recorder mRecorder;
        private NavigationController mRealTime;
        private NavigationController mPlayBack;
        private RealTimeNavigationController mRealTimeNavController;
        private ProfileLayoutManager mProfileLayoutManager;
        private LayoutImporter mLayoutImporter;
        private RealTimeInfoManager mRealTimeInfoManager;
        private RemovableStorageManager mRemovableStorageManager;		
        /// <summary>
        /// Holds file names collected by -fa switches until a later -f switch imports them together
        /// with its own files.
        /// </summary>
        private ArrayList mFilesToImport = new ArrayList();
        
        private static bool DebugDemoPeriod = false;


        /// <summary>
        /// Handler for the main layout controller's Load event, subscribed near the end of
        /// Initialize. It marks the primary view's projection as modified, then applies the stored
        /// initial state to the primary view and, when present, the secondary view. Any exception
        /// is swallowed, so a failure here does not stop the form from loading.
        /// </summary>
        private void Application_Load(object sender, EventArgs e)
        {
            try
            {
                (mPrimary.ViewState as IViewPixelProjection).InvokeModified();

                NewStatusMessage("Loading AlreRo Argus...");
                // The secondary view is optional here; null is passed through when it does not
                // exist.
                mInitialStateManager.SetInitialState(
                    mPrimary.ViewState, mSecondary == null ? null : mSecondary.ViewState);
            }
            catch
            {
                // ignore
            }
        }
        /// <summary>
        /// Shows a progress line on the splash screen by invoking the splash window's own
        /// dispatcher synchronously, so the text is updated before the caller's next startup step
        /// begins. It needs mSplashScreen, which Initialize creates before its first status
        /// message; only TargetInvocationException is caught and logged, and other exceptions reach
        /// the caller.
        /// </summary>
        public void NewStatusMessage(string message)
        {
            try
            {
                mSplashScreen.Dispatcher.Invoke(new UpdateSplashScreenDelegate(mSplashScreen.UpdateSplashScreenMessage), message);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                ErrorLog.Add(e, "StartupManager.NewStatusMessage");
            }
        }
        /// <summary>
        ///   Initializes local variables that normally would be marked as read-only.
        /// </summary>
        public ErrorCodes Initialize()
        {
            // Hooked before anything else, so exceptions that no handler catches from this point
            // on, on any thread, are logged by CurrentDomain_UnhandledException.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            mBinaryFormatterTypeBindings = new BinaryFormatterTypeBindings();

            // Stays true until OnMainFormLoaded clears it at the very end of startup.
            ApplicationManager.StartingUp = true;

            //change directory to install directory
            String installDir = ProductInfo.InstallPath;
            // Switching to the install folder lets relative paths used later resolve against it; a
            // null, empty or missing path leaves the current directory unchanged.
            if (installDir != null)
            {
                if (installDir.Length > 0 && System.IO.Directory.Exists(installDir))
                {
                    System.IO.Directory.SetCurrentDirectory(installDir);
                }
            }

            double initOpacity = WPFGlobals.DayOpacity; //force Colors.cs to load and init styles default night opacity 

            // The HID probe runs on a thread-pool thread so startup does not wait for it; its
            // result is not used here.
            System.Threading.ThreadPool.QueueUserWorkItem(delegate
            {
                bool HasHid = WPFGlobals.IsHidAttached();
            });

            // A failure to load module assemblies is only logged, and startup carries on without
            // them.
            try
            {
                ModuleManager.AddModuleAssemblies();
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Failed in loading module assemblies due to : "+e.Message);
            }

            // Display splash screen
            mSplashScreen = new WPFSplash();
            mSplashScreen.Topmost = false;
            mSplashScreen.Initialize("3.3.0.758");
            // Registered so Run can fetch the splash screen back by the name "SplashScreen".
            ComponentToolbox.RegisterComponent("SplashScreen", mSplashScreen);
            mSplashScreen.Show();

            // Initiliaze database
            NewStatusMessage("Initializing database");
            // The database must open before ProgramState and everything that loads from it.
            // InitializeDatabase returns false only after HandleDatabaseException has shown a
            // specific message, so the user sees that message and then this generic one before
            // Initialize stops.
            if (!InitializeDatabase())
            {
                System.Windows.Forms.MessageBox.Show("Error initializing database");
                return ErrorCodes.DatabaseInitializationError;
            }

            //set S57ChartInfo.ThumbnailGenerator here
            if (S57ChartInfo.ThumbnailGenerator == null)
            {
                S57ChartInfo.ThumbnailGenerator = new VectorChartManager.ThumbnailGenerator();
            }

            // Everything from here to the end of the block runs under one handler: a
            // ColorDepthException maps to its own code, and any other exception is logged and ends
            // startup only if the layout controller was never created.
            try
            {
                // Initiliaze time manager
                NewStatusMessage("Initializing Time Manager... ");
                mTimeManager = new TimeManager();
                // These string keys are the lookup names used elsewhere, for example
                // "NavigationControllerManager" in Run and "ResourceManager" in
                // Option_ColorModeChanged; renaming a key breaks those lookups.
                ComponentToolbox.RegisterComponent("TimeManager", mTimeManager);

                // Initiliaze program state
                NewStatusMessage("Initializing Program State... ");
                // ProgramState is read from the primary database and then passed to the loaders
                // below, so it must come first.
                mProgramState = ProgramState.Initialize(mDatabaseManager.Primary);
                ComponentToolbox.RegisterComponent("ProgramState", mProgramState);

                // Initiliaze unit system
                NewStatusMessage("Initializing Unit System... ");
                mUnitSystem = UnitSystem.Load(mProgramState);
                ComponentToolbox.RegisterComponent("UnitSystem", mUnitSystem);

                // Initialize color manager
                NewStatusMessage("Initializing Color Manager... ");
                mColorManager = new SystemColorManager();
                // Records the system colors now so Run can restore them at exit after color modes
                // have changed them.
                mColorManager.SaveSystemColors();

                // Initialize resource manager
                NewStatusMessage("Initializing Resources... ");
                // Creates the resource manager, icon manager and program colors; they must exist
                // before the color-mode handler below and before Operative, which takes
                // mResourceManager and mProgramColors.
                InitializeResources(mProgramState);

                // Initiliaze general options
                mOptions = Option.Load(mProgramState);
                ComponentToolbox.RegisterComponent("GeneralOptions", mOptions);

                // Load range alarm options
                RangeAlarmOptions.Load(mProgramState);

                // Initiliaze dead reckoning options
                NewStatusMessage("Initializing Dead Reckoning... ");
                mDeadReckoningOptions = DeadReckoningOptions.OnLoad(mProgramState);
                ComponentToolbox.RegisterComponent("DeadReckoningOptions", mDeadReckoningOptions);
                
                CriticalSection.Initialize("AlreRo Argus 3.3", ProductInfo.DeadlockPath);
                                
                // Subscribed only after mOptions is loaded; a color mode change pushes the mode
                // into the resource manager and reloads the button images (see
                // Option_ColorModeChanged).
                mOptions.ColorModeChanged += new EventHandler(Option_ColorModeChanged);

                Bitmap.InitializeColorModeMonitor();

                // Initiliaze manager of alarms
                NewStatusMessage("Initializing Alarms... ");
                mAlarmManager = new AlarmManager();
                ComponentToolbox.RegisterComponent("AlarmManager", mAlarmManager);

                // Intitiliaze vessel options
                NewStatusMessage("Initializing Vessel Options... ");
                AlreRo.Common.Interactive.Boat.Options.Load(mProgramState);
                TrackToRouteConverterOptions.OnLoad(mProgramState);

                //initialize the recording options here because we need it for tracks
                NewStatusMessage("Initializing Recording Options... ");
                RecordingOptions.OnLoad(mProgramState);

                // Initial speed manager
                NewStatusMessage("Initializing Speed Manager... ");
                mSpeedManager = new SpeedManager();
                ComponentToolbox.RegisterComponent("SpeedManager", mSpeedManager);
                mSpeedManager.OnLoad(mProgramState);

                // Initiliaze navigation controller and load instances
                mRecorder = new Recorder();
                mNavigationControllerManager = new NavigationControllerManager(mRecorder);
                NewStatusMessage("Initializing Navigation Controller... ");
                ComponentToolbox.RegisterComponent("NavigationControllerManager", mNavigationControllerManager);
                mNavigationControllerManager.WriteDefaultXML();

                // Both controllers get their manager reference before
                // mNavigationControllerManager.OnLoad runs; their own Initialize and OnLoad calls
                // wait until the device managers exist.
                mRealTime = null;
                mRealTime = new RealTimeNavigationController(mAlarmManager, mRecorder);
                mRealTime.NavigationControllerManager = mNavigationControllerManager;

                mPlayBack = null;
                // The playback controller is built without the recorder; only the real-time
                // controller records.
                mPlayBack = new PlaybackNavigationController(mAlarmManager);
                mPlayBack.NavigationControllerManager = mNavigationControllerManager;

                mNavigationControllerManager.OnLoad(mProgramState);
          
                // mRealTimeNavController keeps the concrete type for members that
                // NavigationController lacks, such as Gyro; the as-cast gives null for any other
                // controller type, and the check below tolerates that.
                mRealTimeNavController = mRealTime as RealTimeNavigationController;

                // Initiliaze gyro manager
                NewStatusMessage("Initializing Gyro Manager... ");
                mGyroManager = new GyroManager();
                ComponentToolbox.RegisterComponent("GyroManager", mGyroManager);
                if (mRealTimeNavController != null)
                {
                    mRealTimeNavController.Gyro = mGyroManager;
                }

                // Initiliaze depth sounder, anemometer, autopilot and ARPA managers (the profile
                // loads their settings; they read the vessel from the navigation controller manager)
                NewStatusMessage("Initializing Instruments... ");
                ComponentToolbox.RegisterComponent("DepthFinderManager", new DepthFinderManager());
                ComponentToolbox.RegisterComponent("WindInstrumentManager", new WindInstrumentManager());
                ComponentToolbox.RegisterComponent("AutopilotManager", new AutopilotManager());
                ComponentToolbox.RegisterComponent("ARPAManager", new ARPAManager());
				
                // intialize thumb drive importer
                mRemovableStorageManager = new RemovableStorageManager();
                ComponentToolbox.RegisterComponent("RemovableStorageManager", mRemovableStorageManager);

                // Initiliaze view manager and load instances
                NewStatusMessage("Initializing Map Manager... ");
                mMapManager = new MapManager();
                bool allChartsLoaded = mMapManager.Initialize();
                NewStatusMessage("Initializing View Manager... ");
                // ViewManager wraps the map manager; the two views, the export and trash bins, the
                // object manager and the vector chart manager below all take it.
                mViewManager = new ViewManager(mMapManager);
                ComponentToolbox.RegisterComponent("ViewManager", mViewManager);
                ComponentToolbox.RegisterComponent("MapManager", mMapManager);

                // Initialize Chart updater
                NewStatusMessage("Initializing Chart updater... ");
                // mChartDownloaderManager exists only when this flag is set, and its later use
                // near the end of Initialize checks the same flag.
                if (ProductInfo.ChartUpdaterModuleAssociated)
                {
                    // Do not add chart updater module when it is not associated with the current product
                    ModuleManager.AddExtraModuleAssembly(typeof(AlreRo.ChartUpdaterLibrary.WPFControlWrappers.ChartDetailControlWrapper).Assembly);

                    mChartDownloaderManager = new ChartUpdaterMainControl();
                    ComponentToolbox.RegisterComponent("ChartUpdaterManager", mChartDownloaderManager);
                }

                // Initiliaze map views
                NewStatusMessage("Initializing Primary View... ");
                // Both views start with drawing switched off.
                mPrimary = new Primary(true, mViewManager);
                mPrimary.ViewState.DrawingOn = false;
                NewStatusMessage("Initializing Secondary View... ");
                mSecondary = new Primary(false, mViewManager);
                mSecondary.ViewState.DrawingOn = false;
                mViewManager.SetMapViews(mPrimary, mSecondary);

                NewStatusMessage("Initializing Quick Info Options... ");
                QuickInfoDisplayOptions.OnLoad(mProgramState);

                // Initiliaze miscellaneous manager
                NewStatusMessage("Initializing Export Bin... ");
                mExportBin = new ExportBin(mViewManager);
                ComponentToolbox.RegisterComponent("ExportBin", mExportBin);

                NewStatusMessage("Initializing Trash Bin... ");
                mTrashBin = new TrashBin(mViewManager);
                ComponentToolbox.RegisterComponent("TrashBin", mTrashBin);

                // Initiliaze the object managers
                NewStatusMessage("Initializing Object Manager... ");
                // One NumberServer is shared by every object manager that takes it; tracks use the
                // separate tracks database, while the rest use the primary database.
                mNumberServer = new NumberServer(mDatabaseManager.Primary);
                mRouteManager = new RouteManager(mDatabaseManager.Primary, mNumberServer);
                mMeetingPlaceManager = new MeetingPlaceManager();
                mCorridorManager = new CorridorManager(mDatabaseManager.Primary, mNumberServer);
                mMarkerManager = new MarkerManager(mDatabaseManager.Primary, mNumberServer);
                mZoneManager = new ZoneManager(mDatabaseManager.Primary, mNumberServer);
                mTrackManager = new TrackManager(mDatabaseManager.Tracks, mNumberServer);
				                
                mTextAnnotationManager = new TextAnnotationManager(mDatabaseManager.Primary, mNumberServer);
                mCircleAnnotationManager = new CircleAnnotationManager(mDatabaseManager.Primary, mNumberServer);
                mLineAnnotationManager = new LineAnnotationManager(mDatabaseManager.Primary, mNumberServer);
                

                ComponentToolbox.RegisterComponent("NumberServer", mNumberServer);
                ComponentToolbox.RegisterComponent("RouteManager", mRouteManager);
                ComponentToolbox.RegisterComponent("MeetingPlaceManager", mMeetingPlaceManager);
                ComponentToolbox.RegisterComponent("CorridorManager", mCorridorManager);
                ComponentToolbox.RegisterComponent("MarkerManager", mMarkerManager);
                ComponentToolbox.RegisterComponent("ZoneManager", mZoneManager);
                ComponentToolbox.RegisterComponent("TrackManager", mTrackManager);
                ComponentToolbox.RegisterComponent("TextAnnotationManager", mTextAnnotationManager);
                ComponentToolbox.RegisterComponent("CircleAnnotationManager", mCircleAnnotationManager);
                ComponentToolbox.RegisterComponent("LineAnnotationManager", mLineAnnotationManager);

                // Initialize chart notes manager
                NewStatusMessage("Initializing Chart Notes... ");
                mChartNoteManager = new ChartNoteManager();
                mBSBNoteLinkManager = new BSBNoteLinkManager();
                ComponentToolbox.RegisterComponent("ChartNoteManager", mChartNoteManager);
                ComponentToolbox.RegisterComponent("BSBNoteLinkManager", mBSBNoteLinkManager);

                // Initialize marina location manager
                NewStatusMessage("Initializing Chart Notes... ");
                mMarinaLocationManager = new MarinaLocationManager();
                ComponentToolbox.RegisterComponent("MarinaLocationManager", mMarinaLocationManager);

                NewStatusMessage("Initializing Photos... ");
                mPhotoLocationManager = new PhotoLocationManager();
                ComponentToolbox.RegisterComponent("PhotoLocationManager", mPhotoLocationManager);

                // Initial print manager
                NewStatusMessage("Initializing Print Manager... ");
                mPrinter = new Printer();
                ComponentToolbox.RegisterComponent("Printer", mPrinter);

                // Initiliaze object identification manager
                mObjectManager = new ObjectManager(mViewManager, mPrimary, mSecondary);
                mViewManager.ObjectManager = mObjectManager;

                // Initiliaze chart manager
                NewStatusMessage("Initializing Vector Chart Manager... ");
                mVectorChartManager = new VectorChartManager(mViewManager);
                mViewManager.VectorChartManager = mVectorChartManager;

                NewStatusMessage("Initializing Modules... ");
                // At this point the core managers above are already registered in the toolbox.
                ModuleManager.LoadModulesAssociated(mProgramState);

                // Initiliaze layout
                NewStatusMessage("Initializing Layouts... ");
                mLayoutManager = new LayoutManager();
                // FormMaximized drives the one-time post-load work, through
                // mLayoutManager_FormMaximized and OnFormMaximized to OnMainFormLoaded.
                mLayoutManager.FormMaximized += new EventHandler(mLayoutManager_FormMaximized);
                ComponentToolbox.RegisterComponent("LayoutManager", mLayoutManager);

                // Initialize profile manager and load profile names
                NewStatusMessage("Initializing Profile Manager... ");
                ProfileManager profileManager = new ProfileManager();
                ComponentToolbox.RegisterComponent("ProfileManager", profileManager);
                NewStatusMessage("Profile Manager Initialized");

                //Determine security status
                if (!EnsureSecurityPasses())
                {
                    return ErrorCodes.SecurityExpired;
                }

                NewStatusMessage("Initializing S63 Manager... ");

                // gets S63 code if not in prod info file
                string s63Code;
                // A web lookup keyed by the serial number and the computer ID runs only when the
                // product info file has no S63 code, null or empty, and the result is stored back.
                if ((AlreRo.Common.Fundamental.Foundation.ProductInfo.GetS63IDCodeFromProdInfoFile() == null) || (AlreRo.Common.Fundamental.Foundation.ProductInfo.GetS63IDCodeFromProdInfoFile() == "")) 
                {
                    s63Code = V3SerialLibrary.V3SerialInterface.GetS63IDCodeFromWeb(ProductInfo.SerialNumber, WebsiteSerialLibrary.Hardware.GetComputerID());
                    AlreRo.Common.Fundamental.Foundation.ProductInfo.SetS63IDCode(s63Code);
                }

                LayoutManager.ActiveLayoutManager = mLayoutManager;
                mLayoutManager.OnLoad(mProgramState);

                QuickStartManager.ActiveQuickStartManager = mQuickStartManager;

                NewStatusMessage("Loading Chart Notes... ");
                // Only the chart note load is isolated; a failure in any of the loads that follow
                // goes to the outer handler.
                try
                {
                    ((LocationManager)(ChartNoteManager)ComponentToolbox.GetComponent("ChartNoteManager")).OnLoad(mProgramState);
                }
                catch (Exception e)
                {
                    ErrorLog.Add(e, "Error during ChartNoteManager.OnLoad");
                }
                ((ProjectedShapeManager)(BSBNoteLinkManager)ComponentToolbox.GetComponent("BSBNoteLinkManager")).OnLoad(mProgramState);
                NewStatusMessage("Initializing Marina Locations... ");
                ((LocationManager)(MarinaLocationManager)ComponentToolbox.GetComponent("MarinaLocationManager")).OnLoad(mProgramState);
                NewStatusMessage("Initializing Photo Locations... ");
                PhotoLocationManager photoLocationManager = (PhotoLocationManager)ComponentToolbox.GetComponent("PhotoLocationManager");
                photoLocationManager.OnLoad(mProgramState);
                // initialize geo location manager
                NewStatusMessage("Initializing Geo Locations... ");
                ((LocationManager)(GeoLocationManager.Instance)).OnLoad(mProgramState);
                NewStatusMessage("Loading Map Manager... ");
                mMapManager.SetMultipleChartMode(mPrimary);
                
                ApplicationManager.OnLoad(mProgramState);
                mMapManager.OnLoad(mProgramState);

                NewStatusMessage("Loading Settings... ");
                // Created here, then handed to Operative and used by Application_Load to apply the
                // initial view state.
                mInitialStateManager = new InitialStateManager();

                // Initial device manager
                NewStatusMessage("Initializing Device Managers... ");

                mBoatRecordingOptions = RecordingOptions.OnLoad(mProgramState);
                ComponentToolbox.RegisterComponent("BoatRecordingOptions", mBoatRecordingOptions);
                mGPSManager = new GPSManager();
                // GPS, AIS and dead reckoning feed the real-time controller, while the playback
                // manager below drives the playback controller.
                mGPSManager.NavigationController = mRealTime;
                ComponentToolbox.RegisterComponent("GPSManager", mGPSManager);

                mAISManager = new AISManager();
                mAISManager.NavigationController = mRealTime;
                ComponentToolbox.RegisterComponent("AISManager", mAISManager);
                mAISManager.OnLoad(mProgramState);						
				ShipInfo.InitializeMeetingPlaceColors();						  

                // Own-ship info received over AIS updates the layout caption, so the layout
                // manager must already exist.
                mAISManager.DataHandler.OwnShipInfoReceived += new AISManager.ShipInfoReceivedHandler(mLayoutManager.UpdateCaption);

                mStationReportManager = new StationReportManager();
                ComponentToolbox.RegisterComponent("StationReportManager", mStationReportManager);
                mStationReportManager.OnLoad(mProgramState);

                PPNManager ppnManager = new PPNManager();
                ComponentToolbox.RegisterComponent("PPNManager", ppnManager);

                AutoMeetingPlaceOptions autoMeetingPlaceOptions = new AutoMeetingPlaceOptions();
                ComponentToolbox.RegisterComponent("AutoMeetingPlaceOptions", autoMeetingPlaceOptions);

                ViewManager.Instance.Initialize();

                mDeadReckoningManager = new DeadReckoningManager();
                mDeadReckoningManager.NavigationController = mRealTime;
                ComponentToolbox.RegisterComponent("DeadReckoningManager", mDeadReckoningManager);

                mPlaybackManager = new PlaybackManager();
                mPlaybackManager.NavigationController = mPlayBack;
                ComponentToolbox.RegisterComponent("PlaybackManager", mPlaybackManager);

                mPlaybackManager.OnLoad(mProgramState);

                // Initial simulation manager
                mSimulationManager = new SimulationManager();
                ComponentToolbox.RegisterComponent("SimulationManager", mSimulationManager);
                
                // The weather, docking, tides and currents, and chart boundary managers are
                // created only when their module is associated with the product; when a flag is
                // off, that component is never registered under its name.
                if (ProductInfo.WeatherModuleAssociated)
                {
                    mGribWeatherManager = new GribWeatherManager(mDatabaseManager.Primary, mNumberServer);
                    ComponentToolbox.RegisterComponent("GribWeatherManager", mGribWeatherManager);

                    mWaypointWeatherManager = new WaypointWeatherManager();
                    ComponentToolbox.RegisterComponent("WaypointWeatherManager", mWaypointWeatherManager);
                }


                // Initialize range alarm options
                mRangeAlarmOptions = RangeAlarmOptions.Load(mProgramState);

                ComponentToolbox.RegisterComponent("RangeAlarmOptions", mRangeAlarmOptions);

                // Controller initialization waits until here, so the GPS, AIS, dead reckoning and
                // playback managers are already attached to the controllers; real-time settings
                // load last.
                mNavigationControllerManager.Initialize(mRealTime, mPlayBack);
                mRealTime.Initialize();
                mPlayBack.Initialize();
                mRealTime.OnLoad(mProgramState);

                
                if (ProductInfo.DockingModuleAssociated)
                {
                    mDockManager = new DockManager(mDatabaseManager.Primary, mNumberServer);
                    ComponentToolbox.RegisterComponent("DockManager", mDockManager);
                }

                NewStatusMessage("Initializing Toolbar... ");
                // The toolbar loads its state before Operative, which receives it.
                mToolbar = new BCToolbar();
                mToolbar.OnLoad(mProgramState);
                ComponentToolbox.RegisterComponent("MainToolbar", mToolbar);

                if (ProductInfo.TidesCurrentModuleAssociated)
                {
                // Initialize tide and current manager
                NewStatusMessage("Initializing Tides & Currents... ");

                mTideObjectManager = new TideObjectManager();
                ComponentToolbox.RegisterComponent("TideObjectManager", mTideObjectManager);

                mCurrentObjectManager = new CurrentObjectManager();
                ComponentToolbox.RegisterComponent("CurrentObjectManager", mCurrentObjectManager); 
                
                NPlotPropertyControl.OnLoad(mProgramState);                              
                }


                if (ProductInfo.ChartUpdaterModuleAssociated)
                {
                    mChartBoundaryManager = new ChartBoundaryManager();
                    ComponentToolbox.RegisterComponent("ChartBoundaryManager", mChartBoundaryManager);
                }

                // Initiliaze center of user interface
                NewStatusMessage("Initializing Operative... ");
                // Operative collects the core services created above, so it can only be built
                // after all of them exist; its save thread starts later, in OnMainFormLoaded.
                mOperative = new Operative(mProgramState, mDatabaseManager, mUnitSystem,
                    mOptions, mLayoutManager, mInitialStateManager, mMapManager,
                    mViewManager, mResourceManager, mProgramColors, mToolbar);

                ComponentToolbox.RegisterComponent("Operative", mOperative);
                NewStatusMessage("Operative Initialized");

                NewStatusMessage("Initializing Layout Controller... ");
                // Load layout from persistent storage
                try
                {
                    ControlFP.controlFP();
                    // Creates the main layout window. Without it the program has nothing to show,
                    // so a failure here shows a message and aborts startup with
                    // NavLAYOUTSOpenError.
                    mLayoutController = mLayoutManager.NewWindow(true, true, true, false);

                    ComponentToolbox.RegisterComponent("LayoutController", mLayoutController);
                }
                catch (Exception e)
                {
                    String str;
                    // Provide clear messages when early loading fails
                    str="AlreRo Argus 3.3 was unable to find a layout to open.\nAlreRo Argus  will now exit.";
                    ErrorLog.Add(e, "StartupManager.Main");
                    System.Windows.Forms.MessageBox.Show(str);
                    return ErrorCodes.NavLAYOUTSOpenError;
                }
                NewStatusMessage("Layout Controller Initialized");

                NewStatusMessage("Initializing Layouts... ");
                // Both arrays are sized for every layout and filled from the front, so the
                // trailing slots stay null. Example: five layouts with three visible and one
                // locked give three names followed by two nulls, and one name followed by four
                // nulls. A layout that is both visible and locked appears in both arrays.
                String[] avblayoutNames = new String[mLayoutManager.AvailableLayouts.Length];
                String[] lockedLayoutNames = new String[mLayoutManager.AvailableLayouts.Length];

                int layCt = 0;
                int lockedCt = 0;
                foreach (LayoutManager.LayoutElement layoutElement in mLayoutManager.AvailableLayouts)
                {
                    if (layoutElement.Visible == true)
                    {
                        avblayoutNames[layCt] = layoutElement.Name;
                        layCt++;
                    }
                    if (layoutElement.Locked == true)
                    {
                        lockedLayoutNames[lockedCt] = layoutElement.Name;
                        lockedCt++;
                    }
                }
                mProfileLayoutManager = new ProfileLayoutManager(avblayoutNames, lockedLayoutNames);
                ComponentToolbox.RegisterComponent("ProfileLayoutManager", mProfileLayoutManager);


                mLayoutImporter = new LayoutImporter();
                ComponentToolbox.RegisterComponent("LayoutImporter", mLayoutImporter);

                // Built only now because it needs the layout controller, and then published as the
                // active quick start manager.
                mQuickStartManager = new QuickStartManager(mLayoutController);
                QuickStartManager.ActiveQuickStartManager = mQuickStartManager;
                        

                // Application_Load runs later, when the layout controller raises Load.
                mLayoutController.Load += new EventHandler(Application_Load);
                InitializeViewableAttributeBindings();

                NewStatusMessage("Initializing Profile... ");
                // The last profile is loaded after the layouts, toolbar and managers above exist.
                profileManager.LoadLastProfile();

                mRealTimeInfoManager = new RealTimeInfoManager();
                ComponentToolbox.RegisterComponent("RealTimeInfoManager", mRealTimeInfoManager);

                mProfileLayoutManager.CurrentProfile = profileManager.Name;
                // mTimeLimits exists here for demo and trial builds because EnsureSecurityPasses
                // created it for them.
                if (ProductInfo.IsDemo || ProductInfo.IsTrial)
                {
                    profileManager.StoreDaysUsed(mTimeLimits.DaysUsed);
                }
                mProfileLayoutManager.ReloadProfileCombo(profileManager.Name);

                // Created here, on the startup thread, so its dispatcher is the one that
                // AlarmManager_AlarmDialogPopUp posts to.
                mWPFAlarmDialog = new AlarmDialog();
                mAlarmManager.AlarmDialogPopUp += new EventHandler(AlarmManager_AlarmDialogPopUp);

                // initialize Chart updater manager
                if (ProductInfo.ChartUpdaterModuleAssociated)
                {
                    NewStatusMessage("Initializing Chart Updater... ");
                    mChartDownloaderManager.InitializeChartUpdater();
                }

                //Auto exports old tracks if AutoExportOldTracks is turned on
                if (mTrackManager.AutoExportOldTracks)
                {
                    NewStatusMessage("Auto Exporting Old Tracks... ");
                    mTrackManager.ExportOldTracks();
                }
            }
            catch (ColorDepthException)
            {
                // An unsupported color depth ends startup with its own code and no log entry.
                return ErrorCodes.UnsupportedColorDepthDetected;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "Error in StartupManager.Initialize()");
                // Without the layout window Run has nothing to show.
                if (mLayoutController == null)
                    return ErrorCodes.DatabaseInitializationError;
            }

            // The corridor cloud check runs on a BackgroundWorker, so Initialize returns without
            // waiting for it; it also starts when the outer handler logged an error but the layout
            // controller exists.
            if (CloudSync.SyncOnStartup){
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += delegate(object s, DoWorkEventArgs doWorkArgs)
                {
                    CloudSync.CheckCorridorCloudStorage();
                };
                bw.RunWorkerAsync();
            }

            // Things are running
            return ErrorCodes.OK;
        }
        /// <summary>
        /// Registers the manager and customized-folder context menus under the names that viewable
        /// attributes look up, both bound to the explorer of the NavManagerControl instance.
        /// </summary>
        private void InitializeViewableAttributeBindings()
        {
            Explorer explorer = NavManagerControl.Instance.Explorer;

            ViewableAttribute.AddContextMenu("ManagerContextMenu",
              new ManagerContextMenu(explorer));

            ViewableAttribute.AddContextMenu("CustomizedFolderContextMenu",
               new CustomizedFolderContextMenu(explorer));
        }
        /// <summary>
        /// Opens the primary, chart and tracks databases, three .nsd files in ProductInfo.DataPath.
        /// The manager is registered before opening, so it is in the toolbox even when opening
        /// fails. Only InvalidDatabaseException is handled: the manager is closed,
        /// HandleDatabaseException shows a matching message, and false is returned. Any other
        /// exception escapes to the caller of Initialize, which calls this method outside its try
        /// block.
        /// </summary>
        private bool InitializeDatabase()
        {
            string currentPath = ProductInfo.DataPath;
            string databaseName = System.IO.Path.Combine(currentPath, "Argus.nsd");
            string chartDatabaseName = System.IO.Path.Combine(currentPath, "Charts.nsd");
            string tracksDatabaseName = System.IO.Path.Combine(currentPath, "Tracks.nsd");

            mDatabaseManager = new DatabaseManager(databaseName, chartDatabaseName, tracksDatabaseName);
            ComponentToolbox.RegisterComponent("DatabaseManager", mDatabaseManager);

            try
            {
                mDatabaseManager.Open();

            }
            catch (InvalidDatabaseException e)
            {
                ErrorLog.Add(e, "StartUpManager.InitializeDatabase");

                mDatabaseManager.Close();
                HandleDatabaseException(e);
                return false;
            }

            return true;
        }
        /// <summary>
        /// Creates the resource manager for the listed image and cursor extensions and registers
        /// its search prefixes and resource assemblies. It then builds the icon manager and program
        /// colors from the given program state and loads the shared button images. The color-mode
        /// handler is wired before any image is loaded.
        /// </summary>
        private void InitializeResources(ProgramState ps)
        {
            mResourceManager = new ResourceManager(
              new string[] { ".bmp", ".ico", ".jpg", ".png", ".cur" });
            ComponentToolbox.RegisterComponent("ResourceManager", mResourceManager);
            mResourceManager.ColorModeChanged += new EventHandler(ResourceManager_ColorModeChanged);

            // Initialize the search prefixes
            mResourceManager.AddSearchPrefix("AlreRo.Resources");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.toolbar");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.piemenu");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.piemenu.icons");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.controlsview");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.controlsviewbuttons");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.waypoints");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.buttons");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.headers");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.infobuttons");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.repositoryviewbuttons");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.gps");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.guiborder");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.cursors");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.texteditor");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.layers");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.markers");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.nowcasting");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.timepanel");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.timeslider");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.zoneweather");
            mResourceManager.AddSearchPrefix("AlreRo.Products.MapCruiser.Resource.markermods");
            mResourceManager.SearchIfNotFound = true;

            // Initiliaze resource assemblies
            Type type = null;
            type = typeof(ApplicationResources);
            if (type != null)
            {
                // Each resource assembly is registered with the database formatter's Binder as
                // well as with the resource manager.
                mResourceManager.AddAssembly(type.Assembly);
                AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(type.Assembly);
            }
            type = typeof(CommonResources);
            if (type != null)
            {
                mResourceManager.AddAssembly(type.Assembly);
                AlreRo.Common.Fundamental.Database.Formatter.Binder.AddAssembly(type.Assembly);
            }

            // Initiliaze icons
            mIconManager = new IconManager("AlreRo.Products.MapCruiser.Resource.ob","AlreRo.Products.MapCruiser.Resource.markers", "AlreRo.Products.MapCruiser.Resource.waypoints");
            ComponentToolbox.RegisterComponent("IconManager", mIconManager);
            // Initialize program colors
            mProgramColors = ProgramColors.OnLoad(ps);
            ComponentToolbox.RegisterComponent("ProgramColors", mProgramColors);
            mProgramColors.ColorsChanged += new EventHandler(mProgramColors_ColorsChanged);

            // Initiliaze bitmap and icons for toolbar and main form
            InitializeBitmapsIcons();
        }
        /// <summary>
        /// Loads the four button-state images and the application icon through the resource
        /// manager, hands them to ProjectAppearance and then initializes the icon manager.
        /// Option_ColorModeChanged calls it again after changing the resource manager's color mode,
        /// so the images are reloaded for the new mode.
        /// </summary>
        private void InitializeBitmapsIcons()
        {
            System.Drawing.Bitmap buttonUp = mResourceManager.LoadBitmap("buttons.bc_button_up.bmp");
            System.Drawing.Bitmap buttonDown = mResourceManager.LoadBitmap("buttons.bc_button_dwn.bmp");
            System.Drawing.Bitmap buttonHover = mResourceManager.LoadBitmap("buttons.bc_button_hov.bmp");
            System.Drawing.Bitmap buttonDisabled = mResourceManager.LoadBitmap("buttons.bc_button_dis.bmp");


            System.Drawing.Icon icon = mResourceManager.LoadIcon("icon.ico");

            ProjectAppearance.Initialize(buttonUp, buttonDown, buttonHover, buttonDisabled, icon);

            mIconManager.Initialize();
        }
        #region ParseCommandLine
        /// <summary>
        /// Splits the full argument list into groups, each starting at a switch, and hands every
        /// group to ParseCommandLineArgs. A switch is a non-null argument of at least two
        /// characters that starts with '-' and whose second character is not a digit, so negative
        /// numbers such as -122.3 stay values of the switch before them. Example: {"-m", "45.5",
        /// "-122.3", "-l", "Harbor"} gives {"-m", "45.5", "-122.3"} and {"-l", "Harbor"}. Arguments
        /// before the first switch are skipped, and null or empty input does nothing.
        /// </summary>
        public void ParseMultiCommandLineArgs(String[] allArgs)
        {
            if (allArgs == null || allArgs.Length == 0)
                return;

            int i, j, len = allArgs.Length;
            for (i = 0; i < len; )
            {
                if ((allArgs[i] != null) &&
                    (allArgs[i].Length >= 2) &&
                    (allArgs[i][0] == '-') && !char.IsDigit(allArgs[i][1]))
                {
                    // j stops at the next switch or at the end, so each group runs from i up to j
                    // minus one.
                    for (j = i + 1; j < len; ++j)
                    {
                        if ((allArgs[j] != null) && (allArgs[j].Length >= 2) && (allArgs[j][0] == '-') && !char.IsDigit(allArgs[j][1]))
                            break;
                    }

                    int size = j - i;
                    if ((size > 0) && (j <= allArgs.Length))
                    {
                        String[] args = new String[size];
                        Array.Copy(allArgs, i, args, 0, args.Length);

                        ParseCommandLineArgs(args);
                    }
                    // Continuing from j starts the next group at the switch that ended this one.
                    i = j;
                }
                else
                    ++i;
            }
        }
        /// <summary>
        /// Runs one switch group: args[0] is the switch, matched case-insensitively, and the rest
        /// are its values; unknown switches go to ModuleManager. Any exception, for example a
        /// latitude that Double.Parse cannot read, is logged and the rest of that group is dropped.
        /// </summary>
        private void ParseCommandLineArgs(String[] args)
        {
            try
            {
                int i = 0, len = args.Length;
                String arg = args[i++];

                switch (arg.ToLower())
                {
                    // -fa only collects files, and nothing is imported until a -f switch arrives.
                    // Example: "-fa one -f two" imports one and two in a single wizard run.
                    case "-fa":
                        for (; i < len; ++i)
                            mFilesToImport.Add(args[i]);
                        break;

                    case "-f":
                        for (; i < len; ++i)
                            mFilesToImport.Add(args[i]);
                        // The pending list is cleared before the wizard runs, so a later -f does
                        // not import the same files again; the wizard needs an active layout
                        // window for its owner form.
                        if (mFilesToImport.Count > 0)
                        {
                            String[] filesToImport = (String[])mFilesToImport.ToArray(typeof(String));
                            mFilesToImport.Clear();

                            ChartAndObjectListImportWizard chartImportWiz = new ChartAndObjectListImportWizard(new FileImporter(LayoutManager.ActiveLayoutManager), LayoutManager.ActiveLayoutManager.Active.Form);
                            chartImportWiz.Initialize();
                            chartImportWiz.AddChartList(filesToImport);
                            chartImportWiz.Execute(LayoutManager.ActiveLayoutManager.Active.Form);
                        }
                        break;

                    case "-m": // go to a specific lat and lon
                        {
                            Coordinate coord;
                            // Needs the switch plus two values, latitude then longitude in
                            // degrees, parsed with the current culture; the view to move is
                            // fetched through the Action.GetFocusedView action.
                            if (len >= 3)
                            {
                                coord = new Coordinate(new Latitude.Degree(Double.Parse(args[1])), new Longitude.Degree(Double.Parse(args[2])));
                                mViewManager.GoToLocation((IMapView)AlreRo.Common.Fundamental.Binders.Binder.ExecuteAction("Action.GetFocusedView"), coord);
                            }
                        }
                        break;

                    case "-n": // run navmanager
                        {
                            new ShowNavManager().Execute(null, new ActionEventArgs());
                        }
                        break;

                    case "-l": // open named Layout
                        if (len >= 2)
                            mLayoutManager.Active.OpenLayout(args[1]);
                        break;

                    case "-c": // set color mode
                        if (len >= 2)
                            mOptions.SetApplicationColorMode(args[1]);
                        break;

                    // Closes the first layout window found, then ends the process with the current
                    // exit code.
                    case "-x":
                        System.Collections.Generic.IEnumerator<LayoutController> enumerator;
                        for (enumerator = ((System.Collections.Generic.IEnumerable<LayoutController>)mLayoutManager.GetAll()).GetEnumerator(); enumerator.MoveNext(); )
                        {
                            LayoutController layoutController = enumerator.Current;
                            layoutController.Form.Close();
                            System.Environment.Exit(System.Environment.ExitCode);
                            break;
                        }
                        break;

                    // Restores a minimized main form to normal size and brings it to the front;
                    // nothing happens when there is no main form or it is disposed.
                    case "-r":
                        System.Windows.Forms.Form programForm = ApplicationManager.MainForm;
                        if (programForm != null && !programForm.IsDisposed)
                        {
                            if (programForm.WindowState == System.Windows.Forms.FormWindowState.Minimized)
                                programForm.WindowState = System.Windows.Forms.FormWindowState.Normal;
                            programForm.Activate();
                            programForm.BringToFront();
                        }
                        break;

                    // Blocks the calling thread for sixty seconds.
                    case "-s":
                        System.Threading.Thread.Sleep(60000);
                        break;

                    default:
                        {
                            ModuleManager.ProcessCommandLine(args);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "StartupManager.ParseCommandLineArguments");
            }
        }
        #endregion

        /// <summary>
        /// Shows the main window created by Initialize and runs the Windows Forms message loop
        /// without a main form, so the loop lasts until Application.Exit is called (see Popup_Exit)
        /// rather than until a window closes. It must follow a successful Initialize, because it
        /// uses mLayoutController and the registered splash screen and removable storage manager.
        /// The finally block stops recording, closes the databases and restores system colors, each
        /// step in its own try so one failure does not skip the others.
        /// </summary>
        public void Run()
        {
            try
            {
               
                    WPFSplash splashScreen = (WPFSplash)ComponentToolbox.GetComponent("SplashScreen");
                    splashScreen.UpdateSplashScreenMessage("Initializing Main Window... ");
                    mLayoutController.Form.Show();

                    RemovableStorageManager removableStorageManager = ComponentToolbox.GetComponent("RemovableStorageManager") as RemovableStorageManager;
                    removableStorageManager.InitializeStorage();
                
                // If the form was disposed while being shown, the loop is skipped and shutdown
                // goes straight to the finally block.
                if (!mLayoutController.Form.IsDisposed)
                    System.Windows.Forms.Application.Run();
																								   
            }
            catch (Exception e)
            {
                ErrorLog.Add(e);
            }
            finally
            {
                try
                {
                    NavigationControllerManager controller = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
                    if (controller != null)
                    {
                        if (controller.Recorder != null)
                        {
                            // Recording is stopped only when the manager reports it active, so
                            // shutdown ends any recording in progress.
                            if (controller.IsRecording)
                            {
                                controller.Recorder.IsRecording = false;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    ErrorLog.Add(e, "StartupManager.Run()");
                }
                try
                {
                    mDatabaseManager.Close();
                }
                catch (Exception e)
                {
                    ErrorLog.Add(e, "StartupManager.Run()");
                }
                try
                {
                    // Pairs with SaveSystemColors in Initialize.
                    mColorManager.RestoreSystemColors();
                }
                catch (Exception e)
                {
                    ErrorLog.Add(e, "StartupManager.Run()");
                }
            }
        }
        /// <summary>
        /// Ends the message loop started by Run, which then continues into its shutdown block.
        /// </summary>
        private void Popup_Exit(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }
        /// <summary>
        /// Passes the color mode chosen in options to the resource manager, fetched from the
        /// toolbox, and reloads the shared button images and icon to match it.
        /// </summary>
        private void Option_ColorModeChanged(object sender, EventArgs e)
        {
            ResourceManager resourceManager = (ResourceManager)ComponentToolbox.GetComponent("ResourceManager");
            resourceManager.ColorMode = mOptions.ApplicationColorMode;
            InitializeBitmapsIcons();
        }
        /// <summary>
        /// A raised alarm pops the alarm window up; alarms come from the devices' threads, so the
        /// window is shown on its own.
        /// </summary>
        private void AlarmManager_AlarmDialogPopUp(object sender, EventArgs e)
        {
            // BeginInvoke queues the show on the dialog's dispatcher and returns at once, so the
            // thread raising the alarm is not blocked.
            mWPFAlarmDialog.Dispatcher.BeginInvoke((System.Action)delegate { mWPFAlarmDialog.Show(); });
        }
        /// <summary>
        /// Applies the resource manager's color mode through the system color manager; Run restores
        /// the saved system colors at exit.
        /// </summary>
        private void ResourceManager_ColorModeChanged(object sender, EventArgs e)
        {
            mColorManager.ApplyColorSettings(mResourceManager.ColorMode);
        }
        /// <summary>
        /// Reacts to a program color change by refreshing, in this order, the resource manager, the
        /// options and every layout.
        /// </summary>
        private void mProgramColors_ColorsChanged(object sender, EventArgs e)
        {
            mResourceManager.OnColorModeChanged();
            mOptions.OnColorModeChanged();
            mLayoutManager.UpdateColors();
        }
        /// <summary>
        /// FormMaximized passes the form as sender; a sender of another type becomes null, and
        /// OnMainFormLoaded then skips its form-specific steps.
        /// </summary>
        private void mLayoutManager_FormMaximized(object sender, EventArgs e)
        {
            System.Windows.Forms.Form form = sender as System.Windows.Forms.Form;
            OnFormMaximized(form);
        }
        /// <summary>
        /// Runs OnMainFormLoaded on the first maximize only; the flag is set after the call, so it
        /// stays false if that call throws.
        /// </summary>
        private void OnFormMaximized(System.Windows.Forms.Form form)
        {
            if (!mFormMaximized)
            {
                OnMainFormLoaded(form);
                mFormMaximized = true;
            }
        }
        /// <summary>
        /// Chooses the message for a database that failed to open: the version case is checked
        /// first, then the different-product case, and anything else gets the corrupt-database
        /// message.
        /// </summary>
        private void HandleDatabaseException(InvalidDatabaseException e)
        {
            if (e is UnsupportedVersionException)
            {
                HandleUnsupportedVersionException(e as UnsupportedVersionException);
                return;
            }

            if (e is IncompatibleProductException)
            {
                HandleIncompatibleProductException();
                return;
            }

            HandleGenericDatabaseException();
        }

        /// <summary>
        /// Builds a message naming the program and database versions, the primary database file
        /// name and the data folder, telling the user to install that database version or newer or
        /// to move the file away, then shows it.
        /// </summary>
        private void HandleUnsupportedVersionException(UnsupportedVersionException e)
        {
            // Provide specific errors for version differences
            String str = "Argus";
            StringBuilder versionStr = new StringBuilder(str).Append(
                " ").Append(e.ProductVersion.ToString()).Append(" cannot open a ").Append(e.DatabaseVersion.ToString()).Append(" database.\r\n");
            versionStr.Append("You must install version ").Append(e.DatabaseVersion.ToString()).Append(
                " or higher, or delete, move or rename the file '").Append(mDatabaseManager.DefaultPrimaryDatabaseFileName).Append("' located in \r\n'");
            versionStr.Append(ProductInfo.DataPath).Append("'.\r\n").Append(str).Append(" will now exit!");
            System.Windows.Forms.MessageBox.Show(versionStr.ToString(), "Database Incompatibility");
             
        }

        private void HandleIncompatibleProductException()
        {
            System.Windows.Forms.MessageBox.Show("The database belongs to a different AlreRo product.", "Incompatible Database");
        }

        private void HandleGenericDatabaseException()
        {
            System.Windows.Forms.MessageBox.Show("The database is corrupt.", "Invalid Database");
        }
        /// <summary>
        /// Logs exceptions that no handler caught, from any thread. ThreadAbortException is
        /// ignored, such as the one StopAutoUpdate raises in the update thread, and thrown objects
        /// that are not Exception are not logged. When the runtime is terminating the process, the
        /// error log is closed after the entry is written.
        /// </summary>
        void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = e.ExceptionObject as Exception;
            if (ex is System.Threading.ThreadAbortException)
                return;
            if (ex != null)
            {
                ErrorLog.Add(ex, "StartupManager.CurrentDomain_UnhandledException");
                if (e.IsTerminating)
                    ErrorLog.Close();
            }
        }
        /// <summary>
        /// Returns true unless the last update time in product info parses and lies less than
        /// timeBetweenChecks ago. Example: a last update three days ago with a seven-day interval
        /// gives false, while a missing or unparsable date gives true.
        /// </summary>
        private bool RequiresUpdate(TimeSpan timeBetweenChecks)
        {
            bool update = true;

            DateTime current = DateTime.Now;
            string lastUpdate = ProductInfo.GetLastUpdate();

            if (lastUpdate != null && lastUpdate.Length > 0)
            {
                try
                {
                    DateTime last = DateTime.Parse(lastUpdate);
                    TimeSpan elapsed = current.Subtract(last);
                    if (elapsed < timeBetweenChecks)
                    {
                        update = false;
                    }
                }
                catch
                {
                    update = true;
                }
            }
            return update;
        }
        /// <summary>
        /// Runs AutoUpdate on its own named thread with the invariant culture, so dates and numbers
        /// on that thread do not follow the user's locale; it does nothing while an update thread
        /// is still recorded.
        /// </summary>
        private void StartAutoUpdate()
        {
            if (mAutoUpdateThread == null)
            {
                System.Threading.ThreadStart runUpdate = new System.Threading.ThreadStart(AutoUpdate);
                mAutoUpdateThread = new System.Threading.Thread(runUpdate);
                mAutoUpdateThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                mAutoUpdateThread.Name = "Automatic Updates";
                mAutoUpdateThread.Start();
            }
        }
        /// <summary>
        /// Aborts the update thread, waits at most 100 milliseconds for it to end and forgets it
        /// whether or not it ended.
        /// </summary>
        private void StopAutoUpdate()
        {
            if (mAutoUpdateThread != null)
            {
                mAutoUpdateThread.Abort();
                bool ret = mAutoUpdateThread.Join(100);//millisecond param specifies a timeout value
                mAutoUpdateThread = null;
            }
        }
        /// <summary>
        /// Thread body for StartAutoUpdate: looks up the update action by name and, when it is
        /// bound, executes it with AutoUpdateArgs(false), then clears mAutoUpdateThread so a later
        /// StartAutoUpdate can run again.
        /// </summary>
        private void AutoUpdate()
        {
            IAction updateAction = AlreRo.Common.Fundamental.Binders.Binder.GetAction("Action.AutoUpate");
            AutoUpdateArgs args = new AutoUpdateArgs(false);
            if (updateAction != null)
            {
                updateAction.Execute(null, args);
            }

            mAutoUpdateThread = null;
        }
        /// <summary>
        /// Beta, demo and trial builds always return true: the time limits are loaded, the outcome
        /// is kept in mDemoExpired, and the trial dialog waits for a timer enabled after the main
        /// form loads. Demo and trial builds expire when a reset period has not zeroed the stored
        /// days and either the profile's check of the days-used values fails or the limits report
        /// expiry; beta builds go by Expired alone. A failure to load or write the data counts as
        /// expired, and beta and demo builds also expire after a fixed calendar date. Other builds
        /// must pass ValidateSerialNumber.
        /// </summary>
        private bool EnsureSecurityPasses()
        {
            if (ProductInfo.IsBeta || ProductInfo.IsDemo || ProductInfo.IsTrial)
            {
                try
                {
                    mTimeLimits = new TimeLimits();
                    mTimeLimits.LoadData();

                    ProfileManager profileManager = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;

                    if (!ProductInfo.IsBeta)
                    {
                        if (mTimeLimits.PeriodReset)
                        {
                            profileManager.StoreDaysUsed(0);
                            mDemoExpired = false;
                        }
                        else
                        {
                            mDemoExpired = !profileManager.VerifyTrialValues(mTimeLimits.PreviousDaysUsed,
                                                                         mTimeLimits.PreviousLastUsedDate,
                                                                         mTimeLimits.DaysUsed) || mTimeLimits.Expired;
                        }
                    }
                    else
                    {
                        mDemoExpired = mTimeLimits.Expired;
                    }
                }
                catch (TimeLimitException)
                {
                    mDemoExpired = true;
                }
                catch (Exception e)
                {
                    mDemoExpired = true;
                    ErrorLog.Add(e, "StartupManager.EnsureSecurityPasses()");
                }
                try
                {
                    mTimeLimits.WriteData();
                }
                catch
                {
                    mDemoExpired = true;
                }
                if (ProductInfo.IsBeta || ProductInfo.IsDemo)
                {
                    DateTime demoExpiration = new DateTime(2014, 02, 19);
                    if (DateTime.Now > demoExpiration)
                    {
                        mDemoExpired = true;
                    }
                }
                // The interval is 15,000 ms, so the trial dialog appears about 15 seconds after
                // OnMainFormLoaded enables the timer.
                mDemoTimer = new System.Windows.Forms.Timer();
                mDemoTimer.Interval = 15000;
                mDemoTimer.Tick += new EventHandler(mDemoTimer_Tick);
                mTimeLimits.DataWriteFinished += new EventHandler(mTimeLimits_DataWriteFinished);
                return true;
            }
            else
            {
                if (!ValidateSerialNumber())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Fails with a reinstall message when product info holds no valid serial number, and fails
        /// without a further message here when Activated returns false.
        /// </summary>
        private bool ValidateSerialNumber()
        {
            if (!ProductInfo.ValidSerialNumber)
            {
                System.Windows.Forms.MessageBox.Show("A valid serial number could not be found.\r\nPlease reinstall Argus", "Invalid Serial Number");
                return false;
            }

            if (!Activated)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Demo and beta builds count as activated. Otherwise a valid activation code in product
        /// info is enough; failing that, activation is tried for the serial number through
        /// ProdActivationWindow and its result is returned. An exception while reading the code is
        /// ignored and leads to the activation attempt, while one during activation is logged and
        /// gives false.
        /// </summary>
        public static bool Activated
        {
            get
            {
                bool activated = false;

                try
                {
                    if (ProductInfo.IsDemo || ProductInfo.IsBeta) return true;
                    activated = ProductInfo.ValidActivationCode;
                }
                catch
                {
                    // ignore
                }

                try
                {
                    if (!activated)
                    {
                        string x = string.Empty;
                        return ProdActivationWindow.ActivateSerial(ProductInfo.SerialNumber, out x, true);
                    }
                    else return true;
                }
                catch (Exception e)
                {
                    ErrorLog.Add(e, "StartupManager.Activated");
                    return false;
                }
            }
        }
        /// <summary>
        /// Runs once: the timer is disabled before the modal dialog opens, so it cannot fire again
        /// while the dialog is pumping messages. The dialog shows the days remaining, or 0 when
        /// already expired. If startup found the trial expired or the dialog reports expiry, all
        /// layouts are closed and the process exits with code 7; otherwise the timer is stopped and
        /// released.
        /// </summary>
        private void mDemoTimer_Tick(object sender, EventArgs e)
        {
            mDemoTimer.Enabled = false;
            int remainingDays = mTimeLimits.DaysRemaining;
            if (mDemoExpired)
            {
                remainingDays = 0;
            }

            TimeTrialDialog expiredTimeDialog = new TimeTrialDialog(remainingDays);
            bool? diagResult = expiredTimeDialog.ShowDialog();

            if (mDemoExpired || expiredTimeDialog.TrialExpired)
            {
                mLayoutManager.CloseAll();
                System.Environment.Exit(7);
                return;
            }

            mDemoTimer.Stop();
            mDemoTimer = null;
        }
        private void mTimeLimits_DataWriteFinished(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Raised once, from OnMainFormLoaded, when startup has finished. The add and remove
        /// accessors are marked Synchronized, so they lock this StartupManager instance while
        /// changing the handler list.
        /// </summary>
        public event EventHandler StartupComplete
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { mStartupComplete += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { mStartupComplete -= value; }
        }

        /// <summary>
        /// One-time work after the main form first maximizes: the splash is hidden, the product
        /// registered, common charts imported and the view drawing handlers started. With a form,
        /// the map view gets focus, startup checks run and the optional pilot dashboard is shown.
        /// Because the dashboard is modal, auto update, the demo timer, Operative's save thread,
        /// the entry-point timer and StartupComplete all wait until it closes. StartingUp is
        /// cleared just before StartupComplete is raised, and modules are told last.
        /// </summary>
        private void OnMainFormLoaded(System.Windows.Forms.Form form)
        {
            mSplashScreen.Hide();

            ProductRegistrar registrar = new ProductRegistrar();
            registrar.Register();

            FreeChartImporter freeCharts = new FreeChartImporter();
            freeCharts.ImportCommonCharts();

            mViewManager.InitializeDrawingHandlers();
            if (form != null)
            {
                form.Activate();
                
                // The focus is set on the map view when the application starts
                bool focus =((MapView) mPrimary).ToControl().Focus();

                // Check the maintenance agreement when no internet connection is available
                if (ValidateInternetConnection.TestInternetConnection() == false)
                {
                    // Only when no internet connection is found: an "Invalid" maintenance status
                    // in the product info file shows a message that includes the serial number.
                    if (V3SerialLibrary.ProductInfoFile.VerifyMaintenence == "Invalid")
                    {
                        System.Windows.Forms.MessageBox.Show("Your maintenance agreement has expired for your software.  \n\r\n\rPlease contact AlreRo Sales at 1-800-555-0100 ex 1.\n\r\n\rYour serial number will be required when contacting sales.  \n\rSerial Number: " + ProductInfo.SerialNumber, "Maintenence Expired");
                    }
                }

                try
                {
                    System.Windows.Automation.AutomationElement automationElement = System.Windows.Automation.AutomationElement.FromHandle(form.Handle);
                }
                catch (Exception e1)
                {
                    ErrorLog.Add(e1, "StartupManager.OnMainFormLoaded");
                }
                try
                {
                    // A class handler for GotFocus on every WPF TextBox in the process, including
                    // ones created later, which shows the touch keyboard.
                    System.Windows.EventManager.RegisterClassHandler(typeof(System.Windows.Controls.TextBox), System.Windows.UIElement.GotFocusEvent,
                                                                     new System.Windows.RoutedEventHandler(WPFGlobals.ShowTouchKeyboard));
                }
                catch (Exception e1)
                {
                    ErrorLog.Add(e1, "StartupManager.OnMainFormLoaded (2)");
                }

                if (mOptions.ShowOnboardOnStartup)
                {
                    NewStatusMessage("Initializing Pilot Dashboard...");

                    PilotDashboard rtInfo = new PilotDashboard();

                    // Keyboard interop lets the WPF dashboard receive keyboard input while it runs
                    // alongside the Windows Forms loop. Its owner is the first open form; a
                    // failure to set the owner is logged, and the dashboard is still shown.
                    System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(rtInfo);
                    WindowInteropHelper helper = new WindowInteropHelper(rtInfo);
                    try
                    {
                        helper.Owner = System.Windows.Forms.Application.OpenForms[0].Handle;
                    }
                    catch (Exception excep)
                    {
                        ErrorLog.Add(excep, "Error setting parent window of rtInfo.");
                    }
                    bool? result = rtInfo.ShowDialog();
                }
            }
            StartAutoUpdate();
            ProductInfo.SetFirstRunToFalse();

            if (ProductInfo.IsDemo || ProductInfo.IsBeta || ProductInfo.IsTrial)
            {
                // mDemoTimer exists for exactly these build kinds, because EnsureSecurityPasses
                // created it for them.
                mDemoTimer.Enabled = true;
            }

            if (mOperative != null)
            {
                mOperative.StartSaveThread();
            }

            EntryPoint.StartTimer();

            ApplicationManager.StartingUp = false;
            OnStartupComplete();

            ModuleManager.OnStartupFinished();
        }

        /// <summary>
        /// Raises StartupComplete with this manager as sender when any handler is subscribed.
        /// </summary>
        private void OnStartupComplete()
        {
            if (mStartupComplete != null)
            {
                mStartupComplete(this, EventArgs.Empty);
            }
        }

        private void AssociateHelp(System.Windows.Forms.Form form)
        {
        }
    }
}
