/*
 * This is the opening page of the device-finding wizard. It shows an introductory text and
 * disables the Back button. NextPage then moves on to the page registered as "DeviceOptions".
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Components.QuickStart.Wizards;
using AlreRo.Components.QuickStart.Wizards.Templates;

namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
	public class IntroPage : TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel;

		private System.ComponentModel.Container components = null;

		public IntroPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			mBackButton.Enabled = false;

			Caption = "Device Finding Wizard : Introduction";
			LowerTitle = "Introduction";
		}

		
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
			this.mLabel.Location = new System.Drawing.Point(24, 104);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(456, 200);
			this.mLabel.TabIndex = 6;
			this.mLabel.Text = "This Wizard will help you find and configure your external devices such as GPS" +
				", AIS, depth sounder and autopilot." + System.Environment.NewLine + System.Environment.NewLine + "Please ens" +
				"ure" + " that any devices you would like to use with AlreRo Argus are connected to yo" +
				"ur computer and turned on before clicking Next.";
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

/**************************************************************************** 
						PROPERTIES	
 ***************************************************************************/
		public override WizardPage NextPage
		{
			get
			{
				// The page is looked up by name in the parent wizard, so a page with this name
				// must be registered there.
				return ParentWizard.GetPage("DeviceOptions");
			}
		}
	}
}
