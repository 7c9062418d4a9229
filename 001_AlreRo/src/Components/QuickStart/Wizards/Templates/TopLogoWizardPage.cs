using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Wizards.Templates
{
	/// <summary>
	/// Wizard page with a banner on top (logo box and caption), a bold title under it, and a
	/// bottom line over the Back, Next and Cancel buttons. Pages put their own controls between.
	/// </summary>
	public class TopLogoWizardPage : WizardPage
	{
		#region Data Area
		protected PictureBox mLogoBox;
		protected Label mCaptionLabel;
		protected Label mLowerTitleLabel;
		protected Label mBottomLine;
		protected Button mBackButton;
		protected Button mNextButton;
		protected Button mCancelButton;
		#endregion

		#region Constructor
		public TopLogoWizardPage()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Shown in the banner and as the window title.
		/// </summary>
		public override string Caption
		{
			get { return base.Caption; }
			set
			{
				base.Caption = value;
				mCaptionLabel.Text = value;
			}
		}

		/// <summary>
		/// The title under the banner.
		/// </summary>
		public string LowerTitle
		{
			get { return mLowerTitleLabel.Text; }
			set { mLowerTitleLabel.Text = value; }
		}
		#endregion

		#region Methods
		private void InitializeComponent()
		{
			mLogoBox = new PictureBox();
			mCaptionLabel = new Label();
			mLowerTitleLabel = new Label();
			mBottomLine = new Label();
			mBackButton = new Button();
			mNextButton = new Button();
			mCancelButton = new Button();
			SuspendLayout();

			mLogoBox.BackColor = Color.FromArgb(49, 83, 157);
			mLogoBox.Location = new Point(0, 0);
			mLogoBox.Size = new Size(496, 56);
			mLogoBox.TabStop = false;

			mCaptionLabel.BackColor = Color.FromArgb(49, 83, 157);
			mCaptionLabel.Font = new Font("Arial", 12F, FontStyle.Bold);
			mCaptionLabel.ForeColor = Color.White;
			mCaptionLabel.Location = new Point(8, 16);
			mCaptionLabel.Size = new Size(480, 24);

			mLowerTitleLabel.Font = new Font("Arial", 12F, FontStyle.Bold);
			mLowerTitleLabel.Location = new Point(16, 64);
			mLowerTitleLabel.Size = new Size(464, 24);

			mBottomLine.BorderStyle = BorderStyle.Fixed3D;
			mBottomLine.Location = new Point(8, 320);
			mBottomLine.Size = new Size(480, 2);

			mBackButton.Location = new Point(240, 332);
			mBackButton.TabIndex = 1;
			mBackButton.Text = "< Back";
			mBackButton.Click += new EventHandler(mBackButton_Click);

			mNextButton.Location = new Point(320, 332);
			mNextButton.TabIndex = 0;
			mNextButton.Text = "Next >";
			mNextButton.Click += new EventHandler(mNextButton_Click);

			mCancelButton.Location = new Point(408, 332);
			mCancelButton.TabIndex = 2;
			mCancelButton.Text = "Cancel";
			mCancelButton.Click += new EventHandler(mCancelButton_Click);

			Controls.Add(mCaptionLabel);
			Controls.Add(mLogoBox);
			Controls.Add(mLowerTitleLabel);
			Controls.Add(mBottomLine);
			Controls.Add(mBackButton);
			Controls.Add(mNextButton);
			Controls.Add(mCancelButton);
			Size = new Size(496, 368);
			ResumeLayout(false);
		}

		private void mNextButton_Click(object sender, EventArgs e)
		{
			Next();
		}

		private void mBackButton_Click(object sender, EventArgs e)
		{
			Back();
		}

		private void mCancelButton_Click(object sender, EventArgs e)
		{
			Cancel();
		}
		#endregion
	}
}
