/*
 * Stops navigation along the current route by fetching the shared NavigationControllerManager from
 * ComponentToolbox and asking it to deactivate the route. Enabled follows the manager's connection
 * state, and On is always false, so the action never shows as toggled.
 */
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Navigation;


namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.AbandonRoute")]
    public class AbandonRoute : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="AbandonRoute"/> class.
		/// </summary>
		public AbandonRoute()
			: base("Action.AbandonRoute")
		{
		}
		/// <summary>
		/// Execute the Action.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			// The manager is looked up by name on each call. A component of another type makes the
			// cast throw.
			NavigationControllerManager _navigationControllerManager = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");

			_navigationControllerManager.DeactivateRoute();

			return true;
		}

		public override bool Enabled
		{
			get
			{
				NavigationControllerManager _navigationControllerManager = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
				// This is re-read on each query, so the action is usable only while the manager
				// reports a connection.
				return _navigationControllerManager.IsConnected;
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
