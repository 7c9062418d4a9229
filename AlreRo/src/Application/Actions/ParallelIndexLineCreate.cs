/*
 * Binds Action.ParallelIndexLine.Create to a ManagerAction over the ParallelIndexLineManager
 * singleton, the same manager that IndexingLineCreate uses under its own key.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.ParallelIndexLine.Create" )]
    public class ParallelIndexLineCreate : ManagerAction
    {
        public ParallelIndexLineCreate()
            : base( "Action.ParallelIndexLine.Create", ParallelIndexLineManager.Instance )
        {

        }
    }
}
