/*
 * Builds the application's main menu bar in a single pass when the menu is constructed. Top-level
 * shells are created and placed first, then each submenu is filled with items bound through Binder
 * to actions named by string keys, so most entries carry no click logic of their own. Some menus
 * and entries depend on ProductInfo module flags, and ModuleManager supplies extra option pages
 * and add-on items, which are merged into top-level menus whose caption they name. Each menu also
 * takes one blank padding item from a shared pool; a handler on the general options' color-mode
 * event later switches the whole pool on or off. One Alt key combination is intercepted and passed
 * on to the component registered as Operative.
 */
namespace AlreRo.Application
{
    using System;
    using System.Collections;
    using System.Windows.Forms;

    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Fundamental.Components;
    using AlreRo.Common.Fundamental.Utility;
    using AlreRo.Common.Fundamental.Utility.Modules;
    using AlreRo.Common.Modeling.Mapping.View;
    using AlreRo.Common.Fundamental.Foundation;

    /// <summary>
    /// MainMenu subclass whose whole item tree is fixed in the constructor. After construction only
    /// the padding items change state, and only through the color-mode handler.
    /// </summary>
    public class IXLATORMenu : MainMenu
    {
        /// <summary>
        /// Padding pool shared by two methods. BuildMenu places the items one per menu through a
        /// running index, and generalOpts_ColorModeChanged toggles every slot, including any slot
        /// no menu received.
        /// </summary>
        IXLATORMenuItem[] mEmptyMenuItems;

        /// <summary>
        /// BuildMenu dereferences the GeneralOptions component fetched from ComponentToolbox
        /// straight away, so that component has to be registered before an instance of this menu is
        /// created.
        /// </summary>
        public IXLATORMenu()
        {
            BuildMenu();
        }

