/*
 * Base for quick-start tutorials. It keeps an ordered list of TutorialStep objects and runs them
 * one by one on a background thread started by Execute. Steps change the flow through a shared
 * index and the mNextStepSet flag: SetNextStep and GotoPreviousStep move the index themselves, and
 * the flag stops the loop's normal increment once. Stop sets mStopping, which the loop checks
 * after each step returns. Stop(true) also stops every step and keeps Finished from being called.
 * Steps are added with AddStep, which links each step to its parent tutorial.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using System.Collections;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Components.QuickStart.Tutorials
{
  public abstract class Tutorial : Task
  {
    private static string[] mEncouragement = new string[] {"Super", "Great", "Excellent", "Wow", "Way to go", 
          "Outstanding", "Good", "Well Done", "Remarkable", "Fantastic", "Nice Work", "Beautiful", "Now you've got it", 
          "Incredible", "Bravo", "You're on your way", "Nice", "Good Job", "Dynamite", "Remarkable", "Spectacular",
          "Fantastic Job", "Terrific", "Phenomenal", "Outstanding", "Awesome", "A+", "A-OK", "A+++"};

    private static Random mEncouragementRandomizer = new Random();

    public static string Encouragement
    {
      get
      {
        // The second Next(1, 5) call gives one to four exclamation marks, so a result looks like
        // "Bravo!!! " with a trailing space.
        return mEncouragement[mEncouragementRandomizer.Next(mEncouragement.Length - 1)] + new string('!', mEncouragementRandomizer.Next(1, 5)) + " ";
      }
    }

    private ArrayList mTutorialSteps;
    private Thread mThread;
    private int mCurrentStep;
    private Form mOwner;
    public Tutorial(Form owner) : base(owner) 
    {
      mTutorialSteps = new ArrayList();
    }

    public Thread Thread
    {
      get { return mThread; }
    }

    protected bool mSkipped;
    public bool SkippedLastStep
    {
      get { return mSkipped; }
      set { mSkipped = value; }
    }

    protected bool mNextStepSet;
    /// <summary>
    /// Matches the exact runtime type, and the first match wins. If no step matches, the index and
    /// the flag stay unchanged and the loop advances as usual.
    /// </summary>
    public void SetNextStep(Type stepType)
    {
      for (int i = 0; i < mTutorialSteps.Count; i++)
      {
        if (mTutorialSteps[i].GetType() == stepType)
        {
          mCurrentStep = i;
          mNextStepSet = true;
          return;
        }
      }
    }

    /// <summary>
    /// At the first step the index stays 0, but the flag is still set, so step 0 runs again instead
    /// of moving to step 1.
    /// </summary>
    public void GotoPreviousStep()
    {
      if (mCurrentStep >= 1)
      {
        mCurrentStep--;
      }
      mNextStepSet = true;
    }

    public bool IsFirstStep
    {
      get { return mCurrentStep == 0; }
    }

    public bool IsLastStep
    {
      // With no steps, Count - 1 is -1, so this is false while IsFirstStep is true.
      get { return mCurrentStep == mTutorialSteps.Count - 1; }
    }

    public virtual bool AllowLayoutChange
    {
      get { return false; }
    }

    public void AddStep(TutorialStep step)
    {
      step.ParentTutorial = this;
      mTutorialSteps.Add(step);
    }

    /// <summary>
    /// Each entry is cast to TutorialStep and disposed before the list is emptied.
    /// </summary>
    protected void ClearSteps()
    {
      for (int i = 0; i < mTutorialSteps.Count; i++)
      {
        TutorialStep step = mTutorialSteps[i] as TutorialStep;
        step.Dispose();
      }
      mTutorialSteps.Clear();
    }

    protected bool mStopping;
    protected bool mAborted;
    protected bool mExecuteFinished = true;
    private void ExecuteSteps()
    {
      try
      {
        // The worker thread's culture is also set before Start. This line sets it again from
        // inside the thread.
        System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

        mCurrentStep = 0;
        while (mCurrentStep < mTutorialSteps.Count)
        {
          TutorialStep step = mTutorialSteps[mCurrentStep] as TutorialStep;
          step.Execute();

          if (mStopping)
            break;

          // The flag is used once: the step chosen by a jump runs next, and then normal advancing
          // resumes.
          if (mNextStepSet == false)
          {
            mCurrentStep++;
          }
          else
          {
            mNextStepSet = false;
          }
        }
        // Stop(false) still reaches Finished, because it only breaks the loop. Stop(true) sets
        // mAborted and skips Finished.
        if (mExecuteFinished && !mAborted)
          Finished();
      }
      catch (ThreadAbortException)
      {

      }
    }

    public Form Owner
    {
      // Returns the application's active form at call time, not the form passed to Execute.
      get{ return ApplicationManager.ActiveForm;}
    }

    /// <summary>
    /// Each call resets the stop flags and starts a new background thread, which does not keep the
    /// process alive on exit.
    /// </summary>
    public override void Execute(Form owner)
    {
      mStopping = false;
      mAborted = false;
      mOwner = owner;
      mThread = new Thread(new ThreadStart(ExecuteSteps));
      mThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
      mThread.Name = "Tutorial:" + Name;
      mThread.IsBackground = true;
      mThread.Start();
    }

    public void Stop()
    {
      Stop(false);
    }

    /// <summary>
    /// With abort, every step's Stop is also called, so a step waiting on its own UI can tear down.
    /// </summary>
    public void Stop(bool abort)
    {
      mAborted = abort;
      mStopping = true;
      if (abort)
      {
        for (int i = 0; i < mTutorialSteps.Count; i++)
        {
          TutorialStep step = mTutorialSteps[i] as TutorialStep;
          step.Stop();
        }
      }
    }

    /// <summary>
    /// False because the steps run asynchronously after Execute returns.
    /// </summary>
    public override bool FinishedAfterExecute
    {
      get { return false; }
    }

    public override Bitmap Bitmap
    {
      get { return ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).LoadBitmap("quickstart.tutorial.bmp"); }
    }
  }
}
