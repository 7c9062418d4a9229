/*
 * Shows one step of a rich-text tutorial in a modal form with a header, a read-only text view and
 * Previous, Next and Cancel/Finish buttons. The DialogBinder attribute names the static Create
 * property as its Control and the Page property as its Data. Setting Page loads the step's file
 * and title. OnLoad then reads the step's place in its parent tutorial to enable the buttons, and
 * OnLayout places every control by hand. Each button closes the form; Cancel first calls
 * Page.Cancel, Previous first moves the tutorial back one step, and Next only closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using AlreRo.Application.Layouts.Panels;
using AlreRo.Application.QuickStart.Tutorials.RichText;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Components.AutoDisplay.Properties;
using AlreRo.Components.QuickStart;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.QuickStart.Tutorials
{
    [DialogBinder("Dialogs.RichTextTutorial", Data = "Page", Control = "Create", Modal = true)]
    public class RichTextDialog : RoundedWhiteForm
    {
        private System.ComponentModel.Container components;
        private RichTextBox mTutorialView;
        private Button mCloseButton;
        private Button mNextButton;
        private Button mPreviousButton;
        private Label mHeaderLabel;
        private RichTextStep mPage;

        /// <summary>
        /// Private, so instances come only through Create; the controls are built here in code, not
        /// in InitializeComponent.
        /// </summary>
        private RichTextDialog()
        {
            InitializeComponent();

            mHeaderLabel = new Label();
            mHeaderLabel.Text = "Tutorial <title>";

            mCloseButton = new Button();
            mCloseButton.Text = "Cancel";
            mCloseButton.Click += new EventHandler(mCloseButton_Click);

            mNextButton = new Button();
            mNextButton.Text = "Next";
            mNextButton.Click += new EventHandler(mNextButton_Click);

            mPreviousButton = new Button();
            mPreviousButton.Text = "Previous";
            mPreviousButton.Click += new EventHandler(mPreviousButton_Click);

            mTutorialView = new WhiteRichTextBox();
            mTutorialView.ReadOnly = true;
            mTutorialView.BorderStyle = BorderStyle.FixedSingle;

            Controls.AddRange(new Control[] {mHeaderLabel, mTutorialView, mCloseButton, mNextButton, mPreviousButton});

            // Replaces the 300 by 300 size that InitializeComponent sets.
            Size = new Size(800, 600);
            StartPosition = FormStartPosition.CenterParent;

            Text = "Tutorial Not Found!";
            ShowInTaskbar = false;

            // Runs last so that it sees all five added controls.
            ProjectAppearance.FormatForm(this);
        }

        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public static RichTextDialog Create
        {
            // Each read builds a new dialog.
            get { return new RichTextDialog(); }
        }

        [Xenocode.Client.Attributes.RenameSymbol(false)]
        public RichTextStep Page
        {
            get { return mPage; }
            // If the file is missing, the view stays empty and the header keeps its placeholder.
            // If loading fails, a message is shown and the title is not set, because the header is
            // updated only after LoadFile succeeds.
            set
            {
                mPage = value;
                if (File.Exists(mPage.FileName))
                {
                    try
                    {
                        mTutorialView.LoadFile(mPage.FileName);
                        mHeaderLabel.Text = mPage.Title;
                    }
                    catch
                    {
                        DialogResult r = MessageBox.Show("Unable to load tutorial");
                    }
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Page must be set before the form loads, since these lines read Page.ParentTutorial
            // without a check.
            mNextButton.Enabled = !Page.ParentTutorial.IsLastStep;
            mPreviousButton.Enabled = !Page.ParentTutorial.IsFirstStep;
            // On the last step the button reads Finish, but the same click handler runs for both
            // labels and calls Page.Cancel.
            mCloseButton.Text = (!Page.ParentTutorial.IsLastStep) ? "Cancel" : "Finish";
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            try
            {
                Graphics g = mHeaderLabel.CreateGraphics();

                // For an 800 by 600 form the header spans 20 to 780 across and 20 to 50 down.
                mHeaderLabel.Bounds = new Rectangle(20, 20, Size.Width - 40, 30);
                // ScaleFont fits the title into the label's size using a Graphics taken from the
                // label, which is disposed after layout.
                mHeaderLabel.Font = TextPanel.ScaleFont(mHeaderLabel.Text, g, mHeaderLabel.Font, new StringFormat(),
                                                        mHeaderLabel.Size);

                // Buttons are placed right to left, each 10 pixels left of the one after it, in a
                // 20-pixel row 40 pixels above the bottom edge.
                mCloseButton.Bounds = new Rectangle(Size.Width - mCloseButton.Width - 20, Height - 40, mCloseButton.Width, 20);
                mNextButton.Bounds = new Rectangle(mCloseButton.Left - mNextButton.Width - 10, mCloseButton.Top, mNextButton.Width, 20);
                mPreviousButton.Bounds = new Rectangle(mNextButton.Left - mPreviousButton.Width - 10, mCloseButton.Top, mPreviousButton.Width, 20);
                // The view runs from 10 pixels below the header to 10 pixels above the buttons: at
                // height 600 that is 60 down to 550.
                mTutorialView.Bounds = new Rectangle(20, mHeaderLabel.Bottom + 10, Size.Width - 40,
                                                     mCloseButton.Top - mHeaderLabel.Bottom - 20);

                g.Dispose();
            }
            catch (System.Exception e)
            {
                // Layout errors are logged rather than thrown, so a failed layout leaves the
                // controls where they were.
                ErrorLog.Add(e, "Tutorials.RichTextDialog.OnLayout");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Size = new System.Drawing.Size(300, 300);
            this.Text = "RichTextDialog";
        }

        private void mCloseButton_Click(object sender, EventArgs e)
        {
            // Tells the step it was cancelled before the form closes.
            Page.Cancel();
            Close();
        }

        private void mNextButton_Click(object sender, EventArgs e)
        {
            // Calls nothing on Page, unlike Cancel and Previous.
            Close();
        }

        private void mPreviousButton_Click(object sender, EventArgs e)
        {
            // Moves the tutorial back before closing.
            Page.ParentTutorial.GotoPreviousStep();
            Close();
        }
    }
}
