/*
 * Toggles full-screen mode of the active layout controller on Alt+Enter. On mirrors its current
 * state, and both report false when no controller is active.
 */
namespace AlreRo.Application.Actions
{
	using System;
	using AlreRo.Common.Fundamental.Binders;
	using AlreRo.Common.Fundamental.Actions;
	using AlreRo.Application.Layouts;
	using System.Windows.Forms;

	[ActionBinderAttribute("Action.FullScreen")]
	public class ViewFullScreen : AlreRo.Common.Fundamental.Actions.Action
	{
		public ViewFullScreen()
			: base("Action.FullScreen")
		{
			Keys = Keys.Alt | Keys.Enter;
		}

		public override bool On
		{
			get
			{
				LayoutController lc = LayoutManager.ActiveLayoutManager.Active;
				if (lc == null)
				{
					return false;
				}

				return lc.FullScreen;
			}
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			LayoutController lc = LayoutManager.ActiveLayoutManager.Active;

			if (lc != null)
			{
				// Reads and then inverts the state, so each invocation flips between full screen
				// and normal.
				bool currentState = lc.FullScreen;
				lc.FullScreen = !currentState;
				return true;
			}
			return false;
		}
	}
}
