using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Starts line annotation drawing through the LineAnnotationManager component.
    /// </summary>
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.LineAnnotation.Create" )]
    public class LineAnnotationCreate : ManagerAction
    {
        public LineAnnotationCreate()
            : base( "Action.LineAnnotation.Create", System.ComponentToolbox.GetComponent( "LineAnnotationManager" ) as LineAnnotationManager )
        {

        }
    }
 
}
