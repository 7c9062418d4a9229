using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Common.Interactive.Mapping
{
	/// <summary>
	/// Gives back (ReturnValue) the chart view that has the focus.
	/// </summary>
	[ActionBinder("Action.GetFocusedView")]
	public class GetFocusedView : Action
	{
		public GetFocusedView() : base("Action.GetFocusedView")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ViewManager viewManager = ViewManager.Instance;
			mReturnValue = viewManager == null ? null : viewManager.FocusedView;
			return mReturnValue != null;
		}
	}

	/// <summary>
	/// Gives back (ReturnValue) the primary chart view.
	/// </summary>
	[ActionBinder("Action.GetPrimaryView")]
	public class GetPrimaryView : Action
	{
		public GetPrimaryView() : base("Action.GetPrimaryView")
		{
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			ViewManager viewManager = ViewManager.Instance;
			mReturnValue = viewManager == null ? null : viewManager.PrimaryView;
			return mReturnValue != null;
		}
	}
}