        /// <summary>
        /// Order of work: top-level shells, the padding pool, top-level placement, each submenu in
        /// turn, module option pages and add-on items, and last the color-mode subscription. Every
        /// menu that gets padding takes mEmptyMenuItems[seq++]. With both the weather and updater
        /// modules present, 23 of the 24 slots are handed out; with neither, 21.
        /// </summary>
        private void BuildMenu()
        {
            // Create the sub menus
            IXLATORActionMenuItem fileMenu = new IXLATORMenuItem("&File");
            // Caption-only shells. Their children are attached further down, after the shells have
            // already been placed in the top-level bar or in their parent menu.
            IXLATORActionMenuItem editMenu = new IXLATORMenuItem("&Edit");
            IXLATORActionMenuItem viewMenu = new IXLATORMenuItem("&View");
            IXLATORActionMenuItem goToMenu = new IXLATORMenuItem("Goto");
            IXLATORActionMenuItem toolsMenu = new IXLATORMenuItem("&Tools");
            IXLATORActionMenuItem chartsMenu = new IXLATORMenuItem("&Charts");
            // Not a top-level entry. It becomes the first child of the Charts menu, and its own
            // children are added much later.
            IXLATORActionMenuItem searchMenu = new IXLATORMenuItem("ZENRITIX &Search");

            // Read here only to set the initial state of the padding items. The same component is
            // looked up again at the end of BuildMenu in order to subscribe to its color-mode
            // event.
            Option generalOpts = ComponentToolbox.GetComponent("GeneralOptions") as Option;

            // Every seq++ below has to stay under Length. Handing out a 25th slot would throw
            // IndexOutOfRangeException while the menu is still being built.
            mEmptyMenuItems = new IXLATORMenuItem[24];  // tweak this if we add more menu items
            // All slots are created and given a state here, whether or not a menu ends up holding
            // them.
            for (int i=0; i<mEmptyMenuItems.Length; i++)
            {
                // Visible and OwnerDraw take the same value from a single comparison. In the
                // Normal color mode both are false; in any other mode both are true.
                mEmptyMenuItems[i] = new IXLATORMenuItem("");
                // for night mode and dusk mode, we need this junk for the backcolor
                mEmptyMenuItems[i].OwnerDraw = (mEmptyMenuItems[i].Visible = (generalOpts.ApplicationColorMode != ApplicationColorMode.Normal));
            }

            // Running index into mEmptyMenuItems. It is post-incremented at every use, so no
            // padding item is placed in two menus.
            int seq = 0;

            // add the menus to the top level
            ArrayList items = new ArrayList();
            // The top-level order is the order of these Add calls: File, Edit, View, Tools, Goto,
            // Charts, then the optional Weather and Chart Updater entries. Toolbar View, Help and
            // padding slot 0 are appended after this list is installed.
            items.Add(fileMenu);
            items.Add(editMenu);
            items.Add(viewMenu);
            items.Add(toolsMenu);
            items.Add(goToMenu);
            // The search submenu goes into Charts before any other Charts entries are appended, so
            // ZENRITIX Search is always the first entry of that menu.
            int menuPos = chartsMenu.MenuItems.Add(searchMenu);
            // Charts goes to the top level here while the search submenu is still its only child.
            items.Add(chartsMenu);
            // The Weather shell is always created, but it appears in the bar only when the weather
            // module flag is set. Its children are added under the same flag further down.
            IXLATORActionMenuItem weather = new IXLATORMenuItem("&Weather");
            if (ProductInfo.WeatherModuleAssociated)
                menuPos = items.Add(weather);
            // Same pattern as Weather. The updater shell is always built, but it is placed and
            // filled only when ProductInfo.ChartUpdaterModuleAssociated is true.
            IXLATORActionMenuItem upDater = new IXLATORMenuItem("Chart Updater");
            if (ProductInfo.ChartUpdaterModuleAssociated)
                items.Add(upDater);

            // An ArrayList holds plain object references, so the entries are cast back one by one
            // into a typed array for MenuItems.AddRange. Every entry was added through an
            // IXLATORActionMenuItem variable, so each cast matches its runtime type.
            IXLATORActionMenuItem[] menus = new IXLATORActionMenuItem[items.Count];
            for (int idx = 0; idx < items.Count; ++idx)
                menus[idx] = (IXLATORActionMenuItem)items[idx];
            // The optional entries were added to the list only when their flags are set. This
            // single AddRange therefore places between six and eight menus.
            this.MenuItems.AddRange(menus);

            // A top-level entry with no children that acts directly when clicked. Its handler
            // forwards to the same action key as View > Toolbar.
            IXLATORActionMenuItem toggleToolbarMenu = new IXLATORMenuItem("Toolbar View");
            toggleToolbarMenu.Click += new EventHandler(toggleToolbarMenu_Click);
            menuPos = this.MenuItems.Add(toggleToolbarMenu);

            IXLATORActionMenuItem helpMenu = new IXLATORMenuItem("&Help");
            // Help is the last captioned top-level entry. Padding slot 0 follows it at the very
            // end of the bar.
            menuPos = this.MenuItems.Add(helpMenu);

            // Add a padding at the end.
            menuPos = this.MenuItems.Add(mEmptyMenuItems[seq++]);

            // File Menu
            IXLATORActionMenuItem importCharts = new IXLATORMenuItem(Binder.GetAction("Action.ImportCharts"), "Import &Charts...");
            // Each File entry pairs an action looked up by string key with its caption. Renaming a
            // key where the actions are registered means changing the matching string here as
            // well.
            IXLATORActionMenuItem importObjects = new IXLATORMenuItem(Binder.GetAction("Action.ImportObjects"), "Import &Objects...");
            IXLATORActionMenuItem importLayouts = new IXLATORMenuItem(Binder.GetAction("Action.ImportLayouts"), "Import &Layouts...");
            IXLATORActionMenuItem importPrevious = new IXLATORMenuItem(Binder.GetAction("Action.ImportPreviousVersion"), "Import Previous Version...");
            IXLATORActionMenuItem manageProfile = new IXLATORMenuItem(Binder.GetAction("Action.ManageProfile"), "Manage Profile...");
            IXLATORActionMenuItem openProfile = new IXLATORMenuItem(Binder.GetAction("Action.OpenProfile"), "Open Profile...");
            IXLATORActionMenuItem selectRemovableStorage = new IXLATORMenuItem(Binder.GetAction("Action.ShowRemovableStoragePicker"), "Select Removable Storage");
            // Submenu shell. Its three entries are added in the order Info, Update Now, Import,
            // which differs from the order in which they were created.
            IXLATORActionMenuItem shoalMenu = new IXLATORMenuItem("Shoals");
            IXLATORActionMenuItem importShoals = new IXLATORMenuItem(Binder.GetAction("Action.ImportShoals"), "Import Shoals...");
            IXLATORActionMenuItem viewShoalInfo = new IXLATORMenuItem(Binder.GetAction("Action.ViewShoalInfo"), "Shoals Info...");
            IXLATORActionMenuItem updateShoals = new IXLATORMenuItem(Binder.GetAction("Action.UpdateShoals"), "Update Now");
            shoalMenu.MenuItems.Add(viewShoalInfo);
            shoalMenu.MenuItems.Add(updateShoals);
            shoalMenu.MenuItems.Add(importShoals);
            // The three cloud entries form one group between separators in the File menu below.
            IXLATORActionMenuItem cloudSyncNow = new IXLATORMenuItem(Binder.GetAction("Action.CloudSyncNow"), "Sync Now");
            IXLATORActionMenuItem cloudRedownload = new IXLATORMenuItem(Binder.GetAction("Action.CloudRedownload"), "Redownload Cloud Objects");
            IXLATORActionMenuItem cloudLastSync = new IXLATORMenuItem(Binder.GetAction("Action.CloudShowLastSync"), "Last Cloud Sync...");
            // The backup submenu gets its three entries inline and takes no padding slot.
            IXLATORActionMenuItem backupObjectMenu = new IXLATORMenuItem("Backup Nav Objects");
            backupObjectMenu.MenuItems.Add(new IXLATORMenuItem(Binder.GetAction("Action.BackupUser"), "Backup All User Objects"));
            backupObjectMenu.MenuItems.Add(new IXLATORMenuItem(Binder.GetAction("Action.BackupAdmin"), "Backup All Admin Objects"));
            backupObjectMenu.MenuItems.Add(new IXLATORMenuItem(Binder.GetAction("Action.BackupAll"), "Backup All Objects"));
            // Placed directly after the backup submenu, just before padding slot 1.
            IXLATORActionMenuItem openBackupAndRestore = new IXLATORMenuItem(Binder.GetAction("Action.BackupAndRestore"), "Backup and Restore (R2D)");
            
            IXLATORActionMenuItem userCCards = new IXLATORMenuItem(Binder.GetAction("Action.ShowCCardManager"), "&User C-Cards...");
            IXLATORActionMenuItem print = new IXLATORMenuItem(Binder.GetAction("Action.Print"), "&Print...");
            // Bound like every other entry and placed last in File, after Print and a separator.
            IXLATORActionMenuItem dummyExitItem = new IXLATORMenuItem(Binder.GetAction("Action.ExitApplication"), "E&xit");

            // File is filled by three AddRange calls that append in turn. The final order is:
            // profile, imports, storage, shoals, cloud, backup group, padding slot 1 in mid-menu,
            // user cards, print, and exit, with separators between the groups.
            fileMenu.MenuItems.AddRange(new MenuItem[] 
                                        {
                                            manageProfile,
                                            openProfile,
                                            new IXLATORMenuSeparator(),
                                            importCharts,
                                            importObjects,
                                            importLayouts,
                                            importPrevious,
                                            new IXLATORMenuSeparator(),
                                            selectRemovableStorage,
                                            new IXLATORMenuSeparator(),
                                            //Shoals
                                            shoalMenu,
                                            new IXLATORMenuSeparator(),
                                            cloudSyncNow,
                                            cloudRedownload,
                                            cloudLastSync,
                                            new IXLATORMenuSeparator(),
                                            backupObjectMenu,
                                            openBackupAndRestore,
                                            mEmptyMenuItems[seq++],
                                        });
            // This array is typed IXLATORActionMenuItem yet contains a separator.
            // IXLATORMenuSeparator therefore has to convert to that type for this to compile, as
            // it also does in the other arrays below.
            fileMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            userCCards,
                                            new IXLATORMenuSeparator(),
                                        });

            fileMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            print,
                                            new IXLATORMenuSeparator(),
                                            dummyExitItem
                                        });

            // Edit Menu
            IXLATORActionMenuItem undo = new IXLATORTextMenuItem(Binder.GetAction("Action.Undo"), "&Undo");
            // Undo and Redo use a different item class from the rest of the Edit entries, with the
            // same action-and-caption constructor shape.
            IXLATORActionMenuItem redo = new IXLATORTextMenuItem(Binder.GetAction("Action.Redo"), "&Redo");
            IXLATORActionMenuItem properties = new IXLATORMenuItem(Binder.GetAction("Action.Properties"), "&Properties");
            IXLATORActionMenuItem delete = new IXLATORMenuItem(Binder.GetAction("Action.Delete"), "&Delete");
            IXLATORActionMenuItem hide = new IXLATORMenuItem(Binder.GetAction("Action.Hide"), "&Hide");
            IXLATORActionMenuItem lockAll = new IXLATORMenuItem(Binder.GetAction("Action.LockAllSelected"), "&Lock");
            IXLATORActionMenuItem unlockAll = new IXLATORMenuItem(Binder.GetAction("Action.UnlockAllSelected"), "&Unlock");
            // Caption-only shell that is placed in Edit first. Its two children are attached just
            // after Edit is filled.
            IXLATORActionMenuItem exportMenu = new IXLATORMenuItem("&Export");
            IXLATORActionMenuItem selectAll = new IXLATORMenuItem(Binder.GetAction("Action.SelectAll"), "Select A&ll");
            IXLATORActionMenuItem selectNone = new IXLATORMenuItem(Binder.GetAction("Action.SelectNone"), "Select &None");
            IXLATORActionMenuItem toggleShowAll = new IXLATORMenuItem(Binder.GetAction("Action.ShowAllInView"), "Show H&idden Objects", true);

            // Edit groups undo/redo, the object commands, selection, and the hidden-object toggle,
            // and ends with padding slot 2.
            editMenu.MenuItems.AddRange(new IXLATORActionMenuItem[] 
                                        {
                                            undo,
                                            redo,
                                            new IXLATORMenuSeparator(),
                                            properties,
                                            delete,
                                            hide,
                                            lockAll,
                                            unlockAll,
                                            exportMenu,
                                            new IXLATORMenuSeparator(),
                                            selectAll,
                                            selectNone,
                                            new IXLATORMenuSeparator(),
                                            toggleShowAll,
                                            mEmptyMenuItems[seq++],
                                        });

            IXLATORActionMenuItem toGPS = new IXLATORMenuItem(Binder.GetAction("Action.ExportToGPS"), "Export To &GPS");
            IXLATORActionMenuItem toFile = new IXLATORMenuItem(Binder.GetAction("Action.ExportToFile"), "Export To &File...");
            // Fills the Export shell that already sits inside Edit. Padding slot 3 lies between
            // the file and GPS entries rather than at the end.
            exportMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                          {
                                              toFile,
                                              mEmptyMenuItems[seq++],
                                              toGPS,
                                          });

            // View Menu
            IXLATORActionMenuItem viewToolbar = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewToolbar"), "Toolbar", true);
            IXLATORActionMenuItem viewToolTips = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewScale"), "&Scale Bar", true);
            // Holds one ChartScaleMenuItem per value of Constants.CondensedScales, in that
            // sequence's order, followed by padding slot 4. If the sequence is empty, the submenu
            // holds only the padding.
            IXLATORActionMenuItem viewRasterScale = new IXLATORMenuItem("Scale");
            foreach (int scale in Constants.CondensedScales)
            {
                ChartScaleMenuItem chartScaleMenuItem = new ChartScaleMenuItem(scale);
                menuPos = viewRasterScale.MenuItems.Add(chartScaleMenuItem);
            }
            viewRasterScale.MenuItems.Add(mEmptyMenuItems[seq++]);
            IXLATORActionMenuItem viewCompass = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewCompassRose"), "&Compass Rose", true);
            IXLATORActionMenuItem viewLayers = new IXLATORMenuItem("&Layers");
            // The raster and vector toggles are created with the View items, but they are placed
            // in the Charts menu further down, not in View.
            IXLATORActionMenuItem viewRasterCharts = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewRasterCharts"), "&Raster Charts", true);
            IXLATORActionMenuItem viewVectorCharts = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewVectorCharts"), "&Vector Charts", true);
            IXLATORActionMenuItem fullScreen = new IXLATORToggleMenuItem(Binder.GetAction("Action.FullScreen"), "Full Screen", true);
            IXLATORActionMenuItem viewProximityRange = new IXLATORToggleMenuItem(Binder.GetAction("Action.PROXIMITY"), "Proximity Range", true);
            IXLATORActionMenuItem viewAisFilterRange = new IXLATORToggleMenuItem(Binder.GetAction("Action.AISFILTER"), "Ais Filter Range", true);
            // The follow, rotation and color mode shells go into View first. Each is filled after
            // View's own AddRange.
            IXLATORActionMenuItem viewRotationMode = new IXLATORMenuItem("&Rotation Mode");
            IXLATORActionMenuItem viewFollowMode = new IXLATORMenuItem("&Follow Mode");
            IXLATORActionMenuItem viewRadarRing = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewRadarRing"), "Radar - Parallel Indexing", true);
            IXLATORActionMenuItem viewHideShowAISShip = new IXLATORToggleMenuItem(Binder.GetAction("Action.HideShowAISShip"), "AIS Ship", true);
            IXLATORActionMenuItem viewHideShowGPSShip = new IXLATORToggleMenuItem(Binder.GetAction("Action.HideShowGPSShip"), "GPS Ship", true);
            IXLATORActionMenuItem viewHideShowExtendedVectors = new IXLATORToggleMenuItem(Binder.GetAction("Action.HideShowExtendedVectors"), "Extended Vectors", true);
            IXLATORActionMenuItem viewShoals = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewShoals"), "Shoals", true);
            IXLATORActionMenuItem viewColorMode = new IXLATORMenuItem("Color &Mode");
            IXLATORActionMenuItem followModePoint = new IXLATORToggleMenuItem(Binder.GetAction("Action.FollowMode.Point"), "Point", true);
            IXLATORActionMenuItem followModeCenter = new IXLATORToggleMenuItem(Binder.GetAction("Action.FollowMode.Center"), "Center", true);
            IXLATORActionMenuItem followModeEllipse = new IXLATORToggleMenuItem(Binder.GetAction("Action.FollowMode.Ellipse"), "Ellipse", true);
            IXLATORActionMenuItem followModeScreen = new IXLATORToggleMenuItem(Binder.GetAction("Action.FollowMode.Screen"), "Screen", true);
            IXLATORActionMenuItem rotationModeNorthUp = new IXLATORToggleMenuItem(Binder.GetAction("Action.TrueNorthUp"), "North Up", true);
            IXLATORActionMenuItem rotationModeCourseUp = new IXLATORToggleMenuItem(Binder.GetAction("Action.CourseUp"), "Course Up", true);
            IXLATORActionMenuItem rotationModeHeadingUp = new IXLATORToggleMenuItem(Binder.GetAction("Action.HeadingUp"), "Heading Up", true);
            IXLATORActionMenuItem colorModeDay = new IXLATORToggleMenuItem(Binder.GetAction("Action.Day"), "Day", true);
            IXLATORActionMenuItem colorModeDusk = new IXLATORToggleMenuItem(Binder.GetAction("Action.Dusk"), "Dusk", true);
            IXLATORActionMenuItem colorModeNight = new IXLATORToggleMenuItem(Binder.GetAction("Action.Night"), "Night", true);
            IXLATORActionMenuItem viewRoutes = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewRoutes"), "&Routes", true);
            IXLATORActionMenuItem viewMarkers = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewMarkers"), "&Markers", true);
            IXLATORActionMenuItem viewZones = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewZones"), "&Zones", true);
            IXLATORActionMenuItem viewTrajectories = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewTrajectories"), "&Tracks", true);
            IXLATORActionMenuItem viewAnnotations = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewAnnotations"), "&Annotations", true);
            IXLATORActionMenuItem viewPhotos = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewPhotos"), "&Photo Locations", true);
            IXLATORActionMenuItem viewMarinas = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewMarinas"), "Marina &Locations", true);
            // These stay null unless the tide and current module is present. They are read only
            // inside that branch.
            IXLATORActionMenuItem viewTides = null;
            IXLATORActionMenuItem viewCurrent = null;

            // The two branches differ only by the tide and current station toggles after Marina
            // Locations. Both end with padding slot 5, so seq advances by one either way.
            if(ProductInfo.TidesCurrentModuleAssociated)
            {
            viewTides = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewTides"), "&Tide Stations", true);
                viewCurrent = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewCurrent"), "&Current Stations", true);
            viewLayers.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                          {
                                              viewRoutes,
                                              viewMarkers,
                                              viewZones,
                                              viewTrajectories,
                                              viewAnnotations,
                                              new IXLATORMenuSeparator(),
                                              viewPhotos,
                                              viewMarinas,
                                              viewTides,
                                              viewCurrent,
                                              mEmptyMenuItems[seq++],
                                          });
            }
            else
            {
            viewLayers.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                          {
                                              viewRoutes,
                                              viewMarkers,
                                              viewZones,
                                              viewTrajectories,
                                              viewAnnotations,
                                              new IXLATORMenuSeparator(),
                                              viewPhotos,
                                              viewMarinas,
                                              mEmptyMenuItems[seq++],
                                          });
            }
            

            // Each data source choice is a separate toggle. Only the middle one depends on a
            // module flag, so this submenu holds two or three choices followed by padding slot 6.
            IXLATORActionMenuItem dataSourceMenu = new IXLATORMenuItem("&Data Source");
            IXLATORActionMenuItem activateZenriTix = new IXLATORToggleMenuItem(Binder.GetAction("Action.ActivateZenriTixDataSource"), "&ZenriTix", true);
            menuPos = dataSourceMenu.MenuItems.Add(activateZenriTix);
            // When present, ZenriTix Max Pro sits between ZenriTix and Other.
            if (ProductInfo.ZenriTixMAXProModuleAssociated)
            {
                IXLATORActionMenuItem activateZenriTixPro = new IXLATORToggleMenuItem(Binder.GetAction("Action.ActivateZenriTixMaxProDataSource"), "ZenriTix Max &Pro", true);
                menuPos = dataSourceMenu.MenuItems.Add(activateZenriTixPro);
            }
            IXLATORActionMenuItem activateOther = new IXLATORToggleMenuItem(Binder.GetAction("Action.ActivateOtherDataSource"), "&Other", true);
            dataSourceMenu.MenuItems.Add(activateOther);

            dataSourceMenu.MenuItems.Add(mEmptyMenuItems[seq++]);

            // View takes padding slot 7 between Layers and Data Source, so in View the padding
            // sits mid-menu rather than at the end.
            viewMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            viewToolbar,
                                            viewToolTips,
                                            viewRasterScale,
                                            viewRadarRing,
                                            viewProximityRange,
                                            viewAisFilterRange,
                                            viewShoals,
                                            viewCompass,
                                            viewHideShowExtendedVectors,
                                            fullScreen,
                                            new IXLATORMenuSeparator(),
                                            viewHideShowAISShip,
                                            viewHideShowGPSShip,
                                            new IXLATORMenuSeparator(),
                                            viewFollowMode,
                                            viewRotationMode,
                                            viewColorMode,
                                            new IXLATORMenuSeparator(),
                                            viewLayers,
                                            mEmptyMenuItems[seq++],
                                            dataSourceMenu
                                        });
            // Follow mode: four toggles and padding slot 8.
            viewFollowMode.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                              {
                                                  followModePoint,
                                                  followModeCenter,
                                                  followModeEllipse,
                                                  followModeScreen,
                                                  mEmptyMenuItems[seq++],
                                              });

            // Rotation mode: three toggles and padding slot 9.
            viewRotationMode.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                                {
                                                    rotationModeNorthUp,
                                                    rotationModeCourseUp,
                                                    rotationModeHeadingUp,
                                                    mEmptyMenuItems[seq++],
                                                });

            // Color mode: Day, Dusk, Night, then padding slot 10. The actions bound here are
            // separate from the GeneralOptions event that drives the padding pool.
            viewColorMode.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                             {
                                                 colorModeDay,
                                                 colorModeDusk,
                                                 colorModeNight,
                                                 mEmptyMenuItems[seq++]
                                             });

            // World View is created first, but it ends up third in Goto because Home is added on
            // its own before the AddRange below.
            IXLATORActionMenuItem scaleSearchToMenu        = new IXLATORMenuItem(Binder.GetAction("Action.GoToWorldView"), "&World View");

            

            IXLATORActionMenuItem homeSearchToMenu         = new IXLATORMenuItem(Binder.GetAction("Action.JumpToHome"), "&Home");
            goToMenu.MenuItems.Add(homeSearchToMenu);

            IXLATORActionMenuItem locationSearchTo         = new IXLATORMenuItem(Binder.GetAction("Action.LocationSearch"),     "&Coordinate...");

            // After this call Goto reads Home, Coordinate..., World View. My Vessel and padding
            // slot 11 are appended next.
            goToMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            locationSearchTo,
                                            scaleSearchToMenu
                                        });


            IXLATORActionMenuItem boatSearchToMenu         = new IXLATORMenuItem(Binder.GetAction("Action.GoToBoat"), "My Vessel");

            menuPos = goToMenu.MenuItems.Add(boatSearchToMenu);
            goToMenu.MenuItems.Add(mEmptyMenuItems[seq++]);

            IXLATORActionMenuItem searchToMenu             = new IXLATORMenuItem(Binder.GetAction("Action.SearchPlaceNames"),         "Place &Names...");
            IXLATORActionMenuItem searchNearestObjects     = new IXLATORMenuItem(Binder.GetAction("Action.FindNearestObjects"),      "&Chart Objects...");
            IXLATORActionMenuItem searchPortsServices      = new IXLATORMenuItem(Binder.GetAction("Action.FindPortsAndServices"),     "&Ports And Services...");

            // Fills the search submenu inserted into Charts near the start. Padding slot 12 ends
            // it, and the Charts items added later all follow it.
            searchMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            searchToMenu,
                                            searchNearestObjects,
                                            searchPortsServices,
                                            mEmptyMenuItems[seq++],
                                        });


            // Tools menu
            IXLATORActionMenuItem OnBoardMenu                      = new IXLATORMenuItem(Binder.GetAction("Action.OnBoardQuick"),         "&Pilot Dashboard...");
            // OptionsMenu carries the ShowOptions action and also receives children below. One of
            // those children, All..., is bound to that same key.
            IXLATORActionMenuItem OptionsMenu                      = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions"),          "&Options");
            IXLATORActionMenuItem OptionsPMPMenu                   = new IXLATORMenuItem(Binder.GetAction("Action.ShowPMPTable"),         "&PMP Table...");
            IXLATORActionMenuItem NavManagerMenu                   = new IXLATORMenuItem(Binder.GetAction("Action.NavManager.Show"),      "&NavManager...");
            IXLATORActionMenuItem StartSimMenu                     = new IXLATORMenuItem(Binder.GetAction("Action.StartSimulation"),      "Start Simulation");
            IXLATORActionMenuItem CustomizeToolbarMenu             = new IXLATORMenuItem(Binder.GetAction("Action.CustomizeToolbar"),     "Customize Toolbar...");

            // GetDeviceSetupItems returns the Devices submenu already filled. Padding slot 13 is
            // appended to its end here, before the submenu enters Tools.
            IXLATORMenuItem deviceSetupItems                       = GetDeviceSetupItems();
            deviceSetupItems.MenuItems.Add(mEmptyMenuItems[seq++]);

            // Tools - Devices submenu
            IXLATORActionMenuItem deviceSetupMenu                  = new IXLATORMenuItem(Binder.GetAction("Action.ShowDeviceWizard"),     "Device Wizard...");
            // The primary device and GPS request shells enter Tools right away. Their children are
            // built, and the null locals assigned, only after the Options menu is done.
            IXLATORActionMenuItem primaryDeviceMenu                = new IXLATORMenuItem("Primary Positioning Device");
            IXLATORActionMenuItem primaryGPSMenu                   = null;
            IXLATORActionMenuItem primaryAISMenu                   = null;
            IXLATORMenuItem requestFromGPS                         = new IXLATORMenuItem("&Request From GPS");
            IXLATORActionMenuItem requestMarkersItem               = null;
            IXLATORActionMenuItem requestRoutesItem                = null;
            IXLATORActionMenuItem requestTracksItem                = null;

            // Built with the two-argument toggle constructor, unlike most toggles in this method,
            // which pass a trailing true.
            IXLATORActionMenuItem toggleWorldTimeMenu              = new IXLATORToggleMenuItem(Binder.GetAction("Action.ToggleWorldTime"), "Lock To World Time");
            IXLATORMenuItem resetTripMenu               = new IXLATORMenuItem("Tripometer");
            IXLATORMenuItem resetTripAMenu              = new IXLATORMenuItem( Binder.GetAction("Action.ResetTripA"), "Reset Trip A");
            IXLATORMenuItem resetTripBMenu              = new IXLATORMenuItem(Binder.GetAction("Action.ResetTripB"), "Reset Trip B");

            // Tripometer submenu: reset A, reset B, then padding slot 14.
            resetTripMenu.MenuItems.Add(resetTripAMenu);
            resetTripMenu.MenuItems.Add(resetTripBMenu);
            resetTripMenu.MenuItems.Add(mEmptyMenuItems[seq++]);

            // Tools order: NavManager, dashboard, options, PMP table, then the device group,
            // primary device, simulation, world time, GPS request, tripometer and toolbar
            // customization, each split by separators. It ends with padding slot 15.
            toolsMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            NavManagerMenu,
                                            OnBoardMenu,
                                            OptionsMenu,
                                            OptionsPMPMenu,
                                            new IXLATORMenuSeparator(),
                                            deviceSetupMenu,
                                            deviceSetupItems,
                                            new IXLATORMenuSeparator(),
                                            primaryDeviceMenu,
                                            new IXLATORMenuSeparator(),
                                            StartSimMenu,

                                            new IXLATORMenuSeparator(),
                                            toggleWorldTimeMenu,
                                            new IXLATORMenuSeparator(),
                                            
                                            requestFromGPS,
                                            new IXLATORMenuSeparator(),
                                            resetTripMenu,
                                            new IXLATORMenuSeparator(),
                                            CustomizeToolbarMenu,
                                            mEmptyMenuItems[seq++],
                                        });

            // All... and OptionsMenu itself share the plain ShowOptions key. Every other entry
            // here opens a page through a key that has a page suffix.
            IXLATORActionMenuItem menuOption_AllOptions            = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions"),      "All...");
            IXLATORActionMenuItem menuOption_ProgramColors         = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.ProgramColors"), "Colors...");
            IXLATORActionMenuItem menuOption_General               = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.General"),      "General...");
            IXLATORActionMenuItem menuOption_Units = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.Units"), "Units...");
            IXLATORActionMenuItem menuOption_Boat                  = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.Boat"),         "Vessel...");
            IXLATORActionMenuItem menuOption_Chart                 = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.ChartViewOptions"), "Chart View...");
            IXLATORActionMenuItem menuOption_ResponseLineMonitors  = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.Radar"),        "Radar - Parallel Indexing...");
            IXLATORActionMenuItem menuOption_AlarmRange            = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.AlarmsRanges"), "Alarms/Ranges...");
            IXLATORActionMenuItem menuOption_Simulation            = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.Simulation"),   "Simulation...");
            IXLATORActionMenuItem menuOption_AISARPA               = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.AISARPA"),      "AIS/ARPA...");
            IXLATORActionMenuItem menuOption_S57                   = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.S57"),          "S-57...");
            IXLATORActionMenuItem menuOption_Recording             = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.Recording"),    "Recording...");
            IXLATORActionMenuItem menuOption_TrackToRoute          = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.TrackToRoute"), "Track to Route...");
            IXLATORActionMenuItem menuOption_DeadReckoning         = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.DeadReckoning"), "Dead Reckoning...");

            // First block of Options: All..., a separator, eight page entries, and padding slot
            // 16, which ends up mid-menu. Six more built-in pages and any module pages are
            // appended after it.
            OptionsMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                          {
                                              menuOption_AllOptions,
                                              new IXLATORMenuSeparator(),
                                              menuOption_General,
                                              menuOption_ProgramColors,
                                              menuOption_Units,
                                              menuOption_Boat,
                                              menuOption_Chart,
                                              menuOption_ResponseLineMonitors,
                                              menuOption_AlarmRange,
                                              menuOption_Simulation,
                                              mEmptyMenuItems[seq++],
                                          });

            IXLATORActionMenuItem menuOption_ZenriTix                  = new IXLATORMenuItem(Binder.GetAction("Action.ShowOptions.ZenriTix"),         "C-Map...");
            // One page entry is added on its own, ahead of the remaining five built-in pages.
            menuPos = OptionsMenu.MenuItems.Add(menuOption_ZenriTix);
            OptionsMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                          {
                                              menuOption_S57,
                                              menuOption_AISARPA,
                                              menuOption_Recording,
                                              menuOption_TrackToRoute,
                                              menuOption_DeadReckoning
                                          });


            // Option pages contributed by modules. Each ModuleOption gives an action key and a
            // caption. A null or empty result adds nothing, not even the separator.
            ModuleOption[] moduleOptions = ModuleManager.GetAllOptions();
            if (moduleOptions != null && moduleOptions.Length > 0)
            {
                ArrayList options = new ArrayList();
                foreach (ModuleOption moduleOption in moduleOptions)
                {
                    // Entries keep the order in which GetAllOptions returns them, and they come
                    // after the built-in pages.
                    IXLATORMenuItem item = new IXLATORMenuItem(Binder.GetAction(moduleOption.ActionName), moduleOption.MenuName);
                    menuPos = options.Add(item);
                }
                if (options.Count > 0)
                {
                    menuPos = OptionsMenu.MenuItems.Add(new IXLATORMenuSeparator());
                    // ToArray with typeof(MenuItem) builds a MenuItem array, so the as-cast yields
                    // an array AddRange can take.
                    OptionsMenu.MenuItems.AddRange(options.ToArray(typeof(MenuItem)) as MenuItem[]);
                }
            }

            // Children of the Primary Positioning Device shell, which is already in Tools: GPS,
            // AIS, then padding slot 17.
            primaryGPSMenu = new IXLATORToggleMenuItem(Binder.GetAction("Action.PrimaryGPS"), "&GPS");
            primaryAISMenu = new IXLATORToggleMenuItem(Binder.GetAction("Action.PrimaryAIS"), "&AIS");
            primaryDeviceMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                                 {
                                                     primaryGPSMenu,
                                                     primaryAISMenu,
                                                     mEmptyMenuItems[seq++],
                                                 });

            // GPS request entries use the three-argument constructor. Padding slot 18 ends the
            // Request From GPS submenu.
            requestMarkersItem = new IXLATORMenuItem(Binder.GetAction("Action.GPSRequestMarkers"), "&Markers", true);
            requestRoutesItem = new IXLATORMenuItem(Binder.GetAction("Action.GPSRequestRoutes"), "&Routes", true);
            requestTracksItem = new IXLATORMenuItem(Binder.GetAction("Action.GPSRequestTracks"), "&Tracks", true);
            requestFromGPS.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                                 {
                                                     requestMarkersItem,
                                                     requestRoutesItem,
                                                     requestTracksItem,
                                                     mEmptyMenuItems[seq++],
                                                 });

            // Charts Menu

            IXLATORActionMenuItem multipleChartMenu                = new IXLATORToggleMenuItem(Binder.GetAction("Action.MultipleChartMode"),     "&Multiple Chart Mode",             true);
            IXLATORActionMenuItem singleChartMenu                  = new IXLATORToggleMenuItem(Binder.GetAction("Action.SingleChartMode"),       "&Single Chart Mode",               true);
            IXLATORActionMenuItem displayCategoryPrefsMenu         = new IXLATORMenuItem(Binder.GetAction("Action.DisplayCategory.Preferences"), "&Display Category Preferences...");
            IXLATORActionMenuItem setS63PropertiesMenu             = new IXLATORMenuItem(Binder.GetAction("Action.GetS63Permits"),               "Set S63 &Properties...");
            // Appended after the search submenu, which stays first in Charts. Then come the
            // chart-mode toggles, the raster and vector toggles built in the View section, the two
            // property entries, and padding slot 19.
            chartsMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            multipleChartMenu,
                                            singleChartMenu,
                                            new IXLATORMenuSeparator(),
                                            viewRasterCharts,
                                            viewVectorCharts,
                                            new IXLATORMenuSeparator(),
                                            displayCategoryPrefsMenu,
                                            setS63PropertiesMenu,
                                            mEmptyMenuItems[seq++],
                                        });

            // Weather Menu

            if (ProductInfo.WeatherModuleAssociated)
            {
                // Filled under the same flag that placed the Weather shell in the bar, so the
                // shell and its items appear together. This is the only place slot 20 can be taken
                // here, so without the module every later slot number drops by one.
                IXLATORActionMenuItem loadGRIBFile = new IXLATORMenuItem(Binder.GetAction("Action.LoadGribFile"), "&Load Grib File...");
                IXLATORActionMenuItem downloadGRIBFile = new IXLATORMenuItem(Binder.GetAction("Action.DownLoadGribFile"), "&Download Grib Data...");
                IXLATORActionMenuItem weatherToolbarMenu = new IXLATORToggleMenuItem(Binder.GetAction("Action.ToggleWeatherToolbar"), "Weather Toolbar", true);
                IXLATORActionMenuItem weatherOverlaysMenu = new IXLATORToggleMenuItem(Binder.GetAction("Action.ToggleWeatherOverlays"), "Weather Overlays", true);
                IXLATORActionMenuItem waypointWeatherDetails = new IXLATORToggleMenuItem(Binder.GetAction("Action.ToggleWaypointWeatherDetails"), "Waypoint Weather Details", true);
                IXLATORActionMenuItem waypointWeatherMenu = new IXLATORToggleMenuItem(Binder.GetAction("Action.ToggleWaypointWeather"), "Waypoint Weather", true);
                weather.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                           {
                                               loadGRIBFile,
                                               downloadGRIBFile,
                                               new IXLATORMenuSeparator(),
                                                weatherToolbarMenu,
                                               weatherOverlaysMenu,
                                               waypointWeatherMenu,
                                               waypointWeatherDetails,
                                               mEmptyMenuItems[seq++],
                                           });            
                
            }
            // Chart Updater Menu

            if (ProductInfo.ChartUpdaterModuleAssociated)
            {                
                // Filled under the same flag that placed the updater shell. It takes slot 21 when
                // Weather is present and slot 20 otherwise.
                IXLATORActionMenuItem updateSettings = new IXLATORMenuItem(Binder.GetAction("Action.ShowSettingsWindow"), "&General Settings...");
                IXLATORActionMenuItem updateCHSSettings = new IXLATORMenuItem(Binder.GetAction("Action.ShowCHSSettingsWindow"), "&CHS Settings...");
                IXLATORActionMenuItem updateDLHistory = new IXLATORMenuItem(Binder.GetAction("Action.ShowDownloadHistory"), "&Download History");
                IXLATORActionMenuItem updateClearDownloads = new IXLATORMenuItem(Binder.GetAction("Action.ClearDownloadsList"), "&Clear Downloads List");
                IXLATORActionMenuItem updateChartLists = new IXLATORMenuItem(Binder.GetAction("Action.UpdateChartLists"), "&Update Chart Lists");
                upDater.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                           {
                                               updateSettings,
                                               updateCHSSettings,
                                               updateDLHistory,
                                               updateClearDownloads,
                                               updateChartLists,
                                               mEmptyMenuItems[seq++],
                                           });
            }

            // Help Menu

            IXLATORActionMenuItem whatsNew                 = new IXLATORMenuItem(Binder.GetAction("Action.WhatsNew.Show"),       "&What's New?");
            IXLATORActionMenuItem ppuGuide                 = new IXLATORMenuItem(Binder.GetAction("Action.PPUGuide"),            "&PPU Guide");
            IXLATORActionMenuItem menuFastSupport          = new IXLATORMenuItem(Binder.GetAction("Action.FastSupport"),         "&FastSupport Session");
            IXLATORActionMenuItem keyboardShortcuts        = new IXLATORMenuItem(Binder.GetAction("Action.ShortcutKeys.Show"),   "&Keyboard Shortcuts");
            IXLATORActionMenuItem errorLogsMenu            = new IXLATORMenuItem(Binder.GetAction("Action.ErrorLogs"),           "&Logs...");
            IXLATORActionMenuItem openAppFolderMenu        = new IXLATORMenuItem(Binder.GetAction("Action.OpenAppfolder"),       "&Open App Data Folder");
            IXLATORActionMenuItem upgradeMenu              = new IXLATORMenuItem(Binder.GetAction("Action.SerialUpgrade"),       "&Upgrade Your Product...");
            IXLATORActionMenuItem menuAboutBox             = new IXLATORMenuItem(Binder.GetAction("Action.ShowAboutBox"),        "&About AlreRo Argus 3.3...");
            IXLATORActionMenuItem menuAutoUpdate           = new IXLATORMenuItem(Binder.GetAction("Action.AutoUpate"),           "Check For &Updates");
            IXLATORActionMenuItem menuCustomerHelpSupport  = new IXLATORMenuItem(Binder.GetAction("Action.ShowHelpContents"),    "&Help",                            true);
            IXLATORActionMenuItem menuOnLineHelp           = new IXLATORMenuItem("On-Line Help");
            IXLATORActionMenuItem onlineHelpAsHTML         = new IXLATORMenuItem(Binder.GetAction("Action.OnLineHelpHTML"),      "HTML Help");
            IXLATORActionMenuItem onlineHelpAsPDF          = new IXLATORMenuItem(Binder.GetAction("Action.OnLineHelpPDF"),       "Printable Help");
            IXLATORActionMenuItem onlineProHelpAsPDF       = new IXLATORMenuItem(Binder.GetAction("Action.OnLineProHelpPDF"),    "Printable Help");
            menuOnLineHelp.MenuItems.Add(onlineHelpAsHTML);
            menuOnLineHelp.MenuItems.Add(onlineHelpAsPDF);

            // Help order: printable help, guide, support session, what's new, shortcuts, logs, app
            // folder, upgrade, about, update check. It ends with the final padding slot, which is
            // 22, 21 or 20 depending on the optional modules.
            helpMenu.MenuItems.AddRange(new IXLATORActionMenuItem[]
                                        {
                                            onlineProHelpAsPDF,
                                            ppuGuide,
                                            menuFastSupport,
                                            whatsNew,
                                            new IXLATORMenuSeparator(),
                                            keyboardShortcuts,
                                            new IXLATORMenuSeparator(),
                                            errorLogsMenu,
                                            openAppFolderMenu,
                                            upgradeMenu,
                                            menuAboutBox,
                                            new IXLATORMenuSeparator(),
                                            menuAutoUpdate,
                                            mEmptyMenuItems[seq++],
                                        });

            // Module add-ons are merged only after every built-in menu is complete. In whichever
            // menu they join, they follow all built-in items, including that menu's padding item.
            ModuleMenuItem[] addMenuItems = ModuleManager.GetAllModuleMenuItem();
            if (addMenuItems != null)
            {
                // for each top level menu
                for (int mu4 = 0; mu4 < this.MenuItems.Count; mu4++)
                {
                    // The loop walks every top-level entry, including Toolbar View and the
                    // trailing padding item, so their captions are compared as well.
                    IXLATORActionMenuItem pm4 = this.MenuItems[mu4] as IXLATORActionMenuItem;                   
                        // Access-key ampersands are removed first: "&Tools" becomes "Tools", while
                        // "Goto" stays unchanged. A module's MenuLocation has to name the caption
                        // without ampersands.
                        string name = pm4.Text.Replace("&", "");

                    // Module of the last add-on placed in this top-level menu. It is reset to null
                    // for each menu, so the first add-on with a non-null module in any menu gets a
                    // separator.
                    IModule itm = null;
                    // for each add on menu
                    for (int a = 0; a < addMenuItems.Length; a++)
                    {
                        ModuleMenuItem aam = addMenuItems[a];                        
                        // Case-insensitive comparison, so a MenuLocation of "tools" matches the
                        // caption "Tools".
                        if (String.Compare(name, aam.MenuLocation, true) == 0)
                        {
                            // A separator is inserted whenever an entry's module differs from the
                            // previous matching entry's module. Modules A, A, B give two
                            // separators, and A, B, A give three, because only adjacent runs are
                            // grouped.
                            if (aam.Module != itm)
                            {
                                pm4.MenuItems.Add(new IXLATORMenuSeparator());
                                itm = aam.Module;
                            }

                            // Each add-on becomes a plain action item keyed by ActionString and
                            // captioned with DisplayText, appended after the separator logic
                            // above.
                            menuPos = pm4.MenuItems.Add(new IXLATORMenuItem(Binder.GetAction(aam.ActionString), aam.DisplayText));
                        }
                    }
                }
            }
            // listen for color changes
            Option genOpt                           = ComponentToolbox.GetComponent("GeneralOptions") as Option;
            // Subscribed only after every padding slot has been handed out, so each later
            // color-mode change reaches items already sitting in their menus.
            genOpt.ColorModeChanged += new EventHandler(generalOpts_ColorModeChanged);
        }

        /// <summary>
        /// Re-reads the mode from the GeneralOptions component rather than from sender. It applies
        /// the same Visible/OwnerDraw rule used at construction to all 24 slots, including any
        /// never placed.
        /// </summary>
        void generalOpts_ColorModeChanged(object sender, EventArgs e)
        {
            Option generalOpts = ComponentToolbox.GetComponent("GeneralOptions") as Option;

            foreach (MenuItem item in mEmptyMenuItems)
            {   
                // for night mode and dusk mode, we need this junk for the backcolor
                item.OwnerDraw = (item.Visible = (generalOpts.ApplicationColorMode != ApplicationColorMode.Normal));
            }   
        }

        /// <summary>
        /// Click handler for the top-level Toolbar View entry.
        /// </summary>
        private void toggleToolbarMenu_Click(object sender, EventArgs e)
        {
            // A new toggle item bound to the View > Toolbar action key is built on every click.
            // PerformClick raises its Click event, so that item type's own click handling runs for
            // the action.
            IXLATORActionMenuItem action = new IXLATORToggleMenuItem(Binder.GetAction("Action.ViewToolbar"), "Toolbar", true);
            action.PerformClick();
        }

        /// <summary>
        /// Intercepts one Alt combination and reports it as handled. Every other key goes to the
        /// base MainMenu processing, which handles menu shortcuts.
        /// </summary>
        override protected bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // True when keyData already has every bit of Keys.Alt and of Keys.M set, because
            // OR-ing them in then changes nothing. Alt+M passes; a plain M fails because the Alt
            // bit is missing.
            if((keyData == (keyData | Keys.Alt | Keys.M)))
            {
                // Direct cast, so a component registered under this name with a different type
                // throws InvalidCastException here.
                Operative o = (Operative)ComponentToolbox.GetComponent("Operative");
                // The full keyData, modifiers included, is passed on.
                o.TriggerGotoMeetingPlace(keyData);
                // Returning true tells the caller the key was consumed, so base handling for it is
                // skipped.
                return true;
            }

            // Any other key combination keeps the normal MainMenu shortcut behaviour.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Builds the menu items for the setup dialogs.
        /// </summary>
        private static IXLATORMenuItem GetDeviceSetupItems()
        {
            // Collects the per-device entries in display order GPS, AIS, Gyro before building the
            // submenu around them.
            ArrayList items = new ArrayList();
            int menuPos = items.Add(new IXLATORMenuItem(Binder.GetAction("Action.ShowGPSSetup"), "GPS..."));
            menuPos = items.Add(new IXLATORMenuItem(Binder.GetAction("Action.ShowAISSetup"), "AIS..."));
            menuPos = items.Add(new IXLATORMenuItem(Binder.GetAction("Action.ShowGyroSetup"), "Gyro..."));

            if (items.Count == 0)
                return null;
            
            IXLATORMenuItem deviceMenu = new IXLATORMenuItem("Devices");
            // With the three entries collected above, Count is 3. An All... entry and a separator
            // therefore come first, giving All..., separator, GPS..., AIS..., Gyro...
            if (items.Count > 1)
            {
                menuPos = deviceMenu.MenuItems.Add(new IXLATORMenuItem(Binder.GetAction("Action.ShowDeviceSetup"), "All..."));
                menuPos = deviceMenu.MenuItems.Add(new IXLATORMenuSeparator());
            }

            // ToArray with the element type yields a typed array, which AddRange appends after any
            // All... entry.
            IXLATORMenuItem[] menuSet = items.ToArray(typeof(IXLATORMenuItem)) as IXLATORMenuItem[];
            deviceMenu.MenuItems.AddRange(menuSet);

            // Returned without padding; the caller appends padding slot 13 before adding this
            // submenu to Tools.
            return deviceMenu;
        }
    }
}
