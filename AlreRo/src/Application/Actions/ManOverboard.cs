/*
 * Marks a man-overboard point through MarkerManager.ManOverboard. The action is enabled only while
 * the real-time navigation controller has a valid position. The constructor subscribes to changes
 * of the active positioning manager, so each change raises OnPropertyChanged and listeners re-read
 * Enabled.
 */
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ManOverboard")]
	public class ManOverboard : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ManOverboard"/> class.
		/// </summary>
		public ManOverboard()
			: base("Action.ManOverboard")
		{
			// F9 triggers this action.
			this.Shortcut = System.Windows.Forms.Shortcut.F9;

			// The real-time controller is cast to RealTimeNavigationController to reach its
			// PositioningDeviceChooser. A controller of another type makes the cast throw during
			// construction.
			NavigationControllerManager manager = AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;

			((RealTimeNavigationController)manager.RealTimeNavigationController).PositioningDeviceChooser.ActiveManagerChanged += new AlreRo.Common.Interactive.Navigation.PositioningDeviceChooser.ActiveManagerChangedHandler(PositioningDeviceChooser_ActiveManagerChanged);
		}
		/// <summary>
		/// Execute the Action.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			MarkerManager manager = (MarkerManager)AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("MarkerManager");

			// The marker itself is created by MarkerManager. This action adds no position check of
			// its own at run time.
			manager.ManOverboard();
			
			return true;
		}

		public override bool Enabled
		{
			get
			{
				NavigationControllerManager manager = AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("NavigationControllerManager") as NavigationControllerManager;

				// This reads the real-time controller's position state, so the action stays
				// disabled until a valid fix exists.
				return manager.RealTimeNavigationController.ValidPosition;
			}
		}

		public override bool On
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The new active manager is ignored. The handler only signals that Enabled may have
		/// changed.
		/// </summary>
		private void PositioningDeviceChooser_ActiveManagerChanged(NavigationManager active)
		{
			base.OnPropertyChanged();
		}
	}
}
