/*
 * Shows a modal progress dialog for a file import run by a FileImporter. The binder gets the
 * dialog through the static Create property, which builds a new importer over the active layout
 * manager, and passes the file paths in through Files. The constructor makes the dialog the
 * importer's progress target and subscribes to its events. Loading the form starts or resumes the
 * importer, and closing the form or pressing Cancel stops it. Importer callbacks may arrive off
 * the UI thread, so each one that touches controls goes through a method that re-invokes itself on
 * the UI thread before it updates labels or bars.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using Xenocode.Client.Attributes;

using AlreRo.Application.Layouts;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Importer;

namespace AlreRo.Application.Dialogs.Import
{
	/// <summary>
	/// Data and Control name the Files and Create members below as strings, so renaming either
	/// member breaks the link with the binder.
	/// </summary>
	[DialogBinder("Dialogs.ImportProgress",
		Data="Files",
		Control="Create",
		Modal=true)]

	public class ImportProgressDialog : Form, IProgressable
	{
		//
		// Routines for form/dialog information
		//
		#region Form Helper Routines
		private       System.Windows.Forms.Button mCancelBtn;
		/// <summary>
		/// Shows progress within the current file through UpdateProgress; its range is never set,
		/// so it stays at the default 0 to 100, and the control rejects values outside that range.
		/// </summary>
		private       System.Windows.Forms.ProgressBar mFileProgess;
		private       System.Windows.Forms.Label label9;
		private		  System.Windows.Forms.Label label10;
		/// <summary>
		/// Shows which file of the batch is being imported; FileChangedSwitching resets its range
		/// and value for each file.
		/// </summary>
		private       System.Windows.Forms.ProgressBar mOverallProgress;
		private 	  System.Windows.Forms.Label mCurrentIOItemLabel;
		private		  System.Windows.Forms.Label mCurrentIOItem;
		private System.ComponentModel.Container mComponents;
		/// <summary>
		/// Each dialog gets its own importer from Create, and that importer drives all the progress
		/// shown here.
		/// </summary>
		private FileImporter						mFileImporter;

		//
		// Constructor
		//
		private ImportProgressDialog(FileImporter importer)
		{
			// Initialize compoenents
			InitializeComponent();
			// Runs after InitializeComponent because it positions and adds the controls
			// InitializeComponent creates; in the other order these fields would still be null.
			InitializeManualComponents();

			// Store the importer
			mFileImporter = importer;

			// Hook the importer to the progressable interface
			mFileImporter.ProgressUpdater = this;

			// Hook to events
			mFileImporter.FileChanged += new AlreRo.Common.Interactive.Importer.FileImporter.FileChangedHandler(this.mFileImporter_FileChanged);
			mFileImporter.DirectoryChanged += new AlreRo.Common.Interactive.Importer.FileImporter.DirectoryChangedHandler(this.mFileImporter_DirectoryChanged);
			mFileImporter.NewFilesFound += new AlreRo.Common.Interactive.Importer.FileImporter.NewFilesFoundHandler(this.mFileImporter_NewFilesFound);
			mFileImporter.FileImported += new AlreRo.Common.Interactive.Importer.FileImporter.FileImportedHandler(this.mFileImporter_FileImported);
			mFileImporter.ImportFinished += new AlreRo.Common.Interactive.Importer.FileImporter.ImportFinishedHandler(this.mFileImporter_ImportFinished);

			// The import is started on Load rather than in the constructor, so it begins only once
			// the dialog is shown, not when it is created.
			this.Load += new EventHandler(ImportProgressDialog_Load);

			// Format the form
			ProjectAppearance.FormatForm(this);
		}


		//  
		//  Method:	Create
		//
		//	Reason:	This is called from the binder to create the dialog
		//			Notice that it returns an instance of itself.  This
		//			is necessary because Xenocode breaks the binder if
		//			it there is no return value.
		//
		[RenameSymbol(false)]
		public static ImportProgressDialog Create
		{
			// Each read builds a fresh importer and a fresh dialog, so two reads give two
			// independent dialogs.
			get
			{
				LayoutManager manager = AlreRo.Application.Layouts.LayoutManager.ActiveLayoutManager;
				FileImporter lImporter = new FileImporter(manager);
				ImportProgressDialog dlg = new ImportProgressDialog(lImporter);
				return dlg;
			}
		}

		//
		// Method: UpdateProgress
		//
		public void UpdateProgress(int progress)
		{
			// The importer calls this through IProgressable; UpdateProgressValue handles the
			// switch to the UI thread.
			UpdateProgressValue(progress);
		}

		public void UpdateStatusMessage(string message)
		{

		}

		public void AddMessage(string message, bool pass)
		{

		}

		private void ImportProgressDialog_Load(object sender, EventArgs e)
		{
			// Start import, make sure we are not currently running already
			if (mFileImporter.IsPaused)
			{
				// A paused importer is resumed rather than restarted, and a running one is left
				// alone, so a second Load does not start a second import.
				mFileImporter.Resume();
			}
			else
			{
				if (!mFileImporter.IsRunning)
				{
					mFileImporter.Start();
				}
			}
		}

		//
		// Method: Closing
		//
		// Reason: Event handler
		//
		private void ImportProgressDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel the import if we are still running
			if (mFileImporter.IsRunning)
			{
				// Any close, whether from the window frame, Cancel or the finish message, raises
				// this event, and an import that is still running is cancelled here.
				mFileImporter.CancelCurrentOperation();
			}
		}

		//
		// Method: cancelButton_Click
		//
		//
		private void mCancelBtn_Click(object sender, EventArgs e)
		{
			// Cancel the operation
			if (mFileImporter.IsRunning)
			{
				mFileImporter.CancelCurrentOperation();
			}
			
			Close();
		}


		//
		// Method:	mFileImporter_FileChanged
		//
		private void mFileImporter_FileChanged(string filename, int filenumber, int filecount)
		{
			FileChangedSwitching(filename, filenumber, filecount);
		}

		//
		// Method: mFileImporter_FileImported
		//
		private void mFileImporter_FileImported(string filename)
		{
		}

		//
		// Method: mFileImporter_ImportFinished
		//
		private void mFileImporter_ImportFinished()
		{
			FileImportingFinished();
		}

		//
		// Method: mFileImporter_DirectoryChanged
		//
		private void mFileImporter_DirectoryChanged(string directoryname)
		{
			DirectoryChangedSwitching(directoryname);
		}

		//
		// Method: mFileImporter_NewFilesFound
		//
		private int			mFilesFound = 0;
		private void mFileImporter_NewFilesFound(int fileCount)
		{
			// Adds up the sizes of all NewFilesFound batches; batches of 3 and 5 leave it at 8.
			mFilesFound += fileCount;
		}

		#endregion




		#region Dispose Code
		/// Required code for designer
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

		#endregion

		#region Designer Code





		//
		// Method: UpdateProgressValue
		//
		private delegate void UpdateProgressValue_CommandedCallback(int progress);

		private void UpdateProgressValue(int progress)
		{
			// If cross-thread, delegate it
			if (this.InvokeRequired)
			{
				// Invoke runs this same method on the UI thread, where InvokeRequired is false,
				// and blocks the calling thread until the bar has been set.
				UpdateProgressValue_CommandedCallback d = new UpdateProgressValue_CommandedCallback(this.UpdateProgressValue);
				object result = this.Invoke(d, new object[] { progress });
			}
			else
			{			
				mFileProgess.Value = progress;
			}
		}

		//
		// Method: FileImportingFinished
		//
		private delegate void FileImportingFinished_CommandedCallback();
		private void FileImportingFinished()
		{
			if (this.InvokeRequired)
			{
				FileImportingFinished_CommandedCallback d = new FileImportingFinished_CommandedCallback(this.FileImportingFinished);
				object result = this.Invoke(d);
			}
			else
			{
				// The message box is owned by this dialog and blocks until it is dismissed, so the
				// dialog closes only after the user acknowledges it.
				MessageBox.Show(this, "Import Complete","");
				Close();
			}
		}

		//
		// Method: FileChangedSwitching
		//
		private delegate void FileChangedSwitching_CommandedCallback(string filename, int filenumber, int filecount);
		private void FileChangedSwitching(string filename, int filenumber, int filecount)
		{
			if (this.InvokeRequired)
			{
				FileChangedSwitching_CommandedCallback d = new FileChangedSwitching_CommandedCallback(this.FileChangedSwitching);
				object result = this.Invoke(d, new object[] { filename, filenumber, filecount});
			}
			else
			{
				// The bar spans 1 to filecount; with filecount 4 and filenumber 2 it stands at 2,
				// a third of the way across.
				mOverallProgress.Maximum = filecount;
				mOverallProgress.Minimum = 1;
				mOverallProgress.Value = filenumber;
				mCurrentIOItemLabel.Text = "Importing File";
				mCurrentIOItem.Text = filename;
			}
		}


		//
		// Method: DirectoryChangedSwitching
		//
		private delegate void DirectoryChangedSwitching_CommandedCallback(string directoryname);
		private void DirectoryChangedSwitching(string directoryname)
		{
			if (this.InvokeRequired)
			{
				DirectoryChangedSwitching_CommandedCallback d = new DirectoryChangedSwitching_CommandedCallback(this.DirectoryChangedSwitching);
				this.Invoke(d, new object[]{directoryname});
			}
			else
			{
				// Directory scanning and file import share one label pair, so this caption tells
				// the user which phase the shown name belongs to.
				mCurrentIOItemLabel.Text = "Scanning Directory";
				mCurrentIOItem.Text = directoryname;
			}
		}

		private void InitializeComponent()
		{
			mCurrentIOItemLabel = new System.Windows.Forms.Label();
			mCancelBtn = new System.Windows.Forms.Button();
			mCurrentIOItem = new System.Windows.Forms.Label();
			mFileProgess = new System.Windows.Forms.ProgressBar();
			label9 = new System.Windows.Forms.Label();
			label10 = new System.Windows.Forms.Label();
			mOverallProgress = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// ImportProgressDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(504, 144);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "ImportProgressDialog";
			Text = "Import";
			Closing += new CancelEventHandler(ImportProgressDialog_Closing);
			this.ResumeLayout(false);
		}

		private void InitializeManualComponents()
		{
			SuspendLayout();

			mCancelBtn.Location = new System.Drawing.Point(424, 112);
			mCancelBtn.Name = "mCancelBtn";
			mCancelBtn.Size = new System.Drawing.Size(72, 24);
			mCancelBtn.TabIndex = 14;
			mCancelBtn.Text = "Cancel";
			mCancelBtn.Click += new EventHandler(mCancelBtn_Click);
			Controls.Add(mCancelBtn);

			mFileProgess.Location = new System.Drawing.Point(128, 48);
			mFileProgess.Name = "mFileProgess";
			mFileProgess.Size = new System.Drawing.Size(368, 16);
			mFileProgess.TabIndex = 22;
			Controls.Add(mFileProgess);
			// 
			// label9
			// 
			label9.Location = new System.Drawing.Point(8, 48);
			label9.Name = "label9";
			label9.Size = new System.Drawing.Size(80, 24);
			label9.TabIndex = 23;
			label9.Text = "File Progress";
			Controls.Add(label9);

			// 
			// label10
			// 
			label10.Location = new System.Drawing.Point(8, 72);
			label10.Name = "label10";
			label10.Size = new System.Drawing.Size(96, 24);
			label10.TabIndex = 25;
			label10.Text = "Overall Progress";
			Controls.Add(label10);
			// 
			mOverallProgress.Location = new System.Drawing.Point(128, 72);
			mOverallProgress.Name = "mOverallProgress";
			mOverallProgress.Size = new System.Drawing.Size(368, 16);
			mOverallProgress.TabIndex = 24;
			Controls.Add(mOverallProgress);

			// 
			// mCurrentIOItemLabel
			// 
			mCurrentIOItemLabel.Location = new System.Drawing.Point(8, 16);
			mCurrentIOItemLabel.Name = "mCurrentIOItemLabel";
			mCurrentIOItemLabel.Size = new System.Drawing.Size(96, 24);
			mCurrentIOItemLabel.TabIndex = 15;
			Controls.Add(mCurrentIOItemLabel);
			// 
			// mCurrentIOItem
			// 
			mCurrentIOItem.Location = new System.Drawing.Point(136, 16);
			mCurrentIOItem.Name = "mCurrentIOItem";
			mCurrentIOItem.Size = new System.Drawing.Size(360, 24);
			mCurrentIOItem.TabIndex = 12;
			Controls.Add(mCurrentIOItem);


			// 
			// ImportProgressDialog
			// 

			ResumeLayout(false);

		}
		#endregion



		//
		// Property: Files
		//
		[RenameSymbol(false)]
		public string[] Files
		{
			get
			{
				return null;
			}
			set
			{
				// Passes the paths to the importer as its import operation; the getter returns
				// null, so the list cannot be read back from the dialog.
				mFileImporter.SetOperation_ImportSupportedFiles(value);
			}
		}
	}
}
