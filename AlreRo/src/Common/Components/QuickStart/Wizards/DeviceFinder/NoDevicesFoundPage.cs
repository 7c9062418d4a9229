/*
 * Final page of the device-finding wizard, shown when no devices were found. It holds a message
 * label, and its constructor sets the template's caption and lower title.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace AlreRo.Common.Components.QuickStart.Wizards.DeviceFinder
{
	public class NoDevicesFoundPage : AlreRo.Components.QuickStart.Wizards.Templates.TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public NoDevicesFoundPage()
		{
			// Required designer initializer
			InitializeComponent();

			base.Caption = "Device Finding Wizard : No Devices Found";
			base.LowerTitle = "No Devices Found";

            // The Next button is removed from the page and Cancel is relabelled Finish, so the
            // user can only go Back to search again or end the wizard.
            this.Controls.Remove(this.mNextButton);

            this.mCancelButton.Text = "Finish";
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
            this.mLabel.Location = new System.Drawing.Point(32, 112);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(432, 176);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "No Devices were found. \n\nClick Back to search the system again. \n\nClick the Fin" +
                "ish button to end this Wizard.";
            // 
            // NoDevicesFoundPage
            // 
            this.Controls.Add(this.mLabel);
            this.Name = "NoDevicesFoundPage";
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
