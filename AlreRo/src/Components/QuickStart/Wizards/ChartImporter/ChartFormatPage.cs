/*
 * Lets the user pick which chart formats to import and turns the checked boxes into a list of
 * file-extension patterns for the wizard. Every box starts checked, and Select All and Select None
 * flip all nine at once. On Next the page refuses to continue with nothing checked; otherwise it
 * stores the list under "ChartExtensionsArrayList" and moves on to the "FindCharts" page.
 */
#region Using directives

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Interactive.Dialogs.LayoutTools;

#endregion

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class ChartFormatPage : Templates.TopLogoWizardPage
    {
        private Label mLabel;
        private CheckBox mAlreRoCheckBox;
        private CheckBox mBSBCheckBox;
        private CheckBox mSoftChartCheckBox;
        private CheckBox mMaptechCheckBox;
        private CheckBox mS57CheckBox;
		private CheckBox mS63CheckBox;
		private CheckBox mEtopoCheckBox;
		private CheckBox mQVCheckBox;
		private CheckBox mGeotiffCheckBox;
        private Panel mPanel;
        private Button mSelectAllButton;
        private Button mSelectNoneButton;

        private System.ComponentModel.Container components = null;

		public ChartFormatPage()
		{
			InitializeComponent();
            
            // User Interface strings.
            this.Caption = "Chart Import Wizard: Chart Formats";
            this.LowerTitle = "Chart Formats";
            // These texts are set after InitializeComponent, so at run time they replace the
            // checkbox texts assigned in the designer code.
            mAlreRoCheckBox.Text = "AlreRo (nsm, nss, nsp)";
            mBSBCheckBox.Text = "BSB/KAP (kap, cap)";
            mSoftChartCheckBox.Text = "SoftChart (geo)";
            mMaptechCheckBox.Text = "Maptech (sph, aer, rml, 024, 100, P1H, P24, P25, P2H, P63)";
            mS57CheckBox.Text = "S57 (000)";
            mS63CheckBox.Text = "S63 (000)";
            mEtopoCheckBox.Text = "ETopo (jpr)";
            mQVCheckBox.Text = "QV Navigator";
            mGeotiffCheckBox.Text = "Geotiff";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            this.mAlreRoCheckBox = new System.Windows.Forms.CheckBox();
            this.mBSBCheckBox = new System.Windows.Forms.CheckBox();
            this.mSoftChartCheckBox = new System.Windows.Forms.CheckBox();
            this.mMaptechCheckBox = new System.Windows.Forms.CheckBox();
            this.mS57CheckBox = new System.Windows.Forms.CheckBox();
			this.mS63CheckBox = new System.Windows.Forms.CheckBox();
			this.mEtopoCheckBox = new System.Windows.Forms.CheckBox();
			this.mQVCheckBox = new System.Windows.Forms.CheckBox();
			this.mGeotiffCheckBox = new System.Windows.Forms.CheckBox();
            this.mPanel = new System.Windows.Forms.Panel();
            this.mSelectAllButton = new System.Windows.Forms.Button();
            this.mSelectNoneButton = new System.Windows.Forms.Button();
            this.mPanel.SuspendLayout();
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
            this.mLabel.Location = new System.Drawing.Point(16, 96);
            this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(464, 40);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "Select the format of charts you wish to import.";
            // 
            // mAlreRoCheckBox
            // 
            this.mAlreRoCheckBox.Checked = true;
            this.mAlreRoCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mAlreRoCheckBox.Location = new System.Drawing.Point(8, 8);
            this.mAlreRoCheckBox.Name = "mAlreRoCheckBox";
            this.mAlreRoCheckBox.Size = new System.Drawing.Size(144, 24);
			this.mAlreRoCheckBox.TabIndex = 7;
            this.mAlreRoCheckBox.Text = "AlreRo (nsm, nss, nsp)";
			// 
			// mBSBCheckBox
			// 
			this.mBSBCheckBox.Checked = true;
			this.mBSBCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mBSBCheckBox.Location = new System.Drawing.Point(184, 8);
            this.mBSBCheckBox.Name = "mBSBCheckBox";
            this.mBSBCheckBox.Size = new System.Drawing.Size(136, 24);
			this.mBSBCheckBox.TabIndex = 8;
			this.mBSBCheckBox.Text = "BSB/KAP (kap, cap)";
			// 
			// mSoftChartCheckBox
			// 
			this.mSoftChartCheckBox.Checked = true;
			this.mSoftChartCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mSoftChartCheckBox.Location = new System.Drawing.Point(8, 32);
            this.mSoftChartCheckBox.Name = "mSoftChartCheckBox";
			this.mSoftChartCheckBox.Size = new System.Drawing.Size(176, 24);
			this.mSoftChartCheckBox.TabIndex = 9;
			this.mSoftChartCheckBox.Text = "SoftChart (geo)";
			// 
			// mMaptechCheckBox
			// 
			this.mMaptechCheckBox.Checked = true;
			this.mMaptechCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mMaptechCheckBox.Location = new System.Drawing.Point(8, 104);
            this.mMaptechCheckBox.Name = "mMaptechCheckBox";
			this.mMaptechCheckBox.Size = new System.Drawing.Size(312, 24);
            this.mMaptechCheckBox.TabIndex = 10;
            this.mMaptechCheckBox.Text = "Maptech (sph, aer, 024, 100, P1H, P24, P25, P2H, P63)";
			// 
			// mEtopoCheckBox
			// 
			this.mEtopoCheckBox.Checked = true;
			this.mEtopoCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mEtopoCheckBox.Location = new System.Drawing.Point(8, 56);
			this.mEtopoCheckBox.Name = "mEtopoCheckBox";
			this.mEtopoCheckBox.TabIndex = 12;
			this.mEtopoCheckBox.Text = "ETopo (jpr)";
			// 
			// mQVCheckBox
			// 
			this.mQVCheckBox.Checked = true;
			this.mQVCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mQVCheckBox.Location = new System.Drawing.Point(184, 32);
			this.mQVCheckBox.Name = "mQVCheckBox";
			this.mQVCheckBox.TabIndex = 11;
			this.mQVCheckBox.Text = "QV Navigator";
            // 
            // mS57CheckBox
            // 
            this.mS57CheckBox.Checked = true;
            this.mS57CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mS57CheckBox.Location = new System.Drawing.Point(184, 56);
            this.mS57CheckBox.Name = "mS57CheckBox";
            this.mS57CheckBox.TabIndex = 13;
			this.mS57CheckBox.Text = "S57 (000)";
			// 
			// mS63CheckBox
			//
			this.mS63CheckBox.Checked = true;
			this.mS63CheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mS63CheckBox.Location = new System.Drawing.Point(184, 80);
			this.mS63CheckBox.Name = "mS57CheckBox";
			this.mS63CheckBox.TabIndex = 13;
			this.mS63CheckBox.Text = "S57 (000)";
			// 
			// mGeotiffCheckBox
			// 
			this.mGeotiffCheckBox.Checked = true;
			this.mGeotiffCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mGeotiffCheckBox.Location = new System.Drawing.Point(8, 80);
			this.mGeotiffCheckBox.Name = "mGeotiffCheckBox";
			this.mGeotiffCheckBox.TabIndex = 14;
			this.mGeotiffCheckBox.Text = "Geotiff";
            // 
            // mPanel
            // 
            this.mPanel.Controls.Add(this.mSoftChartCheckBox);
            this.mPanel.Controls.Add(this.mMaptechCheckBox);
            this.mPanel.Controls.Add(this.mS57CheckBox);
			this.mPanel.Controls.Add(this.mS63CheckBox);
			this.mPanel.Controls.Add(this.mEtopoCheckBox);
			this.mPanel.Controls.Add(this.mQVCheckBox);
			this.mPanel.Controls.Add(this.mGeotiffCheckBox);
			this.mPanel.Controls.Add(this.mAlreRoCheckBox );
			this.mPanel.Controls.Add(this.mBSBCheckBox );
			this.mPanel.Location = new System.Drawing.Point(72, 144);
			this.mPanel.Name = "mPanel";
			this.mPanel.Size = new System.Drawing.Size( 336, 144 );
			this.mPanel.TabIndex = 15;
			// 
			// mSelectAllButton
			// 
			this.mSelectAllButton.Location = new System.Drawing.Point(72, 296);
			this.mSelectAllButton.Name = "mSelectAllButton";
			this.mSelectAllButton.TabIndex = 16;
			this.mSelectAllButton.Text = "Select All";
			this.mSelectAllButton.Click += new System.EventHandler(this.mSelectAllButton_Click);
			// 
			// mSelectNoneButton
			// 
			this.mSelectNoneButton.Location = new System.Drawing.Point(152, 296);
			this.mSelectNoneButton.Name = "mSelectNoneButton";
			this.mSelectNoneButton.Size = new System.Drawing.Size(96, 23);
			this.mSelectNoneButton.TabIndex = 17;
			this.mSelectNoneButton.Text = "Select None";
			this.mSelectNoneButton.Click += new System.EventHandler(this.mSelectNoneButton_Click);
			// 
			// ChartFormatPage
			// 
			this.Controls.Add( this.mSelectNoneButton );
			this.Controls.Add( this.mSelectAllButton );
            this.Controls.Add(this.mPanel);
            this.Controls.Add(this.mLabel);
            this.Name = "ChartFormatPage";
            this.Controls.SetChildIndex(this.mLabel, 0);
            this.Controls.SetChildIndex(this.mPanel, 0);
			this.Controls.SetChildIndex(this.mSelectAllButton, 0);
			this.Controls.SetChildIndex(this.mSelectNoneButton, 0);
            this.Controls.SetChildIndex(this.mLogoBox, 0);
            this.Controls.SetChildIndex(this.mCaptionLabel, 0);
            this.Controls.SetChildIndex(this.mNextButton, 0);
            this.Controls.SetChildIndex(this.mBackButton, 0);
            this.Controls.SetChildIndex(this.mCancelButton, 0);
            this.Controls.SetChildIndex(this.mBottomLine, 0);
            this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
            this.mPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        public override WizardPage NextPage
        {
            get
            {
                // Always continues to the page registered as "FindCharts", whichever formats are
                // checked.
                return ParentWizard.GetPage( "FindCharts" );
            }
        }

        /// <summary>
        /// Builds the extension list in a fixed order, one group per checked format; for example,
        /// with only BSB/KAP and Geotiff checked it stores kap, cap, tif.
        /// </summary>
        private void SavePageData()
        {
            ArrayList extensions = new ArrayList();
            if( mAlreRoCheckBox.Checked )
            {
                extensions.Add( "nsm" );
                extensions.Add( "nss" );
                extensions.Add( "nsp" );
            }
            if( mBSBCheckBox.Checked )
            {
                extensions.Add( "kap" );
                extensions.Add( "cap" );
            }
            if( mSoftChartCheckBox.Checked )
                extensions.Add( "geo" );
            if( mMaptechCheckBox.Checked )
            {
                extensions.Add( "sph" );
                extensions.Add( "aer" );
                extensions.Add( "024" );
                extensions.Add( "100" );
                extensions.Add( "P1H" );
                extensions.Add( "P24" );
                extensions.Add( "P25" );
                extensions.Add( "P2H" );
                extensions.Add( "P63" );
            }
			// S57 and S63 share the single wildcard pattern "0??", which is added once even when
			// both boxes are checked.
			if( mS57CheckBox.Checked || mS63CheckBox.Checked)
                extensions.Add( "0??" );
			if( mEtopoCheckBox.Checked )
				extensions.Add( "jpr" );
			if( mQVCheckBox.Checked )
				extensions.Add( "cal" );
			if( mGeotiffCheckBox.Checked )
			extensions.Add( "tif" );

            // This is the same key that SearchOptionsPage writes in its search-all branch.
            ParentWizard.AddData("ChartExtensionsArrayList", extensions );
        }

        private bool ValidatePageData()
        {
            // The single | evaluates every operand, and the result is true when at least one of
            // the nine boxes is checked.
            bool chartSelected = mAlreRoCheckBox.Checked |
                mBSBCheckBox.Checked |
                mSoftChartCheckBox.Checked |
                mMaptechCheckBox.Checked |
                mS57CheckBox.Checked |
				mS63CheckBox.Checked |
				mEtopoCheckBox.Checked |
				mQVCheckBox.Checked |
				mGeotiffCheckBox.Checked;

            return chartSelected;
        }

        protected override void Next()
        {
            // With nothing checked the page shows a message and stays put; the extension list is
            // written only after validation passes.
            if( !ValidatePageData() )
            {
                DialogResult result = MessageBox.Show( "You must select at least one chart format to continue." );
                return;
            }

            SavePageData();
            base.Next();
        }

        public override void Activated()
        {
            // On each activation the panel takes the size that FormLayoutTable.ResizeAndAdjust
            // returns for it with default options.
            Size s = FormLayoutTable.ResizeAndAdjust( mPanel, new FormLayoutOptions() );
            mPanel.Size = s;
        }

        private void mSelectAllButton_Click(object sender, System.EventArgs e)
        {
            SetEnabled(true);
        }

        private void mSelectNoneButton_Click(object sender, System.EventArgs e)
        {
            SetEnabled(false);
        }

        /// <summary>
        /// Sets the Checked state, not Enabled, of all nine format boxes: true for Select All and
        /// false for Select None.
        /// </summary>
        private void SetEnabled( bool enabled )
        {
            mAlreRoCheckBox.Checked = enabled;    
            mBSBCheckBox.Checked = enabled;    
            mSoftChartCheckBox.Checked = enabled;    
            mMaptechCheckBox.Checked = enabled;    
            mS57CheckBox.Checked = enabled;    
			mS63CheckBox.Checked = enabled;    
			mEtopoCheckBox.Checked = enabled;    
			mQVCheckBox.Checked = enabled;    
			mGeotiffCheckBox.Checked = enabled;    
        }
    }
}
