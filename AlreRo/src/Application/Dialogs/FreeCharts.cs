/*
 * Prompts the user to import the free charts; when shown with ShowDialog, the Yes and No buttons
 * close it with DialogResult.Yes or No, and the caller then reads DontShowAgain for the checkbox
 * state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace AlreRo.Application.Dialogs
{
	public class FreeCharts : System.Windows.Forms.Form
    {
        System.Windows.Forms.CheckBox mDontShow;
		private System.ComponentModel.Container components;
        private System.Windows.Forms.Label mMessage;
        private System.Windows.Forms.Button mYes;
        private System.Windows.Forms.Button mNo;

        public FreeCharts()
        {
            // Must run first, since it creates mMessage and the other controls used below.
            InitializeComponent();

            #region Initialize Message
            string msg = "It appears that you have not yet imported the free charts.\r\n" +
                "Would you like to import the free charts that came with AlreRo Argus?";
            // Replaces the placeholder label text set in InitializeComponent.
            mMessage.Text = msg;
            #endregion

            AlreRo.Common.Fundamental.Resources.ProjectAppearance.FormatForm(this);
        }

        #region properties

        public bool DontShowAgain
        {
            // Reports the checkbox whichever button closed the dialog.
            get { return mDontShow.Checked; }
        }

        #endregion
        
        
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
            this.mDontShow = new System.Windows.Forms.CheckBox();
            this.mYes = new System.Windows.Forms.Button();
            this.mNo = new System.Windows.Forms.Button();
            this.mMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mDontShow
            // 
            this.mDontShow.Location = new System.Drawing.Point(168, 80);
            this.mDontShow.Name = "mDontShow";
            this.mDontShow.Size = new System.Drawing.Size(128, 24);
            this.mDontShow.TabIndex = 0;
            this.mDontShow.Text = "Don\'t Show Again";
            // 
            // mYes
            // 
            this.mYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.mYes.Location = new System.Drawing.Point(8, 80);
            this.mYes.Name = "mYes";
            this.mYes.Size = new System.Drawing.Size(64, 24);
            this.mYes.TabIndex = 1;
            this.mYes.Text = "Yes";
            // 
            // mNo
            // 
            this.mNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.mNo.Location = new System.Drawing.Point(80, 80);
            this.mNo.Name = "mNo";
            this.mNo.Size = new System.Drawing.Size(64, 24);
            this.mNo.TabIndex = 2;
            this.mNo.Text = "No";
            // 
            // mMessage
            // 
            this.mMessage.Location = new System.Drawing.Point(8, 8);
            this.mMessage.Name = "mMessage";
            this.mMessage.Size = new System.Drawing.Size(288, 64);
            this.mMessage.TabIndex = 3;
            this.mMessage.Text = "label1";
            // 
            // FreeCharts
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(312, 112);
            this.Controls.Add(this.mMessage);
            this.Controls.Add(this.mNo);
            this.Controls.Add(this.mYes);
            this.Controls.Add(this.mDontShow);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FreeCharts";
            this.Text = "Import Free Charts";
            this.ResumeLayout(false);

        }
	}
}
