/*
 * Shows a fixed-size dialog that reports how many days of use remain and lets the user continue,
 * buy or exit, with callers reading DialogResult (Continue sets OK, Exit and Buy give Cancel). The
 * constructor builds the controls first, then fills the time label and loads a logo and window
 * icon from the install path only when those files exist. With zero days left, Continue is
 * disabled so OK cannot be chosen from the buttons. Two link-style labels open web pages through
 * Process.Start.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Application.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Application.Dialogs
{
	public class DemoTimeLimits : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label mTimeLabel;
		private System.Windows.Forms.Button mContinueBtn;
		private System.Windows.Forms.Button mBuyBtn;
		private System.Windows.Forms.Button mExitBtn;
		private System.Windows.Forms.PictureBox pictureBox1;

	
		private string mUrl = "";
		private string	mPath = "";
		private string mLatest = "";

		private System.Windows.Forms.Label mVista;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label mZenriTixSampleChartsButton;
		private System.ComponentModel.IContainer components;

		public DemoTimeLimits() : this(0)
		{
		}

		public DemoTimeLimits(int daysRemaining)
		{
			InitializeComponent();

			this.Text = "AlreRo Argus 3.3";
			// Must follow InitializeComponent, because it writes to the label and button created
			// there.
			SetTimeRemaining(daysRemaining);

			string iPath = ProductInfo.InstallPath;
			string printJPG = System.IO.Path.Combine(iPath, "alrero_printing_logo.jpg");
			string iconPath = System.IO.Path.Combine(iPath, "BoatCruiser2Demo.ico");
			// Set image
			if (System.IO.File.Exists(printJPG))
			{
				pictureBox1.Image = Image.FromFile(printJPG);
			}
			if (System.IO.File.Exists(iconPath))
			{

				this.Icon = new Icon(iconPath);
			}

		}

		private void mBuyBtn_Click(object sender, System.EventArgs e)
		{
			// In beta builds the click does nothing and the dialog stays open.
			if(!ProductInfo.IsBeta)
			{
				UpgradeToBC2.Buy();
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		private void SetTimeRemaining(int days)
		{
            
			// Only exactly zero counts as expired: 1 gives "1 day remaining", 5 gives "5 days
			// remaining", and a negative value such as -2 gives "-2 days remaining" with Continue
			// still enabled.
			if(days == 0)
			{
				this.mTimeLabel.Text = "Program has expired!";
				this.mContinueBtn.Enabled = false;
			}
			else
			{
				this.mTimeLabel.Text = days.ToString() + (days != 1 ? " days" : " day") + " remaining";
			}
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mTimeLabel = new System.Windows.Forms.Label();
			this.mContinueBtn = new System.Windows.Forms.Button();
			this.mBuyBtn = new System.Windows.Forms.Button();
			this.mExitBtn = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.mVista = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.mZenriTixSampleChartsButton = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// mTimeLabel
			// 
			this.mTimeLabel.Location = new System.Drawing.Point(8, 72);
			this.mTimeLabel.Name = "mTimeLabel";
			this.mTimeLabel.Size = new System.Drawing.Size(192, 24);
			this.mTimeLabel.TabIndex = 0;
			this.mTimeLabel.Text = "label1";
			// 
			// mContinueBtn
			// 
			this.mContinueBtn.BackColor = System.Drawing.SystemColors.Control;
			this.mContinueBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mContinueBtn.Location = new System.Drawing.Point(8, 256);
			this.mContinueBtn.Name = "mContinueBtn";
			this.mContinueBtn.Size = new System.Drawing.Size(64, 24);
			this.mContinueBtn.TabIndex = 1;
			this.mContinueBtn.Text = "Continue";
			// 
			// mBuyBtn
			// 
			this.mBuyBtn.BackColor = System.Drawing.SystemColors.Control;
			this.mBuyBtn.Location = new System.Drawing.Point(80, 256);
			this.mBuyBtn.Name = "mBuyBtn";
			this.mBuyBtn.Size = new System.Drawing.Size(56, 24);
			this.mBuyBtn.TabIndex = 2;
			this.mBuyBtn.Text = "Buy";
			this.mBuyBtn.Click += new System.EventHandler(this.mBuyBtn_Click);
			// 
			// mExitBtn
			// 
			this.mExitBtn.BackColor = System.Drawing.SystemColors.Control;
			this.mExitBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mExitBtn.Location = new System.Drawing.Point(144, 256);
			this.mExitBtn.Name = "mExitBtn";
			this.mExitBtn.Size = new System.Drawing.Size(56, 24);
			this.mExitBtn.TabIndex = 3;
			this.mExitBtn.Text = "Exit";
			// 
			// pictureBox1
			// 
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(189, 54);
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			// 
			// mVista
			// 
			this.mVista.BackColor = System.Drawing.SystemColors.Window;
			this.mVista.Cursor = System.Windows.Forms.Cursors.Hand;
			this.mVista.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mVista.ForeColor = System.Drawing.SystemColors.Highlight;
			this.mVista.Location = new System.Drawing.Point(8, 112);
			this.mVista.Name = "mVista";
			this.mVista.Size = new System.Drawing.Size(192, 48);
			this.mVista.TabIndex = 5;
			this.mVista.Text = "Vista users click here if program has expired prematurely. ";
			this.mVista.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip1.SetToolTip(this.mVista, "http://www.chartvendor.example/support/downloads/vista_instructions.php");
			this.mVista.Click += new System.EventHandler(this.mVista_Click);
			// 
			// mZenriTixSampleChartsButton
			// 
			this.mZenriTixSampleChartsButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mZenriTixSampleChartsButton.ForeColor = System.Drawing.SystemColors.Highlight;
			this.mZenriTixSampleChartsButton.Location = new System.Drawing.Point(8, 176);
			this.mZenriTixSampleChartsButton.Name = "mZenriTixSampleChartsButton";
			this.mZenriTixSampleChartsButton.Size = new System.Drawing.Size(192, 64);
			this.mZenriTixSampleChartsButton.TabIndex = 6;
			this.mZenriTixSampleChartsButton.Text = "Click Here to Download Samples of C-Map Max Charts.  After installing you have to" +
				" restart the program to see these charts.";
			this.mZenriTixSampleChartsButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.mZenriTixSampleChartsButton.Click += new System.EventHandler(this.mZenriTixSampleChartsButton_Click);
			// 
			// DemoTimeLimits
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(210, 296);
			this.Controls.Add(this.mVista);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.mExitBtn);
			this.Controls.Add(this.mBuyBtn);
			this.Controls.Add(this.mContinueBtn);
			this.Controls.Add(this.mTimeLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			if (ProductInfo.IsDemo)
			{
				this.Name = "DemoTimeLimits";
				this.Text = "DemoTimeLimits";
			}
			else
			{
				this.Name = "TrialTimeLimits";
				this.Text = "TrialTimeLimits";

			}
			this.ResumeLayout(false);

		}

		private void mVista_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process prs = System.Diagnostics.Process.Start("http://www.chartvendor.example/support/downloads/vista_instructions.php");
			}
			catch (System.Exception ex)
			{
				// Browser launch failures are logged rather than shown, so the dialog stays
				// usable.
				ErrorLog.Add(ex, "Vista Instruction Click");
			}
		}

		private void mHelpButton_Click(object sender, System.EventArgs e)
		{
			// Does nothing unless all three of mUrl, mPath and mLatest are non-empty.
			if(mUrl == "" || mPath == "" || mLatest == "")
			{
				return;
			}

			AutoUpdateHelp act = Binder.GetAction("Action.AutoUpateHelp") as AutoUpdateHelp;
			act.DownloadHelpFile(mUrl, mPath, mLatest);

		}

		private void mZenriTixSampleChartsButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Unlike mVista_Click, a failure here is swallowed without logging.
				System.Diagnostics.Process.Start("http://www.chartvendor.example/support/downloads/downloadZENRITIXSampleCharts.php");
			}
			catch
			{
			}
		}

		#endregion
	}
}
