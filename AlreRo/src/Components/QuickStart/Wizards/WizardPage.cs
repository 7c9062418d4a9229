using System;
using System.Windows.Forms;

namespace AlreRo.Components.QuickStart.Wizards
{
	/// <summary>
	/// One page of a Wizard. A page says where Next and Back lead (NextPage, PreviousPage) and
	/// may override Next, Back and Cancel to do its work first.
	/// </summary>
	public class WizardPage : UserControl
	{
		#region Data Area
		private Wizard mParentWizard;
		#endregion

		#region Properties
		/// <summary>
		/// The wizard the page is registered with; it holds the other pages and the data they
		/// hand on.
		/// </summary>
		public Wizard ParentWizard
		{
			get { return mParentWizard; }
			set { mParentWizard = value; }
		}

		/// <summary>
		/// Title of the wizard window while the page is shown.
		/// </summary>
		public virtual string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>
		/// The page Next leads to; null ends the wizard.
		/// </summary>
		public virtual WizardPage NextPage
		{
			get { return null; }
		}

		/// <summary>
		/// The page Back leads to: the page shown before this one.
		/// </summary>
		public virtual WizardPage PreviousPage
		{
			get { return mParentWizard.LastPage; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Called each time the page comes on display.
		/// </summary>
		public virtual void Activated()
		{
		}

		/// <summary>
		/// The Next button: moves on to NextPage.
		/// </summary>
		protected virtual void Next()
		{
			GotoNext();
		}

		/// <summary>
		/// The Back button: returns to PreviousPage.
		/// </summary>
		protected virtual void Back()
		{
			GotoPrevious();
		}

		/// <summary>
		/// The Cancel button: closes the wizard.
		/// </summary>
		protected virtual void Cancel()
		{
			mParentWizard.Close(DialogResult.Cancel);
		}

		protected void GotoNext()
		{
			mParentWizard.GotoNext(this);
		}

		protected void GotoPrevious()
		{
			mParentWizard.GotoPrevious(this);
		}
		#endregion
	}
}
