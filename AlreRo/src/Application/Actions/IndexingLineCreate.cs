using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Starts indexing line drawing through the ParallelIndexLineManager singleton (the indexing lines are the radar's parallel index lines).
    /// </summary>
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.IndexingLine.Create" )]
    public class IndexingLineCreate : ManagerAction
    {
        public IndexingLineCreate() 
            : base( "Action.IndexingLine.Create", ParallelIndexLineManager.Instance )
        {

        }
    }
}
