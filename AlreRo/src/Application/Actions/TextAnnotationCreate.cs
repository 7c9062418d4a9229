/*
 * Binds Action.TextAnnotation.Create to a ManagerAction over the TextAnnotationManager component,
 * which is looked up in ComponentToolbox at construction; the class adds nothing else.
 */
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.TextAnnotation.Create" )]
    public class TextAnnotationCreate : ManagerAction
    {
        public TextAnnotationCreate()
            : base( "Action.TextAnnotation.Create", ComponentToolbox.GetComponent( "TextAnnotationManager" ) as TextAnnotationManager )
        {

        }
    }
}
