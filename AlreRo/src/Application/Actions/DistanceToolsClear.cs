/*
 * Clears all straight-line distances and range circles from the map in one step. The action never
 * reports itself as on. It is enabled while either manager holds at least one item. It listens to
 * DistanceManager.CountChanged so that this state is reported again whenever the count changes.
 */
using System;
using System.Windows.Forms; 
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.DistanceTools.Clear" )]
    public class DistanceToolsClear : MapModeChangedAction
    {
        public DistanceToolsClear()
            : base( "Action.DistanceTools.Clear" )
        {
            DistanceManager.CountChanged += new EventHandler( CountChanged );
        }

        ~DistanceToolsClear()
        {
            DistanceManager.CountChanged -= new EventHandler( CountChanged );
        }

        private void CountChanged( object sender, EventArgs e )
        {
            OnPropertyChanged();
        }

        public override bool On
        {
            get
            {
                // Always false, so the clear command is never shown as toggled on.
                return false;
            }
        }

        public override bool Enabled
        {
            get
            {
                int count = 0;

                count += StraightLineDistanceManager.Instance.Count;
                count += RangeCircleManager.Instance.Count;

                // Example: 0 straight lines and 2 range circles give a count of 2, so the action
                // is enabled; 0 and 0 disable it.
                return count > 0;
            }
        }

        void Instance_EndedEvent( ICreateableManager manager, CreateMode createMode )
        {
            OnPropertyChanged();
        }

        void ManagerCreated( ICreateableManager manager, CreateMode createMode )
        {
            OnPropertyChanged();
        }

        /// <summary>
        /// Both managers are cleared before the primary view is refreshed, so the redraw no longer
        /// shows the removed shapes. The final OnPropertyChanged reports the changed Enabled state.
        /// </summary>
        public override bool Execute( object sender, ActionEventArgs e )
        {
            ( RangeCircleManager.Instance as MouseDragManager ).Clear();
            ( StraightLineDistanceManager.Instance as MouseDragManager ).Clear();

            ( ( Control )ActionHelpers.PrimaryView ).Refresh();

            OnPropertyChanged();

            return true;
        }
    }
}
