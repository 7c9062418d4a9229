/*
 * Binds Action.StraightLine.Create to a ManagerAction over the StraightLineDistanceManager
 * singleton. The lines in it count toward enabling DistanceToolsClear, which also clears them.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.StraightLine.Create" )]
    public class StraightLineCreate : ManagerAction
    {
        public StraightLineCreate()
            : base( "Action.StraightLine.Create", StraightLineDistanceManager.Instance )
        {

        }
    }
}
