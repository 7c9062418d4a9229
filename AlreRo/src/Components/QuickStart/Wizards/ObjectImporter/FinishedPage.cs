using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Components.QuickStart.Wizards.ObjectImporter
{
	/// <summary>
	/// Summary description for FinishedPage.
	/// </summary>
	public class FinishedPage : AlreRo.Components.QuickStart.Wizards.Templates.TopLogoWizardPage
	{
		private System.Windows.Forms.Label mLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		///<summary>
		///Default Constructor
		///</summary>
		public FinishedPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// The back button is removed and the remaining buttons are relabelled, so the next
			// button now restarts the wizard and cancel ends it.
			Caption    = "Object Import Wizard: Finish";
			LowerTitle = "Finish";
			string firstString = "The objects you selected have been successfully imported! To view " +
								 "imported objects open the WorldChart or go to the NavManager.";
			string secondString = "To import additional objects select Import More or click Finish to end this Wizard.";
			string combinedString = firstString + Environment.NewLine + Environment.NewLine + secondString;
			mLabel.Text = combinedString;

			// Remove the back button
			this.Controls.Remove(this.mBackButton);
			// reset what were previously the back button and finish button to Finish and Import More.
			mNextButton.Text = "Import More";
			// Widens the button by 24 pixels and shifts it left by the same amount, so its right
			// edge stays put for the longer text.
			mNextButton.Width += 24;
			mNextButton.Location = new Point(mNextButton.Location.X - 24, mNextButton.Location.Y);
			mCancelButton.Text = "Finish";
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
            this.mLabel.Location = new System.Drawing.Point(32, 72);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(432, 248);
            this.mLabel.TabIndex = 6;
            this.mLabel.Text = "";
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

		/// <summary>
		/// Determine the next page to go to, which is the first page
		/// </summary>
		public override WizardPage NextPage
		{
			// Reading this property resets the wizard's stored state before returning to the first
			// page, so "Import More" starts from scratch.
			get	
			{	
				((Task)ParentWizard).Initialize();
				return ParentWizard.GetPage("SearchOptions");
			}
		}

        /// <summary>
        /// May be called from a worker thread; it removes the "Import More" button and its line of
        /// instructions.
        /// </summary>
        public void RemoveImportMore()
        {

            try
            {
                // Since here the import method may be called from something running on a different thread,
                // we need to make sure we use the right invocation mechanism.
                if (mNextButton != null && mNextButton.InvokeRequired)
                {
                    // We can't change the controls directly, because we are running on a different
                    // thread, instead we will call ourselves again but via Invoke on the forms thread
                    object result = mNextButton.Invoke((Action)RemoveImportMore);
                    return;
                }

                this.Controls.Remove(this.mNextButton);

                // The text to remove must match the second sentence set in the constructor
                // exactly, or nothing is replaced.
                mLabel.Text = mLabel.Text.Replace("To import additional objects select Import More or click Finish to end this Wizard.", string.Empty);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the page stays as it was instead of throwing to the
                // caller.
                ErrorLog.Add(ex, "FinishedPage.RemoveImportMore()");

            }
        }
    }
}
