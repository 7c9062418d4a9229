/*
 * Binds Action.RangeCircle.Create to a ManagerAction over the RangeCircleManager singleton, whose
 * circles count toward enabling DistanceToolsClear and are removed by it.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.RangeCircle.Create" )]
    public class RangeCircleCreate : ManagerAction
    {
        public RangeCircleCreate()
            : base( "Action.RangeCircle.Create", RangeCircleManager.Instance )
        {

        }
    }
}
