/*
 * A wizard page that searches the folders in the wizard's LocationArrayList for files matching
 * ChartExtensionsArrayList, on a background thread started by Activated. While it runs, it
 * marshals the current folder and the file count to labels on the UI thread. At the end it trims
 * the list and then, on the UI thread, either returns to the previous page when nothing was found
 * or calls Next. Next sorts .nss files first and stores the list under ChartFilenamesArrayList.
 * Back, Cancel and Next first abort a scan that is still running, and subclasses choose NextPage.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Text;

using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Components.QuickStart.Wizards.Templates;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class FindChartsPageBase : TopLogoWizardPage
	{
		private Label mLabel;
		private Label mLabel2;
		private Label mCurrentDirLabel;
		private Label mLabel3;
		private Label mChartCount;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// A new thread is created on every activation.
		/// </summary>
		private Thread mThread;
		/// <summary>
		/// The scan thread fills this list and the UI thread reads it after the scan.
		/// </summary>
		private ArrayList mChartList;
		/// <summary>
		/// The flag is true while FindCharts is searching; StopScanning aborts only while it is
		/// set.
		/// </summary>
		private bool mScanning;

		public FindChartsPageBase()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.InitializeManualComponents();
			Caption = "Chart Import Wizard: Searching for Charts";
			LowerTitle = "Searching...";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public override void Activated()
		{
			mThread = new Thread(new ThreadStart(FindCharts));
			
			mThread.CurrentCulture = CultureInfo.InvariantCulture;
			mThread.Name = "Find Charts Thread";
			// As a background thread, the scan does not keep the process alive when the
			// application exits.
			mThread.IsBackground = true;
			mThread.Start();
		}

		#region WizardPage implementations
		protected override void Back()
		{
			StopScanning();
			base.Back ();
		}

		protected override void Cancel()
		{
			StopScanning();
			base.Cancel ();
		}

		protected override void Next()
		{
			// When Next is called from FinishedScanning, mScanning is already false, so this step
			// does nothing.
			StopScanning();
			
			//sort Charts list so that ".nss" files are at the beginning
			SortChartList();

			ParentWizard.AddData("ChartFilenamesArrayList", mChartList);
			base.Next();
		}

		/// <summary>
		/// Sorts Chart list so that .nss files are first and everything else follows
		/// (makes preview page nicer)
		/// </summary>
		private void SortChartList()
		{
			// The two lists split the charts while keeping their order; [a.000, b.nss, c.000]
			// becomes [b.nss, a.000, c.000].
			ArrayList nssChartList = new ArrayList( mChartList.Count );
			ArrayList otherList = new ArrayList( mChartList.Count );
			for (int i = 0; i < mChartList.Count; i++)
			{
				string chartFilename = mChartList[i] as string;
				FileInfo chartFile = new FileInfo(chartFilename);
				// The leading dot is dropped and the rest upper-cased, so .nss and .NSS both
				// match.
				string chartExt = chartFile.Extension.Substring(1).ToUpper();
				if( chartExt == "NSS" )
					nssChartList.Add(chartFilename);
				else
					otherList.Add(chartFilename);
			}			
			nssChartList.AddRange( otherList );
			this.mChartList = nssChartList;
		}
		#endregion

		private void StopScanning()
		{
			if (mThread.IsAlive)
			{
				if (mScanning)
				{
					// Abort raises ThreadAbortException inside FindCharts. Join then waits until
					// the thread has ended, so mChartList stops changing before the caller uses
					// it.
					mThread.Abort();
					mThread.Join();
					mScanning = false;
				}
			}
		}

		private void FindCharts()
		{
			mScanning = true;
			try
			{
				// The culture is set again on the thread itself, repeating the setting made in
				// Activated.
				Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				mChartList = new ArrayList();				
				ArrayList locationArraylist = (ArrayList)ParentWizard.GetData("LocationArrayList");
				ArrayList extensionArrayList = (ArrayList)ParentWizard.GetData("ChartExtensionsArrayList");

				// The extensions are joined with commas, so ["*.000", "*.nss"] becomes
				// "*.000,*.nss" once the trailing comma is cut.
				StringBuilder wildcards = new StringBuilder();
				for (int i = 0; i < extensionArrayList.Count; i++)
				{
					wildcards.Append((string)extensionArrayList[i]);
					wildcards.Append(',');
				}

				string searchPattern = wildcards.ToString();

				// take off the last comma
				searchPattern = searchPattern.Substring(0,searchPattern.Length - 1);

				// Locations that do not exist as directories are skipped.
				for (int i = 0; i < locationArraylist.Count; i++)
				{
					try
					{
						string path = locationArraylist[i] as string;

						DirectoryInfo di = new DirectoryInfo(path);

						if (di.Exists)
						{
							// Found files go through AddFile and folder changes go through
							// PathChanged; both run on this scan thread.
							FileFinder.FindFiles(path, searchPattern, true, AddFile, PathChanged);
						}					
					}
					catch (System.Threading.ThreadAbortException)
					{
					}				
				}
				// Split-update files are dropped before the UI is told the scan has ended.
				mChartList = TrimChartListing(mChartList);
				//finished with search
				mScanning = false;
				// Invoke runs FinishedScanning on the UI thread and blocks this thread until it
				// returns. A ThreadAbortException caught by the inner handler is re-raised at the
				// end of that catch, so it still reaches this outer handler.
				Object o = Invoke(new FinishedScanningDelegate(FinishedScanning));
			}
			catch (System.Threading.ThreadAbortException)
			{
			}
		}

		/// <summary>
		/// Every .000 file and every file whose extension does not start with .0 is kept. A .0NN
		/// file is dropped when any path in the list contains its base name plus .000. For example,
		/// [X.000, X.001, Y.002] becomes [X.000, Y.002]. A null or empty input is returned
		/// unchanged.
		/// </summary>
		public static ArrayList TrimChartListing(ArrayList incomingChartList)
		{
			ArrayList chartListing = new ArrayList();
			if (incomingChartList == null || incomingChartList.Count == 0)
			{
				chartListing = incomingChartList;
			}
			else
			{
				string path, fileExt, fileNameNoExt, dir, splitChartName;
				bool splitFileFound;

				foreach (string chart in incomingChartList)
				{
					path = chart;
					fileExt = Path.GetExtension(path);

					if ( fileExt.Equals(".000") )
						chartListing.Add(path);
					else
					{
						if (fileExt.StartsWith(".0"))
						{
							//remove extension
							fileNameNoExt = Path.GetFileNameWithoutExtension(path);
							//get path of incoming file
							dir = Path.GetDirectoryName(path);
							//append .000 to file and find it in incomingChartList
							splitChartName = fileNameNoExt + ".000";
							splitFileFound = false;
							foreach (string incomingPath in incomingChartList)
							{
								if (incomingPath.Contains(splitChartName))
								{
									splitFileFound = true;
									break;
								}
							}
							//only add an update file whose .000 base file was not found
							if (!splitFileFound)
								chartListing.Add(path);
						}
						else
							chartListing.Add(path);
					}
				}
			}
			return chartListing;
		}

		private delegate void FinishedScanningDelegate();
		private void FinishedScanning()
		{
			// With no charts, the user is told and sent back to change the search options;
			// otherwise Next publishes the list.
			if (mChartList.Count == 0)
			{
                MessageBox.Show(Catalog.GetString("No charts were found,") + " " +
                    Catalog.GetString("you will now be returned to the previous page to change your search options."),
                    Catalog.GetString("No charts found"));
				GotoPrevious();
			}
			else
				Next ();
		}

		private void AddFile(string filename)
		{
			// Files whose folder is exactly ProductInfo.DataPath are left out.
			string fileFolder = FileUtilities.Folder(filename);
			string sampleChartFolder = ProductInfo.DataPath;

			if (fileFolder == sampleChartFolder)
			{
				//Do not add files in "ProductInfo.DataPath," they are the sample charts that we do not want
				//to appear in the list of charts.
				return;
			}
			
			int index = mChartList.Add(filename);
			// The count label is updated after every file, and each update blocks the scan thread
			// on the UI thread.
			ChangeChartCountText(mChartList.Count.ToString());
		}

		private void PathChanged(string currentPath)
		{
			ChangeCurrentDirLabelText(currentPath);
		}

		private delegate void ChangeCurrentDirLabelText_CommandedCallback(string currentPath);
		private void ChangeCurrentDirLabelText(string currentPath)
		{
			// When called from the scan thread, the method re-calls itself through Invoke so the
			// label is set only on the UI thread.
			if(this.InvokeRequired)
			{
				ChangeCurrentDirLabelText_CommandedCallback d = new ChangeCurrentDirLabelText_CommandedCallback( this.ChangeCurrentDirLabelText );
				this.Invoke(d, new object[]{currentPath});
			}
			else
				this.mCurrentDirLabel.Text = currentPath;
		}

		private delegate void ChangeChartCountText_CommandedCallback(string currentPath);
		private void ChangeChartCountText(string newCount)
		{
			if(this.InvokeRequired)
			{
				ChangeChartCountText_CommandedCallback d = new ChangeChartCountText_CommandedCallback( this.ChangeChartCountText );
				Object o = this.Invoke(d, new object[]{newCount});
			}
			else
				this.mChartCount.Text = newCount;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();

			// TopLogoWizardPage Stuff
			mLogoBox.Name = "mLogoBox";
			mCaptionLabel.Name = "mCaptionLabel";
			mNextButton.Name = "mNextButton";
			mBackButton.Name = "mBackButton";
			mCancelButton.Name = "mCancelButton";
			mBottomLine.Name = "mBottomLine";
			mLowerTitleLabel.Name = "mLowerTitleLabel";

			Name = "FindChartsPageBase";
			Controls.SetChildIndex(this.mLogoBox, 0);
			Controls.SetChildIndex(this.mCaptionLabel, 0);
			Controls.SetChildIndex(this.mNextButton, 0);
			Controls.SetChildIndex(this.mBackButton, 0);
			Controls.SetChildIndex(this.mCancelButton, 0);
			Controls.SetChildIndex(this.mBottomLine, 0);
			Controls.SetChildIndex(this.mLowerTitleLabel, 0);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The page's own labels are added here; SetChildIndex 0 brings each one to the front of
		/// the control order.
		/// </summary>
		private void InitializeManualComponents()
		{
			this.SuspendLayout();

			this.mLabel = new Label();
			this.mLabel.Location = new System.Drawing.Point(48, 104);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(408, 24);
			this.mLabel.TabIndex = 6;
			this.mLabel.Text = "Please wait while we search your computer for charts...";
			this.Controls.Add(this.mLabel);
			this.Controls.SetChildIndex(this.mLabel, 0);

			this.mLabel2 = new Label();
			this.mLabel2.Location = new System.Drawing.Point(16, 160);
			this.mLabel2.Name = "mLabel2";
			this.mLabel2.Size = new System.Drawing.Size(216, 23);
			this.mLabel2.TabIndex = 8;
			this.mLabel2.Text = "Currently looking in:";
			this.Controls.Add(this.mLabel2);
			this.Controls.SetChildIndex(this.mLabel2, 0);

			this.mLabel3 = new Label();
			this.mLabel3.Location = new System.Drawing.Point(16, 264);
			this.mLabel3.Name = "mLabel3";
			this.mLabel3.Size = new System.Drawing.Size(152, 23);
			this.mLabel3.TabIndex = 10;
			this.mLabel3.Text = "Number of Charts found:";
			this.Controls.Add(this.mLabel3);
			this.Controls.SetChildIndex(this.mLabel3, 0);

			this.mCurrentDirLabel = new Label();
			this.mCurrentDirLabel.Location = new System.Drawing.Point(16, 184);
			this.mCurrentDirLabel.Name = "mCurrentDirLabel";
			this.mCurrentDirLabel.Size = new System.Drawing.Size(472, 56);
			this.mCurrentDirLabel.TabIndex = 9;
			this.mCurrentDirLabel.Text = "...";
			this.Controls.Add(this.mCurrentDirLabel);
			this.Controls.SetChildIndex(this.mCurrentDirLabel, 0);

			this.mChartCount = new Label();
			this.mChartCount.Location = new System.Drawing.Point(176, 264);
			this.mChartCount.Name = "mChartCount";
			this.mChartCount.Size = new System.Drawing.Size(48, 23);
			this.mChartCount.TabIndex = 11;
			this.mChartCount.Text = "0";
			this.Controls.Add(this.mChartCount);
			this.Controls.SetChildIndex(this.mChartCount, 0);

			this.ResumeLayout(false);
		}
		#endregion
	}
}
