using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Starts circle annotation drawing through the CircleAnnotationManager component.
    /// </summary>
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.CircleAnnotation.Create" )]
    public class CircleAnnotationCreate : ManagerAction
    {
        public CircleAnnotationCreate()
            : base( "Action.CircleAnnotation.Create", System.ComponentToolbox.GetComponent( "CircleAnnotationManager" ) as CircleAnnotationManager )
        {

        }
    }
}
