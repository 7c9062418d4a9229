/*
 * Defines the wizard's closing page: a logo-template page that shows a single message label. The
 * constructor sets the caption and lower title and replaces the label text set by the designer
 * code. It also removes the Back and Next buttons and relabels Cancel as Finish.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental;
using AlreRo.Components.QuickStart.Wizards.Templates;


namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
    public class FinishedPage: TopLogoWizardPage
    {
        private System.Windows.Forms.Label mLabel;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FinishedPage()
        {
            // This must run before the lines below, which change controls that InitializeComponent
            // creates or names.
            InitializeComponent();
            
            this.Caption        = "Device Finding Wizard : Finished";
            this.LowerTitle     = "Finished";
            
            // Replaces the text set in InitializeComponent, so this is the text the page shows.
            mLabel.Text = "The devices you selected have been successfully connected!";

            this.Controls.Remove(mBackButton);
            this.Controls.Remove(mNextButton);
            
            mCancelButton.Text = "Finish";
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container is disposed only on a call from Dispose; base.Dispose runs in
            // both cases.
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
            this.mLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.mLabel.Location = new System.Drawing.Point(32, 112);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(432, 176);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "You have successfully connected to your devices.";
            // 
            // FinishedPage
            // 
            this.Controls.Add(this.mLabel);
            this.Name = "FinishedPage";
            this.Controls.SetChildIndex(this.mLabel, 0);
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
    }
}
