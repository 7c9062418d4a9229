/*
 * Shows a small, centred, top-most wait dialog with one message label and no minimise button, all
 * set up by the designer code.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Products.MapCruiser.Dialogs
{
	public class ExtractFilesDlg : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ExtractFilesDlg()
		{
			// FormatForm runs after InitializeComponent so it works on the controls the designer
			// created.
			InitializeComponent();
            ProjectAppearance.FormatForm(this);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only when called from Dispose, not from a finalizer.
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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(40, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(272, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please wait while setup prepares to install MapCruiserPE onto your PocketPC devic" +
                "e.";
            // 
            // ExtractFilesDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(352, 94);
            this.Controls.Add(this.label1);
            this.MinimizeBox = false;
            this.Name = "ExtractFilesDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installing MapCruiserPE";
            this.TopMost = true;
            this.ResumeLayout(false);

		}
		#endregion
	}
}
