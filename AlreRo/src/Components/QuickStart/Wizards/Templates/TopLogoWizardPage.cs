/*
 * Builds a 496 by 400 wizard page with a coloured banner holding the caption and lower title
 * labels, and Back, Next and Cancel buttons under a thin line. Setting Caption writes it to both
 * the base page and the banner label. Each button click is passed on to the base page's Back, Next
 * or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Wizards.Templates
{
	/// <summary>
	/// Wizard page with a banner on top (logo box with the caption and, under it, the lower
	/// title), and a bottom line over the Back, Next and Cancel buttons. Pages put their own
	/// controls between (y 72 to 352).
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
		/// The smaller title in the banner, under the caption.
		/// </summary>
		public string LowerTitle
		{
			get { return mLowerTitleLabel.Text; }
			set { mLowerTitleLabel.Text = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// The labels are added before the logo box, so they come first in Controls and draw on top
		/// of it. Next has TabIndex 0, so it is first in tab order.
		/// </summary>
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
			mLogoBox.Size = new Size(496, 64);
			mLogoBox.TabStop = false;

			mCaptionLabel.BackColor = Color.FromArgb(49, 83, 157);
			mCaptionLabel.Font = new Font("Arial", 12F, FontStyle.Bold);
			mCaptionLabel.ForeColor = Color.White;
			mCaptionLabel.Location = new Point(8, 8);
			mCaptionLabel.Size = new Size(480, 24);

			mLowerTitleLabel.BackColor = Color.FromArgb(49, 83, 157);
			mLowerTitleLabel.Font = new Font("Arial", 10F);
			mLowerTitleLabel.ForeColor = Color.White;
			mLowerTitleLabel.Location = new Point(24, 36);
			mLowerTitleLabel.Size = new Size(464, 20);

			mBottomLine.BorderStyle = BorderStyle.Fixed3D;
			mBottomLine.Location = new Point(8, 360);
			mBottomLine.Size = new Size(480, 2);

			mBackButton.Location = new Point(248, 368);
			mBackButton.TabIndex = 1;
			mBackButton.Text = "< Back";
			mBackButton.Click += new EventHandler(mBackButton_Click);

			mNextButton.Location = new Point(328, 368);
			mNextButton.TabIndex = 0;
			mNextButton.Text = "Next >";
			mNextButton.Click += new EventHandler(mNextButton_Click);

			mCancelButton.Location = new Point(416, 368);
			mCancelButton.TabIndex = 2;
			mCancelButton.Text = "Cancel";
			mCancelButton.Click += new EventHandler(mCancelButton_Click);

			Controls.Add(mCaptionLabel);
			Controls.Add(mLowerTitleLabel);
			Controls.Add(mLogoBox);
			Controls.Add(mBottomLine);
			Controls.Add(mBackButton);
			Controls.Add(mNextButton);
			Controls.Add(mCancelButton);
			Size = new Size(496, 400);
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
