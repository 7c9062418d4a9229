using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
	/// <summary>
	/// Intro page for the object importer wizard
	/// </summary>
	public class IntroPage : Templates.TopLogoWizardPage
	{
		/// <summary>
		/// Page text is set in the constructor and replaces the "Intro Text Here" value from the
		/// designer.
		/// </summary>
		private System.Windows.Forms.Label mLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Initalize the intro page
		/// </summary>
		public IntroPage()
		{
			// Required designer initializer
			InitializeComponent();
			// override the label text
			mLabel.Text = "This Wizard will import objects i.e. Routes, Markers, Zones, etc. from your computer hard drive, CD, DVD or other source. Once imported, the charts will automatically be placed on the WorldChart and be listed in the NavManager.";
            // disable go back button
			mBackButton.Enabled = false;
			// Override message and title
			base.Caption = "Object Import Wizard: Introduction";
			// This is the first page, so the Back button is disabled above.
			base.LowerTitle = "Introduction";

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
            this.mLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mLabel.Location = new System.Drawing.Point(24, 72);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(456, 264);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "Intro Text Here";
            // 
            // IntroPage
            // 
            this.Controls.Add(this.mLabel);
            this.Name = "IntroPage";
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

		#region Properties
		/// <summary>
		/// Get the next page.
		/// </summary>
		public override AlreRo.Components.QuickStart.Wizards.WizardPage NextPage
		{
			get
			{
				// Always moves on to the page registered as "SearchOptions" in the parent wizard.
				return base.ParentWizard.GetPage("SearchOptions");
			}
		}
		#endregion
	}
}
