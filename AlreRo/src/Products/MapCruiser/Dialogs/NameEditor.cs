/*
 * Modal dialog that asks for a name, driven by a dialog binder that gets an instance from Create,
 * passes data through Params and reads Result. Params sets the caption, label, starting text and
 * whether the text is a file name. The Manager setter instead preloads the name of the first
 * selected object, which a confirmed OK then renames. On OK a file name is validated first, then
 * the text is stored and remembered as the last entered name. A static Displayed event reports
 * each instance when it loads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using AlreRo.Common.Fundamental.Components;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Resources;
using Xenocode.Client.Attributes;
using AlreRo.Common.Interactive.Viewable;

namespace AlreRo.Products.MapCruiser.Dialogs
{
    [RenameSymbol(false)] // DO NOT RENAME This Class-Symbol is invoked by the binder AlreRo.Common.Fundamental.Binders.DialogBinderAttribute.NameEditor.
    [DialogBinder("Dialogs.Rename", Modal = true, Result = "Result", Control = "Create", Data = "Params")]
	public class NameEditor : Form
    {
        #region Members

        public delegate void DisplayDelegate(NameEditor nameEditor);
        static DisplayDelegate mDisplayed;
        
        /// <summary>
        /// Backed by a static delegate, so a handler receives every NameEditor that loads until it
        /// is removed.
        /// </summary>
        public static event DisplayDelegate Displayed
        {
            add { mDisplayed += value; }
            remove { mDisplayed -= value; }
        }

        #region Component Initialization
        private System.Windows.Forms.TextBox mNameBox;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Set only from an optional fourth Params element. When true, OK validates the text as a
        /// folder name.
        /// </summary>
        private bool mIsFileName = false;
        private PushButton mOKBtn;
        private PushButton mCancelBtn;
        /// <summary>
        /// This tiny button is the form's AcceptButton and shares the OK click handler, so pressing
        /// Enter takes the same path as OK.
        /// </summary>
        private PushButton mHiddenOKButton;
        // Required designer variable.
        private System.ComponentModel.Container components = null;
        #endregion

        private ISelectable mCurrent;
        private ISelectableManager mManager;
        private bool mViewInNavManager;
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so instances come only from the Create property.
        /// </summary>
        private NameEditor()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            AlreRo.Common.Fundamental.Resources.ProjectAppearance.FormatForm(this);
            Load += new EventHandler(NameEditor_Load);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each read constructs a new dialog.
        /// </summary>
        [RenameSymbol(false)]
        public static NameEditor Create
        {
            get
            {
                return new NameEditor();
            }
        }

        /// <summary>
        /// Returns the entered text only when the dialog ended with OK. Cancel or any other close
        /// gives null.
        /// </summary>
        [RenameSymbol(false)]
        public string Result
        {
            get
            {
                if (DialogResult == DialogResult.OK)
                    return mNameBox.Text;
                else return null;
            }
        }

        [RenameSymbol(false)]
        public AlreRo.Common.Interactive.Managers.ISelectableManager Manager
        {
            get
            {
                return mManager;
            }
            set
            {
                mManager = value;
                Text = mManager.Name + " Name Editor";
                // Only a ProjectedShape is kept. For any other first selection mCurrent stays
                // null, the box is not preloaded and Save renames nothing.
                mCurrent = mManager.SelectedObjectList[0] as ProjectedShape;

                if (mCurrent != null)
                    mNameBox.Text = mCurrent.Name;
            }
        }

        /// <summary>
        /// Expects an object array of at least three elements: caption, label text and starting
        /// text. An optional fourth element is the file-name flag, as in {"Rename", "Name:", "Route
        /// 1", true}. Any other value throws. mCurrent is cleared so Save records the name without
        /// renaming a selected object.
        /// </summary>
        [RenameSymbol(false)]
        public object Params
        {
            set
            {
                if (value is object[])
                {
                    object[] p = value as object[];
                    if ((p).Length >= 3)
                    {
                        Text = p[0] as string;
                        label1.Text = p[1] as string;
                        mNameBox.Text = p[2] as string;
                        if (p.Length >= 4)
                        {
                            // If the fourth element is not a bool, the cast throws and the flag
                            // falls back to false.
                            try
                            {
                                mIsFileName = (bool)p[3];
                            }
                            catch
                            {
                                mIsFileName = false;
                            }
                        }
                        mCurrent = null;
                        return;
                    }
                }

                throw new Exception("Invalid parameters passed to the Name Editor Dialog.");
            }
            get { return Manager; }
        }

        public bool ViewInNavManager
        {
            get
            {
                return mViewInNavManager;
            }
        }
        #endregion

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
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mNameBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mOKBtn = new AlreRo.Common.Fundamental.Components.PushButton();
            this.mCancelBtn = new AlreRo.Common.Fundamental.Components.PushButton();
            this.mHiddenOKButton = new AlreRo.Common.Fundamental.Components.PushButton();
            this.SuspendLayout();
            // 
            // mNameBox
            // 
            this.mNameBox.Location = new System.Drawing.Point(16, 40);
            this.mNameBox.Name = "mNameBox";
            this.mNameBox.Size = new System.Drawing.Size(272, 20);
            this.mNameBox.TabIndex = 0;
            this.mNameBox.Text = "";
            this.mNameBox.TextChanged += new System.EventHandler(this.NameChanged);
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.label1.Location = new System.Drawing.Point(16, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(352, 14);
            this.label1.TabIndex = 1;
            this.label1.Text = "Name:";
            // 
            // mOKBtn
            // 
            this.mOKBtn.AlwaysDrawBorder = false;
            this.mOKBtn.BorderColor = System.Drawing.Color.Black;
            this.mOKBtn.Caption = "OK";
            this.mOKBtn.CenterImage = false;
            this.mOKBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKBtn.DrawBorderOnHover = false;
            this.mOKBtn.ForeColor = System.Drawing.Color.MidnightBlue;
            this.mOKBtn.ImageSize = new System.Drawing.Size(-1, -1);
            this.mOKBtn.Location = new System.Drawing.Point(56, 80);
            this.mOKBtn.Name = "mOKBtn";
            this.mOKBtn.Size = new System.Drawing.Size(80, 24);
            this.mOKBtn.State = AlreRo.Common.Fundamental.Components.BitmapButton.ButtonState.Normal;
            this.mOKBtn.TabIndex = 2;
            this.mOKBtn.Text = "OK";
            this.mOKBtn.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // mCancelBtn
            // 
            this.mCancelBtn.AlwaysDrawBorder = false;
            this.mCancelBtn.BorderColor = System.Drawing.Color.Black;
            this.mCancelBtn.Caption = "Cancel";
            this.mCancelBtn.CenterImage = false;
            this.mCancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelBtn.DrawBorderOnHover = false;
            this.mCancelBtn.ImageSize = new System.Drawing.Size(-1, -1);
            this.mCancelBtn.Location = new System.Drawing.Point(168, 80);
            this.mCancelBtn.Name = "mCancelBtn";
            this.mCancelBtn.Size = new System.Drawing.Size(80, 24);
            this.mCancelBtn.State = AlreRo.Common.Fundamental.Components.BitmapButton.ButtonState.Normal;
            this.mCancelBtn.TabIndex = 3;
            this.mCancelBtn.Text = "Cancel";
            this.mCancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // mHiddenOKButton
            // 
            this.mHiddenOKButton.AlwaysDrawBorder = false;
            this.mHiddenOKButton.BorderColor = System.Drawing.Color.Black;
            this.mHiddenOKButton.Caption = "";
            this.mHiddenOKButton.CenterImage = false;
            this.mHiddenOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mHiddenOKButton.DrawBorderOnHover = false;
            this.mHiddenOKButton.ImageSize = new System.Drawing.Size(-1, -1);
            this.mHiddenOKButton.Location = new System.Drawing.Point(428, 56);
            this.mHiddenOKButton.Name = "mHiddenOKButton";
            this.mHiddenOKButton.Size = new System.Drawing.Size(8, 8);
            this.mHiddenOKButton.State = AlreRo.Common.Fundamental.Components.BitmapButton.ButtonState.Normal;
            this.mHiddenOKButton.TabIndex = 5;
            this.mHiddenOKButton.Click += new System.EventHandler(this.OKBtn_Click);
            // 
            // NameEditor
            // 
            this.AcceptButton = this.mHiddenOKButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.FromArgb(((byte)(138)), ((byte)(169)), ((byte)(203)));
            this.ClientSize = new System.Drawing.Size(306, 112);
            this.ControlBox = false;
            this.Controls.Add(this.mHiddenOKButton);
            this.Controls.Add(this.mNameBox);
            this.Controls.Add(this.mCancelBtn);
            this.Controls.Add(this.mOKBtn);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "NameEditor";
            this.ResumeLayout(false);

        }
        #endregion

        #region Event Handlers

        private void OKBtn_Click(object sender, EventArgs e)
        {
            string name = mNameBox.Text;
            try
            {
                if (mIsFileName)
                {
                    try
                    {
                        // When validation throws, a message is shown and the method returns before
                        // DialogResult is set, so the dialog stays open for another try.
                        ViewableFolder.ValidateFolderName(ref name);
                    }
                    catch
                    {
                        MessageBox.Show(@"A layout name cannot contain any of these characters \/:*?\<\>\|", "Layout Name");
                        return;
                    }
                }
                // DialogResult is set before Save and Close so that Result returns the text once
                // the dialog has closed.
                DialogResult = mOKBtn.DialogResult;

                Save();

                Close();
            }
            catch (Exception ex)
            {
                // Exceptions from saving or closing are logged rather than shown to the user.
                ErrorLog.Add(ex, "NameEditor.OKBtn_Click");
            }
        }

        /// <summary>
        /// Renames the current object only when both it and a manager were set through the Manager
        /// setter. The last entered name is recorded in every case.
        /// </summary>
        void Save()
        {            
            if (mCurrent != null)
            { 
                if(mManager != null)
                {
                    mCurrent.Name = mNameBox.Text;
                }
            }

            TextAnnotationManager.LastNameEntered = mNameBox.Text; // remember
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = mCancelBtn.DialogResult;
            Close();
        }

        private void NameChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raises Displayed with this instance when the form loads, if any handler is attached.
        /// </summary>
        private void NameEditor_Load(object sender, EventArgs e)
        {
            if (mDisplayed != null)
                mDisplayed(this);
        }

        #endregion

	}
}
