/*
 * Runs the import of the chart files named in the wizard's "ChartFilenamesArrayList" entry on a
 * background thread and shows the progress on a wizard page. Activated resets the controls, sizes
 * the result list and starts the thread. ImportCharts passes each file to
 * Importer.ImportSingleFile with this page as the progress sink, and the importer reports back
 * through UpdateProgress, UpdateStatusMessage and AddMessage. Every control update from the worker
 * goes through a wrapper that marshals it onto the UI thread with Invoke. Each file's result
 * becomes a green or red row at the top of the list, and any red row sets mImportError, which
 * decides the message shown when the run ends. Cancel and Back abort the thread and wait for it to
 * stop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Modeling.Mapping.Chart;
using AlreRo.Common.Interactive.Importer;
using AlreRo.Components.QuickStart.Wizards.Templates;

using Utility = AlreRo.Common.Fundamental.Utility;


namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class ImportChartsPage : TopLogoWizardPage, IProgressable, IWizardProgress
	{
        #region Constructor
        public ImportChartsPage(Importer importer)
            : this(importer, false)
        {
        }


        /// <summary>
        /// When removeBackButton is true, the Back button is only taken out of Controls; the field
        /// stays set, so SetBackButtonEnabled can still change it. Next stays disabled until an
        /// import run finishes.
        /// </summary>
        public ImportChartsPage(Importer importer, bool removeBackButton) 
		{
			// This call is required by the Windows.Forms Designer
			InitializeComponent();
            InitializeManualComponents();

            mImporter = importer;
            Caption       = "Chart Import Wizard: Importing Charts";
            LowerTitle    = "Importing Charts";
            if (removeBackButton)
            {
                Controls.Remove(mBackButton);
            }
			SetNextButtonEnabled(false);
        }
		#endregion

		/// <summary>
		/// Always goes to the page registered as "FinishedPage", whether or not any chart failed.
		/// </summary>
		public override WizardPage NextPage 
		{
			get { return ParentWizard.GetPage("FinishedPage"); }
		}

		#region IProgressable Interface

		/// <summary>
		/// Method shell for UpdateProgress fulfilling IProgressable Interface requirement.
		/// </summary>
		/// <param name="progress">a percentage indicating the progress of some
		/// in-progress operation</param>
		public void UpdateProgress(int progress)
		{
			// Called by the importer on the worker thread; the wrapper marshals the value onto the
			// UI thread.
			SetChartProgressBarValue(progress);
		}


        /// <summary>
        /// Method shell for UpdateStatusMessage fulfilling IProgressable Interface requirement.
        /// </summary>
        /// <param name="message">a message that should be displayed to describe the progress
        /// of some in-progress operation</param>
        public void UpdateStatusMessage(string message)
        {
            SetImportStatusLabelText(message);
        }


        public void AddMessage(string message, bool pass)
        {
            // Pairs the message with the importer's current ImportError text, which may still
            // belong to the file that is being imported.
            AddToProgressList(message, mImporter.ImportError, pass);
        }
        #endregion


        #region Public Properties

        public string CurrentFile
        {
            get
            {
                return mCurrentChartLabel.Text;
            }
            set
            {
                // The setter goes through the marshalling wrapper, so the importer can set it from
                // the worker thread.
                SetCurrentChartLabelText(value);
            }
        }


        #endregion

        private delegate void AddItemHandler(ListViewItem item);

        /// <summary>
        /// Builds two columns. The first is as wide as the list view minus 5 pixels, or as wide as
        /// the widest file name plus three spaces (measured, plus 1), whichever is larger. For
        /// example, in a 480 px list the start is 475; a name that measures 500.4 px gives 501, so
        /// the column becomes 501 wide.
        /// </summary>
        private void InitializeProgressList()
        {
            ListView lv = mProgressListView;
            lv.Items.Clear();

            int width = lv.Width - 5;
            Font font = lv.Font;
            Graphics graphics = CreateGraphics();
            // Relies on an earlier wizard page having stored the file list under this key.
            ArrayList arrayList = (ArrayList)ParentWizard.GetData("ChartFilenamesArrayList");
            string wideStr = "   ";
            string extStr;
            SizeF sizeF;
            int extWidth;

            for (int i = 0; i < arrayList.Count; i++)
            {
                extStr = arrayList[i] as string;
                // An entry that is not a string becomes null, and null plus the spaces is just the
                // three spaces, so it is still measured.
                extStr += wideStr;
                
                sizeF = graphics.MeasureString(extStr, font);
                extWidth = (int)sizeF.Width + 1;
                if (extWidth > width)
                {
                    width = extWidth;
                }
            }

            lv.Columns.Add("Filename", width, HorizontalAlignment.Left);

            extStr = "Chart Error Message Status Error Message Error";
            sizeF = graphics.MeasureString(extStr, font);
            extWidth = (int)sizeF.Width + 1;
            // The header row is hidden (HeaderStyle is None), so this text only sets the width of
            // the error-message column.
            ColumnHeader ch = lv.Columns.Add(extStr, extWidth, HorizontalAlignment.Left);
            
            graphics.Dispose();
        }


        /// <summary>
        /// Rows for passed files are green and failed ones red. The error text becomes a second
        /// cell only when it is not empty. The row is handed to the UI thread, and a failed row
        /// sets mImportError, which FinishedImporting reads.
        /// </summary>
        public void AddToProgressList(string str, string errorMessage, bool pass)
        {
            ListViewItem item = new ListViewItem(str);
            if (pass)
            {
                item.ForeColor = Color.Green;
            }
            else
            {
                item.ForeColor = Color.Red;
            }
            try
            {
                if (errorMessage != String.Empty)
                {
                    item.SubItems.Add(errorMessage, item.ForeColor, item.BackColor, item.Font);
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "ImportChartsPage.AddToProgressList 1");
            }
            try
            {
                // Invoke blocks the calling thread until the UI thread has inserted the row
                // through AddItem.
                Object o = Invoke(new AddItemHandler(AddItem), new Object[] { item });
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "ImportChartsPage.AddToProgressList 2");
            }

            if (!pass)
            {
                mImportError = true;
            }
        }


		/// <summary>
		/// Sets the overall bar to a whole-number percentage and shows "num / total". For example,
		/// num 3 and total 8 give 300/8 = 37 and the label "3 / 8". A total of 0 shows 0 so that
		/// nothing is divided by zero.
		/// </summary>
		public void SetTotalProgress(int num, int total)
		{
			if(total == 0)
				SetTotalProgressBarValue(0);
			else
				SetTotalProgressBarValue((num*100)/total);

			SetTotalChartsLabelText(Convert.ToString(num) + " / " + Convert.ToString(total));
		}


        protected override void Cancel()
        {
            // Aborts a running import and joins it, so the worker can no longer touch the page by
            // the time Next is enabled and the base cancel runs.
            if (mThread.IsAlive)
            {
                mThread.Abort();
                mThread.Join();
            }

            SetNextButtonEnabled(true);
            base.Cancel();
        }


        protected override void Back()
        {   
            // The import thread is stopped before the wizard goes back a page.
            StopLoading();
            base.Back();
        }


        /// <summary>
        /// New rows go in at index 0, so the newest result is at the top. Column 0 widens to the
        /// row text, measured in the page's font, but never shrinks.
        /// </summary>
        private void AddItem(ListViewItem item)
        {
            try
            {
                if (mProgressListView.Items.Count == 0)
                {
                    mProgressListView.Items.Add(item);
                }
                else
                {
                    ListViewItem lvItem = mProgressListView.Items.Insert(0, item);
                }
                if (mProgressListView.Columns.Count != 0)
                {
                    Graphics graphics = CreateGraphics();
                    try
                    {
                        int width = (int)graphics.MeasureString(item.Text, Font).Width;
                        if (width > mProgressListView.Columns[0].Width)
                        {
                            mProgressListView.Columns[0].Width = width;
                        }
                    }
                    finally
                    {
                        graphics.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog.Add(e, "ImportChartsPage.AddItem");
            }
        }


        #region WizardPage Interface
        /// <summary>
        /// The order matters. The controls are reset and the list columns are built before the
        /// thread starts, because the thread adds rows straight away.
        /// </summary>
        public override void Activated()
        {
            SetBackButtonEnabled(true);
			SetNextButtonEnabled(false);
			SetChartProgressBarValue(0);
			SetCurrentChartLabelText("");
			SetTotalProgress(0,0);
            InitializeProgressList();

			// A background thread will not keep the process alive on exit. Both this line and
			// ImportChartsProc set the invariant culture on it.
			mThread = new System.Threading.Thread(new System.Threading.ThreadStart(ImportChartsProc));
            mThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            mThread.Name = "Import Charts Thread";
            mThread.IsBackground = true;
            mThread.Start();
        }
		#endregion

		#region Private Methods
        private void StopLoading()
        {
            // Only a thread that is still running is aborted; Join then waits until it has
            // actually ended.
            if (mThread.IsAlive)
            {
                mThread.Abort();
                mThread.Join();
            }
        }


        private void ImportChartsProc()
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            ImportCharts(mImporter);
        }


        /// <summary>
        /// Aborting the thread from Cancel or Back raises ThreadAbortException here, and the catch
        /// below ends the run quietly without enabling Next or showing the summary. Any other
        /// exception from the list handling or the UI calls is not caught here.
        /// </summary>
        private void ImportCharts(Importer importer)
        {
            try
			{
                ArrayList chartNames = (ArrayList)ParentWizard.GetData("ChartFilenamesArrayList");
                // The list is sorted first, so the files are imported and reported in the order
                // SortFiles gives.
                Importer.SortFiles(chartNames);

                bool importedOne = false;
                bool fileToImport = false;

                for(int j = 0; j < chartNames.Count; j++)
                {                                        				    
                    // Progress is set before each file, so the bar counts the files already done:
                    // 2 of 5 reads "2 / 5" and 40% while the third file is running.
                    SetTotalProgress(j, chartNames.Count);
					
                    string chartNameString = chartNames[j] as string;
                    if (chartNameString == null)
                    {
                        continue;
                    }
                    if (chartNameString.Equals(String.Empty))
                    {
                        continue;
                    }
									
					string chart;
					string ext;

                    chart = chartNameString;
                    ext = FileUtilities.Extension(chart).ToLower();
                    string fileName = FileUtilities.Filename(chart).ToLower();
                    // Comparing the uppercased name matches CATALOG.031 in any casing, and that
                    // file is skipped without a row.
                    if (fileName.ToUpper() == "CATALOG.031")
                    {
                        continue;
                    }
					
					SetCurrentChartLabelText(fileName);

					bool pass = false;
					try
					{
                        // The shared error code is reset before each file, so the allowed-failure
                        // check below sees only this file's code.
                        AlreRo.Common.Interactive.Mapping.ChartImporter.mImportErrorCode = ChartImportErrors.OK;

						// fileToImport and importedOne are passed by ref, so the importer carries
						// them from one file to the next. The flag after them is true only for the
						// last entry; with 5 files that is j = 4.
						pass = importer.ImportSingleFile(chart, this, true, 
                            ref fileToImport, ref importedOne, (j == (chartNames.Count - 1)),
                            this);
                        if (!pass)
                        {
                            // A failed import can still count as a pass when its error code is one
                            // of the allowed failures, which turns its row green.
                            pass = ChartImportErrorCheck.IsAnAllowedFail(
                                AlreRo.Common.Interactive.Mapping.ChartImporter.mImportErrorCode);
                        }

                    }
					catch(AlreRoException e)
					{
						// An exception leaves pass false, so the file is still listed, in red.
						ErrorLog.Add(e, "ImportChartsPage.ImportObjects");
					}
					catch(Exception e)
					{
						ErrorLog.Add(e, "ImportChartsPage.ImportObjects");
					}

                    string errorMessage = String.Empty;
                    errorMessage = importer.ImportError;
                    string extension = Path.GetExtension(chart);
                    // Zip files get no row, so their failure does not set mImportError.
                    if (extension.ToUpper() != ".ZIP")
                    {
                        // don't add the zip file itself to the list
                        AddToProgressList(chart, errorMessage, pass);
                    }
                }
				                
                // After the loop the bar reads "Count / Count" and 100%, even if some files were
                // skipped.
                SetTotalProgress(chartNames.Count, chartNames.Count);
				SetChartProgressBarValue(100);				
				
                SetLabel1Text("Your charts have been imported. Please click Next to continue.");
				SetNextButtonEnabled(true);
				SetCancelButtonEnabled(false);

                // The summary message box is shown on the UI thread, after Next has been enabled.
                Invoke(new FinishedImportingDelegate(FinishedImporting));
            }
            catch (System.Threading.ThreadAbortException)
            {
                // ignore this - probably due to a Back from the Summary Page
            }
        }


        private delegate void FinishedImportingDelegate();
        /// <summary>
        /// The message depends on mImportError, which is set only by red rows added through
        /// AddToProgressList.
        /// </summary>
        private void FinishedImporting()
        {
            if (mImportError)
            {
                DialogResult result = MessageBox.Show("Some charts could not be imported."
					+ " You can review the chart list to see why they may have not been" 
					+ " imported.  Please click the Next button when you are done.",
                    "Import Error");
            }
            else
            {
                DialogResult result = MessageBox.Show("Charts Imported Successfully."
                    + " You can review the chart list to see what charts are"
                    + " imported.  Please click the Next to Continue.");
            }
        }

        #region Thread-safe Controls Interactivity
        /// <summary>
        /// Each wrapper below works the same way. Off the UI thread it calls itself again through
        /// Invoke and waits; on the UI thread it sets the control directly.
        /// </summary>
        private delegate void SetImportStatusLabelText_CommandedCallback(string newText);
        private void SetImportStatusLabelText(string newText)
        {
            if (InvokeRequired)
            {
                SetImportStatusLabelText_CommandedCallback setImportStatusLabelText_CommandedCallback =
                    new SetImportStatusLabelText_CommandedCallback(SetImportStatusLabelText);
                Invoke(setImportStatusLabelText_CommandedCallback, new object[] { newText });
            }
            else
            {
                mImportStatusLabel.Text = newText;
            }
        }


        private delegate void SetTotalChartsLabelText_CommandedCallback(string newText);
        private void SetTotalChartsLabelText(string newText)
        {
            if (InvokeRequired)
            {
                SetTotalChartsLabelText_CommandedCallback setTotalChartsLabelText_CommandedCallback =
                    new SetTotalChartsLabelText_CommandedCallback(SetTotalChartsLabelText);
                Invoke(setTotalChartsLabelText_CommandedCallback, new object[] { newText });
            }
            else
            {
                mTotalChartsLabel.Text = newText;
            }
        }


        private delegate void SetTotalProgressBarValue_CommandedCallback(int newValue);
        private void SetTotalProgressBarValue(int newValue)
        {
            if (InvokeRequired)
            {
                SetTotalProgressBarValue_CommandedCallback setTotalProgressBarValue_CommandedCallback =
                    new SetTotalProgressBarValue_CommandedCallback(SetTotalProgressBarValue);
                Object retVal = Invoke(setTotalProgressBarValue_CommandedCallback, new object[] { newValue });
            }
            else
            {
                // A ProgressBar's Value must lie between its Minimum and Maximum, 0 and 100 by
                // default; SetTotalProgress stays in that range as long as num is not larger than
                // total.
                mTotalProgressBar.Value = newValue;
            }
        }


        private delegate void SetCurrentChartLabelText_CommandedCallback(string newText);
        private void SetCurrentChartLabelText(string newText)
        {
            if (InvokeRequired)
            {
                SetCurrentChartLabelText_CommandedCallback setCurrentChartLabelText_CommandedCallback =
                    new SetCurrentChartLabelText_CommandedCallback(SetCurrentChartLabelText);
                Object retVal = Invoke(setCurrentChartLabelText_CommandedCallback, new object[] { newText });
            }
            else
            {
                mCurrentChartLabel.Text = newText;
            }
        }


        private delegate void SetChartProgressBarValue_CommandedCallback(int newValue);
        private void SetChartProgressBarValue(int newValue)
        {
            if (InvokeRequired)
            {
                SetChartProgressBarValue_CommandedCallback setChartProgressBarValue_CommandedCallback =
                    new SetChartProgressBarValue_CommandedCallback(SetChartProgressBarValue);
                Object retVal = Invoke(setChartProgressBarValue_CommandedCallback, new object[] { newValue });
            }
            else
            {
                // The value the importer passes in through UpdateProgress is assigned here without
                // any check.
                mChartProgressBar.Value = newValue;
            }
        }


        private delegate void SetLabel1Text_CommandedCallback(string newText);
        private void SetLabel1Text(string newText)
        {
            if (InvokeRequired)
            {
                SetLabel1Text_CommandedCallback setLabel1Text_CommandedCallback =
                    new SetLabel1Text_CommandedCallback(SetLabel1Text);
                Invoke(setLabel1Text_CommandedCallback, new object[] { newText });
            }
            else
            {
                mLabel1.Text = newText;
            }
        }


        private delegate void SetBackButtonEnabled_CommandedCallback(bool isEnabled);
        private void SetBackButtonEnabled(bool isEnabled)
        {
            if (InvokeRequired)
            {
                SetBackButtonEnabled_CommandedCallback setBackButtonEnabled_CommandedCallback =
                    new SetBackButtonEnabled_CommandedCallback(SetBackButtonEnabled);
                Invoke(setBackButtonEnabled_CommandedCallback, new object[] { isEnabled });
            }
            else
            {
                mBackButton.Enabled = isEnabled;
            }
        }


        private delegate void SetNextButtonEnabled_CommandedCallback(bool isEnabled);
        private void SetNextButtonEnabled(bool isEnabled)
        {
            if (InvokeRequired)
            {
                SetNextButtonEnabled_CommandedCallback setNextButtonEnabled_CommandedCallback =
                    new SetNextButtonEnabled_CommandedCallback(SetNextButtonEnabled);
                Invoke(setNextButtonEnabled_CommandedCallback, new object[] { isEnabled });
            }
            else
            {
                mNextButton.Enabled = isEnabled;
            }
        }


        
        private delegate void SetCancelButtonEnabled_CommandedCallback(bool isEnabled);
        private void SetCancelButtonEnabled(bool isEnabled)
        {
            if (InvokeRequired)
            {
                SetCancelButtonEnabled_CommandedCallback setCancelButtonEnabled_CommandedCallback =
                    new SetCancelButtonEnabled_CommandedCallback(SetCancelButtonEnabled);
                Object retVal = Invoke(setCancelButtonEnabled_CommandedCallback, new object[] { isEnabled });
            }
            else
            {
                mCancelButton.Enabled = isEnabled;
            }
        }
		#endregion




		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( mComponents != null )
					mComponents.Dispose();
			}
			base.Dispose( disposing );
		}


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
            // ImportChartsPage
            // 
            this.Name = "ImportChartsPage";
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
        /// Builds the page's own labels, progress bars and list in code. Each control is added and
        /// then moved to child index 0, which puts it in front of the template controls.
        /// </summary>
        private void InitializeManualComponents()
        {
            this.SuspendLayout();

            // 
            // mLabel1
            // 
            this.mLabel1 = new System.Windows.Forms.Label();
            this.mLabel1.Location = new System.Drawing.Point(8, 64);
            this.mLabel1.Name = "mLabel1";
            this.mLabel1.Size = new System.Drawing.Size(472, 23);
            this.mLabel1.TabIndex = 6;
            this.mLabel1.Text = "Please wait while your charts are being imported...";
            Controls.Add(this.mLabel1);
            Controls.SetChildIndex(this.mLabel1, 0);

            // 
            // mLabel2
            // 
            this.mLabel2 = new System.Windows.Forms.Label();
            this.mLabel2.Location = new System.Drawing.Point(8, 104);
            this.mLabel2.Name = "mLabel2";
            this.mLabel2.Size = new System.Drawing.Size(112, 16);
            this.mLabel2.TabIndex = 9;
            this.mLabel2.Text = "Current Chart:";
            Controls.Add(this.mLabel2);
            Controls.SetChildIndex(this.mLabel2, 0);

            // 
            // mLabel3
            // 
            this.mLabel3 = new System.Windows.Forms.Label();
            this.mLabel3.Location = new System.Drawing.Point(8, 152);
            this.mLabel3.Name = "mLabel3";
            this.mLabel3.Size = new System.Drawing.Size(192, 16);
            this.mLabel3.TabIndex = 11;
            this.mLabel3.Text = "Charts Successfully Imported:";
            Controls.Add(this.mLabel3);
            Controls.SetChildIndex(this.mLabel3, 0);

            // 
            // mLabel4
            // 
            this.mLabel4 = new System.Windows.Forms.Label();
            this.mLabel4.Location = new System.Drawing.Point(8, 200);
            this.mLabel4.Name = "mLabel4";
            this.mLabel4.Size = new System.Drawing.Size(144, 16);
            this.mLabel4.TabIndex = 15;
            this.mLabel4.Text = "Importing Progress:";
            Controls.Add(this.mLabel4);
            Controls.SetChildIndex(this.mLabel4, 0);

            // 
            // mLabel5
            // 
            this.mLabel5 = new System.Windows.Forms.Label();
            this.mLabel5.Location = new System.Drawing.Point(200, 200);
            this.mLabel5.Name = "mLabel5";
            this.mLabel5.Size = new System.Drawing.Size(56, 16);
            this.mLabel5.TabIndex = 18;
            this.mLabel5.Text = "Status:";
            Controls.Add(this.mLabel5);
            Controls.SetChildIndex(this.mLabel5, 0);

            // 
            // mChartProgressBar
            // 
            this.mChartProgressBar = new System.Windows.Forms.ProgressBar();
            this.mChartProgressBar.Location = new System.Drawing.Point(24, 120);
            this.mChartProgressBar.Name = "mChartProgressBar";
            this.mChartProgressBar.Size = new System.Drawing.Size(448, 16);
            this.mChartProgressBar.TabIndex = 7;
            Controls.Add(this.mChartProgressBar);
            Controls.SetChildIndex(this.mChartProgressBar, 0);

            // 
            // mTotalProgressBar
            // 
            this.mTotalProgressBar = new System.Windows.Forms.ProgressBar();
            this.mTotalProgressBar.Location = new System.Drawing.Point(24, 168);
            this.mTotalProgressBar.Name = "mTotalProgressBar";
            this.mTotalProgressBar.Size = new System.Drawing.Size(448, 16);
            this.mTotalProgressBar.TabIndex = 8;
            Controls.Add(this.mTotalProgressBar);
            Controls.SetChildIndex(this.mTotalProgressBar, 0);

            // 
            // mCurrentChartLabel
            // 
            this.mCurrentChartLabel = new System.Windows.Forms.Label();
            this.mCurrentChartLabel.Location = new System.Drawing.Point(144, 104);
            this.mCurrentChartLabel.Name = "mCurrentChartLabel";
            this.mCurrentChartLabel.Size = new System.Drawing.Size(336, 16);
            this.mCurrentChartLabel.TabIndex = 10;
            Controls.Add(this.mCurrentChartLabel);
            Controls.SetChildIndex(this.mCurrentChartLabel, 0);

            // 
            // mTotalChartsLabel
            // 
            this.mTotalChartsLabel = new System.Windows.Forms.Label();
            this.mTotalChartsLabel.Location = new System.Drawing.Point(216, 152);
            this.mTotalChartsLabel.Name = "mTotalChartsLabel";
            this.mTotalChartsLabel.Size = new System.Drawing.Size(184, 16);
            this.mTotalChartsLabel.TabIndex = 12;
            Controls.Add(this.mTotalChartsLabel);
            Controls.SetChildIndex(this.mTotalChartsLabel, 0);

            // 
            // mProgressListView
            // 
            this.mProgressListView = new System.Windows.Forms.ListView();
            this.mProgressListView.FullRowSelect = true;
            this.mProgressListView.GridLines = true;
            // With the header hidden, the column titles from InitializeProgressList are never
            // shown.
            this.mProgressListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.mProgressListView.Location = new System.Drawing.Point(8, 216);
            this.mProgressListView.MultiSelect = false;
            this.mProgressListView.Name = "mProgressListView";
            this.mProgressListView.Size = new System.Drawing.Size(480, 128);
            this.mProgressListView.TabIndex = 14;
            this.mProgressListView.View = System.Windows.Forms.View.Details;
            Controls.Add(this.mProgressListView);
            Controls.SetChildIndex(this.mProgressListView, 0);

            // 
            // mImportStatusLabel
            // 
            this.mImportStatusLabel = new System.Windows.Forms.Label();
            this.mImportStatusLabel.Location = new System.Drawing.Point(264, 200);
            this.mImportStatusLabel.Name = "mImportStatusLabel";
            this.mImportStatusLabel.Size = new System.Drawing.Size(216, 16);
            this.mImportStatusLabel.TabIndex = 19;
            this.mImportStatusLabel.Text = "Importing";
            Controls.Add(this.mImportStatusLabel);
            Controls.SetChildIndex(this.mImportStatusLabel, 0);

            this.ResumeLayout(false);
        }
        #endregion

        #region Private Data
        private ProgressBar mChartProgressBar;
        private ProgressBar mTotalProgressBar;
        private Label mLabel1;
        private Label mLabel2;
        private Label mCurrentChartLabel;
        private Label mLabel3;
        private Label mTotalChartsLabel;
        private Label mLabel4;
        private ListView mProgressListView;
        private Label mImportStatusLabel;
        private Label mLabel5;

		private System.ComponentModel.Container mComponents;


        private Importer mImporter;
        /// <summary>
        /// Set by any red row and read only by FinishedImporting.
        /// </summary>
        private bool        mImportError = false;

		/// <summary>
		/// Stays null until Activated has run once, and is replaced on each activation.
		/// </summary>
		private System.Threading.Thread         mThread;
        #endregion
	}
}
