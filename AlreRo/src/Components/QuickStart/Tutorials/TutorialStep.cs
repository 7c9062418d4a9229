using System;
using AlreRo.Application.Layouts;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Tutorials
{
    /// <summary>
    /// Base TutorialStep class
    /// </summary>
    public abstract class TutorialStep : IDisposable
    {
        /// <summary>
        /// Parent Tutorial
        /// </summary>
        protected Tutorial mParentTutorial;
        /// <summary>
        /// This layout manager comes from the constructor and is available to derived steps.
        /// </summary>
        protected LayoutManager mManager;

        /// <summary>
        /// Base execute
        /// </summary>
        public abstract void Execute();

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="manager">Layout Manager</param>
        public TutorialStep(LayoutManager manager)
        {
            mManager = manager;
        }
        #region BaseClass virtuals
        #region Properties
        /// <summary>
        /// Must be set before Execute on steps that read the tutorial, such as the popup step.
        /// </summary>
        public Tutorial ParentTutorial
        {
            get { return mParentTutorial; }
            set { mParentTutorial = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Base 
        /// </summary>
        public virtual void Stop()
        {
        }

        /// <summary>
        /// Base 
        /// </summary>
        public virtual void Dispose()
        {
        }
        #endregion
        #endregion BaseClass virtuals
    }

    /// <summary>
    /// Tutorial step that opens a popup window with a message.
    /// </summary>
    public class TutorialPopupStep : TutorialStep
    {
        //Popup message text
        private string mMessage;
        /// <summary>
        /// This holds a value only while the popup is open, so Stop can close it.
        /// </summary>
        private AlreRo.Components.Dialogs.BitmapMessageBox mBox;

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="owner">Required owner for the message window</param>
        /// <param name="message">Popup message text</param>
        /// <param name="mgr">Layout Manager</param>
        public TutorialPopupStep(Form owner, string message, LayoutManager mgr)
            : base(mgr)
        {
            mMessage = message;
        }

        /// <summary>
        /// Creates a message popup prompting the user to continue
        /// </summary>
        public override void Execute()
        {
            // This blocks until the user dismisses the box. The title comes from ParentTutorial,
            // so a null parent throws.
            mBox = new AlreRo.Components.Dialogs.BitmapMessageBox();
            mBox.SetContent (ParentTutorial.Name, mMessage, "Continue", "tutorials.tutorial_welcome_board.bmp",20);
            mBox.ForeColor = System.Drawing.Color.White;
            mBox.ShowInTaskbar = false;
            DialogResult res = mBox.ShowDialog ();
            // Once it returns, the box is released, and a later Stop does nothing.
            mBox = null;
        }

        /// <summary>
        /// Closes the stored message box if exists
        /// </summary>
        public override void Stop()
        {
            // When no popup is open, only the base Stop runs.
            if (mBox != null)
                mBox.Close();

            base.Stop();
        }

        /// <summary>
        /// Call back method from invoked ShowDialog routine when invoked on another thread
        /// </summary>
        private delegate DialogResult ShowDialogDelegate(IWin32Window window);
    }
}
