/*
 * Base class for search dialogs. The window holds a left category list box of SearchResults, a
 * splitter and a filterable result control, with a Stop Search button and status text at the
 * bottom. StartSearch clears both lists and runs the subclass's Find on a worker thread. Find
 * reports categories through AddItem and completion through FindEnded, and both of these marshal
 * onto the UI thread. Choosing a category hands its FoundItems and SearchLocation to the result
 * control. mLoadThread doubles as the running flag: StartSearch does nothing while it is set, and
 * FindEnded or StopSearch clear it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Application.Actions;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Dialogs.Search
{
    public abstract class BaseSearchForm : BaseForm, ISearchByLocation
    {
        #region Members
        private System.Windows.Forms.TextBox mFilter;
        private System.Windows.Forms.Panel mFilterPanel;
        private System.Windows.Forms.Panel mControlsPanel;
        private System.Windows.Forms.Splitter mSplitter;
        private System.Threading.Thread mLoadThread;
        private System.Windows.Forms.ListBox mListBox;
        private SearchObjectCollectionCtrl mObjectList;        
        private Coordinate mSearchLocation = null;
        private System.Windows.Forms.StatusBar mStatusBar;
        private System.Windows.Forms.StatusBarPanel mPanel1;
        private System.Windows.Forms.Button mCancelBtn;
        private System.Windows.Forms.Panel mBottomPanel;
        private IMapView mView;
        #endregion

        #region Methods
        /// <summary>        
        /// Create a new BaseSearchForm.
        /// </summary>
        /// <param name="caption">the caption of the dialog</param>
        /// <param name="showCategoryList">shows the category listbox which is used for categorized searches</param>
        /// <param name="searchControl">the control that lists the found objects</param>
        public BaseSearchForm(string caption, bool showCategoryList, SearchObjectCollectionCtrl searchControl) : this(caption, searchControl)
        {
            // The list box and splitter are built by the chained constructor, so hiding the
            // category list means taking them back out of mControlsPanel. mFilterPanel is docked
            // Fill and then takes the freed width.
            if (showCategoryList == false)
            {
                mControlsPanel.Controls.Remove(mListBox); 
                mControlsPanel.Controls.Remove(mSplitter);
            }

            // Reassigns the location that the chained constructor already read from ActionHelpers.
            SearchLocation = ActionHelpers.CurrentLocation;
        }

        /// <summary>        
        /// Create a new BaseSearchForm.
        /// </summary>
        /// <param name="caption">the caption of the dialog</param>
        /// <param name="searchObjCtrl">the control that lists the found objects</param>
        public BaseSearchForm(string caption, SearchObjectCollectionCtrl searchObjCtrl) : base(caption)
        {
            int MinimumHeight = 320;
            int MinimumWidth = 235;
            int InitialWidth = 720;
            int InitialHeight = 500;
            KeyPreview = true;

            mSearchLocation = ActionHelpers.CurrentLocation;
            mView = ActionHelpers.PrimaryView;

            this.Height = InitialHeight;
            this.Width = InitialWidth;
            // Size takes width first, so the form can shrink to 320 wide by 235 high.
            this.MinimumSize = new System.Drawing.Size(MinimumHeight, MinimumWidth);

            mListBox = new ListBox();
            mListBox.Sorted = true;
            mListBox.Dock = DockStyle.Left;

            mObjectList = searchObjCtrl;
            mObjectList.Dock = DockStyle.Fill;

            mStatusBar = new StatusBar();
            mStatusBar.Dock = DockStyle.Bottom;
            mPanel1 = new StatusBarPanel();
            mPanel1.Text = "Ready...";
            mPanel1.AutoSize = StatusBarPanelAutoSize.Spring;
            mStatusBar.ShowPanels = true;
            int pIndex = mStatusBar.Panels.Add(mPanel1);

            mCancelBtn = new Button();
            mCancelBtn.Text = "Stop Search";
            mCancelBtn.Height = mStatusBar.Height;
            mCancelBtn.Dock = DockStyle.Left;
            mCancelBtn.Enabled = false;
            mCancelBtn.Click += new EventHandler(mCancelBtn_Click);

            mBottomPanel = new Panel();
            mBottomPanel.Height = mStatusBar.Height;
            mBottomPanel.Dock = DockStyle.Bottom;
            // WinForms applies docking from the end of the Controls collection. mCancelBtn
            // therefore claims the left edge first, and the status bar gets the remaining width.
            mBottomPanel.Controls.AddRange(new Control[] { mStatusBar, mCancelBtn });

            mListBox.Width = 200;
            mListBox.SelectedValueChanged += new EventHandler(mListBox_SelectedValueChanged);

            mSplitter = new Splitter();
            mSplitter.Dock = DockStyle.Left;
            

            Closing += new System.ComponentModel.CancelEventHandler(Form_Closing);

            mFilter = new TextBox();
            // Stays disabled until FindEnded or StopSearch enables it, so the filter cannot change
            // while a search is filling the lists.
            mFilter.Enabled = false;
            mFilter.TextChanged += new EventHandler(mFilter_TextChanged);
            mFilter.Dock = DockStyle.Fill;

            Label l = new Label();
            l.Text = "Search ";
            l.AutoSize = true;
            l.Height = mFilter.Height;
            l.Dock = DockStyle.Left;

            Panel p = new Panel();
            p.Dock = DockStyle.Top;
            // mFilter is listed first so it is docked last: the label takes the left edge and the
            // text box fills the rest.
            p.Controls.AddRange(new Control[] { mFilter, l });
            p.Height = mFilter.Height;

            mFilterPanel = new Panel();
            mFilterPanel.Dock = DockStyle.Fill;

            mObjectList.Dock = DockStyle.Fill;

            // p is docked at the top first, and mObjectList fills the space below it.
            mFilterPanel.Controls.AddRange(new Control[] { mObjectList, p });

            mControlsPanel = new Panel();
            // Docking runs in reverse: mListBox takes the left 200 pixels, the splitter sits
            // beside it, and mFilterPanel fills the remainder.
            mControlsPanel.Controls.AddRange(new Control[] { mFilterPanel, mSplitter, mListBox });
            mControlsPanel.Dock = DockStyle.Fill;

            // mBottomPanel is docked at the bottom before mControlsPanel fills the rest of the
            // form.
            this.Controls.AddRange(new Control[] { mControlsPanel, mBottomPanel });
        }
        #endregion

        #region Search Clearing Methods
        /// <summary>
        /// Empties both the category list and the result control. Called by StartSearch so a new
        /// search never mixes with earlier results.
        /// </summary>
        private void Clear()
        {
            mListBox.Items.Clear(); 
            mObjectList.ClearData();
        }

        #endregion

        #region ISearchByLocation Members

        /// <summary>
        /// The current view to use in the search
        /// </summary>
        public IMapView CurrentView
        {
            get
            {
                return mView;
            }
            set
            {
                mView = value;
            }
        }

        /// <summary>
        /// The search location.
        /// </summary>
        public Coordinate SearchLocation
        {
            get
            {
                return mSearchLocation;
            }
            set
            {
                mSearchLocation = value;
            }
        }

        #endregion

        #region List Event Methods
        /// <summary>
        /// The result control is cleared first, so selecting nothing, or an entry whose FoundItems
        /// is null, leaves it empty.
        /// </summary>
        private void mListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            mObjectList.ClearData();
            
            SearchResults results = (mListBox.SelectedItem as SearchResults);

            if (results != null)
            {
                if (results.FoundItems != null)
                    mObjectList.SetData(results.FoundItems, SearchLocation);
            }            
        }

        /// <summary>
        /// Stops any running search thread before the form closes, so Find does not keep calling
        /// back into disposed controls.
        /// </summary>
        void Form_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StopSearch();            
        }

        /// <summary>
        /// A second call while mLoadThread is set is ignored. Clear runs before Start, so AddItem
        /// calls from the new thread always land in an empty list.
        /// </summary>
        public void StartSearch()
        {
            if (mLoadThread == null)
            {
                mFilter.Enabled = false;
                mCancelBtn.Enabled = true;
                ThreadStart start = new ThreadStart(Find);
                mLoadThread = new Thread(start);
                // Find runs with the invariant culture, so culture-sensitive formatting and
                // parsing inside it does not follow the user's locale.
                mLoadThread.CurrentCulture = CultureInfo.InvariantCulture;                
                mLoadThread.Name = "C-Map Search Thread";                
                Clear();
                mLoadThread.Start();
            }
        }
        
        /// <summary>
        /// Also runs when no thread exists, for example on closing after a search finished. The
        /// status then still reads "Search Canceled!".
        /// </summary>
        public void StopSearch()
        {            
            if (mLoadThread != null)
            {
                mLoadThread.Abort();
                mLoadThread = null;
            }
            this.Cursor = Cursors.Default;
            SetStatus("Search Canceled!");
            mCancelBtn.Enabled = false;
            mFilter.Enabled = true;
        }

        void mFilter_TextChanged(object sender, EventArgs e)
        {
            mObjectList.Filter = mFilter.Text;
        }
        
        void mCancelBtn_Click(object sender, EventArgs e)
        {
            StopSearch();
        }
        #endregion

        #region Multi-Threaded Search Methods
        private delegate void AddItem_Delegate(SearchResults r);

        protected abstract void Find();

        delegate void FindEndedCallback(int numFound, Cursor old);        

        /// <summary>
        /// Called from Find on the worker thread. Invoke blocks the worker until this method has
        /// run on the UI thread.
        /// </summary>
        protected void FindEnded(int numFound, Cursor old)
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (this.InvokeRequired)
            {
                FindEndedCallback d = new FindEndedCallback(FindEnded);
                object result = this.Invoke(d, new object[] { numFound, old });
            }
            else
            {
                // Clearing the thread reference lets StartSearch begin another search.
                mLoadThread = null;
                this.Cursor = old;
                // Picks the singular form only for exactly one item: 1 gives "1 Item Found", while
                // 0 or 3 give "0 Items Found" and "3 Items Found".
                if (numFound == 1)
                    SetStatus(numFound.ToString() + " Item Found");
                else
                    SetStatus(numFound.ToString() + " Items Found");

                // Selecting the first sorted category raises SelectedValueChanged, which fills the
                // result control without a click.
                if (numFound > 0)
                    SelectItem(0);

                mCancelBtn.Enabled = false;
                mFilter.Enabled = true;
            }
        }

        /// <summary>
        /// A failure to update the status text is logged to ErrorLog and not rethrown, so the
        /// worker or UI caller keeps running.
        /// </summary>
        protected void SetStatus(string status)
        {
            try
            {
                mPanel1.Text = status;
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "BaseFormSearch.SetStatus");
            }
        }
        #endregion

        #region Add Search Results Methods
        /// <summary>
        /// Callable from the worker thread. BeginInvoke queues the add on the UI thread and returns
        /// without waiting, so Find continues searching.
        /// </summary>
        protected void AddItem(SearchResults r)
        {
            // InvokeRequired required compares the thread ID of the 
            // calling thread to the thread ID of the creating thread. 
            // If these threads are different, it returns true. 
            if (mListBox.InvokeRequired)
            {
                AddItem_Delegate d = new AddItem_Delegate(AddItem);
                IAsyncResult wait = mListBox.BeginInvoke(d, new object[] { r });
            }
            else
                mListBox.Items.Add(r);
        }

        protected void SelectItem(int index)
        {
            mListBox.SelectedIndex = index;
        }

        #endregion
    }
}
