/*
 * Binds the key Action.CorridorCreate, which does not follow the class name, to a ManagerAction
 * over the CorridorManager component looked up in ComponentToolbox when the action is built;
 * nothing is overridden.
 */
using System;

using AlreRo.Application.Actions;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.CorridorCreate" )]
    public class CorridorLeftCreate : ManagerAction
    {
        public CorridorLeftCreate() :
            base( "Action.CorridorCreate", ComponentToolbox.GetComponent( "CorridorManager" ) as CorridorManager )
        {
        }
    }
}
