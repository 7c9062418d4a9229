/*
 * Drops a marker at the vessel's current position. It reads the position from the
 * NavigationControllerManager, copies it, and creates a marker through MarkerManager's
 * Create/EndCreate pair. With no position available it returns false and creates nothing.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.AddMark")]
	public class AddMark : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AddMark"/> class.
		/// </summary>
		public AddMark()
			: base("Action.AddMark")
		{
			// Ctrl+M triggers this action.
			this.Shortcut = System.Windows.Forms.Shortcut.CtrlM;
		}
		/// <summary>
		/// Execute the Action.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			NavigationControllerManager _navigationControllerManager = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");

			Coordinate _coordinate = _navigationControllerManager.Position;

			// A null position means there is no fix, so the method returns before any marker is
			// created.
			if (object.ReferenceEquals(_coordinate, null))
			{
				return false;
			}
			MarkerManager markerManager = (MarkerManager)ComponentToolbox.GetComponent("MarkerManager");
			// Create appends a marker, so the new one sits at index Count - 1 until EndCreate is
			// called.
			markerManager.Create();

			// The marker gets its own Coordinate instance built from the position instead of the
			// navigation manager's object.
			Coordinate _markCoordinate = new Coordinate(_coordinate);
			markerManager[markerManager.Count - 1].Coordinate = _markCoordinate;
			
			markerManager.EndCreate();
			
			return true;
		}

		public override bool Enabled
		{
			get
			{
				// This is always enabled because Execute itself handles the missing-position case.
				return true;
			}
		}

		public override bool On
		{
			get
			{
				return false;
			}
		}
	}
}
