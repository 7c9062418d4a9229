/*
 * Ties one top-level window to one open layout at a time. The constructor builds the window and
 * its menu, and the window's Load handler fills the layout list, builds the tab strip, status bar
 * and optional toolbar, then opens the default layout. Every later open (by tab, next/previous,
 * reload, new, clone or rename) first saves a dirty layout, loads the file, moves the
 * property-change subscription to the new layout, and refreshes colours, caption and the selected
 * tab. Edits mark the layout dirty and add an asterisk to the caption, and saving writes the file
 * and clears the flag. The nested window class asks for exit confirmation and compares settings
 * before it lets the window close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Data;

using System.Collections;

using System.Xml;

using AlreRo.Application.Profiles;
using AlreRo.AlreRoWpfControls.WPFControlWrappers;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.AlreRoWpfControls.DataSets;
using AlreRo.Common.Components.Widgets;
using AlreRo.Application.Layouts.Events;

using AlreRo.Common.Fundamental.Resources;
using AlreRo.Application.Layouts.Panels;

using System.Collections.Generic;
using AlreRo.Common.Fundamental.Foundation;

using AlreRo.Common.Modeling.Orienteering.Alarms;
using AlreRo.Common.Interactive.CPA.AIS;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;

using AlreRo.AlreRoWpfControls.UtilityClasses;
using System.IO;

using AlreRo.Common.Fundamental.Binders;
using System.Runtime.CompilerServices;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.ChartUpdaterLibrary.Classes;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.Products.MapCruiser.Application.ToolbarPanel;

namespace AlreRo.Application.Layouts
{
    /// <summary>
    /// Each instance owns one window, whose Tag points back here, and at most one loaded Layout.
    /// mLayout stays null until the first OpenLayout succeeds. LayoutBackColor, LayoutForeColor,
    /// the LayoutName setter and the named ReloadLayout overload read it directly, so they require
    /// a layout to have been opened.
    /// </summary>
    public class LayoutController
    {

        /// <summary>
        /// Signature shared by the static notifications below; the argument is the controller
        /// raising them.
        /// </summary>
        public delegate void LayoutDelegate(LayoutController sender);

        /// <summary>
        /// Static, so a subscriber hears from every controller. It is raised at the end of the
        /// window's Load handler, after the default layout has been attempted, whether or not that
        /// open succeeded.
        /// </summary>
        public static event LayoutDelegate Loaded;
        /// <summary>
        /// Raised from the window's Closed handler before the layout is saved and cleared, so
        /// subscribers still see the open layout.
        /// </summary>
        public static event LayoutDelegate Closed;
        /// <summary>
        /// Raised each time the window becomes active, before the status bar is reinitialised.
        /// </summary>
        public static event LayoutDelegate Activated;
        /// <summary>
        /// Raised only at the end of a successful OpenLayout, once the new layout, colours, caption
        /// and selected tab are all in place.
        /// </summary>
        public static event LayoutDelegate Changed;

        /// <summary>
        /// Created in the constructor and never replaced; the tab panel, toolbar and layout
        /// contents are all added to it.
        /// </summary>
        private Form mForm;

        /// <summary>
        /// Set to null while OpenLayout swaps layouts, and set back to the previous layout if
        /// loading the new one fails.
        /// </summary>
        private Layout mLayout;

        private LayoutManager mManager;

        /// <summary>
        /// Inserted into the main menu at position 6 by the constructor.
        /// </summary>
        private LayoutMenu mLayoutMenu;

        /// <summary>
        /// Set by the first property change after a clean state. SaveLayout writes only while it is
        /// true, and OpenLayout clears it after every successful load.
        /// </summary>
        private bool mIsDirty;

        /// <summary>
        /// Created in CreateTabs and docked at the right of the tab panel; null before the window
        /// has loaded.
        /// </summary>
        private LayoutStatusBar mStatusBar;

        /// <summary>
        /// Null until CreateTabs runs in the window's Load handler. NextLayout, PreviousLayout,
        /// UpdateColors and SetSelectedTab check it before use.
        /// </summary>
        private IXLATORTabControl mTabs;
        /// <summary>
        /// Holds the tab strip and the status bar, docked at the bottom. ToolbarVisible collapses
        /// it to height zero together with the toolbar.
        /// </summary>
        public Control mTabPanel;

        private BCToolbar mToolbar;
        /// <summary>
        /// Created only when mShowToolbar is true. ToolbarVisible reads and writes its height only
        /// under that flag.
        /// </summary>
        private WPFToolbarWrapper mToolbarPanel;

        /// <summary>
        /// Raised with the window as sender right after the Load handler maximizes the window.
        /// </summary>
        public event EventHandler FormMaximized;

        /// <summary>
        /// When true, the Load handler maximizes the window after opening the default layout.
        /// </summary>
        private bool mMaximizeForm = true;

        /// <summary>
        /// Fixed at construction; when false, no toolbar panel is ever created and the
        /// ToolbarVisible setter does nothing.
        /// </summary>
        private bool mShowToolbar;

        /// <summary>
        /// Builds the window but loads nothing. Tabs, status bar, toolbar and the default layout
        /// are created in mForm_Load, so a layout exists only once the window has loaded. The
        /// 800×600 centred size applies whenever the window is not maximized.
        /// </summary>
        public LayoutController(LayoutManager manager, bool displayErrors,
                                bool showToolbar, bool maximizeForm)
        {
            mManager = manager;
            mShowToolbar = showToolbar;
            mMaximizeForm = maximizeForm;
            mForm = new MsgForm();
            mForm.Size = new Size(800, 600);
            mForm.StartPosition = FormStartPosition.CenterScreen;
            MainMenu mainMenu = new IXLATORMenu();
            mLayoutMenu = new LayoutMenu(this);
            // Inserting at index 6 requires the main menu to already hold at least six items;
            // MenuItems.Add throws when the index is beyond the current count.
            int x = mainMenu.MenuItems.Add(6, (MenuItem)mLayoutMenu);
            mForm.Menu = mainMenu;
            mForm.Icon = ProjectAppearance.ProgramIcon;

            mForm.Closed += new EventHandler(mForm_Closed);
            mForm.Load += new EventHandler(mForm_Load);
            mForm.KeyDown += new KeyEventHandler(mForm_KeyDown);
            mForm.KeyUp += new KeyEventHandler(mForm_KeyUp);
            // KeyPreview routes key presses to the window's KeyDown and KeyUp handlers before the
            // focused child control receives them.
            mForm.KeyPreview = true;
            mForm.Activated += new EventHandler(mForm_Activated);

            // Lets code that holds only the window reach its controller.
            mForm.Tag = this;
        }

        /// <summary>
        /// Detaches handlers using newly created delegates. Removal still works because delegate
        /// equality compares target and method. The tab handlers are removed only when the tab
        /// panel exists, since CreateTabs creates the panel and attaches the handlers together.
        /// </summary>
        ~LayoutController()
        {
            if (mForm != null)
            {
                mForm.Closed -= new EventHandler(mForm_Closed);
                mForm.Load -= new EventHandler(mForm_Load);
                mForm.KeyDown -= new KeyEventHandler(mForm_KeyDown);
                mForm.KeyUp -= new KeyEventHandler(mForm_KeyUp);
                mForm.Activated -= new EventHandler(mForm_Activated);
            }
            if (mTabPanel != null)
            {
                mTabs.SelectedTabPageChanged -= new EventHandler(mTabs_SelectedTabPageChanged);
                mTabs.TabPageRemoved -= new IXLATORTabControl.TabPageRemovedDelegate(mTabs_TabPageRemoved);
            }
            if (mLayout != null)
            {
                mLayout.PropertyChanged -= new Events.PropertyHandler(mLayout_PropertyChanged);
            }
        }

        /// <summary>
        /// Reports true only when the toolbar was requested at construction and its panel has a
        /// nonzero height. The short-circuit keeps mToolbarPanel from being read when it was never
        /// created.
        /// </summary>
        public bool ToolbarVisible
        {
            get
            {
                return mShowToolbar && (mToolbarPanel.Height > 0);
            }
            set
            {
                if (mShowToolbar)
                {
                    if (value)
                    {
                        // The vertical DPI comes from a Graphics on the process's main window
                        // handle. At 96 DPI the toolbar is 4 + 48 = 52 pixels tall; at 144 DPI it
                        // is 4 + 72 = 76.
                        using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle))
                        {
                            mToolbarPanel.Height = (int)(4 + 48 * graphics.DpiY / 96F);
                            // The tab panel uses the tab strip's horizontal DPI. At 120 DPI the
                            // factor is 1.25, giving Math.Round(31.25) = 31 pixels.
                            double dpiFactor = mTabs.CreateGraphics().DpiX / 96;
                            mTabPanel.Height = (int)Math.Round(25 * dpiFactor);
                        }
                    }
                    else
                    {
                        // Hiding is done by height alone; both panels stay in the window's control
                        // collection.
                        mToolbarPanel.Height = 0;
                        mTabPanel.Height = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Delegates the binder lookup to the open layout and returns null before any layout is
        /// loaded.
        /// </summary>
        public Control FindControl(string binder)
        {
            if (mLayout != null)
            {
                return mLayout.FindControl(binder);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Writing the property also rebuilds the caption through UpdateCaption, which never shows
        /// the dirty asterisk. The direct field writes elsewhere skip that refresh.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return mIsDirty;
            }
            set
            {
                mIsDirty = value;
                UpdateCaption();
            }
        }

        /// <summary>
        /// Writes only when the layout is dirty and one is open. The target path comes from
        /// GetSaveFileName, so the file goes into the active profile's folder unless the name
        /// belongs to a default layout. The caption is then reset without the asterisk added by
        /// mLayout_PropertyChanged.
        /// </summary>
        public void SaveLayout()
        {
            if (mIsDirty)
            {
                if (mLayout != null)
                {
                    // The profile manager may be absent; the caption then shows an empty profile
                    // name.
                    ProfileManager pm = (ProfileManager)(ComponentToolbox.GetComponent("ProfileManager") as ProfileManager);
                    // Stored layout names can be full paths, so only the base name is used;
                    // Layouts\Night.nsl becomes Night.
                    string tmpLayout = Path.GetFileNameWithoutExtension(mLayout.Name);
                    string saveFile = GetSaveFileName(tmpLayout);
                    LayoutParser.Write(saveFile, mLayout);

                    string currentProfileName = String.Empty;
                    if (pm != null)
                        currentProfileName = pm.Name;

                    SetFormText("AlreRo Argus - Profile: " + currentProfileName + " - " + tmpLayout);
                    // Cleared only after LayoutParser.Write returns, so a write that throws leaves
                    // the layout dirty.
                    mIsDirty = false;
                }
            }
        }

        /// <summary>
        /// Builds the .nsl path for a layout name. With an active profile whose name is nonempty,
        /// the path is ProfilesPath\&lt;profile&gt;\&lt;name&gt;.nsl; otherwise it is
        /// LayoutsPath\&lt;name&gt;.nsl. A name matching a default layout, compared
        /// case-insensitively in the current culture, always goes to LayoutsPath. For example, with
        /// profile Coastal and name Night the result is ProfilesPath\Coastal\Night.nsl, or
        /// LayoutsPath\Night.nsl if Night is a default layout.
        /// </summary>
        private string GetSaveFileName(string layoutName)
        {
            string tmpLayout = Path.GetFileNameWithoutExtension(layoutName);
            ProfileManager pm = (ProfileManager)(ComponentToolbox.GetComponent("ProfileManager") as ProfileManager);
            string saveFile;
            if (pm == null || pm.Name == null || pm.Name.Equals(String.Empty))
            {
                saveFile = Path.Combine(ProductInfo.LayoutsPath, tmpLayout + ".nsl");
            }
            else
            {
                saveFile = Path.Combine(ProductInfo.ProfilesPath, pm.Name);
                saveFile = Path.Combine(saveFile, tmpLayout + ".nsl");
            }

            // look if this is a 'built-in' layout like "Weather Forecast", "Weather Measurements", etc.
            string ext = "nsl";
            FileFinder.FindFiles(ProductInfo.DefaultLayoutsPath, ext, false);

            // Only the first match matters, hence the break.
            foreach (string userLayout in LayoutManager.GetDefaultLayoutNames())
            {
                string userLayoutName = userLayout;
                if (tmpLayout.Equals(userLayoutName, StringComparison.CurrentCultureIgnoreCase))
                {
                    saveFile = Path.Combine(ProductInfo.LayoutsPath, tmpLayout + ".nsl");
                    break;
                }
            }
            return saveFile;
        }

        /// <summary>
        /// Reloads only when the named layout is the open one, compared case-insensitively against
        /// the stored name. For any other name it does nothing and reports true.
        /// </summary>
        public bool ReloadLayout(bool saveFirst, String layoutName)
        {
            if (String.Compare(mLayout.Name, layoutName, true) == 0)
                return ReloadLayout(saveFirst);
            return true;
        }

        //This method re-open current layout.
        public bool ReloadLayout(bool saveFirst)
        {
            // OpenLayout also calls SaveLayout before loading, so a dirty layout is written here
            // either way.
            if (saveFirst)
            {
                SaveLayout();
            }
            string name;
            // The layout to reopen is chosen in this order: the open layout, then the manager's
            // default, then the first available layout.
            if (mLayout != null)
            {
                name = mLayout.Name;
            }
            else if (mManager.DefaultLayout != null)
            {
                name = mManager.DefaultLayout;
            }
            else
            {
                name = null;
            }
            if (name == null)
            {
                // Indexes the first available layout, so the manager's list must not be empty when
                // there is neither an open nor a default layout.
                name = mManager.AvailableLayouts[0].Name;
            }
            return OpenLayout(name);
        }

        /// <summary>
        /// Once tabs exist, this only moves the tab selection forward by tab index and reports
        /// true; layouts are opened from mTabs_SelectedTabPageChanged. Before the tabs exist, it
        /// restores the embedded layouts and opens the first available one, returning false when
        /// there is none.
        /// </summary>
        public bool NextLayout()
        {
            if (mTabs != null && mTabs.TabPages != null)
            {
                mTabs.MoveToNext(IXLATORTabControl.TabOrder.Index);
                return true;
            }

            mManager.RestoreEmbeddedLayouts();

            LayoutManager.LayoutElement[] layouts = mManager.AvailableLayouts;
            if (layouts == null || layouts.Length == 0)
            {
                return false;
            }

            return OpenLayout(layouts[0].Name);
        }

        /// <summary>
        /// Unlike NextLayout, there is no fallback before the tabs exist; it simply reports false.
        /// </summary>
        public bool PreviousLayout()
        {
            if (mTabs != null && mTabs.TabPages != null)
            {
                mTabs.MoveToPrevious(IXLATORTabControl.TabOrder.Index);
                return true;
            }

            return false;
        }

        public Form Form
        {
            get
            {
                return mForm;
            }
        }

        /// <summary>
        /// Forwards subscriptions to the window's Load event. Handlers added here run after
        /// mForm_Load, which the constructor attached first, so they see the default layout already
        /// opened.
        /// </summary>
        public event EventHandler Load
        {
            add
            {
                mForm.Load += value;
            }
            remove
            {
                mForm.Load -= value;
            }
        }

        /// <summary>
        /// Opens by a fixed layout name and reports false when the manager has no element with that
        /// name.
        /// </summary>
        public bool OpenClassicLayout()
        {
            return OpenLayout("Planning");
        }

        /// <summary>
        /// Recolours the open layout and reapplies the project formatting to the tab strip; either
        /// part is skipped when it does not exist yet.
        /// </summary>
        public void UpdateColors()
        {
            if (mLayout != null)
            {
                mLayout.UpdateColors();
            }

            if (mTabs != null)
            {
                ProjectAppearance.FormatControl(mTabs);
            }
        }

        /// <summary>
        /// Looks up the page by the layout's base name, so a full path or a name with an extension
        /// is accepted. Requires the tabs to exist, and does nothing when no page matches.
        /// </summary>
        public void DeleteTab(string layout)
        {
            string name = System.IO.Path.GetFileNameWithoutExtension(layout);
            IXLATORTabPage toRemove = mTabs.TabPages.GetTabPageByName(name);
            if (toRemove != null)
            {
                mTabs.TabPages.Remove(toRemove);
            }
        }

        /// <summary>
        /// Rebuilds the tab strip from the manager's list. It picks the layout to select, forces
        /// one layout visible if none is, orders layouts by their stored Index, and reuses or
        /// creates one page per visible layout in that order. It then drops surplus pages and
        /// selects, and if necessary opens, the chosen layout.
        /// </summary>
        public void UpdateTabs()
        {
            LayoutManager.LayoutElement[] layouts = mManager.AvailableLayouts;
            bool visible = false;
            string selected = null;
            if (mLayout != null)
                selected = mLayout.Name;

            LayoutManager.LayoutElement element = null;

            // The open layout stays selected only if the manager still has an element for it and
            // that element is visible.
            if (selected != null)
            {
                element = mManager.GetLayoutElement(selected);
            }

            if (element == null || !element.Visible)
            {
                selected = null;
            }

            // visible records whether any layout is visible. When the open layout was dropped, the
            // first visible layout in list order becomes the selection.
            for (int i = 0; i < layouts.Length; i++)
            {
                visible |= layouts[i].Visible;

                if (layouts[i].Visible && selected == null)
                    selected = layouts[i].Name;
            }

            // With nothing visible, the default layout is made visible and selected, or the first
            // listed layout when the default has no element. While layouts exist, the strip
            // therefore ends up with at least one page.
            if (!visible)
            {
                if (layouts != null && layouts.Length >= 1)
                {
                    LayoutManager.LayoutElement classic = mManager.GetLayoutElement(mManager.DefaultLayout);
                    if (classic == null)
                    {
                        classic = layouts[0];
                    }
                    classic.Visible = true;
                    selected = classic.Name;
                }
            }

            //take the layouts, and put them in the order that the user specified
            int tabCount = 0;
            IXLATORTabPage page;

            int numOrderable = 0;
            LayoutManager.LayoutElement[] orderedLayouts;
            try
            {
                // Index -1 marks a layout without a tab position. When every layout has -1, list
                // order is kept. Otherwise only indexed layouts are placed, each in the slot named
                // by its Index, in an array of numOrderable slots. For example, indexes 1, -1 and
                // 0 give the two-slot array [third, first], and the -1 layout gets no tab.
                ArrayList unOrderable = new ArrayList();
                for (int i = 0; i < layouts.Length; i++)
                {
                    LayoutManager.LayoutElement layout = layouts[i];

                    if (layout.Index == -1)
                    {
                        unOrderable.Add(layout);
                    }
                    else
                    {
                        numOrderable += 1;
                    }
                }

                if (unOrderable.Count == layouts.Length)
                {
                    orderedLayouts = layouts;
                }
                else
                {
                    orderedLayouts = new LayoutManager.LayoutElement[numOrderable];
                }

                // An Index at or beyond the number of indexed layouts, such as indexes 0 and 2
                // with two indexed layouts, throws IndexOutOfRangeException. The catch then falls
                // back to list order.
                for (int i = 0; i < layouts.Length; i++)
                {
                    LayoutManager.LayoutElement layout = layouts[i];
                    if (layout.Index != -1)
                    {
                        orderedLayouts[layout.Index] = layout;
                    }

                }
            }
            catch (Exception e)
            {
                //problems ordering the layouts... ignore
                orderedLayouts = layouts;
                ErrorLog.Add(e, "LayoutController.UpdateTabs(): Exception when ordering layouts.");
            }

            for (int i = 0; i < orderedLayouts.Length; i++)
            {

                LayoutManager.LayoutElement layout = (LayoutManager.LayoutElement)orderedLayouts[i];

                // A null slot comes from duplicate indexes. Two layouts both at Index 0 fill slot
                // 0 twice, the later one winning, and leave slot 1 empty; the gap is logged and
                // skipped.
                if (layout == null)
                {
                    ErrorLog.Add("LayoutController.UpdateTabs()", "Warning: layout is null, i=" + i + ", orderedLayouts.Length=" + orderedLayouts.Length);
                    continue;
                }
                string tabName = Path.GetFileNameWithoutExtension(layout.Name);
                // Only visible layouts get pages. tabCount counts them and is also the position of
                // the next page to fill, so existing pages are reused in place and renamed rather
                // than recreated.
                if (layout.Visible)
                {
                    if (mTabs.TabPages.Count <= tabCount)
                    {
                        //create a new tab
                        page = new IXLATORTabPage(tabName);

                        page.Name = layout.Name;
                        int blah = mTabs.TabPages.Add(page);
                    }
                    else
                    {

                        //use existing tab
                        page = mTabs.TabPages[tabCount];
                    }
                    page.Name = layout.Name;
                    page.Tab.Text = tabName;
                    tabCount++;
                }
            }

            //check and see if we have more tabs than layouts... get rid of extra tabs
            while (mTabs.TabPages.Count > tabCount)
            {
                // Pages at or beyond tabCount belong to no visible layout and are removed one at a
                // time from the end.
                mTabs.TabPages[mTabs.TabPages.Count - 1].Name = "";
                mTabs.TabPages[mTabs.TabPages.Count - 1].Tab.Text = "";
                mTabs.TabPages.RemoveAt(mTabs.TabPages.Count - 1);
            }

            mTabs.ResizeTabs();
            ProjectAppearance.FormatControl(mTabs);
            // SetSelectedTab does nothing while no layout is open, which is the case during the
            // first fill from CreateTabs.
            SetSelectedTab(selected);
            if (mLayout != null)
            {
                if (selected != null)
                {
                    // An ordinal, case-sensitive string comparison, unlike the case-insensitive
                    // name comparisons elsewhere in this class; any difference reopens the
                    // selected layout.
                    if (selected != mLayout.Name)
                    {
                        OpenLayout(selected);
                    }
                }
            }
            UpdateCaption();
        }

        /// <summary>
        /// Writes the current tab order into each layout's Index. A visible layout with a page gets
        /// that page's position, a visible one without a page gets the next number after the
        /// existing pages, and a hidden one gets -1. With pages A and B and a new visible layout C,
        /// C gets Index 2. UpdateTabs later reads these indexes.
        /// </summary>
        public void UpdateLayoutOrder()
        {
            LayoutManager.LayoutElement[] layouts = mManager.AvailableLayouts;

            int currentValue = mTabs.TabPages.Count;

            for (int i = 0; i < layouts.Length; i++)
            {
                LayoutManager.LayoutElement layout = layouts[i];
                string tabName = Path.GetFileNameWithoutExtension(layout.Name);
                if (layout.Visible)
                {
                    IXLATORTabPage temp = mTabs.TabPages.GetTabPageByName(tabName);
                    if (temp == null)
                    {
                        layout.Index = currentValue;
                        currentValue++;
                    }
                    else
                    {
                        layout.Index = mTabs.TabPages.IndexOf(temp);
                    }
                }
                else
                {
                    layout.Index = -1;
                }
            }
        }


        /// <summary>
        /// Called once from mForm_Load, before any layout is open. The selection and removal
        /// handlers are attached only after the first UpdateTabs, so the initial fill cannot open a
        /// layout through them.
        /// </summary>
        private void CreateTabs()
        {
            mTabs = new LayoutTabs(this);
            mTabs.Dock = DockStyle.Bottom;
            UpdateTabs();
            if (mLayout != null)
            {
                SetSelectedTab(mLayout.Name);
            }
            mTabs.SelectedTabPageChanged += new EventHandler(mTabs_SelectedTabPageChanged);
            mTabs.TabPageRemoved += new IXLATORTabControl.TabPageRemovedDelegate(mTabs_TabPageRemoved);

            // At 96 DPI the factor is 1 and the status bar is 100 pixels wide. At 144 DPI it is
            // 1.5, giving a width of 150 and a tab height of Math.Round(37.5) = 38, because
            // Math.Round rounds halves to even.
            double dpiFactor = mTabs.CreateGraphics().DpiX / 96;

            mStatusBar = new LayoutStatusBar();
            mStatusBar.BorderStyle = BorderStyle.Fixed3D;
            mStatusBar.Dock = DockStyle.Right;
            mStatusBar.Width = (int)(100 * dpiFactor);

            mTabPanel = new Control();
            int tmpheight = (int)Math.Round(25 * dpiFactor);
            mTabPanel.Height = tmpheight;
            mTabPanel.Controls.Add(mTabs);
            mTabPanel.Controls.Add(mStatusBar);
            mTabs.Height = tmpheight;
            mTabs.TabHeight = tmpheight;
            // The panel is two pixels taller than the tabs and the status bar two pixels shorter.
            // At 96 DPI that gives 27 for the panel, 25 for the tabs and 23 for the status bar.
            mTabPanel.Height = tmpheight + 2;
            mStatusBar.Height = mTabs.Height - 2;

            mTabPanel.Dock = DockStyle.Bottom;
            mForm.Controls.Add(mTabPanel);

            // The toolbar is created only when requested, which ToolbarVisible relies on.
            if (mShowToolbar)
            {
                mToolbarPanel = new WPFToolbarWrapper();
                mToolbarPanel.Dock = DockStyle.Top;
                mForm.Controls.Add(mToolbarPanel);
            }
        }

        /// <summary>
        /// First syncs the chart-boundary toggle with the newly selected layout, only logging any
        /// failure. It then opens the selected page's layout unless that layout is already open,
        /// comparing names case-insensitively. A wait cursor shows on the tab while this runs.
        /// </summary>
        private void mTabs_SelectedTabPageChanged(object sender, EventArgs e)
        {
            if (ProductInfo.ChartUpdaterModuleAssociated == true)
            {
                try
                {
                    SetShowChartBoundariesToggleButton(this.Manager.GetLayoutElement(this.mTabs.SelectedTabPage.Name));
                }
                catch (Exception exc)
                {
                    ErrorLog.Add(exc, "LayoutController.mTabs_SelectedTabPageChanged");
                }
            }

            Tab page = null;
            if (mTabs != null)
                if (mTabs.SelectedTabPage != null)
                    page = mTabs.SelectedTabPage.Tab;

            if (page != null)
                page.Cursor = Cursors.WaitCursor;

            if (mLayout == null)
            {
                // The open result is not checked; the selected page stays selected either way.
                bool openTest = OpenLayout(mTabs.SelectedTabPage.Name);
            }
            else
            {
                string name = mLayout.Name;

                if (String.Compare(name, mTabs.SelectedTabPage.Name, true) != 0)
                {
                    bool openTest2 = OpenLayout(mTabs.SelectedTabPage.Name);
                }
            }

            if (page != null)
            {
                page.Cursor = Cursors.Default;
            }
        }

        #region Chart Updater Layout Boundaries

        /// <summary>
        /// Finds the main toolbar item whose action is the chart-outline action. When the chart
        /// updater module is associated, it clicks that item to turn outlines on for a layout named
        /// Chart Updater or flagged ShowChartBoundaries, and off for any other layout. Each click
        /// happens only when the boundary manager's visibility disagrees with the target state.
        /// Returns the button's checked state after any click, or false when the element or the
        /// button is missing.
        /// </summary>
        private bool SetShowChartBoundariesToggleButton(LayoutManager.LayoutElement theLayoutElement)
        {
            if (theLayoutElement == null)
            {
                return false;
            }
            BCToolbar toolbar = (BCToolbar)ComponentToolbox.GetComponent("MainToolbar");
            AlreRo.Products.MapCruiser.Application.ToolbarPanel.ToolbarItem[] itemArray = toolbar.Items;
            AlreRo.Products.MapCruiser.Application.ToolbarPanel.ToolbarItem toggleButton = null;
            foreach (AlreRo.Products.MapCruiser.Application.ToolbarPanel.ToolbarItem item in itemArray)
            {
                if (item.CurrentButton.ActionName != null)
                {
                    if (item.CurrentButton.ActionName.Equals("Action.ShowChartUpdaterChartOutlines"))
                    {
                        toggleButton = item;
                        break;
                    }
                }
            }

            if (ProductInfo.ChartUpdaterModuleAssociated == true)
            {
                ChartBoundaryManager cbm = (ChartBoundaryManager)ComponentToolbox.GetComponent("ChartBoundaryManager");

                // Turn-on case: the button is unchecked, the layout wants outlines, and the
                // manager is hidden. For example, switching to a layout with ShowChartBoundaries
                // true while outlines are off.
                if (toggleButton != null && toggleButton.CurrentButton.IsChecked == false && ((System.IO.Path.GetFileNameWithoutExtension(theLayoutElement.Name) == "Chart Updater") || (theLayoutElement.ShowChartBoundaries)))
                {
                    if (!cbm.IsVisible)
                    {
                        toggleButton.CurrentButton.ToolbarItem_Click(null, ActionEventArgs.Empty);
                        return toggleButton.CurrentButton.IsChecked;
                    }
                }
                // Turn-off case: the button is checked, the layout is neither Chart Updater nor
                // flagged, and the manager is still visible.
                if (toggleButton != null && toggleButton.CurrentButton.IsChecked == true && ((System.IO.Path.GetFileNameWithoutExtension(theLayoutElement.Name) != "Chart Updater") && (theLayoutElement.ShowChartBoundaries == false)))
                {
                    if (cbm.IsVisible)
                    {
                        toggleButton.CurrentButton.ToolbarItem_Click(null, ActionEventArgs.Empty);
                        return toggleButton.CurrentButton.IsChecked;
                    }
                }
            }
            if (toggleButton != null)
            {
                return toggleButton.CurrentButton.IsChecked;
            }
            return false;
        }

        #endregion Chart Updater Layout Boundaries

        /// <summary>
        /// Keeps the profile layout list in step with a closed tab. It finds the list box item
        /// whose fourth child label shows the page's file name, unchecks that item's first-child
        /// toggle, then hides the layout in the manager.
        /// </summary>
        private void mTabs_TabPageRemoved(IXLATORTabPage tp)
        {
            ProfileLayoutManager pManager = (ProfileLayoutManager)ComponentToolbox.GetComponent("ProfileLayoutManager") as ProfileLayoutManager;

            // The freshly created list box is a placeholder that is kept only if the lookup
            // throws. The loop then runs over an empty list, and only the hide below happens.
            System.Windows.Controls.ListBox lb = new System.Windows.Controls.ListBox();
            try
            {
                lb = pManager.FindName("MyLayoutsListBox") as System.Windows.Controls.ListBox;
            }
            catch
            {
                ErrorLog.Add("Trying to remove a tab " + Path.GetFileName(tp.Name) + " but couldn't the list box");
            }

            String lbiLayoutName = System.IO.Path.GetFileName(tp.Name);
            System.Windows.Controls.Primitives.ToggleButton tb = null;
            foreach (object lbi in lb.Items)
            {
                System.Windows.Controls.ListBoxItem item = (System.Windows.Controls.ListBoxItem)lbi;
                System.Windows.Controls.StackPanel sp = item.Content as System.Windows.Controls.StackPanel;
                String itemLayoutName = "";
                try
                {
                    // Items with fewer than four children keep an empty name and cannot match a
                    // nonempty page name.
                    if (sp.Children.Count > 3)
                        itemLayoutName = ((System.Windows.Controls.Label)sp.Children[3]).Content.ToString();
                }
                catch
                {
                    ErrorLog.Add("Unable to retrieve the name of the layout to be removed");
                }
                if (itemLayoutName == lbiLayoutName)
                {
                    tb = sp.Children[0] as System.Windows.Controls.Primitives.ToggleButton;
                    break;
                }
            }
            if (tb != null)
                tb.IsChecked = false;

            // Hides the layout by the page's Name, which UpdateTabs and SetSelectedTab set to the
            // full layout name.
            mManager.HideLayout(tp.Name);
        }

        /// <summary>
        /// Selects the page whose Name equals name, ignoring case. When none matches, it adds a
        /// page titled with the base file name. It does nothing before a layout is open or the tabs
        /// exist.
        /// </summary>
        private void SetSelectedTab(string name)
        {
            if (mLayout != null)
            {
                if (mTabs != null)
                {
                    IXLATORTabPage found = null;

                    foreach (IXLATORTabPage page in mTabs.TabPages)
                    {
                        if (String.Compare(page.Name, name, true) == 0)
                        {
                            found = page;
                            break;
                        }
                    }
                    if (found == null)
                    {
                        string tabName = Path.GetFileNameWithoutExtension(name);
                        found = new IXLATORTabPage(tabName);
                        found.Name = name;
                        mTabs.TabPages.Add(found);
                    }
                    mTabs.SelectedTabPage = found;
                }
            }
        }

        /// <summary>
        /// Renames a saved user layout file in the active profile's folder, or in LayoutsPath when
        /// there is no profile. It refuses empty names, default layouts, layouts without a saved
        /// file and names already in use. Only base names are compared and used, so Night.nsl and
        /// Night are the same name, and a rename that changes only case counts as already done.
        /// </summary>
        public bool RenameLayout(string oldName, string newName)
        {

            // Saving first makes the copied file include unsaved edits.
            SaveLayout();
            if (oldName == null || oldName.Length == 0 || newName == null || newName.Length == 0)
            {
                return false;
            }

            oldName = Path.GetFileNameWithoutExtension(oldName);
            newName = Path.GetFileNameWithoutExtension(newName);

            if (String.Compare(oldName, newName, true) == 0)
            {
                // no need to rename..
                return true;
            }

            if (mManager.HasDefaultLayout(oldName))
            {
                return false;
            }

            if (!mManager.HasSavedLayout(oldName))
            {
                return false;
            }

            if (mManager.HasLayout(newName))
            {
                MessageBox.Show("The layout name (" + newName + ") is already used.", "Invalid Layout Name");

                return false;
            }
            string oldFile, newFile;
            ProfileManager pm;
            string profilesFolder;
            // Path.Combine can throw for characters not allowed in paths; that case is reported to
            // the user as an invalid layout name.
            try
            {
                pm = (ProfileManager)(ComponentToolbox.GetComponent("ProfileManager") as ProfileManager);
                profilesFolder = ProductInfo.LayoutsPath;
                if (pm != null && !String.IsNullOrEmpty(pm.Name))
                {
                    profilesFolder = Path.Combine(ProductInfo.ProfilesPath, pm.Name);
                }

                oldFile = Path.Combine(profilesFolder, oldName + ".nsl");
                newFile = Path.Combine(profilesFolder, newName + ".nsl");
            }
            catch
            {
                MessageBox.Show("The layout name (" + newName + ") contains invalid characters.", "Invalid Layout Name");

                return false;
            }

            try
            {
                // The named layout's manager element gets the full new path before the file is
                // moved; the windows showing it follow below.
                LayoutManager.LayoutElement le = mManager.GetLayoutElement(oldName);
                le.Name = newFile;

                // copy
                File.Copy(oldFile, newFile);

                // delete old
                File.Delete(oldFile);

                mManager.UpdateList(false);

                // update other layouts that might refer to this layout..
                LayoutController[] all = mManager.GetAll();
                // Every controller of the manager whose open layout's stored name matches the old
                // file path, ignoring case, takes the new path. Every controller then rebuilds its
                // tabs.
                for (int i = 0; i < all.Length; i++)
                {
                    LayoutController lc = all[i];
                    if (lc.mLayout != null && String.Compare(lc.mLayout.Name, oldFile, true) == 0)
                    {
                        lc.mLayout.Name = newFile;
                    }
                    lc.UpdateTabs();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds the caption from the fixed title text, the profile name and the layout's base
        /// name. It appends the own-ship name when the AIS manager is connected and knows a name
        /// other than empty or N/A. Both updates are posted with BeginInvoke, so they run later on
        /// the window's thread in posting order, the ship name after the base text. BeginInvoke
        /// needs the window handle to exist.
        /// </summary>
        public void UpdateCaption()
        {
            if (mLayout != null)
            {
                ProfileManager pm = (ProfileManager)(ComponentToolbox.GetComponent("ProfileManager") as ProfileManager);
                string profName = String.Empty;
                if (pm != null)
                    profName = pm.Name;
                mForm.BeginInvoke(new MethodInvoker(delegate()
                {
                    // mLayout is read when this delegate runs, not when it is posted.
                    mForm.Text = "AlreRo Argus - Profile: " + profName + " - " + System.IO.Path.GetFileNameWithoutExtension(mLayout.Name);
                }
                ));

                AISManager aisMan = (AISManager)(ComponentToolbox.GetComponent("AISManager"));
                if (aisMan != null)
                {
                    if (aisMan.OwnShipInfo.Name != null)
                    {
                        if (!aisMan.OwnShipInfo.Name.Equals(String.Empty) && !aisMan.OwnShipInfo.Name.Equals("N/A"))
                        {
                            if (aisMan.IsConnected)
                            {
                                mForm.BeginInvoke(new MethodInvoker(delegate()
                                    {

                                        // Appends to whatever Text holds when this runs, which is
                                        // the base caption posted just before it.
                                        mForm.Text = mForm.Text + " - " + aisMan.OwnShipInfo.Name;
                                    }
                                    ));
                            }
                        }
                    }
                }
            }
            else
            {
                // With no layout open, the caption is set directly to the fixed title alone.
                if (mForm != null)
                    mForm.Text = "AlreRo Argus";
            }
        }

        public String LayoutName
        {
            get
            {
                if (mLayout != null)
                {
                    return mLayout.Name;
                }

                return null;
            }
            // Renames only the in-memory layout and requires one to be open; no file is moved.
            set
            {
                mLayout.Name = value;
            }
        }

        public Color LayoutBackColor
        {
            get
            {
                return mLayout.BackColor;
            }
        }

        public LayoutManager Manager
        {
            get
            {
                return this.mManager;
            }
        }

        public Color LayoutForeColor
        {
            get
            {
                return mLayout.ForeColor;
            }
        }

        /// <summary>
        /// Asks the manager to create a layout and renumbers tab positions so the new layout is
        /// appended after the existing pages. It then opens the new layout, returning false when
        /// the manager supplies no name.
        /// </summary>
        public bool NewLayout()
        {
            string name = mManager.NewLayout();

            if (name != null)
            {
                UpdateLayoutOrder();
                return OpenLayout(name);
            }
            return false;
        }

        /// <summary>
        /// Reserves a new file from the manager and refreshes the manager's lists and tabs. It then
        /// writes the currently open layout into that file and opens the copy.
        /// </summary>
        public bool CloneLayout(string originalLayout)
        {
            FileStream file = mManager.GetNewLayoutFile();
            if (file == null)
                return false;
            // Only the path is kept; the stream is closed before the layout is written to that
            // path.
            string name = file.Name;
            file.Close();

            mManager.UpdateList(false);
            mManager.UpdateTabs();

            LayoutParser.Write(name, this.mLayout, true);

            if (name != null)
            {
                UpdateLayoutOrder();
                return OpenLayout(name);
            }
            return false;
        }

        public Layout Layout
        {
            get
            {
                return mLayout;
            }
        }

        /// <summary>
        /// Opens a layout by its manager name. It saves the current layout if dirty, resolves the
        /// manager element, and reads the profile-specific copy when that file exists, otherwise
        /// the element's own path. It clears the old layout and loads the new one into the window.
        /// On success it wires dirty tracking, colours, caption and tab selection, then raises
        /// Changed.
        /// </summary>
        public bool OpenLayout(string name)
        {
            SaveLayout();

            ProgramColors progColors;
            try
            {
                // A missing or failing colour component is ignored, and the window keeps its
                // current background.
                progColors = (ProgramColors)(ComponentToolbox.GetComponent("ProgramColors") as ProgramColors);
                this.Form.BackColor = progColors.BackColor;
            }
            catch
            {
            }

            Stream stream;
            string loadedFile;

            LayoutManager.LayoutElement le = mManager.GetLayoutElement(name);
            if (le == null)
            {
                return false;
            }

            // From here on, name is the element's stored name, normally a full path, rather than
            // the argument.
            name = le.Name;
            if (name == null)
            {
                return false;
            }

            try
            {
                // When the copy in the profile folder exists it wins. For a layout without a
                // profile copy, the element's own file is read.
                string saveFile = GetSaveFileName(name);

                if (File.Exists(saveFile))
                {
                    stream = File.OpenRead(saveFile);
                    loadedFile = saveFile;
                }
                else
                {
                    stream = File.OpenRead(name);
                    loadedFile = name;
                }
            }
            catch (FileNotFoundException fe)
            {
                ErrorLog.Add(fe, "LayoutController.OpenLayout");
                return false;
            }

            Layout oldLayout = mLayout;

            // While the new layout loads, anything asking this controller sees no open layout.
            mLayout = null;

            if (oldLayout != null)
            {
                // Detached before Clear, so the old layout's changes no longer reach
                // mLayout_PropertyChanged.
                oldLayout.PropertyChanged -= new PropertyHandler(mLayout_PropertyChanged);
                oldLayout.Clear();
            }

            // next.. load new..
            Layout layout = Layout.Load(this, mForm, stream, name, false);
            stream.Close();

            // search the layout file for the alarm panel
            StreamReader sr = new StreamReader(loadedFile);
            try
            {
                String data = sr.ReadToEnd();
                String[] datalines = data.Split(System.Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                foreach (String x in datalines)
                {
                    if (x.Contains("item=\"AlarmList\""))
                    {
                        AlarmManager am = (AlarmManager)(ComponentToolbox.GetComponent("AlarmManager"));
                        am.AllowAlarmDialogPopUpToggle = false;
                        break;
                    }
                }
            }
            finally
            {
                if (sr != null)
                    sr.Dispose();
            }

            // On failure the previous layout object is restored and the caption, tabs and dirty
            // flag are left untouched.
            if (layout == null)
            {
                mLayout = oldLayout;
                return false;
            }

            mLayout = layout;
            if (AlreRo.Common.Fundamental.Foundation.ProductInfo.ChartUpdaterModuleAssociated)
            {
                ChartBoundaryManager cbm =
                    (ChartBoundaryManager)ComponentToolbox.GetComponent("ChartBoundaryManager");
                LayoutManager.LayoutElement layoutElement = this.Manager.GetLayoutElement(this.mLayout.Name);

                // True exactly when the layout's ShowChartBoundaries flag and the boundary
                // manager's visibility differ, for example flag true with outlines hidden. Only
                // then are visibility and the toolbar toggle action updated.
                if (layoutElement.ShowChartBoundaries && !cbm.IsVisible ||
                    !layoutElement.ShowChartBoundaries && cbm.IsVisible)
                {
                    cbm.IsVisible = layoutElement.ShowChartBoundaries;
                    IAction chartUpdaterButton = Binder.GetAction("Action.ToggleShowChartBoundariesButton");
                    chartUpdaterButton.Execute("Chart Updater", ActionEventArgs.Empty);
                }
            }
            // Opening marks the element visible, so the next UpdateTabs gives it a page.
            le.Visible = true;
            UpdateColors();
            mLayout.PropertyChanged += new PropertyHandler(mLayout_PropertyChanged);
            UpdateCaption();

            // Set after UpdateCaption; the caption it posted already has no asterisk.
            mIsDirty = false;
            mForm.ForeColor = mLayout.ForeColor;
            mForm.BackColor = mLayout.BackColor;
            if (mTabs != null)
            {
                ProjectAppearance.FormatControl(mTabs);
            }
            // Adds a page for this layout if none matches its name, then selects it.
            SetSelectedTab(name);
            if (Changed != null)
            {
                Changed(this);
            }
            return true;
        }

        /// <summary>
        /// Returns quietly when both the colour component and the toolbar panel exist; otherwise
        /// logs which one is missing.
        /// </summary>
        private void Instance_ColorModeChanged(object sender, EventArgs e)
        {
            ProgramColors pc = (ProgramColors)(ComponentToolbox.GetComponent("ProgramColors") as ProgramColors);
            if (pc != null && mToolbarPanel != null)
            {
                return;
            }
            if (pc == null)
            {
                ErrorLog.Add("ProgramColors is null", "Instance_ColorModeChanged");
            }
            if (mToolbarPanel == null)
            {
                ErrorLog.Add("mToolbarPanel is null", "Instance_ColorModeChanged");
            }
        }

        private void SetProjectAppearanceColors()
        {
        }

        public LayoutStatusBar StatusBar
        {
            get { return mStatusBar; }
        }

        /// <summary>
        /// Refreshes the layout list before building the tabs so UpdateTabs sees current layouts.
        /// Tabs are built before the default layout opens so SetSelectedTab has pages to work with.
        /// Loaded is raised whether or not the open succeeded.
        /// </summary>
        private void mForm_Load(object sender, EventArgs e)
        {
            mManager.UpdateList(false);
            CreateTabs();

            bool b = OpenLayout(mManager.DefaultLayout);

            if (Loaded != null)
            {
                Loaded(this);
            }

            if (mMaximizeForm == true)
            {
                Form.WindowState = FormWindowState.Maximized;
                OnFormMaximized();
            }
        }

        private void OnFormMaximized()
        {
            if (FormMaximized != null)
                FormMaximized(mForm, EventArgs.Empty);
        }

        /// <summary>
        /// Raises Closed first, then writes any unsaved edits and clears the layout's contents.
        /// </summary>
        private void mForm_Closed(object sender, EventArgs e)
        {
            if (Closed != null)
            {
                Closed(this);
            }
            SaveLayout();
            if (this.mLayout != null)
            {
                this.mLayout.Clear();
            }
        }

        /// <summary>
        /// Full screen means borderless and maximized. A sizable maximized window reads false, and
        /// a borderless maximized one reads true.
        /// </summary>
        public bool FullScreen
        {
            get
            {
                bool normalBorder = this.mForm.FormBorderStyle == FormBorderStyle.Sizable;
                bool maximized = mForm.WindowState == FormWindowState.Maximized;
                bool ret = normalBorder ? false : maximized;
                return ret;
            }
            set
            {
                // Leaving full screen keeps the window maximized and only restores the sizable
                // border.
                if (!value)
                {
                    mForm.WindowState = FormWindowState.Maximized;
                    mForm.FormBorderStyle = FormBorderStyle.Sizable;
                }
                else
                {
                    // Passing through Normal before maximizing again makes the maximized bounds be
                    // recomputed for the borderless window.
                    mForm.WindowState = FormWindowState.Normal;
                    mForm.FormBorderStyle = FormBorderStyle.None;
                    mForm.WindowState = FormWindowState.Maximized;
                }
            }
        }

        private void mForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void mForm_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void mForm_Activated(object sender, EventArgs e)
        {
            if (Activated != null)
            {
                Activated(this);
            }
            if (mStatusBar != null)
            {
                mStatusBar.Init();
            }
        }

        /// <summary>
        /// Only the first change after a clean state sets the flag and adds the asterisk. Later
        /// changes do nothing until a save or an open clears the flag.
        /// </summary>
        private void mLayout_PropertyChanged(CellPanel panel, PropertyEventArgs args)
        {
            if (!mIsDirty)
            {
                ProfileManager pm = (ProfileManager)(ComponentToolbox.GetComponent("ProfileManager") as ProfileManager);
                string profName = String.Empty;
                if (pm != null)
                    profName = pm.Name;


                mIsDirty = true;
                string ncaption = "AlreRo Argus - Profile: " + profName + " - " + System.IO.Path.GetFileNameWithoutExtension(mLayout.Name) + "*";
                SetFormText(ncaption);
            }
        }

        private delegate void SetFormText_CommandedCallback(string newText);

        private void SetFormText(string newText)
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (this.mForm.InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, unlike the BeginInvoke posts
                // in UpdateCaption. The marshalled call re-enters this method and takes the else
                // branch.
                SetFormText_CommandedCallback d = new SetFormText_CommandedCallback(SetFormText);
                this.mForm.Invoke(d, new object[] { newText });
            }
            else
            {
                this.mForm.Text = newText;
            }
        }

        /// <summary> 
        /// This is layout main form
        /// </summary>
        /// 
        public class MsgForm : Form
        {
            #region Dll function, constants, and fields

            private const String USER32DLL = "user32.Dll";
            public const Int32 DBT_DEVTYP_DEVICEINTERFACE = 5;
            public const Int32 DEVICE_NOTIFY_WINDOW_HANDLE = 0;
            public const Int32 WM_DEVICECHANGE = 0x0219;
            public const Int32 DBT_DEVNODES_CHANGED = 7;
            public const Int32 DBT_DEVICEARRIVAL = 0x8000;
            public const Int32 DBT_DEVICEREMOVECOMPLETE = 0x8004;

            /// <summary>
            /// SetLastError makes Marshal.GetLastWin32Error report the reason after a failed call.
            /// </summary>
            [DllImport(USER32DLL, SetLastError = true)]
            private static extern IntPtr RegisterDeviceNotification(IntPtr hRecipient, IntPtr notificationFilter, Int32 flags);

            #endregion Dll function, constants, and fields

            #region MsgForm Constructor

            public MsgForm()
            {
            }

            #endregion MsgForm Constructor

            #region MsgForm Closing event and related process

            /// <summary>
            /// Before closing, gives the track being recorded a copy of the boat options shape,
            /// then asks for confirmation. A busy chart updater warning replaces the general exit
            /// confirmation. If not cancelled, it marks the application as shutting down, closes
            /// the real-time info windows and runs the settings comparison, which can still cancel
            /// the close and reset the shutting-down flag.
            /// </summary>
            protected override void OnClosing(CancelEventArgs e)
            {
                NavigationControllerManager nc = ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;
                if (nc != null)
                {
                    if (nc.IsRecording)
                    {
                        if (nc.TrackBeingRecorded != null)
                        {
                            if (AlreRo.Common.Interactive.Boat.Options.Instance != null)
                            {
                                if (AlreRo.Common.Interactive.Boat.Options.Instance.Shape != null)
                                {
                                    // Clone gives the recorded track its own shape object instead
                                    // of sharing the options' instance.
                                    nc.TrackBeingRecorded.Shape = AlreRo.Common.Interactive.Boat.Options.Instance.Shape.Clone()
                                                                  as AlreRo.Common.Modeling.Orienteering.GPSShape;
                                }
                            }
                        }
                    }
                }
                Option general = ComponentToolbox.GetComponent("GeneralOptions") as Option;
                ChartUpdaterMainControl cuMainControl = ComponentToolbox.GetComponent("ChartUpdaterManager") as ChartUpdaterMainControl;

                if (cuMainControl != null && cuMainControl.IsBusy == true)
                {
                    // The second button, No, is the default, so pressing Enter keeps the
                    // application open.
                    DialogResult result = MessageBox.Show("Chart Updater is busy updating your chart portfolio.  If you exit Argus now, some charts will not be updated this session.  Would you like to exit anyway?", "Chart Updater is busy", MessageBoxButtons.YesNo,
     MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2);

                    if (result == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
                else
                {
                    if (general != null && general.ConfirmExit)
                    {

                        DialogResult result = MessageBox.Show("Are you sure you want to Exit?", "AlreRo Argus Shutting Down", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        // Processes pending window messages after the dialog closes, before the
                        // decision is applied.
                        System.Windows.Forms.Application.DoEvents();
                        if (result == DialogResult.No)
                        {
                            e.Cancel = true;
                        }
                    }
                }
                if (!e.Cancel)
                {
                    // Set before the settings check so shutdown-aware code sees it during that
                    // check; set back if the check cancels.
                    ApplicationManager.ShuttingDown = true;
                    RealTimeInfoManager rtim = (RealTimeInfoManager)ComponentToolbox.GetComponent("RealTimeInfoManager");
                    if (rtim != null)
                        rtim.CloseAll();

                    bool valueCheck = CheckForSettingChanges();
                    if (!valueCheck)
                    {
                        e.Cancel = true;
                        ApplicationManager.ShuttingDown = false;
                    }
                }
                base.OnClosing(e);
            }

            /// <summary>
            /// Returns whether closing may proceed. It reloads profiles.xml, where a missing file
            /// leaves an empty ProfileData, and writes it back. It copies in the chart updater
            /// settings and saves the download history when that module is associated. It then
            /// compares each stored table with the live profile dataset. Differences go to a
            /// dialog: accepted changes are saved; otherwise profile name changes are saved and the
            /// result is false if the dialog was cancelled or closed. Any exception is logged and
            /// returns false, which cancels the close.
            /// </summary>
            private bool CheckForSettingChanges()
            {
                try
                {
                    // load profiles.xml and store in a dataset
                    ProfileData origProfiles = new ProfileData();
                    String fileLocation = Path.Combine(ProductInfo.ProfilesPath, "profiles.xml");

                    try
                    {
                        ProfileData pd = new ProfileData();
                        XmlReaderSettings readerSettings = new XmlReaderSettings();
                        // The reader rejects a DTD and resolves no external resources, so the file
                        // is parsed as plain XML.
                        readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                        readerSettings.XmlResolver = null;
                        using (FileStream profileStream = File.OpenRead(fileLocation))
                        using (XmlReader reader = XmlReader.Create(profileStream, readerSettings))
                        {
                            pd.ReadXml(reader);
                        }
                        // Replaced only after a complete read, so a failed read keeps the empty
                        // dataset.
                        origProfiles = pd;
                    }
                    catch (FileNotFoundException)
                    {
                        // nothing was originally stored here.. ok..
                    }

                    ProfileManager pf = ComponentToolbox.GetComponent("ProfileManager") as ProfileManager;
                    ProfileLayoutManager playoutMan = ComponentToolbox.GetComponent("ProfileLayoutManager") as ProfileLayoutManager;
                    DataSet origComponents = pf.GetCurrentProfileDataSet();
                    DataSet dsManagerOrig = playoutMan.GetManagerDataSet();

                    //Persist application settings(Individual user settings) to file
                    try
                    {
                        origProfiles.WriteXml(Path.Combine(ProductInfo.ProfilesPath, "profiles.xml"));
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Add(ex, "LayoutController.MsgForm.CheckForSettingChanges()");
                    }
                    // AcceptChanges marks every row unchanged, so later change tracking starts
                    // from the written state.
                    origProfiles.AcceptChanges();

                    DataTable dt = new DataTable();

                    DataColumn dtSettingTable = dt.Columns.Add("SettingTable");
                    DataColumn dtSettingName = dt.Columns.Add("SettingName");
                    DataColumn dtSettingProfile = dt.Columns.Add("Profile");
                    DataColumn dtSettingCurrValue = dt.Columns.Add("CurrentValue");
                    DataColumn dtSettingNewValue = dt.Columns.Add("NewValue");

                    SettingsOnClose soc = new SettingsOnClose();

                    if (ProductInfo.ChartUpdaterModuleAssociated)
                    {
                        // Clear then Merge replaces the stored chart updater settings with the
                        // profile layout manager's current ones. Both datasets must contain that
                        // table.
                        origProfiles.Tables["ChartUpdaterCHSSettings"].Clear();
                        origProfiles.Tables["ChartUpdaterCHSSettings"].Merge(dsManagerOrig.Tables["ChartUpdaterCHSSettings"]);
                    }

                    try
                    {
                        origProfiles.WriteXml(Path.Combine(ProductInfo.ProfilesPath, "profiles.xml"));
                    }
                    catch (Exception ex)
                    {
                        ErrorLog.Add(ex, "MsgForm.CheckForSettingChanges");
                    }
                    origProfiles.AcceptChanges();

                    if (AlreRo.Common.Fundamental.Foundation.ProductInfo.ChartUpdaterModuleAssociated)
                    { // Persist the CHS download history to the hard disk
                        ChartUpdaterMainControl cuMainControl = ComponentToolbox.GetComponent("ChartUpdaterManager") as ChartUpdaterMainControl;
                        if (cuMainControl != null)
                        {
                            DataTable downloadHistory = cuMainControl.DownloadHistory;
                            downloadHistory.WriteXml(Path.Combine(ChartUpdaterGlobals.ChartUpdaterFolder, "DownloadHistory.xml"));
                        }
                    }
                    // Every table except the chart updater settings is compared with the
                    // same-named table of the current profile dataset, passing the stored
                    // UnitOptions table as well. All differences collect in dt, whose five columns
                    // name the table, setting, profile, current value and new value.
                    foreach (DataTable dataTable in origProfiles.Tables)
                    {
                        if (dataTable.TableName != "ChartUpdaterCHSSettings")
                        {
                            DataTable differences = soc.Difference(origComponents.Tables[dataTable.TableName], dataTable, origProfiles.Tables["UnitOptions"]);
                            dt.Merge(differences);
                        }
                    }
                    if (dt.Rows.Count > 0)
                    {
                        DataRow oldRow = origComponents.Tables["GeneralOptions"].Rows.Find(pf.Name);
                        int oldIndex = origComponents.Tables["GeneralOptions"].Rows.IndexOf(oldRow);
                        soc.LoadChanges(dt);
                        Nullable<bool> returnValue = soc.ShowDialog();
                        DataTable changesToSave;
                        // When the dialog reports changes to save, they are saved and the method
                        // goes on to return true.
                        if (soc.AreThereChangesToSave)
                        {
                            DataTable changesToList = soc.ChangesToSave;
                            pf.UpdateDataSet(origProfiles);
                            try
                            {
                                pf.SaveAccepted(changesToList);

                            }
                            catch (Exception ex)
                            {
                                ErrorLog.Add(ex, "MsgForm.CheckForSettingChanges - SaveAccepted");
                            }
                            soc.ChangesToSave = null;
                            soc = null;
                        }
                        else
                        {
                            changesToSave = soc.ChangesToSave;
                            pf.SaveProfileNameChanges(changesToSave);
                            bool cancelClose = soc.DialogCanceledOrClosed;
                            soc.ChangesToSave = null;
                            soc = null;
                            // Without changes to save, closing proceeds unless the dialog was
                            // cancelled or closed.
                            return !cancelClose;
                        }
                    }
                    dt = null;
                    origComponents = null;
                    origProfiles = null;
                    dsManagerOrig = null;
                }
                catch (Exception ex)
                {
                    ErrorLog.Add(ex, "MsgForm.CheckForSettingChanges");
                    return false;
                }

                return true;
            }

            #endregion MsgForm Closing event and related process

            /// <summary>
            /// Passes every message to the base window procedure unchanged.
            /// </summary>
            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Structs use sequential layout by default, so the fields keep this declaration order when
        /// marshalled.
        /// </summary>
        public struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public Int32 dbcc_size;
            public Int32 dbcc_devicetype;
            public Int32 dbcc_reserved;
            public Guid dbcc_classguid;
            public String dbcc_name;
        }

        /// <summary>
        /// The three fields follow the same sequential declaration order when marshalled.
        /// </summary>
        public struct DEV_BROADCAST_HDR
        {
            public Int32 dbch_size;
            public Int32 dbch_devicetype;
            public Int32 dbch_reserved;
        }
    }
}
