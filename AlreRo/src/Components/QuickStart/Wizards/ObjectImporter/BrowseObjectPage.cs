/*
 * Lets the user build a list of object files to import and hands that list to the next wizard
 * page. Browse opens a multi-select file dialog and appends every chosen path to the list box.
 * Browse runs when the page is activated and when the Browse button is clicked. Next is enabled
 * only while the list has entries, and Remove only while an entry is selected. On Next, every path
 * must name an existing file before the list is stored in the parent wizard.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Components.QuickStart.Wizards.Templates;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
    public class BrowseObjectPage : TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel2;
		private System.Windows.Forms.Button mBrowseButton;
		private System.Windows.Forms.Label mLabel;
		private System.Windows.Forms.Label mLabel3;
		private System.Windows.Forms.ListBox mFilenamesListBox;
		private System.Windows.Forms.Button mRemoveButton;

		public BrowseObjectPage()
		{
			InitializeComponent();

			Caption = "Object Import Wizard: Browse for Objects";
			LowerTitle = "Browse for Objects";

			// Next stays disabled until SetEnabled sees at least one listed path.
			mNextButton.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null ) components.Dispose();
			base.Dispose( disposing );
		}

		#region Designer generated
		private System.ComponentModel.Container components = null;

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
			this.mLabel.Text = "Click the Browse button to add an object to the list.  To remove an object, selec" +
				"t it and click the Remove button.";
			// 
			// mLabel2
			// 
			this.mLabel2.Location = new System.Drawing.Point(16, 112);
			this.mLabel2.Name = "mLabel2";
			this.mLabel2.Size = new System.Drawing.Size(176, 16);
			this.mLabel2.TabIndex = 7;
			this.mLabel2.Text = "Objects to Import:";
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
			this.mLabel3.Text = "Click the Next button to import these objects.";
			// 
			// mFilenamesListBox
			// 
			this.mFilenamesListBox.HorizontalScrollbar = true;
			this.mFilenamesListBox.ItemHeight = 16;
			this.mFilenamesListBox.Location = new System.Drawing.Point(16, 128);
			this.mFilenamesListBox.Name = "mFilenamesListBox";
			this.mFilenamesListBox.Size = new System.Drawing.Size(472, 160);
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
			// BrowseObjectPage
			// 
			this.Controls.Add(this.mRemoveButton);
			this.Controls.Add(this.mFilenamesListBox);
			this.Controls.Add(this.mLabel3);
			this.Controls.Add(this.mBrowseButton);
			this.Controls.Add(this.mLabel2);
			this.Controls.Add(this.mLabel);
			this.Name = "BrowseObjectPage";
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
		
		/// <summary>
		/// The dialog opens each time the page is shown, so coming back to this page opens it again
		/// and new picks are appended to the existing list.
		/// </summary>
		public override void Activated()
		{
			Browse();
		}

		private void Browse()
		{
			try
			{
				OpenFileDialog fileDlg = new OpenFileDialog();
				fileDlg.Title = "Select Object To Import";
				fileDlg.Multiselect = true;

				fileDlg.Filter = ValidExtensions.ObjectFilterString;

				fileDlg.ShowDialog();

				// Paths are added as chosen with no duplicate check, so a file picked twice is
				// listed twice.
				for( int i = 0; i < fileDlg.FileNames.Length; ++i )
					mFilenamesListBox.Items.Add( fileDlg.FileNames[ i ] );

				SetEnabled();
			}
			catch( System.InvalidOperationException )
			{
				string assemblyFilterString = "Too many files were selected.  Please select fewer files, or use the search location(s) option.";
				MessageBox.Show( assemblyFilterString, "Select fewer files" );
			}
		}

		private void SetEnabled()
		{
			if( mFilenamesListBox.Items.Count == 0 )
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

		/// <summary>
		/// Remove is enabled only while SelectedIndex is not -1, so RemoveAt gets a valid index;
		/// SetEnabled then disables Next if the list became empty.
		/// </summary>
		private void mRemoveButton_Click(object sender, System.EventArgs e)
		{
			mFilenamesListBox.Items.RemoveAt( mFilenamesListBox.SelectedIndex );
			SetEnabled();
		}

		private void mFilenamesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( mFilenamesListBox.SelectedIndex == -1 )
				mRemoveButton.Enabled = false;
			else
				mRemoveButton.Enabled = true;
		}

		#region Wizard overrides
		public override WizardPage NextPage
		{ 
			get { return ParentWizard.GetPage( "ImportObjects" ); }
		}

		protected override void Next()
		{
			if( mFilenamesListBox.Items.Count < 1 )
			{
				//no file was selected
				DialogResult result = MessageBox.Show( "A valid file must be selected to continue.\nYou can click the Browse button to browse for objects.", "Choose a file" );
				return;
			}

			ArrayList filenames = new ArrayList();
			for( int i = 0; i < mFilenamesListBox.Items.Count; ++i )
			{
				//ensure that we have a valid filename:
				string file = mFilenamesListBox.Items[ i ] as string;
				bool isValid = false;
				try
				{
					// An empty path or one with invalid characters makes FileInfo throw
					// ArgumentException, which counts as invalid, like a missing file.
					FileInfo info = new FileInfo( file );
					if( info.Exists )
					{
						isValid = true;
					}
				}
				catch( ArgumentException )
				{
					isValid = false;
				}
				if( !isValid )
				{
					//invalid file name
					DialogResult result = MessageBox.Show( "The filename " + file + " is not valid.  Please remove the file from the list to continue.", "Invalid filename" );
					// Checking stops at the first bad path; with an existing a.obj and a missing
					// b.obj, the message names b.obj and nothing is stored.
					return;
				}
				else
				{
					filenames.Add( file );
				}
			}
			// The list is stored before base.Next, so the wizard already holds it when the next
			// page is reached.
			ParentWizard.AddData( "ObjectFilenamesArrayList", filenames );
			base.Next ();
		}

		#endregion
	}
}
