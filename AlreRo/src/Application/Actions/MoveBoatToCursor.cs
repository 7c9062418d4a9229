/*
 * On Alt+B, moves the boat to the focused view's cursor position. The position goes to dead
 * reckoning when it is active, else to playback, and the action is enabled only while one of the
 * two is active.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.MoveBoatToCursor")]
	public class MoveBoatToCursor : EditAction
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
		public MoveBoatToCursor() : base("Action.MoveBoatToCursor")
		{
			Keys keys = Keys.B | Keys.Alt;
			// The Keys combination is cast to Shortcut; the cast works because WinForms Shortcut
			// values use the same bit layout as Keys.
			base.Shortcut = (Shortcut)keys;
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			IMapView iMapView = ActionHelpers.FocusedView;
			IViewState viewState = iMapView.ViewState;
			// A cursor position that is null or not a Coordinate leaves the boat where it is. The
			// action then returns false, which the center-screen and click-point boat actions
			// never do.
			Coordinate coordinate = iMapView.CursorPosition as Coordinate;
			if (coordinate != null)
			{
				if (((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).IsActive)
				{
					((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).SetPosition(coordinate);
				}
				else if (((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).IsActive)
				{
					((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).SetPosition(coordinate);
				}
				return true;
			}
			return false;
		}
	}
}
