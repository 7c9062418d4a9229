/*
 * Offers three search modes for the chart import wizard: search every fixed and CD/DVD drive,
 * search only the locations the user ticks or types, or skip searching and browse instead. The
 * controls are built by hand in InitializeManualComponents, and EnableLocations keeps the location
 * choices usable only in the second mode. On Next the page validates the location choices and
 * writes the drive and path lists into the wizard's data, adding every known chart extension in
 * the search-all mode. NextPage then picks the following page from the checked radio button.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;


using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Interactive.Dialogs.LayoutTools;
using AlreRo.Application.Layouts.Panels;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
    public class SearchOptionsPage : Templates.TopLogoWizardPage
    {
        /// <summary>
        /// These controls are created in InitializeManualComponents rather than in the designer
        /// method, so they are null until that call runs.
        /// </summary>
        private Label mTopLabel;    
        private RadioButton mSearchAllButton;
        private RadioButton mSearchLocationsButton;
        private RadioButton mNoSearchButton;
        private CheckBox mMyComputerCheckBox;
        private CheckBox mCDRomCheckBox;
        private CheckBox mIncludeCheckBox;
        private TextBox mLocationTextBox;
        private Button mBrowseButton;
		private System.ComponentModel.Container mComponents = null;
		public SearchOptionsPage()
		{
			InitializeComponent();
            // Must follow InitializeComponent and come before EnableLocations, which reads and
            // sets the controls that this call creates.
            InitializeManualComponents();

            // User Interface strings.
            this.Caption = "Chart Import Wizard: Search Options";
            this.LowerTitle = "Search Options";
            // Needed to set the initial enabled state: the locations radio is checked in
            // InitializeManualComponents before its CheckedChanged handler is attached and before
            // the checkboxes exist, so no handler has applied it yet.
            this.EnableLocations();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (mComponents != null)
				{
					mComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Derives the Enabled state of every location control from the radio buttons and the
        /// include box. Example: in the locations mode with include unchecked, My Computer, CD/DVD
        /// and include are enabled while the path box and Browse stay disabled; in either of the
        /// other modes all five are disabled.
        /// </summary>
        private void EnableLocations()
        {
            bool locationsEnabled = mSearchLocationsButton.Checked;

            mMyComputerCheckBox.Enabled = locationsEnabled;
            mCDRomCheckBox.Enabled = locationsEnabled;
            mIncludeCheckBox.Enabled = locationsEnabled;
            mLocationTextBox.Enabled = locationsEnabled & mIncludeCheckBox.Checked;
            mBrowseButton.Enabled = locationsEnabled & mIncludeCheckBox.Checked;
        }

        /// <summary>
        /// Each radio handler only recomputes the state, and CheckedChanged fires on the button
        /// losing its check as well as on the one gaining it, so the result is the same whichever
        /// fires last.
        /// </summary>
        private void mSearchAllButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableLocations();
        }

        private void mSearchLocationsButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableLocations();
        }

        private void mNoSearchButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableLocations();
        }

        /// <summary>
        /// Only an OK result writes the chosen folder into the path box; cancelling leaves the
        /// typed text as it was.
        /// </summary>
        private void mBrowseButton_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if( dlg.ShowDialog() == DialogResult.OK )
                mLocationTextBox.Text = dlg.SelectedPath;
        }

        /// <summary>
        /// Ticking include turns the path box and Browse on, and unticking it turns them off, as
        /// long as the page is in the locations mode.
        /// </summary>
        private void mIncludeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableLocations();
        }

        /// <summary>
        /// Writes only the data the chosen mode needs; the no-search mode writes nothing.
        /// </summary>
        private void SavePageData()
        {
            // Create loops to add the proper data from the form to the wizard.

            if( mSearchLocationsButton.Checked )
            {
                ArrayList locations = new ArrayList();
                if( mMyComputerCheckBox.Checked )
				{
					// This is not System.IO.DriveInfo: this GetDrives takes a DriveType filter and
					// returns the drives as strings.
					String[] drives = DriveInfo.GetDrives(DriveType.Fixed);
					for( int i = 0; i < drives.Length; i++ )
						locations.Add(drives[i]);
				}
                if( mCDRomCheckBox.Checked )
				{
					String[] drives = DriveInfo.GetDrives(DriveType.CDRom);
					for( int i=0; i < drives.Length; i++ )
						locations.Add(drives[i]);
				}
                // The typed path is added last, after any fixed and CD/DVD drives; for example,
                // two fixed drives plus an included path give a three-item list.
                if( mIncludeCheckBox.Checked )
                    locations.Add(mLocationTextBox.Text);

                // Only the location list is stored here; the extension list comes from the
                // ChartFormats page, which NextPage selects for this mode.
                ParentWizard.AddData("LocationArrayList", locations);
            }
            else if( mSearchAllButton.Checked )
            {
                // Search all options will search all locations for all chart types, so defaults are
                // set with empty data arrays.

                ArrayList allExtensions = new ArrayList();
                // Unlike the locations mode, this mode fills the extension list itself from
                // ValidExtensions.GetChartExtensions, because NextPage does not route it through
                // the format page.
                String[] extensions = ValidExtensions.GetChartExtensions();
                for( int i = 0; i < extensions.Length; i++ )
                    allExtensions.Add(extensions[i]);
                
                ArrayList locations = new ArrayList();
                // Takes every fixed drive followed by every CD/DVD drive, with no choice left to
                // the user.
                String[] drives = DriveInfo.GetDrives(DriveType.Fixed);
				for( int i=0; i < drives.Length; i++ )
					locations.Add(drives[i]);
                String[] cdRoms = DriveInfo.GetDrives(DriveType.CDRom);
				for( int i=0; i < cdRoms.Length; i++ )
					locations.Add(cdRoms[i]);

                ParentWizard.AddData("ChartExtensionsArrayList", allExtensions);
                ParentWizard.AddData("LocationArrayList", locations);
            }
            // No Search Needed.
        }

        /// <summary>
        /// Only the locations mode is checked, and the other two modes always pass. Each failure
        /// shows its own message, so Next just returns.
        /// </summary>
        private bool ValidatePageData()
        {
            // Check to be sure that if include other locations is checked that there is a valid directory
            if( mSearchLocationsButton.Checked )
            {
                // The path is examined only when include is ticked, so any text left in the
                // disabled box is otherwise ignored.
                if( mIncludeCheckBox.Checked )
                {
                    // Check to be sure that something is entered in the textbox
                    if( mLocationTextBox.Text == "" )
                    {
                        DialogResult result = MessageBox.Show(
                            "You have selected to include other locations, you must name a location to continue.",
                            "Invalid location");
                        return false;
                    }

                    // Check to be sure that the text box is a valid direcotry
                    try
                    {
                        // The empty-text test above runs first; the DirectoryInfo constructor
                        // throws ArgumentException for text it cannot treat as a path, and that is
                        // caught below and reported with the same message as a missing directory.
                        System.IO.DirectoryInfo searchDirectory = new System.IO.DirectoryInfo(mLocationTextBox.Text);
                        if( !searchDirectory.Exists )
                        {
                            DialogResult result = MessageBox.Show(
                                "Invalid path to include for other locations.  Please enter a valid path.",
                                "Invalid location");
                            return false;
                        }
                    }
                    catch( ArgumentException )
                    {
                        MessageBox.Show(
                            "Invalid path to include for other locations.  Please enter a valid path.",
                            "Invalid location");
                        return false;
                    }
                }

                // Ensure that something besides included locations is selected for search.
                bool otherLocationsEntered = mMyComputerCheckBox.Checked | mCDRomCheckBox.Checked | mIncludeCheckBox.Checked;
                // Include counts as a location too, so this fails only when all three boxes are
                // unchecked; a ticked include has already passed the path checks above.
                if( !otherLocationsEntered )
                {
					DialogResult result = MessageBox.Show(
						"You must select a location to search.",
						"Choose a location");
					return false;
                }

            }

            return true;
        }

        #region Public Members

        protected override void Next()
        {
           // A failed validation keeps the page open, and nothing is written to the wizard until
           // validation passes.
           if( !ValidatePageData() )
                return;

            SavePageData();
            base.Next ();
        }

        public override WizardPage NextPage
        {
            get
            {
                // Maps the checked radio to a page name: search all goes to "FindAllCharts",
                // locations to "ChartFormats", and no search to "BrowseForChart", which is also
                // the fallback when neither of the first two is checked.
                String nextPage;
                if( mSearchAllButton.Checked )
                    nextPage = "FindAllCharts";
                else if( mSearchLocationsButton.Checked )
                    nextPage = "ChartFormats";
                else
                    nextPage = "BrowseForChart";

                return ParentWizard.GetPage( nextPage );
            }
        }        

        #endregion Public Members

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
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
            // SearchOptionsPage
            // 
            this.Name = "SearchOptionsPage";
            this.Controls.SetChildIndex(this.mLogoBox, 0);
            this.Controls.SetChildIndex(this.mCaptionLabel, 0);
            this.Controls.SetChildIndex(this.mNextButton, 0);
            this.Controls.SetChildIndex(this.mBackButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mBottomLine, 0);
            this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
            this.ResumeLayout(false);

		}

        private void InitializeManualComponents()
        {
            // Layout is suspended while the hand-built controls are added and resumed once at the
            // end.
            SuspendLayout();

            // 
            // mTopLabel
            // 
            mTopLabel = new Label();
            mTopLabel.Location = new System.Drawing.Point(8,72);
            mTopLabel.Name = "mTopLabel";
            mTopLabel.Size = new System.Drawing.Size(376, 23);
            mTopLabel.TabIndex = 6;
            mTopLabel.Text = "Please choose your search and importing options.";
            Controls.Add( mTopLabel );
            // Index 0 brings each new control to the front of the page's z-order, as the designer
            // code does for the base wizard controls.
            Controls.SetChildIndex( mTopLabel, 0 );

            // 
            // mSearchAllButton
            // 
            mSearchAllButton = new RadioButton();
            mSearchAllButton.Checked = false;
            mSearchAllButton.Location = new System.Drawing.Point(24,112);
            mSearchAllButton.Name = "mSearchAllButton";
            mSearchAllButton.Size = new System.Drawing.Size(384, 24);
            mSearchAllButton.TabIndex = 7;
            mSearchAllButton.TabStop = true;
            mSearchAllButton.Text = "Search for all charts in all locations and import all.";
            mSearchAllButton.CheckedChanged += new System.EventHandler(mSearchAllButton_CheckedChanged);
            Controls.Add( mSearchAllButton );
            Controls.SetChildIndex( mSearchAllButton, 0 );
            // 
            // mSearchLocationsButton
            // 
            mSearchLocationsButton = new RadioButton();
            // Locations is the starting mode; the three radios share this page as their parent, so
            // WinForms keeps only one of them checked at a time.
            mSearchLocationsButton.Checked = true;
            mSearchLocationsButton.Location = new System.Drawing.Point(24,152);
            mSearchLocationsButton.Name = "mSearchLocationsButton";
            mSearchLocationsButton.Size = new System.Drawing.Size(376, 24);
            mSearchLocationsButton.TabIndex = 8;
            mSearchLocationsButton.Text = "Search for charts in the following locations:";
            mSearchLocationsButton.CheckedChanged += new System.EventHandler(mSearchLocationsButton_CheckedChanged);
            Controls.Add( mSearchLocationsButton );
            Controls.SetChildIndex( mSearchLocationsButton, 0 );
            // 
            // mNoSearchButton
            // 
            mNoSearchButton = new RadioButton();
            mNoSearchButton.Location = new System.Drawing.Point(24,320);
            mNoSearchButton.Name = "mNoSearchButton";
            mNoSearchButton.Size = new System.Drawing.Size(384, 24);
            mNoSearchButton.TabIndex = 9;
            mNoSearchButton.Text = "Do not search, I will browse and select the charts to install.";
            mNoSearchButton.CheckedChanged += new System.EventHandler(mNoSearchButton_CheckedChanged);
            Controls.Add( mNoSearchButton );
            Controls.SetChildIndex( mNoSearchButton, 0 );

            // 
            // mMyComputerCheckBox
            // 
            mMyComputerCheckBox = new CheckBox();
            mMyComputerCheckBox.Checked = false;
            mMyComputerCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            mMyComputerCheckBox.Location = new System.Drawing.Point(48,176);
            mMyComputerCheckBox.Name = "mMyComputerCheckBox";
            mMyComputerCheckBox.Size = new System.Drawing.Size(288, 24);
            mMyComputerCheckBox.TabIndex = 11;
            mMyComputerCheckBox.Text = "My Computer";
            Controls.Add( mMyComputerCheckBox );
            Controls.SetChildIndex( mMyComputerCheckBox, 0 );
            // 
            // mCDRomCheckBox
            // 
            mCDRomCheckBox = new CheckBox();
            mCDRomCheckBox.Checked = false;
            mCDRomCheckBox.CheckState = System.Windows.Forms.CheckState.Unchecked;
            mCDRomCheckBox.Location = new System.Drawing.Point(48,200);
            mCDRomCheckBox.Name = "mCDRomCheckBox";
            mCDRomCheckBox.Size = new System.Drawing.Size(240, 24);
            mCDRomCheckBox.TabIndex = 12;
            mCDRomCheckBox.Text = "CD/DVD Drive(s)";
            Controls.Add( mCDRomCheckBox );
            Controls.SetChildIndex( mCDRomCheckBox, 0 );
            // 
            // mIncludeCheckBox
            // 
            mIncludeCheckBox = new CheckBox();
            // Include starts unchecked, so the path box and Browse begin disabled even in the
            // locations mode.
            mIncludeCheckBox.Location = new System.Drawing.Point(48,224);
            mIncludeCheckBox.Name = "mIncludeCheckBox";
            mIncludeCheckBox.Size = new System.Drawing.Size(240, 24);
            mIncludeCheckBox.TabIndex = 13;
            mIncludeCheckBox.Text = "Include this location in the search:";
            mIncludeCheckBox.CheckedChanged += new System.EventHandler(mIncludeCheckBox_CheckedChanged);
            Controls.Add( mIncludeCheckBox );
            Controls.SetChildIndex( mIncludeCheckBox, 0 );
            // 
            // mLocationTextBox
            // 
            mLocationTextBox = new TextBox();
            mLocationTextBox.Location = new System.Drawing.Point(64,248);
            mLocationTextBox.Name = "mLocationTextBox";
            mLocationTextBox.Size = new System.Drawing.Size(424, 22);
            mLocationTextBox.TabIndex = 14;
            // Starts empty, which is the case ValidatePageData rejects when include is ticked.
            mLocationTextBox.Text = "";
            Controls.Add( mLocationTextBox );
            Controls.SetChildIndex( mLocationTextBox, 0 );
            // 
            // mBrowseButton
            // 
            mBrowseButton = new Button();
            mBrowseButton.Location = new System.Drawing.Point(64,272);
            mBrowseButton.Name = "mBrowseButton";
            mBrowseButton.Size = new System.Drawing.Size(64, 23);
            mBrowseButton.TabIndex = 15;
            mBrowseButton.Text = "Browse";
            mBrowseButton.Click += new System.EventHandler(mBrowseButton_Click);
            Controls.Add( mBrowseButton );
            Controls.SetChildIndex( mBrowseButton, 0 );


            ResumeLayout(false);

        }

        #endregion
    }
}
