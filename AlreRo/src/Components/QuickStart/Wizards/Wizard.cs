using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Fundamental.Resources;

namespace AlreRo.Components.QuickStart.Wizards
{
	/// <summary>
	/// A task that leads the user through pages registered under string keys. The pages hand
	/// their results on to each other through AddData/GetData and move between each other by
	/// key; Execute shows them, from FirstPage on, in one modal window.
	/// </summary>
	public abstract class Wizard : Task
	{
		#region Data Area
		private Hashtable mPages = new Hashtable();
		private Hashtable mData = new Hashtable();
		/// <summary>
		/// Pages shown before the current one, the last shown on top.
		/// </summary>
		private Stack mHistory = new Stack();
		private Form mForm;
		private WizardPage mCurrentPage;
		#endregion

		#region Constructor
		public Wizard(Form owner) : base(owner)
		{
		}
		#endregion

		#region Properties
		/// <summary>
		/// The page Execute starts with.
		/// </summary>
		public abstract WizardPage FirstPage
		{
			get;
		}

		public override Bitmap Bitmap
		{
			get { return ((ResourceManager)ComponentToolbox.GetComponent("ResourceManager")).LoadBitmap("quickstart.wizard.bmp"); }
		}

		/// <summary>
		/// The wizard window is modal, so the wizard is done when Execute returns.
		/// </summary>
		public override bool FinishedAfterExecute
		{
			get { return true; }
		}

		/// <summary>
		/// The page shown before the current one; null on the first page.
		/// </summary>
		internal WizardPage LastPage
		{
			get { return mHistory.Count > 0 ? (WizardPage)mHistory.Peek() : null; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Registers a page under its key; a key registered again gets the new page.
		/// </summary>
		public void AddPage(string key, WizardPage page)
		{
			mPages[key] = page;
		}

		/// <summary>
		/// The page registered under the key, or null.
		/// </summary>
		public WizardPage GetPage(string key)
		{
			return mPages[key] as WizardPage;
		}

		/// <summary>
		/// Stores a result under the key for the pages that follow; an existing value is replaced.
		/// </summary>
		public void AddData(string key, object data)
		{
			mData[key] = data;
		}

		/// <summary>
		/// The value stored under the key, or null.
		/// </summary>
		public object GetData(string key)
		{
			return mData[key];
		}

		/// <summary>
		/// Drops every page (disposing it) and every stored value, for a fresh run.
		/// </summary>
		public void Clear()
		{
			foreach (WizardPage page in mPages.Values)
			{
				page.Dispose();
			}
			mPages.Clear();
			mData.Clear();
			mHistory.Clear();
		}

		/// <summary>
		/// Hands every registered page its wizard; subclasses call it after adding their pages.
		/// </summary>
		public override void Initialize()
		{
			foreach (WizardPage page in mPages.Values)
			{
				page.ParentWizard = this;
			}
		}

		/// <summary>
		/// Shows the pages in a modal window, from FirstPage on, until a page finishes or cancels
		/// the wizard.
		/// </summary>
		public override void Execute(Form owner)
		{
			if (owner == null)
			{
				owner = mParentForm;
			}
			mHistory.Clear();
			mForm = new Form();
			mForm.FormBorderStyle = FormBorderStyle.FixedDialog;
			mForm.MaximizeBox = false;
			mForm.MinimizeBox = false;
			mForm.ShowInTaskbar = false;
			mForm.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
			try
			{
				ShowPage(FirstPage);
				mForm.ShowDialog(owner);
			}
			finally
			{
				// The pages belong to the wizard: take the last one off before the window goes.
				mForm.Controls.Clear();
				mForm.Dispose();
				mForm = null;
				mCurrentPage = null;
			}
		}

		/// <summary>
		/// Moves on to the page's NextPage; a page with none ends the wizard.
		/// </summary>
		internal void GotoNext(WizardPage page)
		{
			WizardPage next = page.NextPage;
			if (next == null)
			{
				Close(DialogResult.OK);
				return;
			}
			mHistory.Push(page);
			ShowPage(next);
		}

		/// <summary>
		/// Goes back to the page's PreviousPage, forgetting the pages shown after it.
		/// </summary>
		internal void GotoPrevious(WizardPage page)
		{
			WizardPage previous = page.PreviousPage;
			if (previous == null)
			{
				return;
			}
			if (mHistory.Contains(previous))
			{
				while (mHistory.Pop() != previous)
				{
				}
			}
			ShowPage(previous);
		}

		/// <summary>
		/// Ends the wizard with the result.
		/// </summary>
		internal void Close(DialogResult result)
		{
			if (mForm != null)
			{
				mForm.DialogResult = result;
				mForm.Close();
			}
		}

		private void ShowPage(WizardPage page)
		{
			mForm.SuspendLayout();
			if (mCurrentPage != null)
			{
				mForm.Controls.Remove(mCurrentPage);
			}
			mCurrentPage = page;
			page.Location = new Point(0, 0);
			mForm.ClientSize = page.Size;
			mForm.Text = page.Caption;
			mForm.Controls.Add(page);
			mForm.ResumeLayout(false);
			page.Activated();
		}
		#endregion
	}
}
