/*
 * Lets the user build a list of chart file paths with a multi-select open-file dialog, remove
 * entries from it, and pass the list on to the wizard. The Next button stays disabled while the
 * list is empty. The Remove button is enabled only while an entry is selected. On Next, every path
 * is checked to exist on disk, and the first one that fails stops the page with a message.
 * Otherwise the paths are stored in the wizard under "ChartFilenamesArrayList" before base.Next is
 * called, and NextPage names the "ImportCharts" page.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Utility;

using AlreRo.Components.QuickStart.Wizards.Templates;

using AlreRo.Common.Interactive.Importer;



namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	/// <summary>
	/// Summary description for BrowseChartPage.
	/// </summary>
	public class BrowseChartPage : TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel2;
		private System.Windows.Forms.Button mBrowseButton;
		private System.Windows.Forms.Label mLabel;
		private System.Windows.Forms.Label mLabel3;
		private System.Windows.Forms.ListBox mFilenamesListBox;
		private System.Windows.Forms.Button mRemoveButton;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BrowseChartPage()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();

			Caption = "Chart Import Wizard: Browse for Charts";
			LowerTitle = "Browse for Charts";

			// Next starts disabled because the list starts empty; SetEnabled keeps it in step
			// after each add or remove.
			mNextButton.Enabled = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mLabel = new System.Windows.Forms.Label();
			this.mLabel2 = new System.Windows.Forms.Label();
			this.mBrowseButton = new System.Windows.Forms.Button();
			this.mLabel3 = new System.Windows.Forms.Label();
			this.mFilenamesListBox = new System.Windows.Forms.ListBox();
			this.mRemoveButton = new System.Windows.Forms.Button();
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
			this.mLabel.Location = new System.Drawing.Point(8, 72);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(480, 32);
			this.mLabel.TabIndex = 6;
			this.mLabel.Text = "Click the Browse button to add a chart to the list.  To remove a chart, select it" +
				" and click the Remove button.";
			// 
			// mLabel2
			// 
			this.mLabel2.Location = new System.Drawing.Point(16, 112);
			this.mLabel2.Name = "mLabel2";
			this.mLabel2.Size = new System.Drawing.Size(176, 16);
			this.mLabel2.TabIndex = 7;
			this.mLabel2.Text = "Charts to Import:";
			// 
			// mBrowseButton
			// 
			this.mBrowseButton.Location = new System.Drawing.Point(24, 288);
			this.mBrowseButton.Name = "mBrowseButton";
			this.mBrowseButton.TabIndex = 9;
			this.mBrowseButton.Text = "Browse";
			this.mBrowseButton.Click += new System.EventHandler(this.mBrowseButton_Click);
			// 
			// mLabel3
			// 
			this.mLabel3.Location = new System.Drawing.Point(8, 328);
			this.mLabel3.Name = "mLabel3";
			this.mLabel3.Size = new System.Drawing.Size(336, 23);
			this.mLabel3.TabIndex = 10;
			this.mLabel3.Text = "Click the Next button to import these charts.";
			// 
			// mFilenamesListBox
			// 
			this.mFilenamesListBox.HorizontalScrollbar = true;
			this.mFilenamesListBox.ItemHeight = 16;
			this.mFilenamesListBox.Location = new System.Drawing.Point(16, 128);
			this.mFilenamesListBox.Name = "mFilenamesListBox";
			this.mFilenamesListBox.Size = new System.Drawing.Size(472, 148);
			this.mFilenamesListBox.TabIndex = 11;
			this.mFilenamesListBox.SelectedIndexChanged += new System.EventHandler(this.mFilenamesListBox_SelectedIndexChanged);
			// 
			// mRemoveButton
			// 
			this.mRemoveButton.Enabled = false;
			this.mRemoveButton.Location = new System.Drawing.Point(104, 288);
			this.mRemoveButton.Name = "mRemoveButton";
			this.mRemoveButton.TabIndex = 12;
			this.mRemoveButton.Text = "Remove";
			this.mRemoveButton.Click += new System.EventHandler(this.mRemoveButton_Click);
			// 
			// BrowseChartPage
			// 
			this.Controls.Add(this.mRemoveButton);
			this.Controls.Add(this.mFilenamesListBox);
			this.Controls.Add(this.mLabel3);
			this.Controls.Add(this.mBrowseButton);
			this.Controls.Add(this.mLabel2);
			this.Controls.Add(this.mLabel);
			this.Name = "BrowseChartPage";
			this.Controls.SetChildIndex(this.mLabel, 0);
			this.Controls.SetChildIndex(this.mLabel2, 0);
			this.Controls.SetChildIndex(this.mBrowseButton, 0);
			this.Controls.SetChildIndex(this.mLabel3, 0);
			this.Controls.SetChildIndex(this.mFilenamesListBox, 0);
			this.Controls.SetChildIndex(this.mRemoveButton, 0);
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

         private void Browse()
		{
			try
			{
				// Set up Import File Dialog
				OpenFileDialog importFileDialog = new OpenFileDialog();
				importFileDialog.Title = "Select Chart To Import";
				importFileDialog.Multiselect = true;

                importFileDialog.Filter = ValidExtensions.ChartFilterString;


				// Show Dialog and get result
				DialogResult result = importFileDialog.ShowDialog();

				// A cancelled dialog leaves FileNames empty, so nothing is added; paths already in
				// the list are added again without any check.
				for(int i = 0; i < importFileDialog.FileNames.Length; i ++)
				{
					mFilenamesListBox.Items.Add(importFileDialog.FileNames[i]);
				}
				SetEnabled();
			}
			catch(InvalidOperationException)
			{
				// Any InvalidOperationException raised in the try block ends the browse with this
				// notice instead of propagating.
				string text = "Too many files were selected.  Please select fewer files, or use the search location(s) option.";
				DialogResult res = MessageBox.Show(text, "Select fewer files");
			}
		}

		/// <summary>
		/// Next is enabled exactly when the list holds at least one path.
		/// </summary>
		private void SetEnabled()
		{
			if(mFilenamesListBox.Items.Count == 0)
			{
				mNextButton.Enabled = false;
			}
			else
			{
				mNextButton.Enabled = true;
			}
		}

		private void mBrowseButton_Click(object sender, System.EventArgs e)
		{
			Browse();
		}

		private void mRemoveButton_Click(object sender, System.EventArgs e)
		{
			// Remove is enabled only after the selection handler has seen an index other than -1.
			mFilenamesListBox.Items.RemoveAt(mFilenamesListBox.SelectedIndex);
			SetEnabled();
		}

		private void mFilenamesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(mFilenamesListBox.SelectedIndex == -1)
			{
				mRemoveButton.Enabled = false;
			}
			else
			{
				mRemoveButton.Enabled = true;
			}
		}

		#region Public Methods

		public override void Activated()
		{
		}

		public override WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage( "ImportCharts" );
			}
		}

		#endregion

		/// <summary>
		/// Paths are checked in list order. A path that FileInfo rejects with ArgumentException, or
		/// that does not exist, stops the method, and nothing is stored in the wizard.
		/// </summary>
		protected override void Next()
		{
			if(mFilenamesListBox.Items.Count < 1)
			{
				MessageBox.Show("At least one valid file must be selected to continue.\nYou can click the Browse button to browse for charts.", "Choose a file");
				return;
			}
			ArrayList files = new ArrayList();

			for(int i=0; i<mFilenamesListBox.Items.Count; i++)
			{
				string fname = mFilenamesListBox.Items[i] as string;
				bool valid = false;
				
                try
                {
                    FileInfo finfo = new FileInfo( fname );
                    if ( finfo.Exists )
                        valid = true;
                }
				catch(System.ArgumentException)
				{
					valid = false;
				}
				
				if(!valid)
				{
					DialogResult res = MessageBox.Show("The filename " + fname + " is not valid.  Please remove the file from the list to continue.", "Invalid filename");
					return;
				}
				int index = files.Add(fname);
			}
			// The paths go into the wizard's shared data as an ArrayList of strings in list order.
			ParentWizard.AddData("ChartFilenamesArrayList", files);
			base.Next();
		}
	}
}
