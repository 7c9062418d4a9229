namespace AlreRo.Common.Fundamental.Components.Buttons
{
	/// <summary>
	/// Joins a toggle button to the action Binder finds by name: a click runs the action, and the
	/// button shows on while the action is on.
	/// </summary>
	public class ToggleButtonAction : PushButtonAction
	{
		public ToggleButtonAction(string actionName, ToggleButton button)
			: base(actionName, button)
		{
		}

		protected override void Update()
		{
			base.Update();
			if (mAction != null)
				((ToggleButton)mButton).IsOn = mAction.On;
		}
	}
}
