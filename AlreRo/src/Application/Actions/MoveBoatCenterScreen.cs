/*
 * Moves the boat to the center coordinate of the focused map view on Ctrl+Shift+B. The position
 * goes to the dead reckoning manager when it is active, otherwise to the playback manager when
 * that one is active; dead reckoning wins if both are active. Enabled checks the same two flags,
 * so the action is available only while one of these modes runs.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.MoveBoatCenterScreen")]
	public class MoveBoatCenterScreen : EditAction
	{
		public override bool Enabled
		{
			get
			{
				if (!((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).IsActive)
				{
					return ((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).IsActive;
				}
				return true;
			}
		}
		public MoveBoatCenterScreen() : base("Action.MoveBoatCenterScreen")
		{
			base.Shortcut = Shortcut.CtrlShiftB;
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			IMapView iMapView = ActionHelpers.FocusedView;
			IViewState viewState = iMapView.ViewState;
			Coordinate centerCoordinate = viewState.CenterCoordinate;
			// If neither manager is active, no position is set, but Execute still reports true.
			if (((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).IsActive)
			{
				((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).SetPosition(centerCoordinate);
			}
			else if (((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).IsActive)
			{
				((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).SetPosition(centerCoordinate);
			}
			return true;
		}
	}
}
