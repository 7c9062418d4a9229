/*
 * Provides base classes that let actions refresh their displayed state when the map changes.
 * MapModeChangedAction subscribes to the primary data source and single/multiple mode events and
 * answers each with OnPropertyChanged, so the bound UI re-reads Enabled and On. ManagerAction adds
 * a creatable manager: Execute toggles its create mode, On reports whether creation is active, and
 * the manager's created and ended events also raise a property change.
 */
using System;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Modeling.Mapping;

namespace AlreRo.Application.Actions
{
    public abstract class 
        MapModeChangedAction : Common.Fundamental.Actions.Action
    {
        public MapModeChangedAction(string name) : base(name)
        {
            ApplicationManager.PrimaryDataSourceChanged += new ApplicationManager.DataSourceHandler(this.ApplicationManager_DataSourceChanged);
            ActionHelpers.MapManager.SingleMultipleModeChanged += new EventHandler(this.Instance_SingleMultipleModeChanged);
        }
        
        /// <summary>
        /// The finalizer removes the same handlers from both events.
        /// </summary>
        ~MapModeChangedAction()
        {
            ApplicationManager.PrimaryDataSourceChanged -= new ApplicationManager.DataSourceHandler(
                this.ApplicationManager_DataSourceChanged);
            ActionHelpers.MapManager.SingleMultipleModeChanged -=
                new EventHandler(this.Instance_SingleMultipleModeChanged);
        }

        private void Instance_SingleMultipleModeChanged(object sender, EventArgs e)
        {
            base.OnPropertyChanged();
        }

        private void ApplicationManager_DataSourceChanged(string source)
        {
            base.OnPropertyChanged();
        }
    }

    public abstract class ManagerAction : MapModeChangedAction
    {
        private ICreateableManager mManager;

        public ManagerAction(string name, ICreateableManager mgr) : base(name)
        {
            this.mManager = mgr;
            this.mManager.CreatedEvent += new ModeHandler(this.mManager_CreatedEvent);
            // Ended is routed to the same handler as Created, because either event changes what On
            // returns.
            this.mManager.EndedEvent += new ModeHandler(this.mManager_CreatedEvent);
        }
        
        ~ManagerAction()
        {
            if (this.mManager != null)
            {
                this.mManager.CreatedEvent -=
                    new ModeHandler(this.mManager_CreatedEvent);
                this.mManager.EndedEvent -=
                    new ModeHandler(this.mManager_CreatedEvent);
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled only while the focused view is georeferenced, whatever state the manager
                // is in.
                return ActionHelpers.FocusedView.ViewState.IsGeoReferenced;
            }
        }

        public override bool On
        {
            get
            {
                if (this.mManager == null)
                    return false;
                return this.mManager.IsCreateMode;
            }
        }

        public override bool Execute(object sender, ActionEventArgs e)
        {
            if (this.mManager != null)
            {
                // Ends an active create mode or otherwise starts one; Execute returns false only
                // when no manager was supplied.
                if (this.mManager.IsCreateMode)
                    this.mManager.EndCreate();
                else
                    this.mManager.Create();
                return true;
            }
            return false;
        }

        private void mManager_CreatedEvent(ICreateableManager manager, CreateMode createMode)
        {
            base.OnPropertyChanged();
        }
    }
}
