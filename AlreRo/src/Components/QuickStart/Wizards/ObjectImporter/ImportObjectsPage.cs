/*
 * Runs the object import on a background thread and shows its progress on this wizard page.
 * Activated resets the controls, sizes the result list's columns and starts ImportObjects. That
 * method reads the paths stored under "ObjectFilenamesArrayList" and hands each one to the
 * Importer, with this page as the IProgressable that receives progress. It then adds a green or
 * red row for each file. Because these calls arrive from the worker thread, most control updates
 * go through helpers that re-run themselves on the UI thread when InvokeRequired is true. When the
 * loop ends, Next is enabled and the page advances by itself if no row failed; Cancel aborts the
 * worker first.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility.IO;

using AlreRo.Components.QuickStart.Wizards.Templates;

using AlreRo.Common.Interactive.Importer;


namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
	/// <summary>
	/// Summary description for ImportObjectsPage.
	/// </summary>
	public class ImportObjectsPage : TopLogoWizardPage, IProgressable
	{

		private System.Windows.Forms.ProgressBar mObjectProgressBar;
		private System.Windows.Forms.ProgressBar mTotalProgressBar;
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.Label mLabel1;
		private System.Windows.Forms.Label mLabel2;
		private System.Windows.Forms.Label mCurrentObjectLabel;
		private System.Windows.Forms.Label mLabel3;
		private System.Windows.Forms.Label mTotalObjectsLabel;
		private System.Windows.Forms.Label mLabel4;
		
		private ListView mProgressListView;

		/// <summary>
		/// The worker running ImportObjects; a new one is created on each Activated, and Cancel
		/// aborts it while it is still alive.
		/// </summary>
		private System.Threading.Thread mThread;
		
		private Label mLabel5;
		private Label mImportStatusLabel;
		/// <summary>
		/// Set when any failed row is added and never cleared here; FinishedImporting reads it to
		/// choose between showing a message and moving on by itself.
		/// </summary>
		private bool mImportError;
		private Importer mImporter;

		public ImportObjectsPage(Importer importer)
		{
			mImporter = importer;
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			Caption = "Object Import Wizard: Importing Objects";
			LowerTitle = "Importing Objects";

			// The Back button is taken off the page entirely, so it is never shown here.
			Controls.Remove( mBackButton );

			mNextButton.Enabled = false;
		}

		private void InitializeComponent( )
		{
			this.mLabel1 = new System.Windows.Forms.Label();
			this.mObjectProgressBar = new System.Windows.Forms.ProgressBar();
			this.mTotalProgressBar = new System.Windows.Forms.ProgressBar();
			this.mLabel2 = new System.Windows.Forms.Label();
			this.mCurrentObjectLabel = new System.Windows.Forms.Label();
			this.mLabel3 = new System.Windows.Forms.Label();
			this.mTotalObjectsLabel = new System.Windows.Forms.Label();
			this.mProgressListView = new System.Windows.Forms.ListView();
			this.mLabel4 = new System.Windows.Forms.Label();
			this.mLabel5 = new System.Windows.Forms.Label();
			this.mImportStatusLabel = new System.Windows.Forms.Label();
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
			// mLabel1
			// 
			this.mLabel1.Location = new System.Drawing.Point(8, 64);
			this.mLabel1.Name = "mLabel1";
			this.mLabel1.Size = new System.Drawing.Size(472, 23);
			this.mLabel1.TabIndex = 6;
			this.mLabel1.Text = "Please wait while your objects are being imported...";
			// 
			// mObjectProgressBar
			// 
			this.mObjectProgressBar.Location = new System.Drawing.Point(24, 120);
			this.mObjectProgressBar.Name = "mObjectProgressBar";
			this.mObjectProgressBar.Size = new System.Drawing.Size(448, 16);
			this.mObjectProgressBar.TabIndex = 7;
			// 
			// mTotalProgressBar
			// 
			this.mTotalProgressBar.Location = new System.Drawing.Point(24, 168);
			this.mTotalProgressBar.Name = "mTotalProgressBar";
			this.mTotalProgressBar.Size = new System.Drawing.Size(448, 16);
			this.mTotalProgressBar.TabIndex = 8;
			// 
			// mLabel2
			// 
			this.mLabel2.Location = new System.Drawing.Point(8, 104);
			this.mLabel2.Name = "mLabel2";
			this.mLabel2.Size = new System.Drawing.Size(104, 16);
			this.mLabel2.TabIndex = 9;
			this.mLabel2.Text = "Current Object:";
			// 
			// mCurrentObjectLabel
			// 
			this.mCurrentObjectLabel.Location = new System.Drawing.Point(120, 104);
			this.mCurrentObjectLabel.Name = "mCurrentObjectLabel";
			this.mCurrentObjectLabel.Size = new System.Drawing.Size(360, 16);
			this.mCurrentObjectLabel.TabIndex = 10;
			// 
			// mLabel3
			// 
			this.mLabel3.Location = new System.Drawing.Point(8, 152);
			this.mLabel3.Name = "mLabel3";
			this.mLabel3.Size = new System.Drawing.Size(208, 16);
			this.mLabel3.TabIndex = 11;
			this.mLabel3.Text = "Objects Successfully Imported:";
			// 
			// mTotalObjectsLabel
			// 
			this.mTotalObjectsLabel.Location = new System.Drawing.Point(240, 152);
			this.mTotalObjectsLabel.Name = "mTotalObjectsLabel";
			this.mTotalObjectsLabel.Size = new System.Drawing.Size(176, 16);
			this.mTotalObjectsLabel.TabIndex = 12;
			// 
			// mProgressListView
			// 
			this.mProgressListView.FullRowSelect = true;
			this.mProgressListView.GridLines = true;
			this.mProgressListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.mProgressListView.Location = new System.Drawing.Point(8, 216);
			this.mProgressListView.MultiSelect = false;
			this.mProgressListView.Name = "mProgressListView";
			this.mProgressListView.Size = new System.Drawing.Size(480, 128);
			this.mProgressListView.TabIndex = 14;
			this.mProgressListView.View = System.Windows.Forms.View.Details;
			// 
			// mLabel4
			// 
			this.mLabel4.Location = new System.Drawing.Point(8, 200);
			this.mLabel4.Name = "mLabel4";
			this.mLabel4.Size = new System.Drawing.Size(144, 16);
			this.mLabel4.TabIndex = 15;
			this.mLabel4.Text = "Importing Progress:";
			// 
			// mLabel5
			// 
			this.mLabel5.Location = new System.Drawing.Point(200, 200);
			this.mLabel5.Name = "mLabel5";
			this.mLabel5.Size = new System.Drawing.Size(56, 16);
			this.mLabel5.TabIndex = 16;
			this.mLabel5.Text = "Status:";
			// 
			// mImportStatusLabel
			// 
			this.mImportStatusLabel.Location = new System.Drawing.Point(264, 200);
			this.mImportStatusLabel.Name = "mImportStatusLabel";
			this.mImportStatusLabel.Size = new System.Drawing.Size(216, 16);
			this.mImportStatusLabel.TabIndex = 17;
			this.mImportStatusLabel.Text = "Importing";
			// 
			// ImportObjectsPage
			// 
			this.Controls.Add(this.mImportStatusLabel);
			this.Controls.Add(this.mLabel5);
			this.Controls.Add(this.mLabel4);
			this.Controls.Add(this.mProgressListView);
			this.Controls.Add(this.mTotalObjectsLabel);
			this.Controls.Add(this.mLabel3);
			this.Controls.Add(this.mCurrentObjectLabel);
			this.Controls.Add(this.mLabel2);
			this.Controls.Add(this.mTotalProgressBar);
			this.Controls.Add(this.mObjectProgressBar);
			this.Controls.Add(this.mLabel1);
			this.Name = "ImportObjectsPage";
			this.Controls.SetChildIndex(this.mLabel1, 0);
			this.Controls.SetChildIndex(this.mObjectProgressBar, 0);
			this.Controls.SetChildIndex(this.mTotalProgressBar, 0);
			this.Controls.SetChildIndex(this.mLabel2, 0);
			this.Controls.SetChildIndex(this.mCurrentObjectLabel, 0);
			this.Controls.SetChildIndex(this.mLabel3, 0);
			this.Controls.SetChildIndex(this.mTotalObjectsLabel, 0);
			this.Controls.SetChildIndex(this.mProgressListView, 0);
			this.Controls.SetChildIndex(this.mLabel4, 0);
			this.Controls.SetChildIndex(this.mLabel5, 0);
			this.Controls.SetChildIndex(this.mImportStatusLabel, 0);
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
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			
			base.Dispose (disposing);
		}

		#region IProgressable Members
				
		/// <summary>
		/// Receives per-file progress from the importer and drives the per-object bar, whose
		/// default range is 0 to 100.
		/// </summary>
		public void UpdateProgress(int progress)
		{
            SetValueSetValueProgress(progress);
		}

		private delegate void UpdateStatusMessageDelegate(string message);
        public void UpdateStatusMessage(string message)
		{
			// Uses BeginInvoke, unlike the other helpers, so the calling thread does not wait for
			// the label to change.
			if(this.InvokeRequired)
			{
				UpdateStatusMessageDelegate d = 
					new UpdateStatusMessageDelegate(this.UpdateStatusMessage);
				this.BeginInvoke(d, new object[]{message});
				return;
			}
			this.mImportStatusLabel.Text = message;
		}

		public void AddMessage(string message, bool pass)
		{
			// The error text is the importer's ImportError at the time of the call, not an
			// argument.
			AddToProgressList(message, mImporter.ImportError, pass);
		}
		#endregion

		private delegate void SetValueSetValueProgress_CommandedCallback(int progress);
		private void SetValueSetValueProgress(int progress)
		{
			// Off the UI thread, the method calls itself again through Invoke, which blocks until
			// the UI thread has run it, and then returns; the other helpers follow the same
			// pattern.
			if(this.InvokeRequired)
			{
				SetValueSetValueProgress_CommandedCallback commandedCallback = 
					new SetValueSetValueProgress_CommandedCallback(this.SetValueSetValueProgress);
				object ret = this.Invoke(commandedCallback, new object []{progress } );
				return;
			}
			this.mObjectProgressBar.Value = progress;
		}

		#region Public Members

		public override WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage( "FinishedPage" );
			}
		}

		#endregion

		#region Private Members

		private void AddToProgressList(string str, string errorMessage, bool pass)
		{
			ListViewItem item = new ListViewItem(str);
			if(pass)
			{
				item.ForeColor = Color.Green;
			}
			else
			{
				item.ForeColor = Color.Red;
			}
			// Only failures that carry text get a second column. A failure caused by an exception
			// other than AlreRoException gives a red row with no message.
			if(errorMessage != string.Empty)
			{
				item.SubItems.Add(errorMessage, item.ForeColor, item.BackColor, item.Font);
			}
			// An ArgumentOutOfRangeException from the insert is swallowed, and the failure flag
			// below is still set.
			try
			{
				SetProgressView(item);
			}
			catch(ArgumentOutOfRangeException)
			{
			}
			if(!pass)
			{
				mImportError = true;
			}	
			
		}

		private delegate void SetProgressView_CommandedCallback(ListViewItem item);
		private void SetProgressView(ListViewItem item)
		{
			if(this.InvokeRequired)
			{
				SetProgressView_CommandedCallback commandedCallback = 
					new SetProgressView_CommandedCallback(this.SetProgressView);
				object ret = this.Invoke(commandedCallback, new object []{item } );
				return;
			}
			// Inserting at index 0 puts the newest result at the top.
			mProgressListView.Items.Insert(0, item);

		}
		
		private void SetTotalProgress(int num, int successful, int total)
		{
			// A zero total would divide by zero, so the bar is reset instead. Otherwise num counts
			// the files already processed: 3 of 12 gives 3 * 100 / 12 = 25 percent, and after the
			// loop num equals total, which gives 100.
			if ( total == 0 )
				mTotalProgressBar.Value = 0;
			else
				TotalProgressText( num * 100 / total );
			SetProgressText(successful.ToString() + " / " + total.ToString());
		}

		private delegate void SetProgressText_CommandedCallback(string newText);
		private void SetProgressText(string newText)
		{
			if(this.InvokeRequired)
			{
				SetProgressText_CommandedCallback commandedCallback = 
					new SetProgressText_CommandedCallback(this.SetProgressText);
				object ret = this.Invoke(commandedCallback, new object []{newText } );
				return;
			}
			this.mTotalObjectsLabel.Text = newText;
		}

		private delegate void TotalProgressText_CommandedCallback(int newProgress);
		private void TotalProgressText(int newProgress)
		{
			if(this.InvokeRequired)
			{
				TotalProgressText_CommandedCallback commandedCallback = 
					new TotalProgressText_CommandedCallback(this.TotalProgressText);
				object ret = this.Invoke(commandedCallback, new object []{newProgress } );
				return;
			}
			this.mTotalProgressBar.Value = newProgress;
		}

		/// <summary>
		/// The first column is at least the list width minus 5 pixels, and it widens to fit the
		/// longest path plus three spaces, measured in the list's font. The second column's width
		/// is measured from its fixed header string.
		/// </summary>
		private void InitializeProgressList()
		{
			mProgressListView.Items.Clear();
			int newWidth = mProgressListView.Width - 5;
			System.Drawing.Font font = mProgressListView.Font;
			Graphics g = CreateGraphics();
			
			ArrayList objectFilenames = (ArrayList)ParentWizard.GetData("ObjectFilenamesArrayList");
			
			string extra = "   ";
			for(int i = 0; i < objectFilenames.Count; i ++)
			{
				string fname = objectFilenames[i] as string;
				string message = fname + extra;
				SizeF size = g.MeasureString(message, font);
				int fw = (int)(size.Width + 1);
				if(fw > newWidth)
				{
					newWidth = fw;
				}
			}
			mProgressListView.Columns.Add("Filename", newWidth, HorizontalAlignment.Left);
			
			string extra2 = "Object Error Message Status Error Message Error";
			int ew = (int)(g.MeasureString(extra2, font).Width + 1);
			mProgressListView.Columns.Add(extra2, ew, HorizontalAlignment.Left);
			g.Dispose();
			
		}

		#endregion

		#region Overrides
		/// <summary>
		/// This runs on the UI thread, so the resets set controls directly before the worker
		/// starts; SetTotalProgress(0, 0, 0) takes the zero-total branch.
		/// </summary>
		public override void Activated()
		{
			mBackButton.Enabled = false;
			mNextButton.Enabled = false;

			mObjectProgressBar.Value = 0;
			mCurrentObjectLabel.Text = "";
			SetTotalProgress(0, 0, 0);

			InitializeProgressList();

			this.mThread = new System.Threading.Thread(new System.Threading.ThreadStart( this.ImportObjects ));
			// Invariant culture is set here and again inside ImportObjects, so parsing during the
			// import does not depend on the user's regional settings.
			mThread.CurrentCulture = CultureInfo.InvariantCulture;
			mThread.Name = "Import Objects Thread";

			// A background thread does not keep the process alive if the wizard closes during an
			// import.
			mThread.IsBackground = true;
			mThread.Start();
		}

		protected override void Cancel()
		{
			// Kill the thread
			if (mThread.IsAlive)
			{
				// Abort raises ThreadAbortException in the worker, which ImportObjects catches;
				// Join waits for the worker to end before the wizard is cancelled.
				mThread.Abort();
				mThread.Join();
			}
			this.mNextButton.Enabled = true;

			// Cancel wizard
			base.Cancel();
		}
		#endregion
		#region Thread

		private void ImportObjects()
		{
			try
			{
				// Make sure we import using the invariant culture.
				System.Threading.Thread.CurrentThread.CurrentCulture = 
					CultureInfo.InvariantCulture;

				ArrayList objectFilenames = (ArrayList)ParentWizard.GetData("ObjectFilenamesArrayList");

							
				bool alertUserOnceErrorGeoDatifIcw = false;
				bool alertUserOnceErrorIcwImport = false;
				
				int successFul = 0;
				for(int i = 0; i < objectFilenames.Count; i ++)
				{
					// Called before each file, so the bar shows files finished, not the file in
					// progress.
					SetTotalProgress(i, successFul, objectFilenames.Count);
				
					string fname = objectFilenames[i] as string;
					// Null or empty entries are skipped without a row but still count toward the
					// total.
					if(fname == null || fname == "")
						continue;
				
					string filename = FileUtilities.Filename(fname).ToLower();
					SetProgressText(filename);

					bool success = false;
					string errorMessage = string.Empty;
					try
					{
						// The two flags live outside the loop and are passed by ref, so whatever
						// the importer sets for one file carries over to later files. The
						// next-to-last argument is true only for the last index.
						success = mImporter.ImportSingleFile(fname, this, false, ref alertUserOnceErrorIcwImport,  ref alertUserOnceErrorGeoDatifIcw, i==objectFilenames.Count-1, null );
						if(!success)
						{
							errorMessage= mImporter.ImportError;
						}
						else
						{
							++successFul; // increment successful count
						}
					}
					catch(AlreRoException ex)
					{
						// Both catch paths log the exception and continue, so one failing file
						// does not stop the rest; only AlreRoException supplies text for the row.
						ErrorLog.Add(ex, "ImportObjectsPage.ImportObjects");
						errorMessage = ex.Message;
					}
					catch(Exception ex)
					{
						ErrorLog.Add(ex, "ImportObjectsPage.ImportObjects");
					}
					// success stays false whenever an exception was caught, so that row is red.
					AddToProgressList(fname, errorMessage, success);
				}

				SetTotalProgress(objectFilenames.Count, successFul,  objectFilenames.Count);
				ObjectProgresstLabel(100);
				ObjectDoneLabel("Your objects have been imported. Please click Next to continue.");
				DoneButtons(true);
				// Runs FinishedImporting on the UI thread and waits for it, after the buttons have
				// been switched.
				object ret = this.Invoke(new FinishedImportingDelegate(this.FinishedImporting));
			}
			catch(System.Threading.ThreadAbortException)
			{
				// The thread got aborted, great!
			}
		}

		private delegate void DoneButtons_CommandedCallback(bool theBool);
		/// <summary>
		/// Enables Next and disables Cancel once the loop has finished.
		/// </summary>
		private void DoneButtons(bool theBool)
		{
			if(this.InvokeRequired)
			{
				DoneButtons_CommandedCallback commandedCallback = 
					new DoneButtons_CommandedCallback(this.DoneButtons);
				object ret = this.Invoke(commandedCallback, new object []{theBool } );
				return;
			}
			mNextButton.Enabled = true;
			mCancelButton.Enabled = false;
		}

		private delegate void ObjectDoneLabel_CommandedCallback(string newText);
		private void ObjectDoneLabel(string newText)
		{
			if(this.InvokeRequired)
			{
				ObjectDoneLabel_CommandedCallback commandedCallback = 
					new ObjectDoneLabel_CommandedCallback(this.ObjectDoneLabel);
				this.Invoke(commandedCallback, new object []{newText } );
				return;
			}
			mLabel1.Text = "Your objects have been imported. Please click Next to continue.";
		}

		private delegate void ObjectProgressLabel_CommandedCallback(int newNum);
		private void ObjectProgresstLabel(int newNum)
		{
			if(this.InvokeRequired)
			{
				ObjectProgressLabel_CommandedCallback commandedCallback = 
					new ObjectProgressLabel_CommandedCallback(this.ObjectProgresstLabel);
				object ret = this.Invoke(commandedCallback, new object []{newNum } );
				return;
			}
			mObjectProgressBar.Value = newNum;
		}	

		private delegate void CurrentObjectLabel_CommandedCallback(string newText);
		private void CurrentObjectLabel(string newText)
		{
			if(this.InvokeRequired)
			{
				CurrentObjectLabel_CommandedCallback commandedCallback = 
					new CurrentObjectLabel_CommandedCallback(this.CurrentObjectLabel);
				this.Invoke(commandedCallback, new object []{newText } );
				return;
			}
			this.mCurrentObjectLabel.Text = newText;
		}

		private delegate void FinishedImportingDelegate();
		/// <summary>
		/// If any row failed, the user is asked to review the list and press Next; if none failed,
		/// Next is called straight away.
		/// </summary>
		private void FinishedImporting()
		{
			if(mImportError)
			{
				DialogResult res = MessageBox.Show("Some objects could not be imported. You can review the object list to see why they may have not been imported.  Please click the Next button when you are done.", "Import Error");
			}
			else
			{
				Next();
			}
		}

		#endregion

	}

}
