/*
 * Binds the Action.CircleAnnotation.Create key to a ManagerAction over the CircleAnnotationManager
 * component, which is looked up in ComponentToolbox at construction; the class adds nothing else.
 */
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.CircleAnnotation.Create" )]
    public class CircleAnnotationCreate : ManagerAction
    {
        public CircleAnnotationCreate()
            : base( "Action.CircleAnnotation.Create", ComponentToolbox.GetComponent( "CircleAnnotationManager" ) as CircleAnnotationManager )
        {

        }
    }
}
