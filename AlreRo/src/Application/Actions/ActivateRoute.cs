/*
 * Starts navigation along the one route the user has selected, handing it to the
 * NavigationControllerManager. The constructor hooks RouteManager's selection events, so every
 * select or unselect raises OnPropertyChanged. Listeners can then re-read Enabled, which uses the
 * same single-selection rule as Execute. The finalizer removes both handlers again.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using Action = AlreRo.Common.Fundamental.Actions.Action;

namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.ActivateRoute")]
    public class ActivateRoute : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ActivateRoute"/> class.
		/// </summary>
		public ActivateRoute() : base("Action.ActivateRoute")
		{
			// Select and unselect go to the same handler because either one can change whether
			// exactly one route is selected.
			RouteManager manager = (RouteManager)AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("RouteManager");
			manager.SelectedEvent += new SelectedHandler(RouteSelectedChanged);
			manager.UnselectedEvent += new SelectedHandler(RouteSelectedChanged);
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="ActivateRoute"/> class. 
		/// </summary>
		~ActivateRoute()
		{
			RouteManager manager = (RouteManager)AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("RouteManager");
			// A fresh delegate removes the earlier one because delegates compare equal by target
			// and method.
			manager.SelectedEvent -= new SelectedHandler(RouteSelectedChanged);
			manager.UnselectedEvent -= new SelectedHandler(RouteSelectedChanged);
		}
		/// <summary>
		/// Execute the Action.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
			RouteManager manager = (RouteManager)AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("RouteManager");

			// With zero or several routes selected, no route is activated and false is returned.
			// For example, two selected routes give SelectedCount 2, and the else branch runs.
			if (manager.SelectedCount == 1)
			{
				// SelectedIndices() holds exactly one index here, so element 0 is the selected
				// route's position in the manager.
				Route route = manager[manager.SelectedIndices()[0]];

				NavigationControllerManager _navigationControllerManager = (NavigationControllerManager)ComponentToolbox.GetComponent("NavigationControllerManager");
				_navigationControllerManager.ActivateRoute(route,0);

				return true;
			}

			else
			{
				return false;
			}
			
		}

		public override bool Enabled
		{
			get
			{
				RouteManager manager = (RouteManager)AlreRo.Common.Fundamental.Foundation.ComponentToolbox.GetComponent("RouteManager");

				// This matches the test in Execute, so the action is offered only when Execute
				// would activate a route.
				bool enabled = manager.SelectedCount == 1;

				return enabled;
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
		/// Event fired when the selection of Routes has changed.
		/// </summary>
		/// <param name="manager"></param>
		private void RouteSelectedChanged(ISelectableManager manager)
		{
			// The handler ignores the manager argument. It only signals that Enabled may have
			// changed.
			base.OnPropertyChanged();
		}
	}
}
