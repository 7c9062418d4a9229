/*
 * Asks the user whether to register now, be reminded later, or not be asked again, and exposes the
 * choice through State. Each button sets exactly one of three flags and closes the form. The
 * Closing handler then reads the flags and, only for register now, opens the registration page in
 * a browser. The two link labels open the website and the mail client.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Components.QuickStart;
using AlreRo.Application.Layouts;

namespace AlreRo.Products.MapCruiser.Dialogs
{
    /// <summary>
    /// Asks the user to register the product.
    /// </summary>
    public class RegistrationDialog : RoundedWhiteForm
    {
        #region Enumerations

        public enum RegistrationState
        {
            Registered,
            RegisterLater,
            NeverRegister,
        }

        #endregion
        #region Fields

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel linkLabel2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button mRegisterLaterBtn;
        private System.Windows.Forms.Button mRegister;
        private System.Windows.Forms.Button mCancel;

        /// <summary>
        /// Each button sets exactly one of these flags. Register later starts as true, so closing
        /// the window without pressing a button leaves State as RegisterLater.
        /// </summary>
        private bool mRegisterNow = false;
        private bool mRegisterLater = true;
        private bool mRegisterNever = false;
        #endregion
        #region Ctor/Dtor
        public RegistrationDialog()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            ProjectAppearance.FormatControl(mCancel);
            ProjectAppearance.FormatControl(mRegisterLaterBtn);
            ProjectAppearance.FormatControl(mRegister);

            // Read-only, borderless text boxes take the parent's colour so they read as plain text
            // on the form.
            textBox1.BackColor = textBox1.Parent.BackColor;
            textBox2.BackColor = textBox2.Parent.BackColor;
        }
        #endregion
        #region Props/Meths
        #region Props

        /// <summary>
        /// Checks the flags in the order now, later, never, so the first flag that is set wins.
        /// </summary>
        public RegistrationState State
        {
            get
            {
                if(mRegisterNow)
                    return RegistrationState.Registered;
                else if(mRegisterLater)
                    return RegistrationState.RegisterLater;
                else
                    return RegistrationState.NeverRegister;
            }
        }
        #endregion
        #region Meths
        /// <summary>
        /// Runs on every close. For register now, it opens the registration page with the product
        /// serial number appended as a query value. If that launch throws, it starts the browser
        /// executable with a general registration page, and a second failure is ignored. The later
        /// and never branches take no action here.
        /// </summary>
        private void RegistrationDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if(mRegisterNow)
            {
                try
                {
                    System.Diagnostics.Process.Start("http://www.alrero.example/support/register.php?Serial=" + ProductInfo.SerialNumber);
                }
                catch
                {
                    try
                    {
                        System.Diagnostics.Process process = new System.Diagnostics.Process();
                        process.StartInfo.FileName = "iexplore.exe";
                        process.StartInfo.Arguments = "http://www.alrero.example/products/register/";
                        process.Start();
                    }
                    catch 
                    {
                    }
                }
            }
            else if(mRegisterLater)
            {
                // Show once again later
            }
            else if(mRegisterNever)
            {
                // Never remind the user again.
            }
             
        }

        /// <summary>
        /// The flags are set before Close so the Closing handler sees register now; the active
        /// layout's main form is then minimized.
        /// </summary>
        private void mRegister_Click(object sender, System.EventArgs e)
        {
            mRegisterNow = true;
            mRegisterLater = false;
            mRegisterNever = false;
            Close();
            LayoutManager.ActiveLayoutManager.Active.Form.WindowState = FormWindowState.Minimized;
        }

        private void mRegisterLater_Click(object sender, System.EventArgs e)
        {
            mRegisterNow = false;
            mRegisterLater = true;
            mRegisterNever = false;
            this.Close();
        }

        private void mCancel_Click(object sender, System.EventArgs e)
        {
            mRegisterNow = false;
            mRegisterLater = false;
            mRegisterNever = true;
            this.Close();
        }

        /// <summary>
        /// Opens the website; any failure to launch is swallowed, so the dialog stays usable.
        /// </summary>
        private void linkLabel2_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.alrero.example");
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens a new mail message through the system handler; launch failures are swallowed as
        /// for the website link.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("mailto:info@alrero.example");
            }
            catch
            {
            }
        }
        #endregion
        #endregion
        #region IDisposable

        protected override void Dispose( bool disposing )
        {
            if (disposing)
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #endregion
        #region Not Statements

        /// <summary>
        /// The buttons sit in a row at y = 72, each 112 px wide with 8 px gaps; the bordered panel,
        /// 1 px high at y = 112, draws a divider above the contact lines.
        /// </summary>
        private void InitializeComponent()
        {
            this.mRegister = new System.Windows.Forms.Button();
            this.mCancel = new System.Windows.Forms.Button();
            this.mRegisterLaterBtn = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.linkLabel2 = new System.Windows.Forms.LinkLabel();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // mRegister
            // 
            this.mRegister.Location = new System.Drawing.Point(8, 72);
            this.mRegister.Name = "mRegister";
            this.mRegister.Size = new System.Drawing.Size(112, 24);
            this.mRegister.TabIndex = 0;
            this.mRegister.Text = "Register Now";
            this.mRegister.Click += new System.EventHandler(this.mRegister_Click);
            // 
            // mCancel
            // 
            this.mCancel.Location = new System.Drawing.Point(248, 72);
            this.mCancel.Name = "mCancel";
            this.mCancel.Size = new System.Drawing.Size(112, 24);
            this.mCancel.TabIndex = 2;
            this.mCancel.Text = "Don't Ask Me Again";
            this.mCancel.Click += new System.EventHandler(this.mCancel_Click);
            // 
            // mRegisterLaterBtn
            // 
            this.mRegisterLaterBtn.Location = new System.Drawing.Point(128, 72);
            this.mRegisterLaterBtn.Name = "mRegisterLaterBtn";
            this.mRegisterLaterBtn.Size = new System.Drawing.Size(112, 24);
            this.mRegisterLaterBtn.TabIndex = 1;
            this.mRegisterLaterBtn.Text = "Remind Me Later";
            this.mRegisterLaterBtn.Click += new System.EventHandler(this.mRegisterLater_Click);
            // 
            // textBox2
            // 
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Cursor = System.Windows.Forms.Cursors.Default;
            this.textBox2.Location = new System.Drawing.Point(8, 128);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(360, 16);
            this.textBox2.TabIndex = 4;
            this.textBox2.TabStop = false;
            this.textBox2.Text = "AlreRo Technology Inc.";
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(40, 144);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(96, 16);
            this.linkLabel1.TabIndex = 5;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "info@alrero.example";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 16);
            this.label1.TabIndex = 6;
            this.label1.Text = "email:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(152, 144);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "website";
            // 
            // linkLabel2
            // 
            this.linkLabel2.Location = new System.Drawing.Point(200, 144);
            this.linkLabel2.Name = "linkLabel2";
            this.linkLabel2.Size = new System.Drawing.Size(144, 16);
            this.linkLabel2.TabIndex = 7;
            this.linkLabel2.TabStop = true;
            this.linkLabel2.Text = "http://www.alrero.example";
            this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel2_LinkClicked);
            // 
            // textBox1
            // 
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Cursor = System.Windows.Forms.Cursors.Default;
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(8, 8);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(360, 64);
            this.textBox1.TabIndex = 10;
            this.textBox1.TabStop = false;
            this.textBox1.Text = "To obtain FREE updates and reduced pricing on future AlreRo Argus software you wi" +
                "ll need to register your product with AlreRo.  It only takes a minute!\r\n\r\nWoul" +
                "d you like to register your copy of AlreRo Argus now?";
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(8, 112);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 1);
            this.panel1.TabIndex = 9;
            // 
            // RegistrationDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(376, 166);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.linkLabel2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.mRegisterLaterBtn);
            this.Controls.Add(this.mCancel);
            this.Controls.Add(this.mRegister);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegistrationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "AlreRo Argus Registration";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.RegistrationDialog_Closing);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
