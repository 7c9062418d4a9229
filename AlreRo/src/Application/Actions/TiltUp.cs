/*
 * Lowers the focused view's perspective angle by 5 degrees per use, mirroring TiltDown. The action
 * is disabled outside the ZenriTix data source and once the angle equals Angle.Default. The
 * constructor subscribes to both data-source events and the static perspective-angle event so
 * Enabled is re-published, and the finalizer removes them.
 */
using System;
using System.Windows.Forms;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Utility.Units;
using Action = AlreRo.Common.Fundamental.Actions.Action;


namespace AlreRo.Application.Actions
{
	[ActionBinder("Action.TiltUp")]
	public class TiltUp : Action
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TiltUp"/> class.
		/// </summary>
		public TiltUp() : base("Action.TiltUp")
		{
			ApplicationManager.PrimaryDataSourceChanged += new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			ApplicationManager.SecondaryDataSourceChanged += new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);

			// This event is static, so an angle change in any ZenriTixViewState re-triggers
			// Enabled here.
			ZenriTixViewState.PerspectiveAngleChanged += new EventHandler(zenritix_PerspectiveAngleChanged);

			// Raised once at construction so listeners see the starting Enabled state.
			base.OnPropertyChanged();
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="TiltUp"/> class. 
		/// </summary>
		~TiltUp()
		{
			// Fresh delegates remove the earlier ones because delegates compare equal by target
			// and method.
			ApplicationManager.PrimaryDataSourceChanged -= new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			ApplicationManager.SecondaryDataSourceChanged -= new ApplicationManager.DataSourceHandler(ApplicationManager_DataSourceChanged);
			ZenriTixViewState.PerspectiveAngleChanged -= new EventHandler(zenritix_PerspectiveAngleChanged);

		}

		/// <summary>
		/// Execute the Action.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public override bool Execute(object sender, ActionEventArgs e)
		{
            // Only a ZenriTixViewState can be tilted. With any other state nothing changes, but
            // true is still returned.
            ZenriTixViewState c = ActionHelpers.FocusedView.ViewState as ZenriTixViewState;

            if (c != null)
            {
                // Each call subtracts 5 degrees, for example 35° becomes 30°.
                c.PerspectiveAngle -= new Angle.Degree(5.0f);
            }
			return true;
		}

		public override bool Enabled
		{
			get
			{
				// If the focused view is not in the ZenriTix data source, the action is disabled
				// before the angle is checked.
				if (!ActionHelpers.FocusedView.InZenriTixDataSource)
				{
					return false;
				}

				ZenriTixViewState c = ActionHelpers.FocusedView.ViewState as ZenriTixViewState;

				if (c != null)
				{
					// The comparison is exact, so the action disables only when repeated 5° steps
					// reach exactly Angle.Default.
					return (c.PerspectiveAngle != Angle.Default);
				}

				// When the view state is not a ZenriTixViewState, the base class decides.
				return base.Enabled;
			}
		}

		private void zenritix_PerspectiveAngleChanged(object sender, EventArgs e)
		{
			base.OnPropertyChanged();
		}

		/// <summary>
		/// The source name is ignored. Any switch of data source only triggers re-evaluation.
		/// </summary>
		private void ApplicationManager_DataSourceChanged(string source)
		{
			base.OnPropertyChanged();
		}
	}
}
