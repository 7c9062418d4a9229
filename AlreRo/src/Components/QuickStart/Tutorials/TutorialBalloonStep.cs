/*
 * Base for tutorial steps that show a captioned balloon near a control and block the tutorial
 * thread until the balloon is dismissed. Execute records the owner form, hooks its move and
 * closing events, then shows the balloon modally on a separate background thread. The tutorial
 * thread then suspends itself in a loop until mDone is set. HideBalloon tears everything down and
 * resumes the tutorial thread. Subclasses supply the anchor control and may hook CreateEvents and
 * DestroyEvents to notice when the user has done the step, then call HideBalloon. Cancelling the
 * balloon or closing the owner form stops the tutorial.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;
using AlreRo.Application.Layouts;
using System.Windows.Forms.Integration;


namespace AlreRo.Components.QuickStart.Tutorials
{
  public abstract class TutorialBalloonStep : TutorialStep
  {
    protected TutorialBalloon mBalloon;
    private bool mDone;
    private Thread mBalloonThread;
    private Control mAnchorControl;
    protected bool mManualAnchorPoint;
    private string mCaption;
    private string mMessage;
    private Form mEventOwner;

    public TutorialBalloonStep(string caption, string message, LayoutManager mgr)
      : base(mgr)
    {
      mCaption = caption;
      mMessage = message;
      CreateBalloon();

      // GetAnchorControl is a virtual call made from the base constructor, so the subclass
      // override runs before the subclass constructor body has assigned its fields.
      AnchorControl = GetAnchorControl();
    }

    private void CreateBalloon()
    {
      mBalloon = new TutorialBalloon();
      mBalloon.Text = mCaption;
      mBalloon.Content = mMessage;
      mBalloon.Icon = System.Drawing.SystemIcons.Information;
      mBalloon.Cancelled += new CancelEvent(mBalloon_Cancelled);
    }

    protected abstract Control GetAnchorControl();

    public Control AnchorControl
    {
      get { return mAnchorControl; }
      set { mAnchorControl = value; }
    }

    #region Command

    public override void Execute()
    {
      ShowBalloon();
    }

    #endregion

    #region Balloon
    private void DisplayBalloon()
    {
      try
      {
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        if (mBalloon != null)
        {
          // Unless a subclass sets the anchor point itself, it is recomputed from the anchor
          // control each time the balloon is shown.
          if (!mManualAnchorPoint)
            mBalloon.AnchorPoint = Balloon.AnchorPointFromControl(mAnchorControl);
          DialogResult r = mBalloon.ShowDialog(mAnchorControl);
        }
      }
      catch (ThreadAbortException) { }
    }

    protected virtual void CreateEvents() { }

    protected virtual void DestroyEvents() { }

    /// <summary>
    /// Runs on the tutorial thread. The form that gets the handlers is kept so that
    /// DestroyBalloon removes them from the same form.
    /// </summary>
    protected void ShowBalloon()
    {
      mEventOwner = ParentTutorial.Owner;
      if(mEventOwner != null)
      {
        mEventOwner.Move += new EventHandler(mainForm_Move);
        mEventOwner.Closing += new System.ComponentModel.CancelEventHandler(mainForm_Closing);
      }
      // DestroyBalloon sets mBalloon to null, so a step that runs again, for example after
      // GotoPreviousStep, gets a new balloon.
      if (mBalloon == null)
        CreateBalloon();
      mDone = false;
      mBalloon.FocusedControl = ParentTutorial.Owner;
      mBalloonThread = new Thread(new ThreadStart(DisplayBalloon));
      mBalloonThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
      mBalloonThread.Name = "Tutorial Balloon";
      mBalloonThread.IsBackground = true;
      mBalloonThread.Start();

      // CreateEvents runs on each pass. The loop exits only when a Resume follows DestroyBalloon,
      // which sets mDone, so any other wake-up suspends again.
      do
      {
        CreateEvents();
        ParentTutorial.Thread.Suspend();
      } while (!mDone);
    }

    private void DestroyBalloon()
    {
      DestroyEvents();
      if (mEventOwner != null)
      {
        mEventOwner.Move -= new EventHandler(mainForm_Move);
        mEventOwner.Closing -= new System.ComponentModel.CancelEventHandler(mainForm_Closing);
        mEventOwner = null;
      }

      // mDone is set before the balloon closes, so the suspended loop in ShowBalloon exits on its
      // next check.
      mDone = true;
      if (mBalloon != null)
      {
        mBalloon.Hide();
        mBalloon.Close();
        mBalloon = null;
      }
    }

    protected void HideBalloon()
    {
      DestroyBalloon();
      // The teardown comes first so mDone is already true when the tutorial thread wakes.
      ParentTutorial.Thread.Resume();
    }

    #endregion

    #region Event Handlers

    private void mainForm_Move(object sender, EventArgs e)
    {
      // The anchor is recomputed from a fresh GetAnchorControl call, not from the stored
      // AnchorControl.
      mBalloon.AnchorPoint = Balloon.AnchorPointFromControl(GetAnchorControl());
    }

    private void mainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Closing the owner aborts the tutorial, which stops every step and skips Finished, before
      // this balloon is hidden.
      ParentTutorial.Stop(true);
      HideBalloon();
    }

    private void mBalloon_Cancelled(object sender)
    {
      Cancel();
    }

    protected void Cancel()
    {
        // A non-abort stop: the loop breaks after this step, and Tutorial may still call Finished
        // before the current task is cleared.
        ParentTutorial.Stop();
        HideBalloon();
        TaskManager.ClearCurrentActiveTask();
    }

    public override void Stop()
    {
       DestroyBalloon();
    }

    #endregion
  }
}
