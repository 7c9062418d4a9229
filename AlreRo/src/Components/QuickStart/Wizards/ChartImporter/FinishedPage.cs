using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using AlreRo.Components.QuickStart.Wizards.Templates;


namespace AlreRo.Components.QuickStart.Wizards.ChartImporter
{
	/// <summary>
	/// Page of the wizard that will be used.
	/// </summary>
	public class FinishedPage : TopLogoWizardPage
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private Label mLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container mComponents;


		public FinishedPage()
		{
			//Call InitializeComponent first in the constructor
			InitializeComponent();

			//Now call custom InitializeComponent
			InitializeManualComponents();

			//Modify the wizard so it looks appropriate for this object.
			Caption = "Chart Import Wizard: Finished";
			LowerTitle = "Finished";

			// mLabel is only created in InitializeManualComponents, so this text must be set after
			// that call.
			mLabel.Text = "The charts you selected have been successfully imported! To view imported charts open the WorldChart or go to the NavManager." + System.Environment.NewLine + System.Environment.NewLine +
				"To import additional charts select Import More or click Finish to end this Wizard.";

			//Modify the controls for this page in the wizard to fit this page better
			Controls.Remove(mBackButton);

			// The import is already done, so Back is removed and Next is relabeled to start
			// another import.
			mNextButton.Text = "Import More";
			// Widen by 24 and move left by the same 24, so the right edge stays in place while the
			// longer caption fits.
			mNextButton.Width += 24;
			mNextButton.Location = new Point(mNextButton.Location.X - 24, mNextButton.Location.Y);

			// Cancel closes the wizard, so here it serves as Finish.
			mCancelButton.Text = "Finish";
		}

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(mComponents != null)
				{
					mComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}//end Dispose()

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			mLogoBox.Name = "mLogoBox";
			mCaptionLabel.Name = "mCaptionLabel";
			mNextButton.Name = "mNextButton";
			mBackButton.Name = "mBackButton";
			mCancelButton.Name = "mCancelButton";
			mBottomLine.Name = "mBottomLine";
			mLowerTitleLabel.Name = "mLowerTitleLabel";
			this.Name = "FinishedPage";
			this.Controls.SetChildIndex(mLogoBox, 0);
			this.Controls.SetChildIndex(mCaptionLabel, 0);
			this.Controls.SetChildIndex(mNextButton, 0);
			this.Controls.SetChildIndex(mBackButton, 0);
			this.Controls.SetChildIndex(mCancelButton, 0);
			this.Controls.SetChildIndex(mBottomLine, 0);
			this.Controls.SetChildIndex(mLowerTitleLabel, 0);
			this.ResumeLayout(false);
		}//end InitializeComponent()

		
		private void InitializeManualComponents()
		{
			this.SuspendLayout();
			mLabel = new Label();
			mLabel.Font = new System.Drawing.Font("Arial", 12F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			mLabel.Location = new Point(32, 80);
			mLabel.Name = "mLabel";
			mLabel.Size = new Size(432, 248);
			mLabel.TabIndex = 6;
			mLabel.Text = "";
			this.Controls.Add(mLabel);
			// Index 0 brings the label in front of the template's controls.
			this.Controls.SetChildIndex(mLabel, 0);
			this.ResumeLayout(false);
		}//end InitializeManualComponents()
		#endregion

		//*************************************************************************
		//  Method: NextPage()
		//
		/// <summary>
        /// Returns the next page.
		/// </summary>
		//*************************************************************************
		public override WizardPage NextPage
		{
			// Each read re-initializes the parent wizard before returning the SearchOptions page.
			// ParentWizard must be a Task, or the cast throws.
			get
			{
                ((Task)ParentWizard).Initialize();
                return ParentWizard.GetPage("SearchOptions");
			}
		}//end NextPage
	}//end class
}//end namespace
