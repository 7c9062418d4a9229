/*
 * Binds Action.LineAnnotation.Create to a ManagerAction over the LineAnnotationManager component,
 * which is looked up in ComponentToolbox at construction; the class adds nothing else.
 */
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.LineAnnotation.Create" )]
    public class LineAnnotationCreate : ManagerAction
    {
        public LineAnnotationCreate()
            : base( "Action.LineAnnotation.Create", ComponentToolbox.GetComponent( "LineAnnotationManager" ) as LineAnnotationManager )
        {

        }
    }
 
}
