/*
 * Searches a list of folders on a background thread for files with chosen extensions and hands the
 * paths it finds to the wizard's next page. Activated starts the thread. FindObjects reads the
 * folders and extensions from the wizard data, builds one comma-separated filter and runs
 * FileFinder with AddFile and PathChanged as callbacks; these filter each hit and post progress to
 * the labels. When the scan ends, FinishedScanning runs on the UI thread and goes back a page if
 * nothing was found, or moves on. Back, Cancel and Next first stop a running scan. The two
 * subclasses differ only in which page follows.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.Globalization;
using System.Text;

using AlreRo.Common.Fundamental.Utility.IO;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
	/// <summary>
	/// Summary description for FindObjectsPageBase.
	/// </summary>
	public class FindObjectsPageBase : Templates.TopLogoWizardPage
	{
        private delegate void FinishedScanningDelegate();
        
        private System.Windows.Forms.Label mLabel;
        private System.Windows.Forms.Label mLabel2;
        private System.Windows.Forms.Label mCurrentDirLabel;
        private System.Windows.Forms.Label mLabel3;
        private System.Windows.Forms.Label mObjectCount;

        /// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        private System.Threading.Thread mThread;
        private ArrayList mObjectList;
        /// <summary>
        /// These four flags record which special extension entries were asked for; FindObjects sets
        /// them while building the filter, and ValidateFile reads them on the same worker thread.
        /// </summary>
        private bool mTides;
        private bool mCurrents;
        private bool mRoutes32;
        private bool mMarks32;
        /// <summary>
        /// True while the worker searches; cleared before FinishedScanning is invoked.
        /// </summary>
        private bool mScanning;

        public FindObjectsPageBase()
		{
			InitializeComponent();
            Caption = "Object Import Wizard: Searching for Objects";
            LowerTitle = "Searching...";
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mLabel = new System.Windows.Forms.Label();
            this.mLabel2 = new System.Windows.Forms.Label();
            this.mCurrentDirLabel = new System.Windows.Forms.Label();
            this.mLabel3 = new System.Windows.Forms.Label();
            this.mObjectCount = new System.Windows.Forms.Label();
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
            // mLabel
            // 
            this.mLabel.Location = new System.Drawing.Point(40, 104);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(416, 24);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "Please wait while we search your computer for objects...";
            // 
            // mLabel2
            // 
            this.mLabel2.Location = new System.Drawing.Point(16, 160);
            this.mLabel2.Name = "mLabel2";
            this.mLabel2.Size = new System.Drawing.Size(176, 23);
            this.mLabel2.TabIndex = 8;
            this.mLabel2.Text = "Currently looking in:";
            // 
            // mCurrentDirLabel
            // 
            this.mCurrentDirLabel.Location = new System.Drawing.Point(16, 184);
            this.mCurrentDirLabel.Name = "mCurrentDirLabel";
            this.mCurrentDirLabel.Size = new System.Drawing.Size(472, 56);
            this.mCurrentDirLabel.TabIndex = 9;
            this.mCurrentDirLabel.Text = "...";
            // 
            // mLabel3
            // 
            this.mLabel3.Location = new System.Drawing.Point(16, 264);
            this.mLabel3.Name = "mLabel3";
            this.mLabel3.Size = new System.Drawing.Size(176, 23);
            this.mLabel3.TabIndex = 10;
            this.mLabel3.Text = "Number of Objects found:";
            // 
            // mObjectCount
            // 
            this.mObjectCount.Location = new System.Drawing.Point(224, 264);
            this.mObjectCount.Name = "mObjectCount";
            this.mObjectCount.Size = new System.Drawing.Size(48, 23);
            this.mObjectCount.TabIndex = 11;
            this.mObjectCount.Text = "0";
            // 
            // FindObjectsPageBase
            // 
            this.Controls.Add(this.mObjectCount);
            this.Controls.Add(this.mLabel3);
            this.Controls.Add(this.mCurrentDirLabel);
            this.Controls.Add(this.mLabel2);
            this.Controls.Add(this.mLabel);
            this.Name = "FindObjectsPageBase";
            this.Controls.SetChildIndex(this.mLabel, 0);
            this.Controls.SetChildIndex(this.mLabel2, 0);
            this.Controls.SetChildIndex(this.mCurrentDirLabel, 0);
            this.Controls.SetChildIndex(this.mLabel3, 0);
            this.Controls.SetChildIndex(this.mObjectCount, 0);
            this.Controls.SetChildIndex(this.mLogoBox, 0);
            this.Controls.SetChildIndex(this.mCaptionLabel, 0);
            this.Controls.SetChildIndex(this.mNextButton, 0);
            this.Controls.SetChildIndex(this.mBackButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mBottomLine, 0);
            this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
            this.ResumeLayout(false);

		}
		#endregion
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        protected override void Back()
        {
            StopScanning();
            base.Back();
        }

        protected override void Cancel()
        {
            StopScanning();
            base.Cancel();
        }

        protected override void Next()
        {
            StopScanning();
            // The list object itself is stored under this key for later pages.
            ParentWizard.AddData("ObjectFilenamesArrayList", mObjectList);
            base.Next();
        }

        /// <summary>
        /// Activated must have run first, since mThread is used without a null check. Join waits
        /// for the aborted thread to end before the page moves on.
        /// </summary>
        private void StopScanning()
        {
            if (mThread.IsAlive && mScanning)
            {
                mThread.Abort();
                mThread.Join();
                mScanning = false;
            }
        }

        /// <summary>
        /// Flags are reset on each activation so an earlier scan's choices do not carry over; the
        /// thread is a background thread, so it does not keep the process alive.
        /// </summary>
        public override void Activated()
        {
            mTides = false;
            mCurrents = false;
            mRoutes32 = false;
            mMarks32 = false;

            mThread = new Thread(new ThreadStart(FindObjects));
            mThread.CurrentCulture = CultureInfo.InvariantCulture;
            mThread.Name = "Find Objects Thread";
            mThread.IsBackground = true;
            mThread.Start();
        }

        private void FindObjects()
        {
            mScanning = true;

            try 
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            
                mObjectList = new ArrayList();
                ArrayList locationList = (ArrayList)ParentWizard.GetData("LocationArrayList");
                ArrayList extList = (ArrayList)ParentWizard.GetData("ObjectExtensionsArrayList");

                // Adds xml to the list object the wizard returned, so xml files are always
                // searched.
                int length = extList.Add("xml");

                StringBuilder extStr = new StringBuilder();

                // Each pair of special entries adds its real extension once and sets its flag;
                // other entries pass through. For example, t_d1, c_d1, dat and xml give
                // "d1,dat,xml," with both d1 flags set.
                for (int i=0; i<extList.Count; i++)
                {
                    string ext = (string)extList[i];

                    if (ext == "t_d1")
                    {
                        if (!mTides && !mCurrents)
                        {
                            extStr.Append("d1,");
                        }
                        mTides = true;
                    }
                    else if (ext == "c_d1")
                    {
                        if (!mTides && !mCurrents)
                        {
                            extStr.Append("d1,");
                        }
                        mCurrents = true;
                    }
                    else if (ext == "routes32_txt")
                    {
                        if (!mRoutes32 && !mMarks32)
                        {
                            extStr.Append("txt,");
                        }
                        mRoutes32 = true;
                    }
                    else if (ext == "marks32_txt")
                    {
                        if (!mRoutes32 && !mMarks32)
                        {
                            extStr.Append("txt,");
                        }
                        mMarks32 = true;
                    }
                    else
                    {
                        extStr.Append(ext);
                        extStr.Append(',');
                    }

                }

                string extension = extStr.ToString();
                // Drops the trailing comma; the builder always holds at least "xml,", so its
                // length is never zero here.
                extension = extension.Substring(0, extension.Length-1);

                // Locations whose folder does not exist are skipped.
                for (int i=0; i<locationList.Count; i++)
                {
                    try
                    {
                        string path = locationList[i] as string;

                        DirectoryInfo info = new DirectoryInfo(path);
                        if (info.Exists)
                        {
                            // Both callbacks run on this worker thread, so they must not touch
                            // controls directly.
                            FileFinder.FindFiles(path, extension, true, new FileFinder.FoundFileDelegate(AddFile), new FileFinder.CurrentPathDelegate(PathChanged));
                        }
                    }
                    catch (ThreadAbortException) {}
                }

                // Cleared before Invoke so that StopScanning, called through Next on the UI
                // thread, does not abort and join this thread while it is blocked inside Invoke.
                mScanning = false;
                Invoke(new FinishedScanningDelegate(FinishedScanning));
            }
            catch (ThreadAbortException) {}
        }

        /// <summary>
        /// Runs on the UI thread through Invoke.
        /// </summary>
        private void FinishedScanning()
        {
            if (mObjectList.Count == 0)
            {
                MessageBox.Show("No objects were found, you will now be returned to the previous page to change your search options.", "No objects found");
                GotoPrevious();
            }
            else
            {
                Next();
            }
        }

        /// <summary>
        /// Any .d1 file is accepted as a tide file when its name has a t and no c, and as a current
        /// file when it has a c and no t. With tides on, "t5.d1" passes and "ct5.d1" fails. A .txt
        /// file passes only under its exact name and flag. Other extensions always pass.
        /// </summary>
        private bool ValidateFile(string fullFilename)
        {
            string fname = FileUtilities.Filename(fullFilename).ToLower();
            string fext = FileUtilities.Extension(fullFilename).ToLower();

            if (fext == "d1")
            {
                int t = fname.IndexOf("t");
                int c = fname.IndexOf("c");

                if (mTides && t != -1 && c == -1)
                {
                    // tide
                    return true;
                }
                else if (mCurrents && c != -1 && t == -1)
                {
                    // current
                    return true;
                }

                return false;
            }
            else if (fext == "txt")
            {
                // The name includes its extension here, so it is compared with the full file name.
                if (mRoutes32 && fname == "routes32.txt")
                {
                    return true;
                }
                else if (mMarks32)
                {
                    if (fname == "marks32.txt")
                    {
                        return true;
                    }
                }

                return false;
            }
            return true;
        }

        private void AddFile(string filename)
        {
            string dataPath = ProductInfo.DataPath;

            string fromPath = FileUtilities.Folder(filename);

            if (fromPath == dataPath)
            {
                // Don't add files from installation path.  These are default files and will get installed anyway
                return;
            }

            if (ValidateFile(filename))
            {
                mObjectList.Add(filename);
                // BeginInvoke posts the label update without waiting; the count is read when the
                // update runs, so it can already be higher than when it was posted.
                mObjectCount.BeginInvoke(new MethodInvoker(
                                             delegate
                                                 {
                                                     mObjectCount.Text = mObjectList.Count.ToString();
                                                 }
                                             ));
            }
        }

        private void PathChanged(string currentPath)
        {
            // Posts the current folder to its label the same way, without waiting.
            IAsyncResult res = mCurrentDirLabel.BeginInvoke(new MethodInvoker(
                                                                delegate() { mCurrentDirLabel.Text = currentPath; }));
        }
	}

    public class FindObjectsPage : FindObjectsPageBase
    {
        public FindObjectsPage()
        { }

        public override WizardPage NextPage
        {
            get
            {
                // Found files go to object selection next.
                return ParentWizard.GetPage("SelectObjects");
            }
        }
    }

    public class FindAllObjectsPage : FindObjectsPageBase
    {
        public FindAllObjectsPage()
        { }

        public override WizardPage NextPage
        {
            get
            {
                // Found files go straight to import.
                return ParentWizard.GetPage("ImportObjects");
            }
        }
    }
}
