/*
 * Opening page of the chart import wizard: it shows a fixed introductory text and always leads to
 * the "SearchOptions" page. The text label is created in InitializeManualComponents, which runs
 * after the designer's InitializeComponent. The Back button is taken off the page's controls.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	public class IntroPage : AlreRo.Components.QuickStart.Wizards.Templates.TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel;
		private System.ComponentModel.Container components = null;

		public IntroPage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// This must run before mLabel.Text is set, because mLabel is only created here; in the
			// other order the field would still be null.
			InitializeManualComponents();

			mLabel.Text = "This Wizard will import charts from your computer hard " +
				"drive, CD, DVD, or other source. Once imported, the charts will " +
				"automatically be placed on the WorldChart and be listed in the NavManager." +
				
				"\n\nNote: This Import Wizard is intended for S-57 and other non-C-Map chart " +
				"formats.  C-Map charts will automatically be imported and appear on the world chart " +
				"once the charts are installed on your computer. There is no need to use this " +
				"wizard when importing C-Map charts.";
            
			// Removing Back from Controls hides it entirely, whereas the device finder pages only
			// disable it.
			Controls.Remove (mBackButton);

			Caption = "Chart Import Wizard: Introduction";
			LowerTitle = "Introduction";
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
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
			// IntroPage
			// 
			this.Name = "IntroPage";
			this.Controls.SetChildIndex(this.mLogoBox, 0);
			this.Controls.SetChildIndex(this.mCaptionLabel, 0);
			this.Controls.SetChildIndex(this.mNextButton, 0);
			this.Controls.SetChildIndex(this.mBackButton, 0);
			this.Controls.SetChildIndex(this.mCancelButton, 0);
			this.Controls.SetChildIndex(this.mBottomLine, 0);
			this.Controls.SetChildIndex(this.mLowerTitleLabel, 0);
			this.ResumeLayout(false);
		}

		private void InitializeManualComponents()
		{
			this.SuspendLayout();

			// mLabel
			// 
			this.mLabel = new System.Windows.Forms.Label();
			this.mLabel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mLabel.Location = new System.Drawing.Point(24, 80);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(456, 240);
			this.mLabel.TabIndex = 6;
			// This empty text is overwritten by the constructor.
			this.mLabel.Text = "";
			// 
			// IntroPage
			// 
			this.Controls.Add(this.mLabel);
			// Index 0 brings the label to the front of the z-order, above the template's controls.
			this.Controls.SetChildIndex(this.mLabel, 0);
			this.ResumeLayout(false);
		}
		#endregion
		public override AlreRo.Components.QuickStart.Wizards.WizardPage NextPage
		{
			get
			{
				return ParentWizard.GetPage ("SearchOptions");
			}
		}	
	}
}
