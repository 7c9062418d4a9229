/*
 * Binds Action.Zone.Create to a ManagerAction over the ZoneManager component, which is looked up
 * in ComponentToolbox at construction; the class adds nothing beyond that pairing.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.Zone.Create" )]
    public class ZoneCreate : ManagerAction
    {
        public ZoneCreate()
            : base( "Action.Zone.Create", ComponentToolbox.GetComponent( "ZoneManager" ) as ZoneManager )
        {

        }
    }
}
