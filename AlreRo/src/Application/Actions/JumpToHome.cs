/*
 * Moves the focused view to the home marker through ViewManager.GoToHome. The action is enabled
 * only when the focused view is geo-referenced and MarkerManager holds a home. It subscribes to
 * HomeChanged, so setting or clearing the home raises OnPropertyChanged and the enabled state is
 * read again.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Dialogs;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Managers;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;

namespace AlreRo.Application.Actions
{
	#region "Jump To Home"

	[ActionBinder("Action.JumpToHome")]
	public class JumpToHome : MapModeChangedAction
	{
		public JumpToHome() : base("Action.JumpToHome")
		{
			((MarkerManager)ComponentToolbox.GetComponent("MarkerManager")).HomeChanged += new EventHandler(Marker_HomeChanged);
		}

		/// <summary>
		/// Removes the handler added in the constructor; a new delegate for the same method matches
		/// the subscribed one.
		/// </summary>
		~JumpToHome()
		{
			((MarkerManager)ComponentToolbox.GetComponent("MarkerManager")).HomeChanged -= new EventHandler(Marker_HomeChanged);
		}

		void Marker_HomeChanged(object sender, EventArgs e)
		{
			OnPropertyChanged();
		}

		public override bool Execute(object sender, ActionEventArgs e)
		{
			((ViewManager)ComponentToolbox.GetComponent("ViewManager")).GoToHome(ActionHelpers.FocusedView);
			return true;
		}

		/// <summary>
		/// Always false: the jump is a one-off action with no on state.
		/// </summary>
		public override bool On
		{
			get
			{
				return false;
			}
		}

		public override bool Enabled
		{
			get
			{
				return ActionHelpers.FocusedView.ViewState.IsGeoReferenced &&
					   ((MarkerManager)ComponentToolbox.GetComponent("MarkerManager")).Home != null;
			}
		}
	}
	#endregion
}
