/*
 * Binds Action.Route.Create to a ManagerAction over the RouteManager component, which is looked up
 * in ComponentToolbox at construction; the class adds nothing beyond that pairing.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.Route.Create" )]
    public class RouteCreate : ManagerAction
    {
        public RouteCreate()
            : base( "Action.Route.Create", ComponentToolbox.GetComponent( "RouteManager" ) as RouteManager )
        {

        }
    }
}
