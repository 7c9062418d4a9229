/*
 * Two actions work on the DRBLManager singleton. EBLCreate hands that manager to the ManagerAction
 * base under the key Action.EBL.Create, and EBLClear deletes entries through it. EBLClear
 * subscribes to the manager's CountChanged event when constructed, so its Enabled state, which
 * depends on Count, is reported again whenever the count changes.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.EBL.Create" )]
    public class EBLCreate : ManagerAction
    {
        public EBLCreate()
            : base( "Action.EBL.Create", DRBLManager.Instance )
        {

        }
    }

    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.EBL.Clear" )]
    public class EBLClear : AlreRo.Common.Fundamental.Actions.Action
    {
        public EBLClear()
            : base( "Action.EBL.Clear" )
        {
            DRBLManager.Instance.CountChanged += new DRBLManager.CountChangedHandler( Instance_CountChanged );
        }

        ~EBLClear()
        {
            DRBLManager.Instance.CountChanged -= new DRBLManager.CountChangedHandler( Instance_CountChanged );
        }

        public override bool Execute( object sender, ActionEventArgs e )
        {
            // Passes false to DeleteSelected and returns that call's result as the outcome of the
            // action.
            return DRBLManager.Instance.DeleteSelected( false );
        }

        public override bool Enabled
        {
            get
            {
                // Clearing is offered only while the manager holds at least one entry; a count of
                // zero disables the action.
                return DRBLManager.Instance.Count > 0;
            }
        }

        void Instance_CountChanged()
        {
            // Raises a property change so that listeners read Enabled again after the count has
            // moved.
            OnPropertyChanged();
        }
    }
}
