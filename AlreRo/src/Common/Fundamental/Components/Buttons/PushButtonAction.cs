using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;

namespace AlreRo.Common.Fundamental.Components.Buttons
{
	/// <summary>
	/// Joins a bitmap button to the action Binder finds by name: a click runs the action, and the
	/// button is enabled while the action is.
	/// </summary>
	public class PushButtonAction
	{
		#region Fields
		protected IAction mAction;
		protected BitmapButton mButton;
		#endregion

		public PushButtonAction(string actionName, BitmapButton button)
		{
			mAction = Binder.GetAction(actionName);
			mButton = button;
			if (mButton == null)
				return;
			mButton.Click += new EventHandler(Button_Click);
			if (mAction != null)
				mAction.PropertyChanged += new EventHandler(Action_PropertyChanged);
			Update();
		}

		public IAction Action
		{
			get { return mAction; }
		}

		/// <summary>Brings the button in line with the action; no action leaves it disabled.</summary>
		protected virtual void Update()
		{
			mButton.Enabled = mAction != null && mAction.Enabled;
		}

		private void Button_Click(object sender, EventArgs e)
		{
			if (mAction != null)
				mAction.Execute(sender, ActionEventArgs.Empty);
			Update();
		}

		private void Action_PropertyChanged(object sender, EventArgs e)
		{
			Update();
		}
	}
}
