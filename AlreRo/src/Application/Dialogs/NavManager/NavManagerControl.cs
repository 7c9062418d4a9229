/*
 * A singleton WinForms control for the navigation-object manager dialog. On the left it shows a
 * tree of managers; the right side shows a folder list and a summary panel. The folder list is
 * rebound whenever the current tree node changes, and a toolbar strip is rebuilt for the kind of
 * node shown. Selection and focus events recompute which buttons are enabled and what the status
 * bar says. Most commands act on the selected list items when the list has focus, or on the whole
 * current folder when the tree has focus. The backup commands collect objects into a shared list
 * on background workers, then export them while a WPF progress window is shown.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Linq;

using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Viewable;
using AlreRo.Common.Interactive.CloudSync;
using AlreRo.Common.Interactive.ExportBin;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Viewable;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Fundamental.Utility.Modules;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Application.Actions;
using AlreRo.Components.ZenriTix;
using AlreRo.Common.Components.AutoDisplay.Printer;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Modules.DockingAddOn;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Components.Dialogs.NavManager;
using AlreRo.AlreRoWpfControls.WPFControls.NavManager;
using AlreRo.Common.Interactive.Dialogs;
using AlreRo.Common.Fundamental.Components;
using AlreRo.AlreRoWpfControls.WPFControls;
using AlreRo.Application.Layouts;
using AlreRo.ChartUpdaterLibrary.Controls;
using AlreRo.Products.MapCruiser.Dialogs;

namespace AlreRo.Application.Dialogs.NavManager
{
	/// <summary>
	/// The binder registration opens this control as an 800 by 600 modal dialog. Its Control value
	/// matches the name of the static Instance property below, which is the only way to get an
	/// instance because the constructor is private.
	/// </summary>
	[DialogBinder("Binder.Dialogs.NavManager", DefaultWidth = 800, DefaultHeight = 600, Modal = true, Control = "Instance")]
	public class NavManagerControl : UserControl, INavManagerControl
	{
        [Xenocode.Client.Attributes.RenameSymbol(false)]
		public static NavManagerControl Instance
		{
			get
			{
				// The control is created on first access only. Every later call returns the same
				// object, so each time the dialog opens it reuses the same fields, current node
				// and toolbar.
				if (mInstance == null)
				{
					mInstance = new NavManagerControl();
				}
                return mInstance;
			}
		}

		/// <summary>
		/// Restores list column widths from the "NavManagerColumnWidth" entry of the program state.
		/// Nothing happens if the entry is missing, is not a Hashtable, or the folder view has not
		/// been built yet.
		/// </summary>
		public void OnLoad(ProgramState ps)
		{
			Hashtable ht = ps["NavManagerColumnWidth"] as Hashtable;
			if (ht != null)
			{
				if (mFolderView != null)
				{
					mFolderView.SetColumnWidths(ht);
				}
			}
		}

		/// <summary>
		/// Mirror of OnLoad. It saves the folder view's column widths into the state table,
		/// creating an empty table when the state has none yet.
		/// </summary>
		public void OnClose(ProgramState ps)
		{
			Hashtable ht = ps["NavManagerColumnWidth"] as Hashtable;
			if (ht == null)
			{
				ht = new Hashtable();
			}
			if (ht != null && mFolderView != null)
			{
				mFolderView.SaveColumnWidths(ht);
			}

			// The table is written back even when the folder view is null. The first close
			// therefore always creates the entry that OnLoad reads on the next opening.
			ps["NavManagerColumnWidth"] = ht;
		}

		/// <summary>
		/// Builds the root object array handed to the Explorer, in this order: the map manager,
		/// eight named component managers, the optional dock and weather managers, three
		/// distance-tool singletons, the export bin, the trash bin, and then any module managers.
		/// </summary>
		private object[] GetManagers()
		{
			ArrayList managers = new ArrayList();
			managers.Add(ActionHelpers.MapManager);
			managers.AddRange(new object[] {
				ComponentToolbox.GetComponent("RouteManager"),
				ComponentToolbox.GetComponent("CorridorManager"),
				ComponentToolbox.GetComponent("MarkerManager"),
				ComponentToolbox.GetComponent("ZoneManager"),
				ComponentToolbox.GetComponent("TrackManager"),
				ComponentToolbox.GetComponent("TextAnnotationManager"),
				ComponentToolbox.GetComponent("LineAnnotationManager"),
				ComponentToolbox.GetComponent("CircleAnnotationManager") });

			// The dock and weather managers are only listed when their product modules are
			// associated. The casts throw if the registered component has another type, and pass a
			// null component through unchanged.
			if (ProductInfo.DockingModuleAssociated)
			{
				managers.Add((DockManager)ComponentToolbox.GetComponent("DockManager"));
			}
			if (ProductInfo.WeatherModuleAssociated)
			{
				managers.Add((GribWeatherManager)ComponentToolbox.GetComponent("GribWeatherManager"));
			}

			managers.Add(StraightLineDistanceManager.Instance);
			managers.Add(RangeCircleManager.Instance);
			managers.Add(ParallelIndexLineManager.Instance);
			managers.Add((ExportBin)ComponentToolbox.GetComponent("ExportBin"));
			managers.Add((AlreRo.Common.Interactive.Objects.TrashBin.TrashBin)ComponentToolbox.GetComponent("TrashBin"));

			// Module managers are only included when they also implement INavManagerObject. Other
			// managers that modules register are left out of the tree.
			IManager[] moduleManagers = ModuleManager.GetAllManagers();
			foreach (IManager manager in moduleManagers)
			{
				if (manager is INavManagerObject)
				{
					managers.Add(manager);
				}
			}

			// The ArrayList is copied into a plain object array because that is the type the
			// Explorer constructor takes.
			object[] result = new object[managers.Count];
			managers.CopyTo(result);
			return result;
		}

    	#region Static Data
    	/// <summary>
    	/// Backing field for the lazily created singleton returned by Instance.
    	/// </summary>
    	private static NavManagerControl mInstance;
    	#endregion

    	#region Public Instance Data
    	#endregion

    	#region Private Instance Data
		private System.ComponentModel.IContainer components;
		private NavManagerSummaryPanel mSummaryPanel;
		private StatusBar mStatusBar;
		private System.Windows.Forms.ToolTip mToolTip;
		/// <summary>
		/// Hosts the close toolbar and whichever button strip RefreshToolbar last built.
		/// </summary>
		internal ToolbarPanel mToolbarPanel;
		private System.Windows.Forms.Panel mMainControlsPanel;
		/// <summary>
		/// Built in the constructor from GetManagers; the Explorer property returns this field.
		/// </summary>
		internal Explorer mExplorer;
		private System.Windows.Forms.Panel mEditorPanel;
		private System.Windows.Forms.Panel mViewerPanel;
		private System.Windows.Forms.Panel mExplorerPanel;
		private System.Windows.Forms.Label mIconLabel;
		internal System.Windows.Forms.TextBox mObjectNameLabel;
		/// <summary>
		/// Created in the constructor rather than in InitializeComponent, because it needs the
		/// Explorer to exist first.
		/// </summary>
		internal FolderView mFolderView;

		/// <summary>
		/// The button set whose Toolbar is currently shown. RefreshToolbar replaces it with the
		/// freshly built mFolderButtons.
		/// </summary>
		private AlreRo.Common.Interactive.Dialogs.ToolbarButtons mButtons;
		/// <summary>
		/// Scratch set that AddButtons fills; RefreshToolbar creates a new one on every rebuild.
		/// </summary>
		private AlreRo.Common.Interactive.Dialogs.ToolbarButtons mFolderButtons;
		
		/// <summary>
		/// Shares mExplorerPanel with the tree. Whichever of the two sits in front decides folders
		/// mode or search mode, and DisableToolbars reads that from their z-order.
		/// </summary>
		private SearchControl mSearchControl;
		private System.Windows.Forms.Splitter mSplitter;
		private PushButton mMoveUpBtn;
		private PushButton mPreviousBtn;
		private PushButton mNextBtn;
		private PushButton mImportBtn;
		private PushButton mCreateBtn;
		private PushButton mAddGribBtn;
		private PushButton mDeleteBtn;
		private PushButton mViewBtn;
		private PushButton mPrintBtn;
		private PushButton mPrintPreviewBtn;
        private PushButton mPublishCorridorBtn;
        private PushButton mRevertCloudObjectBtn;
		
		private PushButton mExportToCCardBtn;
		private PushButton mExportNowBtn;
        private PushButton mExportToWebBtn;
        private PushButton mBackupUserButton;
        private PushButton mExportToCartBtn;
        private PushButton mFoldersBtn;
        private PushButton mSearchBtn;
		private PushButton mShowAllBtn;
		private PushButton mHideAllBtn;
		private PushButton mLockAllBtn;
		private PushButton mUnLockAllBtn;
		private PushButton mRestoreBtn;
		private PushButton mDetailsBtn;
		private PushButton mAddAttachmentsBtn;
        /// <summary>
        /// Replaced by a new instance whenever the colour mode changes.
        /// </summary>
        internal NavManagerToolbar mCloseToolbar;
        /// <summary>
        /// Shared between the backup worker threads and their completion handlers. The collect
        /// workers and BackupAllExportForUpdate append to it, and workerThread_ExportObjects swaps
        /// it for a new empty list.
        /// </summary>
        private volatile ArrayList exportList = new ArrayList();
        // (the WPF progress window, an EnterTextControl, kept as an object: a field of a WPF type
        // would keep the whole control from loading where WPF can't)
        private object mExportStatus;
        /// <summary>
        /// Default backup name built from today's day, month and year. BackupAllExport overwrites
        /// it with the output file chosen through ExportBin.GetOutputFile.
        /// </summary>
        private string mBackupAllFilename = "AlreRo Argus - Nav Manager Backup (" + DateTime.Today.Day + "-" + Convert.ToString(DateTime.Today.Month) + "-" + Convert.ToString(DateTime.Today.Year) + ")";
    	#endregion

    	#region Constructors
		private NavManagerControl()
		{
            ControlFP.controlFP();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // Both button sets start empty. RefreshToolbar later fills a new set through
            // AddButtons, using the button controls that CreateFolderToolbar creates next.
            mButtons = new AlreRo.Common.Interactive.Dialogs.ToolbarButtons();
            mFolderButtons = new AlreRo.Common.Interactive.Dialogs.ToolbarButtons();

            CreateFolderToolbar();
			
            // The panel is four pixels taller than the toolbar, matching the Padding(2) set in
            // InitializeComponent. For example, a 34 pixel toolbar gives a 38 pixel panel.
            mToolbarPanel.Height = mButtons.Toolbar.Height + 4;

			// Every show or hide reapplies the colours and rebuilds the toolbar for the current
			// node.
			VisibleChanged += new EventHandler(NavManagerControl_VisibleChanged);
			
			object[] managers = GetManagers();

			// The Explorer is given this control and the small icon list. It must exist before the
			// folder view is created below, because the Explorer property simply returns this
			// field.
			mExplorer = new Explorer(managers, ((IconManager)ComponentToolbox.GetComponent("IconManager")).SmallIconList, this );
  			// When the Explorer asks for a refresh, the folder list is refreshed first and then
  			// the whole tree.
  			mExplorer.RefreshExplorer += new EventHandler(mExplorer_RefreshExplorer);

            mCloseToolbar = new NavManagerToolbar();
            mToolbarPanel.Controls.Add(mCloseToolbar);
            
            Text = "NavManager";

            mIconLabel.ImageList = ((IconManager)ComponentToolbox.GetComponent("IconManager")).LargeIconList;
            mObjectNameLabel.SetScaledFont();

            // Uses the Explorer property, which is null until mExplorer has been assigned above.
            mFolderView = new FolderView(Explorer as Explorer);
            mFolderView.Dock = DockStyle.Fill;
            mFolderView.Location = new System.Drawing.Point(0, 0);
            mFolderView.Name = "mFolderView";
            mFolderView.Size = new System.Drawing.Size(408, 452);
            mFolderView.TabIndex = 1;
            mViewerPanel.Controls.Add(mFolderView);

            // The summary panel docks at the bottom of the viewer panel at 225 pixels high, and
            // the folder view fills the rest.
            mSummaryPanel = new NavManagerSummaryPanel();
            mSummaryPanel.Dock = DockStyle.Bottom;
            mSummaryPanel.Height = 225;
            mViewerPanel.Controls.Add(mSummaryPanel);
            // Needs mFolderView and the Explorer tree, so it can only run after both have been
            // created.
            FormatNavManager();
			
            BackColor = ProjectAppearance.ControlBackColor;
            mToolbarPanel.BackColor = ProjectAppearance.FormBackColor;

            mFolderView.BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;

            mSummaryPanel.BackColor = mFolderView.BackColor;

            // The search control is given the same folder view, so that view is where the search
            // works.
            mSearchControl = new SearchControl(mFolderView);
            mSearchControl.Dock = DockStyle.Fill;

            Explorer.TreeViewControl.Dock = DockStyle.Fill;

            mExplorerPanel.Controls.Add(mSearchControl);
            // Both controls fill the explorer panel. The tree is brought to the front, so the
            // dialog opens in folders mode.
            mExplorerPanel.Controls.Add(Explorer.TreeViewControl);

            Explorer.TreeViewControl.BringToFront();
			
            // Each change of list selection recomputes enabled buttons, the status text and the
            // summary panel.
            mFolderView.SelectedItemsChanged += new GlacialComponents.Controls.GlacialListView.GlacialListView.GLVSelectionChangedEventDelegate(mFolderView_SelectedItemsChanged);
            // Tree focus changes reuse the selection handler, so buttons that depend on tree focus
            // (delete, lock, show/hide) are re-evaluated when the tree gains or loses focus.
            Explorer.TreeViewControl.GotFocus += new EventHandler(TreeViewControl_GotFocus);
            Explorer.TreeViewControl.LostFocus += new EventHandler(TreeViewControl_LostFocus);

            mFolderView.LostFocus += new EventHandler(ListView_LostFocus);
            mFolderView.GotFocus += new EventHandler(ListView_GotFocus);

            // A single sunken panel that springs to the full width. Its placeholder text is
            // overwritten on the first selection update.
            mStatusBar = new StatusBar();
            mStatusBar.Panels.Add("One");
            mStatusBar.Panels[0].AutoSize = StatusBarPanelAutoSize.Spring;
            mStatusBar.Panels[0].Style = StatusBarPanelStyle.Text;
            mStatusBar.Panels[0].BorderStyle = StatusBarPanelBorderStyle.Sunken;
            mStatusBar.ShowPanels = true;
            mStatusBar.Panels[0].Text = "TESTING";

            Controls.Add(mStatusBar);

            // Every parent change re-checks for a hosting form so its Closing event can be hooked.
            ParentChanged += new EventHandler(NavManagerControl_ParentChanged);

            // Subscribes to colour mode changes on the shared options component. Dispose removes
            // this subscription.
            Option option = ((Option)ComponentToolbox.GetComponent("GeneralOptions"));
            option.ColorModeChanged += new EventHandler(Option_ColorModeChanged);
		}
        
        /// <summary>
        /// The colour mode event may be raised off the UI thread. The icon list, toolbar and tree
        /// colour updates therefore go through Invoke when the target control reports
        /// InvokeRequired, and run directly otherwise.
        /// </summary>
        private void Option_ColorModeChanged(object sender, EventArgs e)
        {
            if (mExplorer.TreeViewControl.InvokeRequired)
                mExplorer.TreeViewControl.Invoke((MethodInvoker)(() => {
                    mExplorer.TreeViewControl.ImageList = ((IconManager)ComponentToolbox.GetComponent("IconManager")).SmallIconList; }));
            else
                mExplorer.TreeViewControl.ImageList = ((IconManager)ComponentToolbox.GetComponent("IconManager")).SmallIconList;

            if (mToolbarPanel.InvokeRequired)
                mToolbarPanel.Invoke((MethodInvoker) (() => {
                    // A new NavManagerToolbar replaces the old one in the panel, and
                    // RefreshToolbar then rebuilds the button strip for the current node.
                    mToolbarPanel.Controls.Remove(mCloseToolbar);
                    mCloseToolbar = new NavManagerToolbar();
                    mToolbarPanel.Controls.Add(mCloseToolbar);
                    RefreshToolbar();}));
            else
            {
                mToolbarPanel.Controls.Remove(mCloseToolbar);
                mCloseToolbar = new NavManagerToolbar();
                mToolbarPanel.Controls.Add(mCloseToolbar);
                RefreshToolbar();
            }
            
            if (mFolderView != null)
                mFolderView.BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;

            if (mExplorer != null)
            {
                if (mExplorer.TreeViewControl != null)
                {
                    if (mExplorer.TreeViewControl.InvokeRequired)
                    {
                        object f = mExplorer.TreeViewControl.Invoke(
                            (MethodInvoker) (() => {
                                mExplorer.TreeViewControl.BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;
                            }));
                    }
                    else
                    {
                        mExplorer.TreeViewControl.BackColor = ((ProgramColors)ComponentToolbox.GetComponent("ProgramColors")).TextBackColor;                        
                    }
                }
            }
        }

		/// <summary>
		/// Delete runs the same path as the Delete button. F2 starts label editing on the selected
		/// tree node, which is cast to ViewableTreeNode.
		/// </summary>
		void INavManagerControl.KeyUp(Keys keys)
		{
			if (keys == Keys.Delete)
			{
				this.DeleteBtn_Click(this, new EventArgs());
			}
			else if (keys == Keys.F2)
			{
				((ViewableTreeNode)mExplorer.SelectedViewableTreeNode).BeginEdit();
			}
		}

		/// <summary>
		/// Reporting Delete as an input key sends it to this control's key handling instead of
		/// letting the dialog preprocess it.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (keyData == Keys.Delete)
			{
				return true;
			}
			return base.IsInputKey(keyData);
		}
		#endregion 


		/// <summary>
		/// Brings the tree back in front. It then reassigns the selected node through the
		/// ViewableTreeNode setter, which rebinds the list, the manager and the toolbar. If no node
		/// is selected, the list keeps its previous contents and is only refreshed.
		/// </summary>
		public void SwitchToFolders()
		{
            Explorer.TreeViewControl.BringToFront();
            Explorer.TreeViewControl.Refresh();
            if (Explorer.SelectedViewableTreeNode != null)
			{
				ViewableTreeNode = Explorer.SelectedViewableTreeNode;
			}
			mFolderView.RefreshFolderView();
		}

		/// <summary>
		/// Puts the search control in front and empties the folder view by clearing its manager and
		/// list, so the view shows nothing until a search fills it.
		/// </summary>
		public void SwitchToSearch()
		{
			mSearchControl.BringToFront();
			bool success = mSearchControl.Focus();
			mFolderView.Manager = null;
			mFolderView.FolderViewList = null;
			mFolderView.RefreshFolderView();
		}

		private void mFoldersBtn_Click(object sender,System.EventArgs e)
		{
			SwitchToFolders();
		}

		private void mSearchBtn_Click(object sender,System.EventArgs e)
		{
			SwitchToSearch();
		}

		/// <summary>
		/// Handler for the Explorer's refresh request; it also serves after a restore.
		/// </summary>
		private void mExplorer_RefreshExplorer(object sender, EventArgs e)
		{
			this.RefreshFolderView();
			mExplorer.RefreshAll();
		}
		
		/// <summary>
		/// Returns false whenever the list has focus. It returns true only when the tree has focus,
		/// and false when neither has it. GetObjects uses the answer to choose between the whole
		/// folder and the list selection.
		/// </summary>
		private bool IsFolder()
		{
			bool isFolder = false;

			if (mFolderView.Focused)
			{
				isFolder = false;
			}
			else if (ViewableTreeNode.Explorer.TreeViewControl.Focused)
			{
				isFolder = true;
			}
			return isFolder;
		}

		private void mLockAllBtn_Click(object sender,System.EventArgs e)
		{
			LockUnlockFolderContents(true);
		}

		private void mUnLockAllBtn_Click(object sender,System.EventArgs e)
		{
			LockUnlockFolderContents(false);
		}

		/// <summary>
		/// Passes each selected list item to the trash bin's Restore and ignores the results. The
		/// folder view and tree are then refreshed, with or without a selection.
		/// </summary>
		private void mRestoreBtn_Click(object sender,System.EventArgs e)
		{
			ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
			if (selectedItems != null)
			{
				foreach (ObjectBinItem item in selectedItems)
				{
					bool result = ((AlreRo.Common.Interactive.Objects.TrashBin.TrashBin)ComponentToolbox.GetComponent("TrashBin")).Restore(item);
				}
			}
			
			this.mExplorer_RefreshExplorer(sender, e);
		}

		/// <summary>
		/// Callers pass args as null when the tree loses focus, and args with NewValue false when
		/// the tree gains focus or the node changes. With a selection the status shows, for
		/// example, "3 Selected Objects". Null args show the first selected item in the summary. A
		/// newly selected item replaces the summary only when it is the sole selection.
		/// </summary>
		private void mFolderView_SelectedItemsChanged(object source,GlacialComponents.Controls.GlacialListView.GLVItemSelectionEventArgs args)
		{
			ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
			DisableToolbars(selectedItems);

			if (selectedItems != null)
			{
				if (selectedItems.Length > 0)
				{
					this.mStatusBar.Panels[0].Text = selectedItems.Length.ToString()+ " Selected Objects";
					ObjectBinItem item = null;

					// Reached from TreeViewControl_LostFocus, which passes null instead of event
					// data.
					if (args == null)
					{
						item = selectedItems[0];
						mSummaryPanel.Update(item);
					}
					else if (args.NewValue)
					{
						item = args.Item.Tag as ObjectBinItem;
						// With more than one item selected, the summary keeps whatever it showed
						// before.
						if (selectedItems == null || selectedItems.Length > 1)
						{
							//don't update
						}
						else
						{
							mSummaryPanel.Update(item);
						}
					}
					// With a selection, the clearing and item-count code below is skipped.
					return;
				}
			}

			// With no selection, the summary is emptied and the status shows the number of items
			// in the bound list, or "0 Objects" when no list is bound.
			if (mSummaryPanel != null)
			{
				mSummaryPanel.Update(null);
			}

			if (mFolderView.FolderViewList == null)
			{
				this.mStatusBar.Panels[0].Text = "0 Objects";
			}
			else
			{
				this.mStatusBar.Panels[0].Text = mFolderView.FolderViewList.ItemList.Count.ToString() + " Objects";
			}
		}

		/// <summary>
		/// Sets the enabled state of toolbar buttons from the selection, the list contents and
		/// focus. View and attachment need exactly one selected item, Restore needs at least one,
		/// and the two export buttons need the list to contain items whether or not any are
		/// selected.
		/// </summary>
		private void DisableToolbars(ObjectBinItem[] selectedItems)
		{
			bool hasSelectedItems = false;
			if (selectedItems != null)
			{
				if (selectedItems.Length > 0)
				{
					bool isShape = true;
					hasSelectedItems = true;
					for (int i = 0; i < selectedItems.Length; ++i)
					{
						ProjectedShape shape = selectedItems[i].ViewableObject as ProjectedShape;
						if (shape == null)
						{
							isShape = false;
							break;
						}
					}
					((BitmapButton)mUnLockAllBtn).Enabled = isShape && hasSelectedItems;
					((BitmapButton)mLockAllBtn).Enabled = isShape && hasSelectedItems;
				}
				((BitmapButton)mViewBtn).Enabled = (selectedItems.Length == 1);
				((BitmapButton)mAddAttachmentsBtn).Enabled = (selectedItems.Length == 1);
                ((BitmapButton)mRestoreBtn).Enabled = (selectedItems.Length > 0);
			}
			else
			{
				((BitmapButton)mViewBtn).Enabled = false;
				((BitmapButton)mAddAttachmentsBtn).Enabled = false;
				((BitmapButton)mRestoreBtn).Enabled = false;
			}

			// From here the lock, unlock, show, hide and delete buttons are reset and then decided
			// again. Their final state comes from this block, not from the shape test above.
			bool hasItems = mFolderView.Items.Count > 0;
			((BitmapButton)mExportNowBtn).Enabled = hasItems;
			((BitmapButton)mExportToCartBtn).Enabled = hasItems;

			((BitmapButton)mUnLockAllBtn).Enabled = false;
			((BitmapButton)mLockAllBtn).Enabled = false;
			((BitmapButton)mShowAllBtn).Enabled = false;
			((BitmapButton)mHideAllBtn).Enabled = false;
			((BitmapButton)mCreateBtn).Enabled = true;
			((BitmapButton)mAddGribBtn).Enabled = true;
			((BitmapButton)mDeleteBtn).Enabled = false;
			((BitmapButton)mPublishCorridorBtn).Enabled = true;
            ((BitmapButton)mRevertCloudObjectBtn).Enabled = true;
			// Any selection enables lock, unlock, show, hide and delete. Without a selection they
			// are enabled only while the tree has focus on a node, and the four bulk buttons also
			// need a non-empty list.
			if (hasSelectedItems)
			{
				((BitmapButton)mUnLockAllBtn).Enabled = true;
				((BitmapButton)mLockAllBtn).Enabled = true;
				((BitmapButton)mShowAllBtn).Enabled = true;
				((BitmapButton)mHideAllBtn).Enabled = true;
				((BitmapButton)mDeleteBtn).Enabled = true;
			}
			else if (Explorer.TreeViewControl.Focused)
			{
				if (Explorer.SelectedViewableTreeNode != null)
				{
					if (mFolderView.Items.Count > 0)
					{
						((BitmapButton)mUnLockAllBtn).Enabled = true;
						((BitmapButton)mLockAllBtn).Enabled = true;
						((BitmapButton)mShowAllBtn).Enabled = true;
						((BitmapButton)mHideAllBtn).Enabled = true;
					}
					((BitmapButton)mDeleteBtn).Enabled = true;
				}
			}
			
			// BringToFront moves a control to index 0, so the lower index is the control in front.
			// If search is in front, the Folders button is enabled and the Search button disabled,
			// and the reverse when the tree is in front.
			int indexOfSearch = mExplorerPanel.Controls.IndexOf(mSearchControl);
			int indexOfExplorer = mExplorerPanel.Controls.IndexOf(Explorer.TreeViewControl);

			if (indexOfSearch < indexOfExplorer)
			{
				((BitmapButton)mFoldersBtn).Enabled = true;
				((BitmapButton)mSearchBtn).Enabled = false;
			}
			else
			{
				((BitmapButton)mFoldersBtn).Enabled = false;
				((BitmapButton)mSearchBtn).Enabled = true;
			}
		}

		/// <summary>
		/// Passes event data with no item and NewValue false. The summary is left as it is, and the
		/// buttons are recomputed now that the tree has focus.
		/// </summary>
		private void TreeViewControl_GotFocus(object sender,EventArgs e)
		{
			this.mFolderView_SelectedItemsChanged(sender,new GlacialComponents.Controls.GlacialListView.GLVItemSelectionEventArgs(null,false,false));
		}

		private void ListView_LostFocus(object sender,EventArgs e)
		{

		}

		private void ListView_GotFocus(object sender,EventArgs e)
		{

		}

		/// <summary>
		/// Passes null event data, so with a selection the summary switches to the first selected
		/// item.
		/// </summary>
		private void TreeViewControl_LostFocus(object sender,EventArgs e)
		{
			this.mFolderView_SelectedItemsChanged(sender,null);
		}

		/// <summary>
		/// Reapplies colours and rebuilds the toolbar on every visibility change, so each opening
		/// reflects the current node and colours.
		/// </summary>
		private void NavManagerControl_VisibleChanged(object sender,EventArgs e)
		{
			this.FormatNavManager();
			RefreshToolbar();
		}

		/// <summary>
		/// Unsubscribes from the shared options component first, so it no longer calls into this
		/// control. The summary panel and folder view are disposed whether or not disposing is
		/// true.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            Option option = ((Option)ComponentToolbox.GetComponent("GeneralOptions"));
            option.ColorModeChanged -= new EventHandler(Option_ColorModeChanged);
            if (mSummaryPanel != null)
				mSummaryPanel.Dispose();
			if (mFolderView != null)
				mFolderView.Dispose();
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Sends the folder view, the tree and the splitter to ProjectAppearance.FormatControl with
		/// the text background option.
		/// </summary>
		private void FormatNavManager()
		{
			ArrayList controls = new ArrayList();
			Control[] buttons = this.Buttons;
			
            if (buttons != null)
            {
                controls.AddRange(controls);
            }

            controls.AddRange(new Control[] { mFolderView, Explorer.TreeViewControl, mSplitter });

			Control[] controlArray = new Control[controls.Count];
			controls.CopyTo(controlArray);
			ProjectAppearance.FormatControl(this,ProjectAppearance.FormatOptions.TextBackColor,controlArray);
			ProgramColors colors = (ProgramColors)ComponentToolbox.GetComponent("ProgramColors");
			// The list foreground colour and the tree colours are set after FormatControl, so
			// these values are the ones that remain.
			mFolderView.ForeColor = colors.ForeColor;

            Explorer.TreeViewControl.BackColor = colors.BackColor;
			Explorer.TreeViewControl.ForeColor = colors.ForeColor;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mMainControlsPanel = new System.Windows.Forms.Panel();
			this.mEditorPanel = new System.Windows.Forms.Panel();
			this.mViewerPanel = new System.Windows.Forms.Panel();
			this.mSplitter = new System.Windows.Forms.Splitter();
			this.mExplorerPanel = new System.Windows.Forms.Panel();
			this.mObjectNameLabel = new System.Windows.Forms.TextBox();
			this.mIconLabel = new System.Windows.Forms.Label();
			this.mToolbarPanel = new AlreRo.Application.Dialogs.NavManager.ToolbarPanel();
			this.mMainControlsPanel.SuspendLayout();
			this.mEditorPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mMainControlsPanel
			// 
			this.mMainControlsPanel.Controls.Add(this.mEditorPanel);
			this.mMainControlsPanel.Controls.Add(this.mSplitter);
			this.mMainControlsPanel.Controls.Add(this.mExplorerPanel);
			this.mMainControlsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mMainControlsPanel.Location = new System.Drawing.Point(0, 38);
			this.mMainControlsPanel.Name = "mMainControlsPanel";
			this.mMainControlsPanel.Size = new System.Drawing.Size(584, 456);
			this.mMainControlsPanel.TabIndex = 1;
			// 
			// mEditorPanel
			// 
			this.mEditorPanel.BackColor = System.Drawing.Color.Silver;
			this.mEditorPanel.Controls.Add(this.mViewerPanel);
			this.mEditorPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mEditorPanel.Location = new System.Drawing.Point(172, 0);
			this.mEditorPanel.Name = "mEditorPanel";
			this.mEditorPanel.Size = new System.Drawing.Size(412, 456);
			this.mEditorPanel.TabIndex = 2;
			// 
			// mViewerPanel
			// 
			this.mViewerPanel.BackColor = System.Drawing.Color.Silver;
			this.mViewerPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mViewerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mViewerPanel.Location = new System.Drawing.Point(0, 0);
			this.mViewerPanel.Name = "mViewerPanel";
			this.mViewerPanel.Size = new System.Drawing.Size(412, 456);
			this.mViewerPanel.TabIndex = 2;
			// 
			// mSplitter
			// 
            int width = 8;

			this.mSplitter.Location = new System.Drawing.Point(168, 0);
			this.mSplitter.Name = "mSplitter";
			this.mSplitter.Size = new System.Drawing.Size(width, 456);
			this.mSplitter.TabIndex = 3;
			this.mSplitter.TabStop = false;
			// 
			// mExplorerPanel
			// 
			this.mExplorerPanel.AutoScroll = true;
			this.mExplorerPanel.BackColor = System.Drawing.Color.White;
			this.mExplorerPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.mExplorerPanel.Location = new System.Drawing.Point(0, 0);
			this.mExplorerPanel.Name = "mExplorerPanel";
			this.mExplorerPanel.Size = new System.Drawing.Size(268, 456);
			this.mExplorerPanel.TabIndex = 0;
			// 
			// mObjectNameLabel
			// 
			this.mObjectNameLabel.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(206)), ((System.Byte)(221)));
			this.mObjectNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.mObjectNameLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mObjectNameLabel.Location = new System.Drawing.Point(50, 10);
			this.mObjectNameLabel.Multiline = true;
			this.mObjectNameLabel.Name = "mObjectNameLabel";
			this.mObjectNameLabel.ReadOnly = true;
			this.mObjectNameLabel.Size = new System.Drawing.Size(300, 40);
			this.mObjectNameLabel.TabIndex = 2;
			this.mObjectNameLabel.TabStop = false;
			// 
			// mIconLabel
			// 
			this.mIconLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.mIconLabel.Location = new System.Drawing.Point(8, 8);
			this.mIconLabel.Name = "mIconLabel";
			this.mIconLabel.Size = new System.Drawing.Size(32, 32);
			this.mIconLabel.TabIndex = 1;
			this.mIconLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mToolbarPanel
			// 
			this.mToolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mToolbarPanel.Location = new System.Drawing.Point(0, 0);
			this.mToolbarPanel.Name = "mToolbarPanel";
			this.mToolbarPanel.Padding = new System.Windows.Forms.Padding(2);
			this.mToolbarPanel.Size = new System.Drawing.Size(584, 38);
			this.mToolbarPanel.TabIndex = 0;
			// 
			// NavManagerControl
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(138)), ((System.Byte)(169)), ((System.Byte)(203)));
			this.Controls.Add(this.mMainControlsPanel);
			this.Controls.Add(this.mToolbarPanel);
			this.Name = "NavManagerControl";
			this.Size = new System.Drawing.Size(584, 494);
			this.mMainControlsPanel.ResumeLayout(false);
			this.mEditorPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		
		public void RefreshIconLabel()
		{
		}

    	/// <summary>
    	/// Returns the Explorer built in the constructor; it is null only while the constructor
    	/// runs.
    	/// </summary>
    	public Explorer Explorer
    	{
    		get
    		{
				return mExplorer;
    		}
    	}

    	/// <summary>
    	/// Getter returns the Explorer's current node, or null before the Explorer exists.
    	/// </summary>
    	public ViewableTreeNode ViewableTreeNode
    	{
    		get 
    		{
    			if ( mExplorer != null)
    			{
    				return mExplorer.CurrentViewableTreeNode;
    			}
    			return null;
    		}
    		set
    		{
                // A chart node replaces the whole editor area with a cartridge display for the
                // focused map view. The method then returns without rebinding the list or the
                // toolbar.
                if (value.Object is ZenriTixChart)
                {
                    mEditorPanel.Controls.Clear();
                    Control cartDisplay = new ZenriTixCartridgeDisplay((IMapView)Binder.ExecuteAction("Action.GetFocusedView"));

                    cartDisplay.Dock = DockStyle.Fill;
                    mEditorPanel.Controls.Add(cartDisplay);
                    return;
                }
                else
                {
                    // Puts the viewer panel back if a chart display or a manual editor from
                    // CreateBtn_Click replaced it.
                    if (!mEditorPanel.Controls.Contains(mViewerPanel))
                    {
                        mEditorPanel.Controls.Clear();
                        mEditorPanel.Controls.Add(mViewerPanel);
                    }

                    IFolderView view = null;
                    // A folder binds its ViewableFolders and that folder's manager. A folder view
                    // object binds itself with no manager. Any other object leaves view null,
                    // which empties the list.
                    if (value.Object is IFolder)
                    {
                        ViewableFolder folders = (value.Object as IFolder).ViewableFolders;
                        view = folders;
                        mFolderView.Manager = folders.Manager;
                    }
                    else if (value.Object is IFolderView)
                    {
                        view = value.Object as IFolderView;
                        mFolderView.Manager = null;
                    }
                    mFolderView.FolderViewList = view;
                    // RefreshToolbar runs after the manager is set because AddButtons decides the
                    // create, grib and publish buttons from mFolderView.Manager. The selection
                    // handler then syncs the status bar and buttons with the new list.
                    RefreshToolbar();
                    mFolderView_SelectedItemsChanged(mFolderView, new GlacialComponents.Controls.GlacialListView.GLVItemSelectionEventArgs(null, false, false));                        
                }
    		}
    	}

		public void RefreshFolderView()
		{
			if (mFolderView != null)
			{
				mFolderView.RefreshFolderView();
			}
		}

		public void TreeViewFocus()
		{
			if (mExplorer != null && mExplorer.TreeViewControl != null)
			{
				mExplorer.TreeViewControl.Focus();
			}
		}

		/// <summary>
		/// Returns the button controls of the strip currently shown, or null before the first set
		/// exists.
		/// </summary>
		public Control[] Buttons
		{
			get 
			{
				if (mButtons == null)
				{
					return null;
				}
				return mButtons.Buttons;
			}
		}

		/// <summary>
		/// Does nothing until the control sits in a form. Each call builds a new ToolbarButtons
		/// through AddButtons, makes it current, adds its Toolbar to the panel in front, and
		/// removes the previous Toolbar. The form is held TopMost only while this runs.
		/// </summary>
		public void RefreshToolbar()
		{
			if (FindForm() == null)
			{
				return;
			}
            this.FindForm().TopMost = true;

			Toolbar oldToolbar = mButtons.Toolbar;
				
			mFolderButtons = new ToolbarButtons();
			AddButtons();
            mButtons = mFolderButtons;

			Toolbar newToolbar = mButtons.Toolbar;

            // A node that produced no toolbar clears the panel, which also removes the close
            // toolbar.
            if (newToolbar == null)
            {
                mToolbarPanel.Controls.Clear();
            }
            else
            {
                if (!mToolbarPanel.Controls.Contains(newToolbar))
                {
                    mToolbarPanel.Controls.Add(newToolbar);
                }
                newToolbar.BringToFront();

                if (oldToolbar != null)
                {
                    mToolbarPanel.Controls.Remove(oldToolbar);
                }
            }
			// The previous toolbar's child controls are cleared. The same PushButton instances are
			// appended again to every new strip.
			oldToolbar.Controls.Clear();
            this.FindForm().TopMost = false;
		}

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        /// <summary>
        /// Apply the program's foreground color on non background pixels
        /// </summary>
        private static void RecolorBtnForeground(System.Drawing.Bitmap image)
        {
            // Falls back to red when no ProgramColors component is registered.
            ProgramColors colors = ComponentToolbox.GetComponent("ProgramColors") as ProgramColors;
            System.Drawing.Color ForegroundColor = System.Drawing.Color.Red;

            if (colors != null)
            {
                ForegroundColor = colors.ForeColor;
            }
            // Every pixel that differs from the corner pixel becomes the foreground colour, so the
            // bitmap ends up with the corner colour plus one other. A 32 by 32 image means 1024
            // GetPixel comparisons. The corner itself always matches and keeps its colour.
            for (int X = 0; X < image.Width; X++)
                for (int Y = 0; Y < image.Height; Y++)
                {
                    //Attempt to find the background by sampling the pixel at 0,0, ASSUMPTION made that background is at 0,0 of the bmp.
                    if (image.GetPixel(X, Y) != image.GetPixel(0, 0))
                    {
                        image.SetPixel(X, Y, ForegroundColor);
                    }
                }
        }

        /// <summary>
        /// File names are .bmp appended to whatever file name is passed in.
        /// Helper method to create a button using the specified file
        /// </summary>
        public static PushButton MakeFlatButton(string location)
        {
            PushButton button = new PushButton();
            ResourceManager rm = ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager"));

            // The resource name gets ".bmp" appended. For example, "bc_toolbar.navmanager.Delete"
            // loads "bc_toolbar.navmanager.Delete.bmp".
            System.Drawing.Bitmap btnImage = rm.LoadBitmap(location + ".bmp");
            //This line re-colors the button bitmap to match the ForegroundColor that is currently used in the Program Colors
            RecolorBtnForeground(btnImage);

            // The recoloured bitmap is handed to the button together with the form background
            // colour. A black border is drawn only while the pointer hovers.
            button.SetImages(btnImage, ProjectAppearance.FormBackColor);
            button.DrawBorderOnHover = true;
            button.BorderColor = System.Drawing.Color.Black;
			return button;
        }

        /// <summary>
        /// Creates every toolbar button, wires its click handler and registers its tooltip. Six
        /// buttons keep the ToolbarButtons.MakeButton look and the rest are recoloured flat
        /// buttons. AddButtons calls this again, creating fresh instances, when mFoldersBtn has no
        /// background image.
        /// </summary>
        private void CreateFolderToolbar()
        {
            mMoveUpBtn = ToolbarButtons.MakeButton("bc_toolbar.navmanager.bc_toolbar_32_moveup_");
            mPreviousBtn = ToolbarButtons.MakeButton("bc_toolbar.navmanager.bc_toolbar_32_previous_");
            mNextBtn = ToolbarButtons.MakeButton("bc_toolbar.navmanager.bc_toolbar_32_next_");
            mImportBtn = ToolbarButtons.MakeButton("bc_toolbar.navmanager.bc_toolbar_32_import_");
            mDetailsBtn = ToolbarButtons.MakeButton("mc_ob_32_treeicon_imagegallery");

            mFoldersBtn = MakeFlatButton("bc_toolbar.navmanager.Folder");
            mCreateBtn = MakeFlatButton("bc_toolbar.navmanager.Create-Manually");
            // The create and grib buttons share one bitmap and differ only in tooltip and handler.
            mAddGribBtn = MakeFlatButton("bc_toolbar.navmanager.Create-Manually");
            mDeleteBtn = MakeFlatButton("bc_toolbar.navmanager.Delete");
            mViewBtn = MakeFlatButton("bc_toolbar.navmanager.Go-To");
            mSearchBtn = MakeFlatButton("bc_toolbar.navmanager.Search");
            mLockAllBtn = MakeFlatButton("bc_toolbar.navmanager.Lock-Selected");
            mUnLockAllBtn = MakeFlatButton("bc_toolbar.navmanager.Unlock-Selected");
            mShowAllBtn = MakeFlatButton("bc_toolbar.navmanager.Show-All");
            mHideAllBtn = MakeFlatButton("bc_toolbar.navmanager.Hide-All");
            mPublishCorridorBtn = MakeFlatButton("bc_toolbar.navmanager.Publish-To-Cloud");
            mRevertCloudObjectBtn = MakeFlatButton("bc_toolbar.navmanager.Revert-To-Cloud");
            mRestoreBtn = MakeFlatButton("bc_toolbar.navmanager.Restore-Deleted-Items");

            mExportNowBtn = MakeFlatButton("bc_toolbar.navmanager.Export-Selected-to-File");
            mExportToWebBtn = MakeFlatButton("bc_toolbar.navmanager.Export-to-AlreRo-Support");
            mBackupUserButton = MakeFlatButton("bc_toolbar.navmanager.Backup-All-Nav-Objects");
            mExportToCartBtn = MakeFlatButton("bc_toolbar.navmanager.Add-Selected-to-Export-Bin");
            mExportToCCardBtn = ToolbarButtons.MakeButton("bc_toolbar.navmanager.bc_toolbar_32_exporttoccard_");

            mExportToCCardBtn.Click += new EventHandler(this.ExportToCCardBtn_Click);
            mExportNowBtn.Click += new EventHandler(this.ExportNowBtn_Click);
            mExportToCartBtn.Click += new EventHandler(this.ExportToCartBtn_Click);
            mExportToWebBtn.Click += new EventHandler(this.ExportToWeb_Click);
            mBackupUserButton.Click += new EventHandler(this.mBackupUserButton_Click);

            mToolTip.SetToolTip(mExportToCCardBtn, "Export to CCard");
            mToolTip.SetToolTip(mExportNowBtn, "Export Selected");
            mToolTip.SetToolTip(mExportToWebBtn, "Export to AlreRo Support");
            mToolTip.SetToolTip(mExportToCartBtn, "Add Selected To Export Bin");
            mToolTip.SetToolTip(mBackupUserButton, "Backup All User Objects");

            mMoveUpBtn.Click += new EventHandler(this.MoveUpBtn_Click);
            mPreviousBtn.Click += new EventHandler(this.PreviousBtn_Click);
            mNextBtn.Click += new EventHandler(this.NextBtn_Click);
            mImportBtn.Click += new EventHandler(this.ImportBtn_Click);
            mViewBtn.Click += new EventHandler(this.ViewBtn_Click);
            mCreateBtn.Click += new EventHandler(this.CreateBtn_Click);
            mAddGribBtn.Click += new EventHandler(this.AddGribBtn_Click);
            mDeleteBtn.Click += new EventHandler(this.DeleteBtn_Click);
            mDetailsBtn.Click += new EventHandler(this.mDetailsBtn_Click);
            mFoldersBtn.Click += new EventHandler(this.mFoldersBtn_Click);
            mSearchBtn.Click += new EventHandler(this.mSearchBtn_Click);
            mLockAllBtn.Click += new EventHandler(this.mLockAllBtn_Click);
            mUnLockAllBtn.Click += new EventHandler(this.mUnLockAllBtn_Click);
            mShowAllBtn.Click += new EventHandler(this.ShowAllBtn_Click);
            mHideAllBtn.Click += new EventHandler(this.HideAllBtn_Click);
            mPublishCorridorBtn.Click += new EventHandler(this.PublishCorridorBtn_Click);
            mRevertCloudObjectBtn.Click += new EventHandler(this.RevertCloudObjectBtn_Click);
            mRestoreBtn.Click += new EventHandler(this.mRestoreBtn_Click);

            // The tooltips below are registered on this new ToolTip, which shows even when the
            // dialog is not the active window.
            mToolTip = new System.Windows.Forms.ToolTip();
            mToolTip.ShowAlways = true;

            mToolTip.SetToolTip(mMoveUpBtn, "Move Up");
            mToolTip.SetToolTip(mPreviousBtn, "Move Previous");
            mToolTip.SetToolTip(mNextBtn, "Move Next");
            mToolTip.SetToolTip(mCreateBtn, "Create Manually");
            mToolTip.SetToolTip(mAddGribBtn, "Import Grib File");
            mToolTip.SetToolTip(mDeleteBtn, "Delete");
            mToolTip.SetToolTip(mViewBtn, "Goto");
            mToolTip.SetToolTip(mDetailsBtn, "Details View");
            mToolTip.SetToolTip(mFoldersBtn, "Folders View");
            mToolTip.SetToolTip(mSearchBtn, "Search");
            mToolTip.SetToolTip(mLockAllBtn, "Lock Selected");
            mToolTip.SetToolTip(mUnLockAllBtn, "Unlock Selected");
            mToolTip.SetToolTip(mShowAllBtn, "Show Selected");
            mToolTip.SetToolTip(mHideAllBtn, "Hide Selected");
            mToolTip.SetToolTip(mPublishCorridorBtn, "Publish to Cloud");
            mToolTip.SetToolTip(mRevertCloudObjectBtn, "Revert to Cloud");
            mToolTip.SetToolTip(mRestoreBtn, "Restore Deleted Items");

            mPrintBtn = MakeFlatButton("bc_toolbar.Print");
            mPrintPreviewBtn = MakeFlatButton("bc_toolbar.navmanager.Print-Preview");

            mPrintBtn.Click += new EventHandler(this.PrintBtn_Click);
            mPrintPreviewBtn.Click += new EventHandler(this.PrintPreviewBtn_Click);

            mPrintBtn.Enabled = true;
            mPrintPreviewBtn.Enabled = true;

            mToolTip.SetToolTip(mPrintBtn, "Print");
            mToolTip.SetToolTip(mPrintPreviewBtn, "Print Preview");

            mAddAttachmentsBtn = MakeFlatButton("bc_toolbar.navmanager.Add-Attachment");
            mToolTip.SetToolTip(mAddAttachmentsBtn, "Add An attachment");
            mAddAttachmentsBtn.Click += new System.EventHandler(this.mAddAttachmentsBtn_Click);
        }

		/// <summary>
		/// Builds the button strip for the current node in a fixed order: Folders and Search, the
		/// export group, create, grib import, Delete, print, view, hide/show, lock/unlock, restore,
		/// attachments, publish/revert. Flags from the node's folder manager or bin type choose the
		/// groups. For a map folder the strip is folders, search, delete, print, preview, view,
		/// hide and show.
		/// </summary>
		private void AddButtons()
		{
			if (ViewableTreeNode != null)
			{
				bool fv = ViewableTreeNode.Object is IFolder;
				bool mapping = false;
				bool sailing = false;
				bool isFishLocationFolder = false;
                bool tideCurrent = false, annotation = false, deletedItems = false;

                // For folders the flags come from the folder's manager type. The projected-shape
                // test is skipped for tide, current and fish-location folders.
                if (fv)
				{
					IFolder folder = ViewableTreeNode.Object as IFolder;
					if (folder != null)
					{
                        ViewableFolder vFolder = folder.ViewableFolders;
						if (vFolder.Manager is MapManager)
						{
							mapping = true;
						}
						else if (vFolder.Manager is FishLocationManager)
						{
							isFishLocationFolder = true;
						}
                        else if (vFolder.Manager is TideObjectManager || vFolder.Manager is CurrentObjectManager)
                        {
                            tideCurrent = true;
                        }
						if (!tideCurrent && !isFishLocationFolder)
						{
							if (vFolder.Manager is ProjectedShapeManager)
							{
								sailing = true;
							}
						}

                        if (vFolder.Manager is LineAnnotationManager ||
                            vFolder.Manager is CircleAnnotationManager ||
                            vFolder.Manager is TextAnnotationManager)
                        {
                            annotation = true;
                        }
                    }
				}
                else if (ViewableTreeNode.Object is ObjectBin)
				{
					ObjectBin bin = ViewableTreeNode.Object as ObjectBin;
                    // The trash bin only gets restore and delete. The export bin sets no flag. Any
                    // other bin counts like a shape folder for the view button.
                    if (bin is AlreRo.Common.Interactive.Objects.TrashBin.TrashBin)
                    {
                        deletedItems = true;
                    }
                    else if(!(bin is ExportBin ))
					{
						sailing = true;
					}
				}

                // Recreates the buttons when the Folders button has lost its image.
                if (mFoldersBtn.BackgroundImage == null)
                {
                    CreateFolderToolbar();
                }

                mFolderButtons.AppendButton(mFoldersBtn);
                mFolderButtons.AppendButton(mSearchBtn);

                if (!mapping && !deletedItems)
                {
                    mFolderButtons.AppendSeperator();
                    mFolderButtons.AppendButton(mExportNowBtn);
                    mFolderButtons.AppendButton(mExportToWebBtn);
                    mFolderButtons.AppendButton(mBackupUserButton);
                    mFolderButtons.AppendButton(mExportToCartBtn);
                }
				mFolderButtons.AppendSeperator();

				// Manual creation is offered only for the four managers that CreateBtn_Click has
				// an editor for.
				if (mFolderView.Manager is MarkerManager || mFolderView.Manager is RouteManager || mFolderView.Manager is ZoneManager||mFolderView.Manager is DockManager)
				{
					mFolderButtons.AppendButton(mCreateBtn);
				}
				if (ProductInfo.WeatherModuleAssociated)
				{
					if (mFolderView.Manager is GribWeatherManager)
					{ 
						mFolderButtons.AppendButton(mAddGribBtn);
					}
				}
				// Delete is appended for every node. DisableToolbars decides whether it is
				// enabled.
				mFolderButtons.AppendButton(mDeleteBtn);
                if (!deletedItems)
                {
                    mFolderButtons.AppendSeperator();
					mFolderButtons.AppendButton(mPrintBtn);
					mFolderButtons.AppendButton(mPrintPreviewBtn);
                }

				if (mapping||sailing||isFishLocationFolder || tideCurrent)
				{
					mFolderButtons.AppendSeperator();
					mFolderButtons.AppendButton(mViewBtn);
					// The view and attachment buttons start disabled. DisableToolbars enables them
					// once exactly one item is selected.
					mViewBtn.Enabled = false;
				}
                if (!deletedItems)
                {
                    mFolderButtons.AppendSeperator();
                    mFolderButtons.AppendButton(mHideAllBtn);
                    mFolderButtons.AppendButton(mShowAllBtn);
                }

				if (!mapping && !tideCurrent && !isFishLocationFolder && !deletedItems)
				{
					mFolderButtons.AppendSeperator();
					mFolderButtons.AppendButton(mLockAllBtn);
					mFolderButtons.AppendButton(mUnLockAllBtn);
				}
				if (deletedItems)
				{
					mFolderButtons.AppendSeperator();
					mFolderButtons.AppendButton(mRestoreBtn);
				}
                if (!mapping && !deletedItems && !annotation)
                {
                    mFolderButtons.AppendSeperator();
                    mFolderButtons.AppendButton(mAddAttachmentsBtn);
					mAddAttachmentsBtn.Enabled = false;
                }

				// Cloud publish and revert are offered for any bound manager except the map, track
				// and grib weather managers.
				if (mFolderView.Manager != null)
				{
					if (!(mFolderView.Manager is MapManager) && !(mFolderView.Manager is TrackManager))
					{
						if (!(mFolderView.Manager is GribWeatherManager))
						{
							mFolderButtons.AppendSeperator();
							mFolderButtons.AppendButton(mPublishCorridorBtn);
							mFolderButtons.AppendButton(mRevertCloudObjectBtn);
						}
					}
				}
			}
		}

		/// <summary>
		/// The three navigation buttons move the current tree node through ViewableTreeNode with
		/// the icon manager, then return focus to the Explorer.
		/// </summary>
		private void MoveUpBtn_Click(object sender,System.EventArgs e)
		{
			ViewableTreeNode.MoveToParent((IIconManager)(IconManager)ComponentToolbox.GetComponent("IconManager"));
			Explorer.Focus();
		}

		private void PreviousBtn_Click(object sender,System.EventArgs e)
		{
			ViewableTreeNode.MoveToPrevious((IIconManager)(IconManager)ComponentToolbox.GetComponent("IconManager"));
			Explorer.Focus();
		}

		private void NextBtn_Click(object sender,System.EventArgs e)
		{
			ViewableTreeNode.MoveToNext((IIconManager)(IconManager)ComponentToolbox.GetComponent("IconManager"));
			Explorer.Focus();
		}

		private void ImportBtn_Click(object sender,System.EventArgs e)
		{
		}

		/// <summary>
		/// With the tree focused, it returns every object of the current folder through
		/// GetObjectsInDirectory, or an empty list for a node that is not a folder. Otherwise it
		/// returns the viewable objects of the selected list items.
		/// </summary>
		private ArrayList GetObjects()
		{
			bool isFolder = IsFolder();
			ArrayList objects = new ArrayList();

			if (isFolder)
			{
				if (ViewableTreeNode.Object is IFolder)
				{
					IFolder folder = ViewableTreeNode.Object as IFolder;
					folder.ViewableFolders.GetObjectsInDirectory(ref objects);
				}
			}
			else
			{
				ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
				if (selectedItems != null)
				{
					foreach (ObjectBinItem item in selectedItems)
					{
						objects.Add(item.ViewableObject);
					}
				}
			}
			return objects;
		}

		/// <summary>
		/// Always uses the list selection regardless of focus; publish and revert depend on this.
		/// </summary>
		private ArrayList GetSelectedObjects()
		{
			ArrayList objects = new ArrayList();
			ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
			if (selectedItems != null)
			{
				foreach (ObjectBinItem item in selectedItems)
				{
					objects.Add(item.ViewableObject);
				}
			}
			
			return objects;
		}
		
		/// <summary>
		/// Print and preview act on GetObjects, so focus decides between the whole folder and the
		/// selected items.
		/// </summary>
		private void PrintBtn_Click(object sender, EventArgs e)
		{
			Printer printer = ((Printer)ComponentToolbox.GetComponent("Printer"));
			PrintManager.Print(printer,GetObjects().ToArray());
		}

		private void PrintPreviewBtn_Click(object sender,EventArgs e)
		{
			Printer printer = ((Printer)ComponentToolbox.GetComponent("Printer"));
			PrintManager.PrintPreview(printer,GetObjects().ToArray());
		}

		/// <summary>
		/// Toggles between large icons and details. Any other view mode is left unchanged and the
		/// list is only refreshed.
		/// </summary>
		private void mDetailsBtn_Click(object sender,System.EventArgs e)
		{
			if (mFolderView.View == View.LargeIcon)
			{
				mFolderView.View = View.Details;
			}
			else if (mFolderView.View == View.Details)
			{
				mFolderView.View = View.LargeIcon;
			}
			mFolderView.RefreshFolderView();
		}
	
		/// <summary>
		/// Clearing the editor panel removes the viewer panel. The WPF editor is hosted in an
		/// ElementHost sized to the editor's Width and Height, truncated to whole pixels (350.6
		/// becomes 350). Each editor's created event calls SwitchToFolders, whose node setter puts
		/// the viewer panel back.
		/// </summary>
		private void CreateBtn_Click(object sender,System.EventArgs e)
		{
            mEditorPanel.Controls.Clear();

			if (mFolderView.Manager is MarkerManager)
			{
                ManualMarkerEditor ctrl = new ManualMarkerEditor();
                ctrl.MarkerCreated += new MarkerCreatedEvent(ctrl_MarkerCreated);

                ElementHost e1 = new System.Windows.Forms.Integration.ElementHost();
                e1.Size = new System.Drawing.Size((int)ctrl.Width, (int)ctrl.Height);
                e1.Location = new System.Drawing.Point(0, 0);
                e1.Child = ctrl;
                e1.BackColorTransparent = true;

                mEditorPanel.Controls.Add(e1);
			}
			else if (mFolderView.Manager is RouteManager)
			{
				ManualRouteEditor ctrl = new ManualRouteEditor();
                ctrl.RouteCreated += new RouteCreatedEvent(ctrl_RouteCreated);

                ElementHost e1 = new System.Windows.Forms.Integration.ElementHost();
                e1.Size = new System.Drawing.Size((int)ctrl.Width, (int)ctrl.Height);
                e1.Location = new System.Drawing.Point(0, 0);
                e1.Child = ctrl;
                e1.BackColorTransparent = true;

                mEditorPanel.Controls.Add(e1);
			}
			else if (mFolderView.Manager is ZoneManager)
			{
				ManualZoneEditor ctrl = new ManualZoneEditor();
				ctrl.ZoneCreated += new ZoneCreatedEvent(ctrl_ZoneCreated);

                ElementHost e1 = new System.Windows.Forms.Integration.ElementHost();
                e1.Size = new System.Drawing.Size((int)ctrl.Width, (int)ctrl.Height); 
                e1.Location = new System.Drawing.Point(0, 0);
                e1.Child = ctrl;
                e1.BackColorTransparent = true;

                mEditorPanel.Controls.Add(e1);
			}
			else if (mFolderView.Manager is DockManager)
			{
				ManualDockEditor ctrl = new ManualDockEditor();
				ctrl.DockCreated += new DockCreatedEvent(ctrl_DockCreated);


                ElementHost e1 = new System.Windows.Forms.Integration.ElementHost();
                e1.Size = new System.Drawing.Size((int)ctrl.Width, (int)ctrl.Height);
                e1.Location = new System.Drawing.Point(0, 0);
                e1.Child = ctrl;
                e1.BackColorTransparent = true;

                mEditorPanel.Controls.Add(e1);
			}
        }

        /// <summary>
        /// Uploads the selected items in order. Corridors go through CloudSync and other projected
        /// shapes through the "Action.CloudUpload" action, while other objects are skipped. The
        /// first failed upload stops the loop, but names already published are still reported.
        /// </summary>
        private void PublishCorridorBtn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            ArrayList items = GetSelectedObjects();

            if (items.Count > 0)
            {
                List<string> published = new List<string>();
                foreach (Object obj in items)
                {
                    Corridor corridor = obj as Corridor;
                    ProjectedShape shape = obj as ProjectedShape;

                    if (corridor != null)
                    {
                        if (CloudSync.UploadCorridorToCloud(corridor, false))
                        {
                            published.Add(corridor.Name);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else if (shape != null)
                    {
                        IAction uploadProjectedShape = Binder.GetAction("Action.CloudUpload");
                        bool succeeded = uploadProjectedShape.Execute(sender, new ActionEventArgs(new object[] { shape, false }));
                        if (succeeded)
                        {
                            published.Add(shape.Name);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (published.Count > 0)
                {
                    string message = "";
                    foreach (string pubShape in published)
                    {
                        message += pubShape + System.Environment.NewLine;
                    }
                    // Up to ten names are listed one per line. Twelve uploads, for example, only
                    // report "12 objects uploaded."
                    if (published.Count <= 10)
                    {
                        System.Windows.Forms.MessageBox.Show(message + System.Environment.NewLine + " Objects uploaded.", "Notice",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(published.Count + " objects uploaded.", "Notice",
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);

                    }
                }
            }
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw();

            Cursor = Cursors.Default;
            this.RefreshFolderView();
        }

        /// <summary>
        /// Collects only the projected shapes among the selected items and hands them to CloudSync
        /// in one call. It then redraws and refreshes just like publishing does.
        /// </summary>
        private void RevertCloudObjectBtn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            ArrayList items = GetSelectedObjects();

            if (items.Count > 0)
            {
                List<ProjectedShape> reverting = new List<ProjectedShape>();
                foreach (Object obj in items)
                {
                    ProjectedShape shape = obj as ProjectedShape;

                    if (shape != null)
                    {
                        reverting.Add(shape);
                    }
                }
                if (reverting.Count > 0)
                {
                    CloudSync.RevertObjectsByRemovalAndResync(reverting.ToArray());
                }
            }
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw();
            Cursor = Cursors.Default;
            this.RefreshFolderView();
        }

        /// <summary>
        /// Does nothing unless the weather module is associated and the list shows the grib
        /// manager. While a grib file is still loading it only shows a message. Otherwise it runs
        /// the load action and returns to folders mode.
        /// </summary>
        private void AddGribBtn_Click(object sender,EventArgs e)
		{
			if (ProductInfo.WeatherModuleAssociated)
			{
				if (mFolderView.Manager is GribWeatherManager)
				{
                    GribWeatherManager wm = ComponentToolbox.GetComponent("GribWeatherManager") as GribWeatherManager;
                    if (wm.IsLoadingGribFile)
                    {
                        DialogResult result = System.Windows.Forms.MessageBox.Show("Please wait until the currently loading grib file is finished before loading another.");
                        return;
                    }
                    IAction action = Binder.GetAction("Action.LoadGribFile");
                    action.Execute(this, ActionEventArgs.Empty);

                    SwitchToFolders();
				}
			}
		}

		/// <summary>
		/// The four created callbacks all return to folders mode, which replaces the manual editor
		/// with the viewer panel and refreshes the list.
		/// </summary>
		private void ctrl_ZoneCreated()
		{
			SwitchToFolders();
		}
		
		private void ctrl_DockCreated()
		{
			SwitchToFolders();
		}

		private void ctrl_RouteCreated()
		{
			SwitchToFolders();
		}

		private void ctrl_MarkerCreated()
		{
			SwitchToFolders();
		}

		/// <summary>
		/// With the list focused, it deletes the selected items from the bound list. With the tree
		/// focused, a folder is deleted through the list along with its path and the node moves to
		/// its parent, while a bin has all its items deleted. With neither focused, only the
		/// refreshes run.
		/// </summary>
		private void DeleteBtn_Click(object sender,System.EventArgs e)
		{
			if (mFolderView.Focused)
			{
				ObjectBinItem[] items = mFolderView.GetSelectedObjects();
				mFolderView.FolderViewList.Delete(items);
			}
			else if(ViewableTreeNode.Explorer.TreeViewControl.Focused)
			{
				if (ViewableTreeNode.Object is IFolder)
				{
					IFolder folder = ViewableTreeNode.Object as IFolder;
					mFolderView.FolderViewList.Delete(folder.ViewableFolders, folder.ViewableFolders.Path, true);
					ViewableTreeNode.MoveToParent((IIconManager)(IconManager)ComponentToolbox.GetComponent("IconManager"));
				}
				else if(ViewableTreeNode.Object is ObjectBin)
				{
					ObjectBin bin = ViewableTreeNode.Object as ObjectBin;
					bin.Delete((ObjectBinItem[])bin.ItemList.ToArray(typeof(ObjectBinItem)));
				}
			}
			mFolderView.RefreshFolderView();
			mExplorer.RefreshAll(ViewableTreeNode);
		}

		/// <summary>
		/// Uses the same focus rule: the selected items, or every item of the bound list when the
		/// tree has focus. It sends ObjectBinItem entries, not their viewable objects, copied into
		/// an object array.
		/// </summary>
		private void ExportToCCardBtn_Click(object sender,System.EventArgs e)
		{
            ArrayList objects = new ArrayList();
            
            if (mFolderView.Focused)
            {
                ObjectBinItem[] items = mFolderView.GetSelectedObjects();
                if (items != null)
                {
                    objects.AddRange(items);
                }
            }
            else if (ViewableTreeNode.Explorer.TreeViewControl.Focused)
            {
                if (mFolderView.FolderViewList.ItemList != null)
                {
                    objects.AddRange(mFolderView.FolderViewList.ItemList);
                }
            }
            object[] data = new object[objects.Count];
            int i = 0;
            foreach (object item in objects)
            {
                data[i++] = item;
            }
			CCardManager.SendToCCard(data);
		}

		/// <summary>
		/// Splits the chosen items into corridors and everything else. Non-corridors go to
		/// ExportBin.Export in one call. Each corridor is exported separately into a folder the
		/// user picks.
		/// </summary>
		private void ExportNowBtn_Click(object sender, EventArgs e)
        {
            ArrayList objectsToIgnoreCorridors = new ArrayList();
            ArrayList corridorsOnly = new ArrayList();

            if (mFolderView.Focused)
			{
				ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
				if (selectedItems != null)
				{
					foreach (ObjectBinItem item in selectedItems)
					{
                        if (item.ViewableObject is Corridor)
                        {
                            corridorsOnly.Add(item.ViewableObject);
                        }
                        else
                        {
                            objectsToIgnoreCorridors.Add(item.ViewableObject);
                        }
                    }
                }
            }
            else if (ViewableTreeNode.Explorer.TreeViewControl.Focused)
            {
                if (mFolderView.FolderViewList.ItemList != null)
                {
                    foreach (ObjectBinItem item in mFolderView.FolderViewList.ItemList)
                    {
                        if (item.ViewableObject is Corridor)
                        {
                            corridorsOnly.Add(item.ViewableObject);
                        }
                        else
                        {
                            objectsToIgnoreCorridors.Add(item.ViewableObject);
                        }
                    }
                }
            }

            //only corridors (most complex object) have the ability to export individually for reuse later
            if (objectsToIgnoreCorridors.Count > 0)
            {
                ExportBin.Export(objectsToIgnoreCorridors, false);
            }

            if (corridorsOnly.Count > 0)
            {
                CorridorManager manager = ((CorridorManager)ComponentToolbox.GetComponent("CorridorManager"));

                if (manager != null)
                {
                    System.Windows.Forms.FolderBrowserDialog dialog = new FolderBrowserDialog();
                    DialogResult result = dialog.ShowDialog();

                    // Cancelling the folder dialog leaves the count at zero, so the report says 0
                    // of N. With 4 of 5 corridors exported it reads "Not all Corridors Exported. 4
                    // of 5 corridors exported", and each failure is also written to the error log.
                    int count = 0;
                    if (result == DialogResult.OK)
                    {
                        foreach (Corridor corridor in corridorsOnly)
                        {
                            if (manager.ExportCorridor(corridor, false, dialog.SelectedPath))
                            {
                                ++count;
                            }
                            else
                            {
                                ErrorLog.Add("Nav Manager Could not export - " + corridor.Name);
                            }
                        }
                    }
                    if (count == corridorsOnly.Count)
                    {
                        System.Windows.Forms.MessageBox.Show(count + " corridors exported", "Corridor Export Stats",
                            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        DialogResult result2 = System.Windows.Forms.MessageBox.Show("Not all Corridors Exported. " + count + " of " + corridorsOnly.Count + " corridors exported", "Corridor Export Stats",
                            MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
            }
		}
		
		/// <summary>
		/// Selects the first top-level tree node whose text is exactly "Routes", and does nothing
		/// if there is none.
		/// </summary>
		private void SetToRouteNode()
		{
			foreach (TreeNode node in mExplorer.TreeViewControl.Nodes)
			{
				if (node.Text.Equals("Routes"))
				{
					mExplorer.TreeViewControl.SelectedNode = node;
					break;
				}
			}
		}

        /// <summary>
        /// The output file name is chosen on the UI thread before any worker starts, because
        /// workerThread_ExportObjects reads it. The day is padded to two digits (5 becomes 05)
        /// while month and year are not. A first worker then filters objects by backup type, and
        /// its completion handler starts the export worker.
        /// </summary>
        internal void BackupAllExport(BackupType backupType)
	{
	    // Fix for TT23033.  We will set the file name data member
	    // before we display the file browser.
        mBackupAllFilename = ExportBin.GetOutputFile("AlreRo Argus - NavManager Backup (" + DateTime.Today.Day.ToString("00") + "-" + Convert.ToString(DateTime.Today.Month) +
	            "-" +
	            Convert.ToString(DateTime.Today.Year) + ")", false, "Backup " + backupType.ToString() + " Objects");

		//worker thread once completed starts this thread
			System.ComponentModel.BackgroundWorker bgWorker = new System.ComponentModel.BackgroundWorker();
			bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(workerThread_CollectObjects);
			bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(workerThread_CollectExportCompleted);
			bgWorker.RunWorkerAsync(backupType);
		}

        /// <summary>
        /// Runs synchronously on the caller's thread. It appends every route, marker, zone,
        /// annotation, distance tool and dock to exportList without filtering or corridors, which
        /// sets the count shown in the progress window. It then copies the data folder to a backup
        /// folder. The appended objects stay in exportList until an export worker swaps the list
        /// out.
        /// </summary>
        public void BackupAllExportForUpdate()
        {
            RouteManager rms = ComponentToolbox.GetComponent("RouteManager") as RouteManager;
            foreach (Route route in rms)
            {
                exportList.Add(route);
            }
            MarkerManager ms = ComponentToolbox.GetComponent("MarkerManager") as MarkerManager;
            foreach (Marker m in ms)
            {
                exportList.Add(m);
            }
            ZoneManager zs = ComponentToolbox.GetComponent("ZoneManager") as ZoneManager;
            foreach (Zone z in zs)
            {
                exportList.Add(z);
            }
            TextAnnotationManager tams = ComponentToolbox.GetComponent("TextAnnotationManager") as TextAnnotationManager;
            foreach (TextAnnotation ta in tams)
            {
                exportList.Add(ta);
            }
            LineAnnotationManager lams = ComponentToolbox.GetComponent("LineAnnotationManager") as LineAnnotationManager;
            foreach (LineAnnotation la in lams)
            {
                exportList.Add(la);
            }
            CircleAnnotationManager cams = ComponentToolbox.GetComponent("CircleAnnotationManager") as CircleAnnotationManager;
            foreach (CircleAnnotation ca in cams)
            {
                exportList.Add(ca);
            }
            foreach (DistanceTool dt in StraightLineDistanceManager.Instance)
            {
                exportList.Add(dt);
            }
            foreach (RangeCircleTool rct in RangeCircleManager.Instance)
            {
                exportList.Add(rct);
            }
            foreach (ParallelIndexLine pil in ParallelIndexLineManager.Instance)
            {
                exportList.Add(pil);
            }
            DockManager dockMgr = ComponentToolbox.GetComponent("DockManager") as DockManager;
            // The DockManager is registered only with the docking module.
            if (dockMgr != null)
                foreach (Dock dock in dockMgr)
                {
                    exportList.Add(dock);
                }

            // A WPF window needs its own STA thread running a dispatcher loop. Dispatcher.Run
            // keeps this thread alive until that dispatcher is shut down.
            Thread l = new Thread(() =>
                {
                    mExportStatus = new EnterTextControl("Exporting " + exportList.Count + " objects. This may take several minutes depending on the size of your database.", "Object Exporting", System.Windows.Visibility.Collapsed);
                    ((EnterTextControl)mExportStatus).HideButtons();
                    ((EnterTextControl)mExportStatus).Show();
                    System.Windows.Threading.Dispatcher.Run();
                });
            l.SetApartmentState(ApartmentState.STA);
            l.Start();

            string sourceDirName = ProductInfo.DataPath;
            // The destination sits beside the data folder, one level up, and is named after the
            // backup file name without its extension; "Backup.abc" gives "Backup".
            string destDirName = System.IO.Path.Combine((ProductInfo.DataPath + "\\\\..\\\\"), System.IO.Path.GetFileNameWithoutExtension(mBackupAllFilename));

            DirectoryCopy(sourceDirName, destDirName);

            // Closing goes through the progress window's own dispatcher because a WPF window can
            // only be touched from the thread that created it.
            var ctrlClose = ((EnterTextControl)mExportStatus).Dispatcher.Invoke((Delegate)new System.Action(CloseProgress));
        }
        private void CloseProgress()
        {
            ((EnterTextControl)mExportStatus).Close();
        }

        /// <summary>
        /// Recursive copy. An existing destination is deleted and recreated, so each run starts
        /// from an empty folder. Files named Tracks.nsd (case-insensitive) are skipped, as are
        /// subfolders named exactly ChartUpdater, Charts or Tracks at any depth. A file that fails
        /// to copy is logged and the copy continues.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }
            else
            {
                Directory.Delete(destDirName, true);
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new locati`on.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                if (file.Name.Equals("Tracks.nsd", StringComparison.InvariantCultureIgnoreCase))
                    continue;

                string temppath = System.IO.Path.Combine(destDirName, file.Name);
                try
                {
                    file.CopyTo(temppath, false);
                }
                catch (Exception ex)
                {
                    ErrorLog.Add(ex, "NavManagerControl.DirectoryCopy (" + temppath + ")");
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            foreach (DirectoryInfo subdir in dirs)
            {
                if (subdir.Name.Equals("ChartUpdater"))
                    continue;
                if (subdir.Name.Equals("Charts"))
                    continue;
                if (subdir.Name.Equals("Tracks"))
                    continue;

                string temppath = System.IO.Path.Combine(destDirName, subdir.Name);

                DirectoryCopy(subdir.FullName, temppath);
            }
        }

        /// <summary>
        /// RunWorkerCompleted fires on the thread that started the worker, so the progress window
        /// is created there. The count in its text is the number of objects just collected.
        /// </summary>
        private void workerThread_CollectExportCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            mExportStatus = new EnterTextControl("Exporting " + exportList.Count + " objects. This may take several minutes depending on the size of your database.", "Object Exporting", System.Windows.Visibility.Collapsed);
            ((EnterTextControl)mExportStatus).HideButtons();
            ((EnterTextControl)mExportStatus).Show();

			//worker thread once completed starts this thread
			System.ComponentModel.BackgroundWorker bgWorker = new System.ComponentModel.BackgroundWorker();
			bgWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(workerThread_ExportObjects);
			bgWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(workerThread_ExportCompleted);
			bgWorker.RunWorkerAsync();
		}
		
		private void workerThread_ExportCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            ((EnterTextControl)mExportStatus).Close();
		}

        /// <summary>
        /// The list is swapped for a new empty one before exporting, so the next collection starts
        /// empty while this export works on its own copy. The export result is ignored.
        /// </summary>
        private void workerThread_ExportObjects(object sender, DoWorkEventArgs e)
        {
            ArrayList temp = exportList;
            exportList = new ArrayList();
            bool b = ExportBin.ExportAll(temp, mBackupAllFilename, true);
            
        }

        /// <summary>
        /// Runs on the worker thread. All keeps every object, User keeps objects whose IsCloudAdmin
        /// is false, and Admin keeps those where it is true. Routes, range circles and parallel
        /// lines write the same test in different shapes. Unlike the update backup, corridors are
        /// included.
        /// </summary>
        private void workerThread_CollectObjects(object sender, DoWorkEventArgs e)
        {
            BackupType bt = (BackupType)e.Argument;
            RouteManager rms = ComponentToolbox.GetComponent("RouteManager") as RouteManager;
            foreach (Route route in rms)
            {
                if (bt != BackupType.All)
                {
                    if (!((bt == BackupType.User && !route.IsCloudAdmin) || (bt == BackupType.Admin && route.IsCloudAdmin)))
                        continue;
                }
                exportList.Add(route);
            }
            CorridorManager cms = ComponentToolbox.GetComponent("CorridorManager") as CorridorManager;
            foreach (Corridor corridor in cms)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !corridor.IsCloudAdmin) || (bt == BackupType.Admin && corridor.IsCloudAdmin))
                {
                    exportList.Add(corridor);
                }
            }
            MarkerManager ms = ComponentToolbox.GetComponent("MarkerManager") as MarkerManager;
            foreach (Marker m in ms)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !m.IsCloudAdmin) || (bt == BackupType.Admin && m.IsCloudAdmin))
                {
                    exportList.Add(m);
                }
            }
            ZoneManager zs = ComponentToolbox.GetComponent("ZoneManager") as ZoneManager;
            foreach (Zone z in zs)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !z.IsCloudAdmin) || (bt == BackupType.Admin && z.IsCloudAdmin))
                {
                    exportList.Add(z);
                }
            }
            TextAnnotationManager tams = ComponentToolbox.GetComponent("TextAnnotationManager") as TextAnnotationManager;
            foreach (TextAnnotation ta in tams)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !ta.IsCloudAdmin) || (bt == BackupType.Admin && ta.IsCloudAdmin))
                {
                    exportList.Add(ta);
                }
            }
            LineAnnotationManager lams = ComponentToolbox.GetComponent("LineAnnotationManager") as LineAnnotationManager;
            foreach (LineAnnotation la in lams)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !la.IsCloudAdmin) || (bt == BackupType.Admin && la.IsCloudAdmin))
                {
                    exportList.Add(la);
                }
            }
            CircleAnnotationManager cams = ComponentToolbox.GetComponent("CircleAnnotationManager") as CircleAnnotationManager;
            foreach (CircleAnnotation ca in cams)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !ca.IsCloudAdmin) || (bt == BackupType.Admin && ca.IsCloudAdmin))
                {
                    exportList.Add(ca);
                }
            }
            foreach (DistanceTool dt in StraightLineDistanceManager.Instance)
            {
                if ((bt == BackupType.All) || (bt == BackupType.User && !dt.IsCloudAdmin) || (bt == BackupType.Admin && dt.IsCloudAdmin))
                {
                    exportList.Add(dt);
                }
            }
            foreach (RangeCircleTool rct in RangeCircleManager.Instance)
            {
                if (bt != BackupType.All)
                {
                    if ((bt == BackupType.User && !rct.IsCloudAdmin) || (bt == BackupType.Admin && rct.IsCloudAdmin))
                    {
                        exportList.Add(rct);
                    }
                }
                else
                {
                    exportList.Add(rct);
                }
            }
            foreach (ParallelIndexLine pil in ParallelIndexLineManager.Instance)
            {
                if (bt != BackupType.All)
                {
                    if ((bt == BackupType.User && !pil.IsCloudAdmin) || (bt == BackupType.Admin && pil.IsCloudAdmin))
                    {
                        exportList.Add(pil);
                    }
                }
                else
                {
                    exportList.Add(pil);
                }
            }
            // Docks are collected only when a DockManager component is registered.
            DockManager dockMgr = ComponentToolbox.GetComponent("DockManager") as DockManager;
            // The DockManager is registered only with the docking module.
            if (dockMgr != null)
                foreach (Dock dock in dockMgr)
                {
                    if ((bt == BackupType.All) || (bt == BackupType.User && !dock.IsCloudAdmin) || (bt == BackupType.Admin && dock.IsCloudAdmin))
                    {
                        exportList.Add(dock);
                    }
                }
        }

		private void mBackupUserButton_Click(object sender,System.EventArgs e)
		{
			BackupAllExport(BackupType.User);
		}

		/// <summary>
		/// Uses the focus rule of the other export buttons and adds each item to the export bin
		/// component one at a time. Entries that are not ObjectBinItem reach Add as null.
		/// </summary>
		private void ExportToCartBtn_Click(object sender, EventArgs e)
		{
			ArrayList objectsToExport = new ArrayList();

			if (mFolderView.Focused)
			{
				ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
				if (selectedItems != null)
				{
					objectsToExport.AddRange(selectedItems);
				}
			}
			else if (ViewableTreeNode.Explorer.TreeViewControl.Focused)
			{
                if (mFolderView.FolderViewList.ItemList != null)
                {
                    objectsToExport.AddRange(mFolderView.FolderViewList.ItemList);
                }
			}
			for (int i = 0, len = objectsToExport.Count; i < len; i++)
			{
				ObjectBinItem item = objectsToExport[i] as ObjectBinItem;
				((ObjectBin)ComponentToolbox.GetComponent("ExportBin")).Add(item);
			}
        }

		private void ExportToWeb_Click(object sender,EventArgs e)
		{
			ArrayList objectsToExport = new ArrayList();

			if (mFolderView.Focused)
			{
				ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
				if (selectedItems != null)
				{
					objectsToExport.AddRange(selectedItems);
				}
			}
			else if (ViewableTreeNode.Explorer.TreeViewControl.Focused)
			{
                if (mFolderView.FolderViewList.ItemList != null)
                {
                    objectsToExport.AddRange(mFolderView.FolderViewList.ItemList);
                }
			}
			ExportBin.ExporttoWeb(objectsToExport);
		}

		/// <summary>
		/// Acts on the first selected item only. When the goto action succeeds, the active layout's
		/// form gets focus and the Explorer closes the dialog.
		/// </summary>
		private void ViewBtn_Click(object sender,System.EventArgs e)
		{
			ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
			if (selectedItems != null)
			{
				if (selectedItems.Length > 0)
				{
					INavManagerObject viewableObject = selectedItems[0].ViewableObject;

					IAction gotoObject = Binder.GetAction("Action.GotoObject");
					bool success = gotoObject.Execute(this, new ActionEventArgs(new object[] { viewableObject }));
					bool sl = success;
					if (sl)
					{
						bool success1 = ((LayoutManager)LayoutManager.ActiveLayoutManager).Active.Form.Focus();
						Explorer.CloseNavManager();
					}
				}
			}
		}

		/// <summary>
		/// Runs the attachment action only when exactly one item is selected.
		/// </summary>
		private void mAddAttachmentsBtn_Click(object sender,System.EventArgs e)
		{
            ObjectBinItem[] selectedItems = mFolderView.GetSelectedObjects();
            if (selectedItems != null)
            {
                if (selectedItems.Length == 1)
                {
                    IAction action = Binder.GetAction("Action.AddAttachment");
                    action.Execute(this, new ActionEventArgs(new object[] {selectedItems[0].ViewableObject}));
                }
            }
		}
		
		private void ShowAllBtn_Click(object sender,System.EventArgs e)
		{
			bool isFolder = IsFolder();
			// The target objects come from GetObjects inside HideShowFolderContents, which applies
			// the focus rule itself.
			HideShowFolderContents(true);
		}

		private void HideAllBtn_Click(object sender,System.EventArgs e)
		{
			bool isFolder = IsFolder();
			HideShowFolderContents(false);
		}


		/// <summary>
		/// The loop re-reads Count on each pass, so appending a folder's ObjectList also processes
		/// that folder's contents. For example, a list of A, B and folder F containing C handles
		/// four entries. Objects that are neither shapes nor folders are skipped, and the map is
		/// redrawn once at the end.
		/// </summary>
		private void LockUnlockFolderContents(bool status)
		{
			this.Cursor = Cursors.WaitCursor;
			ArrayList viewableObjects = GetObjects();
			INavManagerObject viewableObject;
			for (int i = 0; i < viewableObjects.Count; ++i)
			{
				viewableObject = viewableObjects[i] as INavManagerObject;
				if (viewableObject is ProjectedShape)
				{
					((ProjectedShape)viewableObject).IsLocked = status;
				}
        else if (viewableObject is IFolder)
				{
					viewableObjects.AddRange(((IFolder)viewableObject).ViewableFolders.ObjectList);
				}
			}
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Same expansion as locking, but it toggles IDrawable visibility. The IDrawable test comes
		/// first, so an object that is both drawable and a folder is toggled rather than expanded.
		/// </summary>
		private void HideShowFolderContents(bool status)
		{
			this.Cursor = Cursors.WaitCursor;
			ArrayList viewableObjects = GetObjects();
			INavManagerObject viewableObject = null;
			for (int i = 0; i < viewableObjects.Count; ++i)
			{
				viewableObject = viewableObjects[i] as INavManagerObject;
				if (viewableObject is IDrawable)
				{
					((IDrawable)viewableObject).IsVisible = status;
				}
				else if (viewableObject is IFolder)
				{
					viewableObjects.AddRange(((IFolder)viewableObject).ViewableFolders.ObjectList);
				}
			}
            ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).Redraw();
			this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Unbinds the list when the hosting form closes. With the chart updater module associated,
        /// its chart list is updated if it has chart tables.
        /// </summary>
        private void ParentForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mFolderView.FolderViewList = null;

            if (ProductInfo.ChartUpdaterModuleAssociated)
            {
                ChartUpdaterMainControl chartUpdater = (ChartUpdaterMainControl)ComponentToolbox.GetComponent("ChartUpdaterManager");
                if (chartUpdater != null)
                {
                    if (chartUpdater.HasChartTables)
                    {
                        chartUpdater.UpdateChartList();
                    }
                }
            }
        }

        /// <summary>
        /// Hooks the hosting form's Closing event each time the parent changes while a form is
        /// found.
        /// </summary>
        private void NavManagerControl_ParentChanged(object sender, EventArgs e)
        {
            if (this.ParentForm != null) 
            {
                this.ParentForm.Closing += new System.ComponentModel.CancelEventHandler(this.ParentForm_Closing);
            }
        }
    }
}
