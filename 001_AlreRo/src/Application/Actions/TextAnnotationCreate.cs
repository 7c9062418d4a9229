using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
    /// <summary>
    /// Starts text annotation drawing through the TextAnnotationManager component.
    /// </summary>
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.TextAnnotation.Create" )]
    public class TextAnnotationCreate : ManagerAction
    {
        public TextAnnotationCreate()
            : base( "Action.TextAnnotation.Create", System.ComponentToolbox.GetComponent( "TextAnnotationManager" ) as TextAnnotationManager )
        {

        }
    }
}
