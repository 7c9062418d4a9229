/*
 * Modal dialog asking for a chart name: it shows the caller's message and pre-fills the text box
 * with a default name. OK and Cancel set DialogResult and close the form. The name follows the
 * text box through TextChanged.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Fundamental.Components;

namespace AlreRo.Products.MapCruiser.Dialogs
{
	public class ChartNameMessageBox : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox mFileName;
		private System.Windows.Forms.Label mLabel;

		private PushButton mOkBtn;
		private PushButton mCancelBtn;
		private string mName;

		private System.ComponentModel.Container components = null;

		public ChartNameMessageBox(string message, string defaultName)
		{
			InitializeComponent();
			mLabel.Text = message;

			mName = defaultName;
			mFileName.Text = mName;

			ProjectAppearance.FormatForm( this );
		}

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
		private void InitializeComponent()
		{
			this.mFileName = new System.Windows.Forms.TextBox();
			this.mLabel = new System.Windows.Forms.Label();
			this.mOkBtn = new PushButton();
			this.mCancelBtn = new PushButton();
			this.SuspendLayout();
			// 
			// mFileName
			// 
			this.mFileName.Location = new System.Drawing.Point(8, 40);
			this.mFileName.Name = "mFileName";
			this.mFileName.Size = new System.Drawing.Size(224, 20);
			this.mFileName.TabIndex = 0;
			this.mFileName.Text = "";
			this.mFileName.TextChanged += new System.EventHandler(this.mFileName_TextChanged);
			// 
			// mLabel
			// 
			this.mLabel.ForeColor = System.Drawing.Color.MidnightBlue;
			this.mLabel.Location = new System.Drawing.Point(8, 8);
			this.mLabel.Name = "mLabel";
			this.mLabel.Size = new System.Drawing.Size(224, 23);
			this.mLabel.TabIndex = 1;
			this.mLabel.Text = "Please enter a name for the chart:";
			// 
			// mOkBtn
			// 
			this.mOkBtn.Location = new System.Drawing.Point(24, 72);
			this.mOkBtn.Name = "mOkBtn";
			this.mOkBtn.TabIndex = 2;
			this.mOkBtn.Text = "OK";
			this.mOkBtn.Click += new System.EventHandler(this.mOkBtn_Click);
			// 
			// mCancelBtn
			// 
			this.mCancelBtn.Location = new System.Drawing.Point(128, 72);
			this.mCancelBtn.Name = "mCancelBtn";
			this.mCancelBtn.TabIndex = 3;
			this.mCancelBtn.Text = "Cancel";
			this.mCancelBtn.Click += new System.EventHandler(this.mCancelBtn_Click);
			// 
			// ChartNameMessageBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(138, 169, 203);
			this.ClientSize = new System.Drawing.Size(240, 102);
			this.Controls.Add(this.mCancelBtn);
			this.Controls.Add(this.mOkBtn);
			this.Controls.Add(this.mLabel);
			this.Controls.Add(this.mFileName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ChartNameMessageBox";
			this.Text = "Chart Name";
			this.ResumeLayout(false);
		}
		#endregion

		private void mOkBtn_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		private void mCancelBtn_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void mFileName_TextChanged(object sender, System.EventArgs e)
		{
			mName = mFileName.Text;
		}

		/// <summary>
		/// Holds the last text typed even when the dialog was cancelled, so callers should check
		/// DialogResult first.
		/// </summary>
		public string EnteredName
		{
			get { return mName; }
		}
	}
}
