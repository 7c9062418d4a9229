/*
 * Starts and runs the chart program's interactive session. The constructor takes shared services
 * as arguments or from ComponentToolbox and subscribes to the layout manager's Exit, KeyDown and
 * KeyUp events. AddHandlers then builds the shortcut map, loads each manager from the ProgramState
 * and registers it with the view's ObjectManager, and points their change events at RefreshView,
 * which redraws through the ViewManager. Mouse input from the primary and secondary views goes
 * through one set of shared handlers, each paired with that view's own BorderPanController. Save
 * writes layout, colors, objects and view state to the primary database under a lock, and
 * StartSaveThread repeats it on a timer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Components;
using AlreRo.Common.Fundamental.Database;
using AlreRo.Common.Fundamental.Drawing;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Utility.Units;
using AlreRo.Common.Fundamental.Utility.Modules;
using AlreRo.Common.Interactive.CPA;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Compass;
using AlreRo.Common.Interactive.GPS;
using AlreRo.Common.Interactive.GyroManager;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.PieMenus;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Common.Interactive;
using AlreRo.Common.Components.AutoDisplay;
using System.Drawing;
using AlreRo.Common.Interactive.Shoals;
using AlreRo.Common.Interactive.Notices;
using AlreRo.Modules.DockingAddOn;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Mapping.Scale;
using AlreRo.Common.Interactive.Mapping.Zoom;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.WeatherAddOn;
using AlreRo.Common.Modeling.Mapping.Chart.Vector.S57.Presentation;
using System.Windows.Forms.Integration;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Mapping;

namespace AlreRo.Application
{
    public sealed partial class Operative
    {
        #region Fields

        /// <summary>
        /// Library name used by the DllImport below. The runtime looks for it on the usual DLL
        /// search path, and only when the imported function is first called.
        /// </summary>
        private const string FUNDAMENTAL_DLL = "IXLATORFundamentalWC.dll";

        /// <summary>
        /// Binds to the native export CloseZenriTix. The marshaller loads the library on the first
        /// call, so a missing DLL shows up as DllNotFoundException at that call and not at startup.
        /// </summary>
        [DllImport(FUNDAMENTAL_DLL, EntryPoint = "CloseZenriTix")]
        static extern void CloseZenriTix();

        private const int PanSpeed = 30;

        private DatabaseManager mDatabaseManager;
        /// <summary>
        /// One BorderPanController per view, both created in AddHandlers. MouseMove, MouseDown,
        /// MouseUp and UpdateCursor always pass the controller that belongs to the view being
        /// handled.
        /// </summary>
        private BorderPanController mPrimaryBPC;
        private BorderPanController mSecondaryBPC;
        /// <summary>
        /// Startup snapshots taken in AddHandlers: the number of charts in the database and the
        /// splash screen's message count at that moment.
        /// </summary>
        private int mStartupChartCount;
        private int mStartupMessages;
        private PieMenuManager mPieMenuManager;
        private TideObjectManager mTideObjectManager;
        private CurrentObjectManager mCurrentObjectManager;
        private DockManager mDockManager;
        private ChartBoundaryManager mChartBoundaryManager;
        private InitialStateManager mIniitialStateManager;
        /// <summary>
        /// Auto-save thread, created and started by StartSaveThread. It runs SaveThreadProc for as
        /// long as the thread lives.
        /// </summary>
        private Thread mSaveThread;
        private Dialogs.AISDeviceAlarmDialogLauncher mAISDeviceAlarmDialogLauncher;

        private NavigationControllerManager mNavigationControllerManager;
        private ShortcutKeysMap mShortcutKeysMap;
        private ResourceManager mResourceManager;
        private Products.MapCruiser.Application.ToolbarPanel.BCToolbar mToolbar;
        private UnitSystem mUnitSystem;
        private ProgramState mProgramState;
        private Option mGeneralOptions;
        private ProgramColors mProgramColors;
        private MapManager mMapManager;
        private ViewManager mViewManager;
        /// <summary>
        /// Both views are cast from the ViewManager with `as`, so either field is null if that view
        /// has another type. Save checks mSecondary for null before reading its ViewState.
        /// </summary>
        private Products.MapCruiser.Views.Mapping.Primary mPrimary;
        private Products.MapCruiser.Views.Mapping.Primary mSecondary;
        private Layouts.LayoutManager mLayoutManager;

        /// <summary>
        /// Lock passed to CriticalSection in Save. A save from the auto-save thread and a save from
        /// any other caller therefore run one at a time.
        /// </summary>
        private object mLockObject = new object();
        #endregion

        #region Constructor/Initialization
        /// <summary>
        /// The order of steps matters here. Optional module managers are fetched only when the
        /// product flag for their module is set, so otherwise they stay null and AddHandlers checks
        /// the same flags before using them. The view fields must be assigned before AddHandlers
        /// runs, because it attaches mouse handlers to mPrimary and mSecondary.
        /// </summary>
        public Operative(ProgramState ps, DatabaseManager dbm, UnitSystem us, Option options, Layouts.LayoutManager lm, InitialStateManager ism, MapManager mm, ViewManager vm, ResourceManager rm, ProgramColors pc, Products.MapCruiser.Application.ToolbarPanel.BCToolbar toolbar)
        {
            // It means the program has TIDES_CURRENTS module subscription
            if (ProductInfo.TidesCurrentModuleAssociated)
            {
                // Fetched from ComponentToolbox by name and cast directly. If the component
                // registered under that name has another type, the cast throws
                // InvalidCastException.
                mTideObjectManager = (TideObjectManager)ComponentToolbox.GetComponent("TideObjectManager");
                mCurrentObjectManager = (CurrentObjectManager)ComponentToolbox.GetComponent("CurrentObjectManager");
            }

            // It means the program has CHART_UPDATER module subscription
            if (ProductInfo.ChartUpdaterModuleAssociated)
                mChartBoundaryManager = (ChartBoundaryManager)ComponentToolbox.GetComponent("ChartBoundaryManager");
            mToolbar = toolbar;

            mProgramColors = pc;
            mResourceManager = rm;
            mProgramState = ps;
            mDatabaseManager = dbm;
            mUnitSystem = us;
            mGeneralOptions = options;
            mViewManager = vm;
            // PrimaryView and SecondaryView are both cast to the same view type. The secondary
            // view is driven by the same mouse code as the primary.
            mPrimary = mViewManager.PrimaryView as Products.MapCruiser.Views.Mapping.Primary;
            mSecondary = mViewManager.SecondaryView as Products.MapCruiser.Views.Mapping.Primary;
            mMapManager = mm;
            mNavigationControllerManager = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
            // It means the program has DOCKING module subscription
            if (ProductInfo.DockingModuleAssociated)
                mDockManager = (DockManager)ComponentToolbox.GetComponent("DockManager");
            mLayoutManager = lm;
            // Exit goes to ShutDown. KeyDown goes through the shortcut map first and then to the
            // ObjectManager; see KeyDown below.
            mLayoutManager.Exit += new EventHandler(ShutDown);
            mLayoutManager.KeyDown += new KeyEventHandler(KeyDown);

            mIniitialStateManager = ism;
            // Needs every field assigned above: the toolbar, colors, options, views, map manager,
            // navigation controller manager and state manager.
            AddHandlers();

            // KeyUp is subscribed only after AddHandlers has finished. Its only use is the Alt+M
            // meeting-point guidance check.
            mLayoutManager.KeyUp += new KeyEventHandler(KeyUp);
        }
        #endregion
        #region Initialize Shortcut Keys
        /// <summary>
        /// Copies the fixed list of 49 action names into an ArrayList so optional entries can be
        /// appended. With the weather module the map gets 50 names, and without it 49. The list is
        /// then converted back to string[] for ShortcutKeysMap.
        /// </summary>
        private void InitializeKeyMap()
        {
            ArrayList arr = new ArrayList();
            string[] KeyList = new string[] { "Action.ManOverboard",
                                              "Action.ToggleDataSource",
                                              "Action.Day",
                                              "Action.Night",
                                              "Action.Dusk",
                                              "Action.GPSTracking", 
                                              "Action.MoveBoatCenterScreen", 
                                              "Action.MoveBoatToCursor", 
                                              "Action.GoToBoat", 
                                              "Action.FollowMode.Next", 
                                              "Action.RotationToggle", 
                                              "Action.AddMark", 
                                              "Action.LocationSearch",
                                              "Action.ShowOptions.AlarmsRanges", 
                                              "Action.Print", 
                                              "Action.ImportObjects", 
                                              "Action.ShortcutKeys.Show",
                                              "Action.WhatsNew.Show",
                                              "Action.PPUGuide",
                                              "Action.ToggleWorldTime",
                                              "Action.SelectAll",
                                              "Action.SelectNone",
                                              "Action.Delete",
                                              "Action.Keys.Save", 
                                              "Action.NextLayout", 
                                              "Action.PrevLayout", 
                                              "Action.Keys.PanLeft", 
                                              "Action.Keys.PanRight",
                                              "Action.Keys.PanUp",
                                              "Action.Keys.PanDown",
                                              "Action.ViewRasterCharts", 
                                              "Action.ViewVectorCharts", 
                                              "Action.Keys.ZoomInOem",
                                              "Action.Keys.ZoomOutOem", 
                                              "Action.Keys.ZoomIn2Oem", 
                                              "Action.Keys.ZoomOut2Oem", 
                                              "Action.ZoomIn", 
                                              "Action.ZoomOut", 
                                              "Action.Keys.ZoomIn10", 
                                              "Action.Keys.ZoomOut10", 
                                              "Action.Keys.ZoomIn2", 
                                              "Action.Keys.ZoomOut2", 
                                              "Action.SaveView",
                                              "Action.LoadView",
                                              "Action.Toggle.AISTargetNames",
                                              "Action.Toggle.AISTargetVectors",
                                              "Action.Toggle.RouteLegSpeedForETA",
                                              "Action.ZoomToMeetingPoint",                                              
                                              "Action.HiddenSettings"
                                            };

            foreach (string item in KeyList)
            {
                arr.Add(item);
            }

            // Adds the weather-switch action only under the same product flag that controls the
            // weather managers in AddHandlers.
            if (ProductInfo.WeatherModuleAssociated)
                arr.Add("Action.SwitchGribWeather");

            // KeyDown and TriggerGotoMeetingPlace both dispatch through this map. That is why
            // AddHandlers builds it first, before any view handler is attached.
            mShortcutKeysMap = new ShortcutKeysMap(null, (string[])arr.ToArray(typeof(string)));
        }
        #endregion
        #region Handlers
        /// <summary>
        /// Runs the startup sequence and updates the splash message before each stage. Most
        /// managers are loaded from the ProgramState with OnLoad and then added to the
        /// ObjectManager. Their created, ended, selected, modified, visible and collection-modified
        /// events are bound to RefreshView. C# picks the overload whose parameters match each
        /// delegate type, and every overload ends in mViewManager.Redraw().
        /// </summary>
        private void AddHandlers()
        {
            // Fetched once and reused for every progress message in this method.
            WPFSplash splash = (WPFSplash)ComponentToolbox.GetComponent("SplashScreen");

            splash.UpdateSplashScreenMessage("Initializing Shortcuts... ");
            InitializeKeyMap();

            // Get the General Options
            Option opt = mGeneralOptions;

            // Assign options events
            opt.BiDirectionalDistanceToolsChanged += new EventHandler(Instance_BiDirectionalDistanceToolsChanged);
            // Both option handlers are subscribed before InvokeChangedEvents below. That way the
            // current values reach the unit system and the global font during startup, not just
            // after the user changes them.
            opt.FontChanged += new EventHandler(opt_FontChanged);

            // Get all options for initial state
            opt.InvokeChangedEvents();

            splash.UpdateSplashScreenMessage("Initializing Context Menus... ");

            // Created early so that station, chart-boundary and module pie menus can be added to
            // it. It is added to the ObjectManager and loaded near the end of this method.
            mPieMenuManager = new PieMenuManager(mViewManager);
            ObjectManager om = mViewManager.ObjectManager;
            ProgramState ps = mProgramState;

            mStartupChartCount = mMapManager.ChartsInDatabase;
            mStartupMessages = ((WPFSplash)ComponentToolbox.GetComponent("SplashScreen")).MessageCount;

            splash.UpdateSplashScreenMessage("Initializing Colors... ");
            // Colors are loaded from the program state before any manager that draws.
            ColorControl.OnLoad(ps);

            om.Add(mMapManager);
            // Borderpancontrollers

            mPrimaryBPC = new BorderPanController(mPrimary);
            mPrimary.BPC = mPrimaryBPC;

            // All mouse events from the primary view go to the shared handlers through the
            // Primary_ wrappers. The DoubleClick subscription goes to Operative_DoubleClick.
            mPrimary.ToControl().DoubleClick += new System.EventHandler(Operative_DoubleClick);
            mPrimary.ToControl().MouseMove += new MouseEventHandler(Primary_MouseMove);
            mPrimary.ToControl().MouseDown += new MouseEventHandler(Primary_MouseDown);
            mPrimary.ToControl().MouseUp += new MouseEventHandler(Primary_MouseUp);

            mSecondaryBPC = new BorderPanController(mSecondary);
            mSecondary.BPC = mSecondaryBPC;
            // The secondary view gets the same Down/Move/Up routing, but with mSecondaryBPC.
            mSecondary.ToControl().MouseDown += new MouseEventHandler(SecondaryView_MouseDown);
            mSecondary.ToControl().MouseMove += new MouseEventHandler(SecondaryView_MouseMove);
            mSecondary.ToControl().MouseUp += new MouseEventHandler(SecondaryView_MouseUp);

            om.Add((BSBNoteLinkManager)ComponentToolbox.GetComponent("BSBNoteLinkManager"));

            splash.UpdateSplashScreenMessage("Initializing S-57 Options... ");
            // The S-57 options are loaded and registered under "PLOptions" so that
            // OptionsDisplayOptions can find them by name later. Any change to them triggers a
            // forced redraw in s57options_OptionsModified.
            PLOptions s57Options = PLOptions.OnLoad(ps);
            ComponentToolbox.RegisterComponent("PLOptions", s57Options);
            s57Options.OptionsModified += new System.EventHandler(s57options_OptionsModified);

            om.Add(((ViewManager)ComponentToolbox.GetComponent("ViewManager")).VectorChartManager);

            // Same flag as in the constructor, so the tide and current managers here are the
            // non-null instances fetched there.
            if (ProductInfo.TidesCurrentModuleAssociated)
            {
                om.Add(mTideObjectManager);

                mTideObjectManager.SelectedEvent += new SelectedHandler(RefreshView);
                mTideObjectManager.OnLoad(ps);

                om.Add(mCurrentObjectManager);

                mCurrentObjectManager.SelectedEvent += new SelectedHandler(RefreshView);
                mCurrentObjectManager.OnLoad(ps);
                // Two station pie menus are added, one built with false and one with true.
                mPieMenuManager.AddModulePieMenus(new StationPieMenu(false));
                mPieMenuManager.AddModulePieMenus(new StationPieMenu(true));
            }

            if (ProductInfo.ChartUpdaterModuleAssociated)
            {
                om.Add(mChartBoundaryManager);
                mPieMenuManager.AddModulePieMenus(new AlreRo.ChartUpdaterLibrary.Classes.ChartBoundaryPieMenu());
            }

            splash.UpdateSplashScreenMessage("Initializing C-Map Options... ");
            Common.Interactive.Options.ZenriTixOptions.OnLoad(ps);

            om.Add((MarinaLocationManager)ComponentToolbox.GetComponent("MarinaLocationManager"));

            PhotoLocationManager plm = (PhotoLocationManager)ComponentToolbox.GetComponent("PhotoLocationManager");
            om.Add(plm);
            plm.SelectedEvent += new SelectedHandler(RefreshView);

            splash.UpdateSplashScreenMessage("Initializing Shoals... ");
            // The shoal and notice managers are singletons. Each is loaded first and then added to
            // the ObjectManager.
            ShoalManager.Instance.OnLoad(ps);
            om.Add(ShoalManager.Instance);
            splash.UpdateSplashScreenMessage("Initializing Notices... ");
            NoticesManager.Instance.OnLoad(ps);
            om.Add(NoticesManager.Instance);

            StationReportManager srm = (StationReportManager)ComponentToolbox.GetComponent("StationReportManager");
            om.Add(srm);

            if (AlreRo.Common.Fundamental.Foundation.ProductInfo.WeatherModuleAssociated)
                om.Add(WeatherDownloadManager.Instance);

            splash.UpdateSplashScreenMessage("Initializing Parallel Indexing Lines... ");
            ParallelIndexLineManager.Instance.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing Routes, Markers, Zones... ");
            // All five route events are wired before OnLoad. If loading raises any of them, that
            // also triggers a redraw.
            RouteManager routeMgr = (RouteManager)ComponentToolbox.GetComponent("RouteManager");
            routeMgr.CreatedEvent += new ModeHandler(RefreshView);
            routeMgr.EndedEvent += new ModeHandler(RefreshView);
            routeMgr.SelectedEvent += new SelectedHandler(RefreshView);
            routeMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
            routeMgr.CollectionModifiedEvent += new ProjectedShapeManager.CollectionModifiedHandler(RefreshView);
            routeMgr.OnLoad(ps);

            // The meeting-place manager only gets visible and modified handlers here. It is added
            // to the ObjectManager further down.
            MeetingPlaceManager meetingPMgr = (MeetingPlaceManager)ComponentToolbox.GetComponent("MeetingPlaceManager");
            meetingPMgr.VisibleEvent += new VisibleHandler(RefreshView);
            meetingPMgr.ModifiedEvent += new ModifiedHandler(RefreshView);

            CorridorManager corridorMgr = (CorridorManager)ComponentToolbox.GetComponent("CorridorManager");
            corridorMgr.CreatedEvent += new ModeHandler(RefreshView);
            corridorMgr.EndedEvent += new ModeHandler(RefreshView);
            corridorMgr.SelectedEvent += new SelectedHandler(RefreshView);
            corridorMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
            corridorMgr.CollectionModifiedEvent += new ProjectedShapeManager.CollectionModifiedHandler(RefreshView);
            corridorMgr.OnLoad(ps);

            ZoneManager zoneMgr = (ZoneManager)ComponentToolbox.GetComponent("ZoneManager");
            zoneMgr.CreatedEvent += new ModeHandler(RefreshView);
            zoneMgr.EndedEvent += new ModeHandler(RefreshView);
            zoneMgr.SelectedEvent += new SelectedHandler(RefreshView);
            zoneMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
            zoneMgr.CollectionModifiedEvent += new ProjectedShapeManager.CollectionModifiedHandler(RefreshView);
            zoneMgr.OnLoad(ps);

            // Under the weather flag, GRIB shape deletions also call
            // gribWeatherManager_DeleteAfterEvent, which refreshes the weather toolbar list.
            if (ProductInfo.WeatherModuleAssociated)
            {
                GribWeatherManager gwMgr = (GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager");
                gwMgr.CreatedEvent += new ModeHandler(RefreshView);
                gwMgr.EndedEvent += new ModeHandler(RefreshView);
                gwMgr.SelectedEvent += new SelectedHandler(RefreshView);
                gwMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
                gwMgr.CollectionModifiedEvent += new ProjectedShapeManager.CollectionModifiedHandler(RefreshView);
                gwMgr.DeleteAfterEvent += new AlreRo.Common.Interactive.Managers.ProjectedShapeManager.DeleteEventHandler(gribWeatherManager_DeleteAfterEvent);
                gwMgr.OnLoad(ps);

                WeatherDownloadManager wdMgr = WeatherDownloadManager.Instance;

                wdMgr.EndedEvent += new ModeHandler(RefreshView);

                wdMgr.OnLoad(ps);
            }

            MarkerManager markerMgr = (MarkerManager)ComponentToolbox.GetComponent("MarkerManager");
            markerMgr.CreatedEvent += new ModeHandler(RefreshView);
            markerMgr.EndedEvent += new ModeHandler(RefreshView);
            markerMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
            markerMgr.SelectedEvent += new SelectedHandler(RefreshView);
            markerMgr.CollectionModifiedEvent += new ProjectedShapeManager.CollectionModifiedHandler(RefreshView);
            markerMgr.OnLoad(ps);

            // The three annotation managers are added to the ObjectManager first and then loaded
            // one after another from the same program state.
            om.Add((LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager"));
            om.Add((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager"));
            om.Add((CircleAnnotationManager)ComponentToolbox.GetComponent("CircleAnnotationManager"));
            ((LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager")).OnLoad(ps);
            ((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager")).OnLoad(ps);
            ((CircleAnnotationManager)ComponentToolbox.GetComponent("CircleAnnotationManager")).OnLoad(ps);

            // The zone manager, loaded above, is registered with the ObjectManager at this point,
            // together with the route, corridor and marker managers that follow.
            om.Add((ZoneManager)ComponentToolbox.GetComponent("ZoneManager"));

            if (ProductInfo.WeatherModuleAssociated)
            {
                om.Add((GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager"));
                om.Add(WeatherDownloadManager.Instance);

                WeatherDownloadManager.Instance.OnLoad(ps);
            }

            om.Add((RouteManager)ComponentToolbox.GetComponent("RouteManager"));
            om.Add((CorridorManager)ComponentToolbox.GetComponent("CorridorManager"));
            
            om.Add(meetingPMgr);
            om.Add((MarkerManager)ComponentToolbox.GetComponent("MarkerManager"));

            mAISDeviceAlarmDialogLauncher = new Dialogs.AISDeviceAlarmDialogLauncher();

            if (ProductInfo.DockingModuleAssociated)
                om.Add((DockManager)ComponentToolbox.GetComponent("DockManager"));

            splash.UpdateSplashScreenMessage("Initializing Tracks... ");
            // The track manager is loaded before it is added. Its modified and visible events
            // redraw the view.
            TrackManager trackMgr = (TrackManager)ComponentToolbox.GetComponent("TrackManager");
            trackMgr.OnLoad(ps);
            om.Add(trackMgr);
            trackMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
            trackMgr.VisibleEvent += new VisibleHandler(RefreshView);

            splash.UpdateSplashScreenMessage("Initializing Radar-Parallel Indexing Tool... ");
            // Radar display, parallel index lines, DRBL, range circles, straight-line distance,
            // select box and zoom box are all singletons added to the same ObjectManager.
            om.Add(RadarDisplay.Instance);
            RadarDisplay.Instance.OnLoad(ps);

            om.Add(ParallelIndexLineManager.Instance);
            om.Add(DRBLManager.Instance);

            splash.UpdateSplashScreenMessage("Initializing Distance Tools... ");
            om.Add(RangeCircleManager.Instance);
            RangeCircleManager.Instance.OnLoad(ps);

            om.Add(StraightLineDistanceManager.Instance);
            StraightLineDistanceManager.Instance.OnLoad(ps);

            om.Add(SelectBoxManager.Instance);
            om.Add(ZoomBoxManager.Instance);

            ZoomBoxManager.Instance.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing Fishing Data... ");
            om.Add(FishLocationManager.Instance);
            FishLocationManager.Instance.SelectedEvent += new SelectedHandler(RefreshView);
            FishLocationManager.Instance.ModifiedEvent += new ModifiedHandler(RefreshView);
            FishLocationManager.Instance.CollectionModifiedEvent += new ProjectedShapeManager.CollectionModifiedHandler(RefreshView);

            splash.UpdateSplashScreenMessage("Initializing Simulation... ");
            // The simulation manager is loaded here. Its options are later collected by
            // OptionsDisplayOptions.
            SimulationManager simMgr = (SimulationManager)(ComponentToolbox.GetComponent("SimulationManager"));
            simMgr.OnLoad(ps);
            NavigationControllerManager mNavigationControllerManager2 = mNavigationControllerManager;
            // Whenever the active navigation manager changes, the view is redrawn.
            mNavigationControllerManager2.ActiveManagerChanged += new NavigationController.ActiveManagerChangedFcn(RefreshView);

            splash.UpdateSplashScreenMessage("Initializing Recording Options... ");
            om.Add(mNavigationControllerManager);

            splash.UpdateSplashScreenMessage("Initializing AIS Manager... ");
            AISManager aisMgr = (AISManager)ComponentToolbox.GetComponent("AISManager");
            om.Add(aisMgr);

            splash.UpdateSplashScreenMessage("Initializing GPS Manager... ");
            GPSManager gpsMgr = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
            
            gpsMgr.ModifiedEvent += new ModifiedHandler(RefreshView);
            gpsMgr.VisibleEvent += new VisibleHandler(RefreshView);

            // The dead-reckoning manager is loaded before gpsMgr.OnLoad.
            DeadReckoningManager drMgr = (DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager");
            drMgr.OnLoad(ps);

            // An invalid GPS signal also triggers a redraw, like the GPS modified and visible
            // events above.
            gpsMgr.InvalidSignal += new GPSManager.InvalidSignalFcn(RefreshView);

            gpsMgr.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing Gyro... ");
            GyroManager gyroMgr = (GyroManager)ComponentToolbox.GetComponent("GyroManager");
            gyroMgr.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing Compass Rose... ");
            // The compass rose is added before its events are wired and before it is loaded.
            CompassRose rose = CompassRose.Instance;
            om.Add(rose);
            rose.CreatedEvent += new ModeHandler(RefreshView);
            rose.EndedEvent += new ModeHandler(RefreshView);
            rose.VisibleEvent += new VisibleHandler(RefreshView);
            rose.OnLoad(ps);

            AlreRo.Application.Dialogs.NavManager.NavManagerControl navCtrl = AlreRo.Application.Dialogs.NavManager.NavManagerControl.Instance;

            splash.UpdateSplashScreenMessage("Initializing NavManager... ");
            navCtrl.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing Scale Bar... ");
            ScaleBar sBar = ScaleBar.Instance;
            sBar.OnLoad(ps);
            om.Add(sBar);
            sBar.VisibleEvent += new VisibleHandler(RefreshView);

            splash.UpdateSplashScreenMessage("Initializing Menus... ");
            // The pie menu manager is added last among the fixed managers. Then the ObjectManager
            // itself is loaded, and after it the pie menu manager.
            om.Add(mPieMenuManager);
            om.OnLoad(ps);
            mPieMenuManager.OnLoad(ps);


            // Add all default selectable objects to ObjectManager
            AlreRo.Common.Fundamental.Foundation.IManager[] mgrs = ModuleManager.GetAllManagers();
            if (mgrs != null)
            {
                foreach (AlreRo.Common.Fundamental.Foundation.IManager mgr in mgrs)
                {
                    if (mgr.Name == null)
                    {
                        ISelectableManager selectableManager = mgr as ISelectableManager;
                        if (selectableManager != null)
                        {
                            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.Add(selectableManager);
                        }
                    }
                }
            }

            // Module pie menus are appended after the built-in ones. A null result adds none.
            PieMenu[] menus = ModuleManager.GetPieMenus();
            if (menus != null)
                foreach (PieMenu menu in menus)
                    mPieMenuManager.AddModulePieMenus(menu);

            splash.UpdateSplashScreenMessage("Initializing Options... ");
            // Create color mode event
            // Get ALL options
            opt.ColorModeChanged += new EventHandler(options_ColorModeChanged);
            opt.ChartBordersChanged += new EventHandler(options_ChartBordersChanged);
            opt.OnColorModeChanged();
            opt.OnChartBordersChanged();

            // Hook in to the suspend notification
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            splash.UpdateSplashScreenMessage("Initializing Waypoint Tables... ");
            RouteWaypointCollectionControl.OnLoad(ps);
            ZoneWaypointCollectionControl.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing ETA List... ");
            AlreRo.Components.Widgets.ETADisplay.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing Target List... ");
            AlreRo.Common.Interactive.CPA.CPATargetListView.OnLoad(ps);
            WaterLevelTable.OnLoad(ps);

            splash.UpdateSplashScreenMessage("Initializing NMEA Logger... ");
            AlreRo.Components.Widgets.NMEADump.Instance.OnLoad(ps);
            // Runs last because OptionsDisplayOptions looks up components by name, such as
            // "PLOptions", that were registered or loaded earlier in this method.
            OptionsDisplay.Initialize(OptionsDisplayOptions());
        }

        void Operative_DoubleClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds the options list in a fixed order. First come eight core option objects, then
        /// ZenriTix, PLOptions, AIS, boat recording, track-to-route and dead-reckoning options,
        /// which makes 14. After those comes each module option whose Option is not null. For
        /// example, three module options with one null give 16 entries. ArrayList.Add returns the
        /// position of the new entry, so the ZenriTix options land at index 8.
        /// </summary>
        private static object[] OptionsDisplayOptions()
        {
            ArrayList options = new ArrayList();
            options.AddRange(new object[]{ComponentToolbox.GetComponent("GeneralOptions"), 
                                ComponentToolbox.GetComponent("ProgramColors"), 
                                ComponentToolbox.GetComponent("UnitSystem"), 
                                Common.Interactive.Boat.Options.Instance, 
                                ViewManager.Instance.ChartViewOptions, 
                                RadarDisplay.Instance.Options, 
                                ComponentToolbox.GetComponent("RangeAlarmOptions"),
                                ((SimulationManager)(ComponentToolbox.GetComponent("SimulationManager"))).Options});
            int zenritixOptionsIndex = options.Add(Common.Interactive.Options.ZenriTixOptions.Instance);
            int plOptionIndex = options.Add(ComponentToolbox.GetComponent("PLOptions"));
            options.Add(((AISManager)ComponentToolbox.GetComponent("AISManager")).Options);
            options.Add(ComponentToolbox.GetComponent("BoatRecordingOptions"));
            options.Add(ComponentToolbox.GetComponent("TrackToRouteConverterOptions"));
            int drOptionIndex = options.Add(ComponentToolbox.GetComponent("DeadReckoningOptions"));

            // Add all of the module options
            ModuleOption[] moduleOptions = ModuleManager.GetAllOptions();
            foreach (ModuleOption modOption in moduleOptions)
                if (modOption.Option != null)
                {
                    int newIndex = options.Add(modOption.Option);
                }


            return options.ToArray();
        }

        /// <summary>
        /// The thread uses the invariant culture, so anything formatted during a save is written
        /// the same way whatever the user's locale. Each call creates and starts a new thread and
        /// stores it in mSaveThread.
        /// </summary>
        public void StartSaveThread()
        {
            mSaveThread = new Thread(new ThreadStart(SaveThreadProc));
            mSaveThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            mSaveThread.Name = "Operative Save Thread";
            mSaveThread.Start();
        }
        #endregion

        #region AIS
        /// <summary>
        /// Opens the AIS property dialog by name through ApplicationManager, passing the ship as
        /// its only argument. The dialog's return value is not used.
        /// </summary>
        private void ShowAISShipProperties(ShipInfo s)
        {
            object dummy = ApplicationManager.ShowDialog("Dialogs.AISPropertyDisplay", new object[] { s });
        }
        #endregion
        #region Printing
        /// <summary>
        /// Gets the focused view through the bound "Action.GetFocusedView" and builds the print
        /// form for it. The form opens only when the default print document has a valid printer.
        /// The finally block disposes the form on every path, including when ShowDialog throws.
        /// </summary>
        private void ShowPrintOptions()
        {
            Printer printer = (Printer)ComponentToolbox.GetComponent("Printer");

            // Cast directly, so an action result of another type throws InvalidCastException
            // before the form is created.
            AlreRo.Common.Interactive.Mapping.View.MapView activeView = (AlreRo.Common.Interactive.Mapping.View.MapView)Binder.ExecuteAction("Action.GetFocusedView");

            Dialogs.Printing.ChartPrinterForm form = new AlreRo.Application.Dialogs.Printing.ChartPrinterForm(activeView, printer);

            try
            {
                System.Drawing.Printing.PrintDocument pd = form.DefaultPrintDocument;
                // IsValid is false when the configured printer does not exist, for example when no
                // printer is installed. In that case the install message is shown instead of the
                // dialog.
                if (pd.PrinterSettings.IsValid)
                {
                    try
                    {
                        // Any exception from the dialog is caught and reported as a printer
                        // configuration error.
                        form.ShowDialog();
                    }
                    catch
                    {
                        DialogResult result = MessageBox.Show("Printer not properly configured, please verify your settings are correct.",
                                                                     "Printer Error");
                    }
                }
                else
                {
                    DialogResult result = MessageBox.Show("To perform this printer-related task, you need to install a printer first.",
                                                                                           "Printer Error");
                }
            }
            finally
            {
                form.Dispose();
            }
        }
        #endregion

        /// <summary>
        /// Deletes the def DataPath (ex:'C:\ProgramData\Wi-FiBoatClient\'), so that the program can effectively create a new db
        /// NOTE: must restart program afterwards (form freeze risk associated otherwise)
        /// </summary>
        /// <returns></returns>
        public static Boolean DeleteDatabaseFolder()
        {
            // A null or empty DataPath counts as success, because there is nothing to delete.
            string dataPath = ProductInfo.DataPath;
            if (dataPath == null || dataPath.Length == 0)
                return true;

            // A directory that is already missing also counts as success.
            if (!System.IO.Directory.Exists(dataPath))
                return true;

            try
            {
                // Recursive delete of all files and subfolders. If it fails part way, for example
                // on a locked file or a permission error, the method returns false and some
                // content may already be gone.
                System.IO.Directory.Delete(dataPath, true);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Saves while holding mLockObject. callingProc is handed to CriticalSection to identify
        /// the caller. The steps run in order: layout, colors, all ObjectManager objects, the
        /// number server, BSB note links, fish locations, then the initial view state. ps.Store(db)
        /// comes last, so the state it persists includes what the earlier steps wrote into it. The
        /// first exception is logged and stops the remaining steps, and finally always releases the
        /// lock.
        /// </summary>
        public void Save(string callingProc)
        {
            CriticalSection.Enter(mLockObject, callingProc);
            try
            {
                    mLayoutManager.Active.SaveLayout();
                    IDatabase db = mDatabaseManager.Primary;
                    ProgramState ps = mProgramState;

                    mProgramColors.Save(ps);
                    mViewManager.ObjectManager.SaveAll(db);
                    ((NumberServer)ComponentToolbox.GetComponent("NumberServer")).Save();
                    ((BSBNoteLinkManager)ComponentToolbox.GetComponent("BSBNoteLinkManager")).SaveAll(db);
                    bool saved = FishLocationManager.Instance.SaveAll(db);

                    // Passes null for the secondary view's state when there is no secondary view.
                    mIniitialStateManager.SaveState(mPrimary.ViewState, mSecondary == null?null:mSecondary.ViewState);
                    ps.Store(db);
            }
            catch (Exception ex)
            {
                ErrorLog.Add(ex, "Operative.Save(string callingProc)");
            }
            finally
            {
                CriticalSection.Exit(mLockObject);
            }
        }

        /// <summary>
        /// Sleeps and then saves, over and over. AutoSaveInterval is read again on every pass, so a
        /// changed interval applies from the next cycle. The first save happens only after one full
        /// interval.
        /// </summary>
        private void SaveThreadProc()
        {
            while (true)
            {
                Thread.Sleep(mGeneralOptions.AutoSaveInterval);
                Save("Operative.SaveThreadProc");
            }
        }

        #region ManageKeysDirectives

        /// <summary>
        /// Runs the key through the same shortcut map as KeyDown. The view is redrawn only when the
        /// map reports that the key was handled.
        /// </summary>
        public void TriggerGotoMeetingPlace(Keys keyData)
        {
            bool refreshView = false;
            refreshView = mShortcutKeysMap.Execute(keyData);
            if (refreshView)
            {
                RefreshView();

                return;
            }

        }


        /// <summary>
        /// Every redraw request in this class ends here. The overloads below only adapt the
        /// different manager event signatures to this call.
        /// </summary>
        private void RefreshView()
        {
            mViewManager.Redraw();
        }

        private void RefreshView(NavigationManager activeManager)
        {
            RefreshView();
        }
        private void RefreshView(ProjectedShapeManager sender)
        {
            RefreshView();
        }
        private void RefreshView(ISelectableManager sender)
        {
            RefreshView();
        }
        private void RefreshView(IViewableManager sender)
        {
            RefreshView();
        }
        private void RefreshView(ICreateableManager sender, CreateMode e)
        {
            RefreshView();
        }
        private void RefreshView(ProjectedShapeManager sender, CreateMode e)
        {
            RefreshView();
        }
        private void RefreshView(object sender, bool visible)
        {
            RefreshView();
        }
        private void RefreshView(object sender, EventArgs e)
        {
            RefreshView();
        }
        #endregion

        #region Primary View Mouse Input
        /// <summary>
        /// The border pan controller sees every move first, then the cursor is updated. Only a
        /// georeferenced view passes the move on to the ObjectManager, along with a region covering
        /// the whole view, for example 0,0 to 800x600. The view is redrawn if the ObjectManager
        /// returns true.
        /// </summary>
        private void MouseMove(Products.MapCruiser.Views.Mapping.Primary view, BorderPanController bpc, MouseEventArgs e)
        {
            IViewState state = view.ViewState;

            bpc.PanMouseMove(this, e);
            UpdateCursor(view, new Point(e.X, e.Y));

            if (state.IsGeoReferenced)
            {
                bool refreshView = false;
                Rectangle viewRegion = new Rectangle(0, 0, state.Size.Width, state.Size.Height);

                refreshView = ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.MouseMove(view, e, ref viewRegion);  

                if (refreshView)
                {
                    RefreshView();
                }
            }
        }

        /// <summary>
        /// On a view that is not georeferenced, a left press starts panning the view. On a
        /// georeferenced view, the ObjectManager gets the press only while the border controller is
        /// not panning. That check runs before PanMouseDown, so it uses the panning state from
        /// before this press.
        /// </summary>
        private void MouseDown(Products.MapCruiser.Views.Mapping.Primary view, BorderPanController bpc, MouseEventArgs e)
        {
            IViewState state = view.ViewState;

            if (!state.IsGeoReferenced)
                if (e.Button == MouseButtons.Left)
                    view.StartPanning();

            if (state.IsGeoReferenced)
            {
                Rectangle viewRegion = new Rectangle(0, 0, state.Size.Width, state.Size.Height);
                bool refreshView = false;
                if (!bpc.Panning)
                {
                    refreshView = ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.MouseDown(view, e);  
                }

                if (refreshView)
                {
                    RefreshView();
                }
            }

            bpc.PanMouseDown(this, e);
            UpdateCursor(view, new Point(e.X, e.Y));
           
        }

        /// <summary>
        /// Stopping a view pan forces a redraw. While the border controller is panning, the view
        /// always redraws. Otherwise the release goes to the pie menu if it is visible, or to the
        /// ObjectManager if not. Results are combined with |=, so a true from stopping the pan
        /// survives: a pan stop plus an ObjectManager result of false still redraws. The border
        /// controller and cursor are updated after the objects have had the release.
        /// </summary>
        private void MouseUp(Products.MapCruiser.Views.Mapping.Primary view, BorderPanController bpc, MouseEventArgs e)
        {
            IViewState state = view.ViewState;
            if (state.IsGeoReferenced)
            {
                Rectangle viewRegion = new Rectangle(0, 0, state.Size.Width, state.Size.Height);
                bool refreshView = false;

                if (view.IsPanning)
                {
                    view.StopPanning();
                    refreshView = true;
                }

                if (!bpc.Panning)
                {
                    if (mPieMenuManager.IsVisible)
                    {
                            refreshView |= mPieMenuManager.MouseUp(view, state.ScreenSurface, e, ref viewRegion);
                    }
                    else
                    {
                        refreshView |= ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.MouseUp(view, e, ref viewRegion);  
                    }
                }
                else
                    refreshView = true;

                if (refreshView)
                    RefreshView();
            }

            bpc.PanMouseUp(this, e);
            UpdateCursor(view, new Point(e.X, e.Y));
        }

        /// <summary>
        /// The primary view's wrappers pass mPrimary and mPrimaryBPC, so both views share the same
        /// mouse logic.
        /// </summary>
        private void Primary_MouseMove(object sender, MouseEventArgs e)
        {
            MouseMove(mPrimary, mPrimaryBPC, e);
        }

        private void Primary_MouseDown(object sender, MouseEventArgs e)
        {
            MouseDown(mPrimary, mPrimaryBPC, e);
        }

        private void Primary_MouseUp(object sender, MouseEventArgs e)
        {
            MouseUp(mPrimary, mPrimaryBPC, e);
        }

        #endregion

        #region Secondary View Handlers
        /// <summary>
        /// The secondary view's wrappers do the same with mSecondary and mSecondaryBPC.
        /// </summary>
        private void SecondaryView_MouseMove(object sender, MouseEventArgs e)
        {
            Products.MapCruiser.Views.Mapping.Primary v = mSecondary;
            MouseMove(v, mSecondaryBPC, e);
        }

        private void SecondaryView_MouseUp(object sender, MouseEventArgs e)
        {
            Products.MapCruiser.Views.Mapping.Primary v = mSecondary;
            MouseUp(v, mSecondaryBPC, e);
        }

        private void SecondaryView_MouseDown(object sender, MouseEventArgs e)
        {
            Products.MapCruiser.Views.Mapping.Primary v = mSecondary;
            MouseDown(v, mSecondaryBPC, e);
        }
        #endregion

        #region Cursor Updating
        /// <summary>
        /// Finds the pan controller by comparing views by reference. A view that is neither the
        /// primary nor the secondary returns with its cursor unchanged. Priority order: the border
        /// pan cursor, then the view's panning cursor, then a crosshair when the ObjectManager
        /// detects a hit, then the ObjectManager's active cursor, and otherwise the default cursor.
        /// </summary>
        private void UpdateCursor(Common.Interactive.Mapping.View.MapView view, Point pt)
        {
            Cursor baseCursor = Cursors.Default;
            Common.Interactive.Mapping.BorderPanController bpc = null;

            if (view == mPrimary) bpc = mPrimaryBPC;
            else if (view == mSecondary) bpc = mSecondaryBPC;
            else return;

            if (bpc.HasCursor)
                baseCursor = bpc.CurrentCursor;
            else if (view.Panning)
                baseCursor = view.PanningCursor;
            else if (((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.GetHitDetect(view)) 
                baseCursor = Cursors.Cross;
            else
            {
                Cursor activeCursor = ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).ObjectManager.GetActiveCursor();  

                if (activeCursor != null)
                    baseCursor = activeCursor;
            }

            view.Cursor = baseCursor;
        }
        #endregion

        #region Keys Event
        /// <summary>
        /// Does nothing when no view has focus or the view has no control. The shortcut map gets
        /// the first chance at the key. If it does not handle it, Alt+Enter toggles full screen on
        /// the active layout and returns without a redraw, and any other key goes to the
        /// ObjectManager along with the view's screen surface.
        /// </summary>
        private void KeyDown(object sender, KeyEventArgs e)
        {
            bool refreshView = false;

            AlreRo.Common.Modeling.Mapping.View.IMapView view = mViewManager.FocusedView;
            if (view == null) return;

            Control cntrl = view.ToControl();

            if (cntrl != null)
            {
                if (mShortcutKeysMap.Execute(e.KeyData))
                    refreshView = true;
                else
                {
                    // Handle the enter key
                    if (e.KeyCode == Keys.Return)
                    {
                        // Handle the alt key
                        if (e.Alt)
                        {
                            Layouts.LayoutController lc = mLayoutManager.Active;
                            lc.FullScreen = !lc.FullScreen;
                            return;
                        }
                    }

                    Common.Modeling.Mapping.View.IViewState state = view.ViewState;
                    refreshView = mViewManager.ObjectManager.OnKeyDown(view, state.ScreenSurface, e);
                }
            }

            if (refreshView) RefreshView();
        }

        /// <summary>
        /// Acts only on Alt+M. When the general options set the meeting-key operation to Guidance,
        /// it calls ReturnFromMeetingPoint with the sender and a null second argument, and ignores
        /// the result.
        /// </summary>
        private void KeyUp(object sender, KeyEventArgs e)
        {
            
            if (e.KeyCode.Equals(Keys.M))
            {
                if (e.Alt)
                {
                    Option mMyOption = ComponentToolbox.GetComponent("GeneralOptions") as Option; 
                    if (mMyOption.MPKeyOperation == MeetingKeyOperation.Guidance)
                    {
                        bool h = AlreRo.Application.Actions.ShowMeetingPoint.ReturnFromMeetingPoint(sender, null);
                    }
                    
                }
            }
            
        }
        /// <summary>
        /// Runs after GRIB weather shapes are deleted. It tells the bound toggle-weather-toolbar
        /// action to rebuild its list so deleted items are no longer shown.
        /// </summary>
        private void gribWeatherManager_DeleteAfterEvent(AlreRo.Common.Interactive.Managers.ProjectedShapeManager manager, Common.Fundamental.Collections.ArrayList_ProjectedShape_ projectedShapes)
        {
            AlreRo.Application.Actions.ToggleWeatherToolbar toggleWeatherToolbarAction = (AlreRo.Application.Actions.ToggleWeatherToolbar)Binder.GetAction("Action.ToggleWeatherToolbar");
            toggleWeatherToolbarAction.UpdateToolbarList();
        }
        #endregion
        #region S-57 
        /// <summary>
        /// Uses Redraw(true), unlike the plain Redraw() in RefreshView, so that S-57 presentation
        /// changes are drawn again.
        /// </summary>
        private void s57options_OptionsModified(object sender, System.EventArgs e)
        {
            mViewManager.Redraw(true);
        }
        #endregion

        #region Miscellaneous
        /// <summary>
        /// Copies the option's current flag into the unit system whenever it changes, and once at
        /// startup through InvokeChangedEvents.
        /// </summary>
        private void Instance_BiDirectionalDistanceToolsChanged(object sender, System.EventArgs e)
        {
            Option opt = mGeneralOptions;
            mUnitSystem.BiDirectionalDistanceTools = opt.BiDirectionalDistanceTools;
        }

        /// <summary>
        /// Pushes the font name, size and bold, italic and underline flags into the shared drawing
        /// Graphics font in a single call.
        /// </summary>
        private void opt_FontChanged(object sender, System.EventArgs e)
        {
            Option opt = mGeneralOptions;
            Common.Fundamental.Drawing.Graphics.SetFont(opt.Font, opt.FontSize, opt.BoldFont, opt.ItalicFont, opt.UnderlineFont);
        }

        /// <summary>
        /// The color mode, for example day, night or dusk, is forwarded to the resource manager.
        /// </summary>
        private void options_ColorModeChanged(object sender, System.EventArgs e)
        {
            mResourceManager.ColorMode = mGeneralOptions.ApplicationColorMode;
        }

        /// <summary>
        /// One setting drives two targets: whether the map manager is visible and the ChartBorders
        /// flag of the ZenriTix options.
        /// </summary>
        private void options_ChartBordersChanged(object sender, System.EventArgs e)
        {
            mMapManager.IsVisible = mGeneralOptions.ChartBorders;
            Common.Interactive.Options.ZenriTixOptions.Instance.ChartBorders = mGeneralOptions.ChartBorders;
        }
        #endregion


        #region UnusedEvents

        private delegate void ActivateDelegate(string val);
        #endregion

        #region Dynamic Device Management
        /// <summary>
        /// Only Resume leads to any action. Suspend and status-change notifications return at once.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            Microsoft.Win32.PowerModes powerModes = e.Mode;
            if (powerModes != Microsoft.Win32.PowerModes.Resume)
                return;

            // The system is resuming from a suspended state.
            // Now lets reconnect all of our devices...
            ReconnectDevices();
        }

        /// <summary>
        /// Only devices that were connected before the suspend are reopened, each by a Disconnect
        /// followed by Connect. The gyro is checked through its Listener's IsConnected, while AIS
        /// and GPS are checked directly.
        /// </summary>
        private void ReconnectDevices()
        {
            AISManager aisMgr = (AISManager)ComponentToolbox.GetComponent("AISManager");
            if (aisMgr.IsConnected)
            {
                aisMgr.Disconnect();
                aisMgr.Connect();
            }

            GPSManager gpsMgr = (GPSManager)ComponentToolbox.GetComponent("GPSManager");
            if (gpsMgr.IsConnected)
            {
                gpsMgr.Disconnect();
                gpsMgr.Connect();
            }

            GyroManager gyroMgr = (GyroManager)ComponentToolbox.GetComponent("GyroManager");
            if (gyroMgr.Listener.IsConnected)
            {
                gyroMgr.Disconnect();
                gyroMgr.Connect();
            }
        }

        #endregion

    }
}
