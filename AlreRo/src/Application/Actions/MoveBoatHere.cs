/*
 * Moves the boat to the map point under the pixel carried in the event arguments. The position is
 * routed to dead reckoning first and playback second, and Enabled follows the same rule as the
 * other boat-moving actions.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Orienteering.MapProjections;
using AlreRo.Common.Fundamental.Foundation;
namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.MoveBoatHere")]
	public class MoveBoatHere : EditAction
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
		public MoveBoatHere() : base("Action.MoveBoatHere")
		{
		}
		public override bool Execute(object sender, ActionEventArgs e)
		{
			int x = e.X;
			int y = e.Y;
			IMapView iMapView = ActionHelpers.FocusedView;
			// A single parameter that is a MapView replaces the focused view, so the pixel is
			// converted with that view's own state. Any other parameter, or more than one, is
			// ignored.
			if (e.Parameters != null && e.Parameters.Length == 1)
			{
				MapView map_view;
				if (((object[])e.Parameters)[0]!=null && (map_view = (((object[])e.Parameters)[0] as MapView))!=null)
				{
					iMapView = map_view;
				}
			}
			IViewState viewState = iMapView.ViewState;
			// e.X and e.Y are treated as pixels in the chosen view and turned into a Mercator
			// mapping point with that view's state, then wrapped as a Coordinate.
			Coordinate coordinate = new Coordinate(viewState.ToMercatorMappingPoint(x, y), viewState);
			if (((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).IsActive)
			{
				((DeadReckoningManager)ComponentToolbox.GetComponent("DeadReckoningManager")).SetPosition(coordinate);
			}
			else if (((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).IsActive)
			{
				((PlaybackManager)ComponentToolbox.GetComponent("PlaybackManager")).SetPosition(coordinate);
			}
			// Reports true even when neither manager was active to take the position.
			return true;
		}
	}
}
