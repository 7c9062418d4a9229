using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart
{
	/// <summary>
	/// One entry of the QuickStart menu: a wizard, a tutorial or a reference. TaskManager
	/// initializes and executes it; a task that keeps running after Execute reports its end
	/// through TaskFinished.
	/// </summary>
	public abstract class Task
	{
		#region Data Area
		/// <summary>
		/// Raised when a task that keeps running after Execute has ended.
		/// </summary>
		public delegate void FinishedEvent(object sender);
		public event FinishedEvent TaskFinished;

		/// <summary>
		/// The form the task was made for; Execute is handed its owner again.
		/// </summary>
		protected Form mParentForm;
		private DateTime mUTCLastUsed = DateTime.MinValue;
		#endregion

		#region Constructor
		public Task(Form owner)
		{
			mParentForm = owner;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Name shown in the menu; TaskManager also finds a task by it.
		/// </summary>
		public abstract string Name
		{
			get;
		}

		/// <summary>
		/// Line shown under the name in the menu.
		/// </summary>
		public abstract string Description
		{
			get;
		}

		/// <summary>
		/// Icon shown beside the name in the menu.
		/// </summary>
		public abstract Bitmap Bitmap
		{
			get;
		}

		/// <summary>
		/// True when the task is done once Execute returns; false when it keeps running and
		/// raises TaskFinished at its end.
		/// </summary>
		public abstract bool FinishedAfterExecute
		{
			get;
		}

		/// <summary>
		/// Whether the task can run now; an invalid task is listed but not run.
		/// </summary>
		public virtual bool IsValid
		{
			get { return true; }
		}

		/// <summary>
		/// Tasks worth doing first, offered before this one runs; null when there are none.
		/// </summary>
		public virtual Task[] Prerequisites
		{
			get { return null; }
		}

		/// <summary>
		/// When the task was last run (UTC); DateTime.MinValue when never.
		/// </summary>
		public DateTime UTCLastUsed
		{
			get { return mUTCLastUsed; }
			set { mUTCLastUsed = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Prepares the task's user interface; called before every Execute.
		/// </summary>
		public virtual void Initialize()
		{
		}

		/// <summary>
		/// Runs the task for the owner form.
		/// </summary>
		public abstract void Execute(Form owner);

		/// <summary>
		/// Tells the listeners that the task has ended.
		/// </summary>
		protected void Finished()
		{
			FinishedEvent finished = TaskFinished;
			if (finished != null)
			{
				finished(this);
			}
		}
		#endregion
	}
}
