namespace AlreRo.Application.Actions
{
    using AlreRo.Common.Fundamental.Actions;
    using AlreRo.Common.Fundamental.Binders;
    using AlreRo.Common.Fundamental.Foundation;
    using AlreRo.Common.Interactive.Mapping.View;
    using AlreRo.Common.Fundamental.Utility.Units;
    using AlreRo.Common.Modeling.Mapping.View;


    /// <summary>
    /// Action class to reset the tilt of the ZenriTix
    /// </summary>
    [ActionBinder("Action.TiltReset")]
    public class TiltReset : Action
    {

        /// <summary>
        /// Constructor for the ZenriTix tilt reset
        /// </summary>
        public TiltReset()
            : base("Action.TiltReset")
        {
            // Changes to the data source and the perspective angle both alter Enabled, so all
            // three events refresh the bound controls.
            ApplicationManager.PrimaryDataSourceChanged += ApplicationManager_DataSourceChanged;
            ApplicationManager.SecondaryDataSourceChanged += ApplicationManager_DataSourceChanged;
            ZenriTixViewState.PerspectiveAngleChanged += zenritix_PerspectiveAngleChanged;

            // The initial refresh publishes the Enabled state at construction, before any event
            // has fired.
            this.OnPropertyChanged();

        }

        /// <summary>
        /// Finalizer for the ZenriTix Tilt reset
        /// </summary>
        ~TiltReset()
        {
            ApplicationManager.PrimaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
            ApplicationManager.SecondaryDataSourceChanged -= ApplicationManager_DataSourceChanged;
            ZenriTixViewState.PerspectiveAngleChanged -= zenritix_PerspectiveAngleChanged;
        }


        /// <summary>
        /// Indicate if action is enabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Outside a ZenriTix data source the action is always disabled.
                if (!ActionHelpers.FocusedView.InZenriTixDataSource)
                    return false;

                ZenriTixViewState state = ActionHelpers.FocusedView.ViewState as ZenriTixViewState;

                if (state != null)
                {
                    // Reset is offered only when the view is tilted away from the default angle.
                    return (state.PerspectiveAngle != Angle.Default);
                }
                // A focused view in a ZenriTix source whose state is not a ZenriTixViewState falls back to
                // the base Enabled.
                return base.Enabled;
            }
        }

        /// <summary>
        /// Function to be called when triggered
        /// </summary>
        /// <param name="sender">Selected Item</param>
        /// <param name="e">Event data</param>
        /// <returns>Always true</returns>
        public override bool Execute(object sender, ActionEventArgs e)
        {
            ZenriTixViewState state = ActionHelpers.FocusedView.ViewState as ZenriTixViewState;
            // Views that are not ZenriTix view states are left unchanged.
            if (state != null) state.PerspectiveAngle = Angle.Default;
            return true;
        }


        /// <summary>
        /// The event is static on ZenriTixViewState, so a tilt change in any ZenriTix view refreshes this
        /// action.
        /// </summary>
        private void zenritix_PerspectiveAngleChanged(object sender, System.EventArgs e)
        {
            this.OnPropertyChanged();
        }

        private void ApplicationManager_DataSourceChanged(string source)
        {
            this.OnPropertyChanged();
        }

    }

}
