/*
 * A toggle action that shows or hides text, line and circle annotations as one group. The
 * constructor subscribes to the visibility event of all three annotation managers, so a visibility
 * change made anywhere raises a property change and the toggle state is read again. On reads only
 * the text and line managers. Execute uses the text manager's current state to decide the new
 * state for all three.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;
using System.Windows.Forms;
using AlreRo.Common.Interactive.Managers;


namespace AlreRo.Application.Actions
{
  [ActionBinderAttribute("Action.ViewAnnotations")]
  public class ViewAnnotations : AlreRo.Common.Fundamental.Actions.Action
  {
    public ViewAnnotations()
      : base("Action.ViewAnnotations")
    {
      ((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager")).VisibleEvent += new VisibleHandler(Instance_VisibleEvent);
      ((LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager")).VisibleEvent += new VisibleHandler(Instance_VisibleEvent);
      ((CircleAnnotationManager)ComponentToolbox.GetComponent("CircleAnnotationManager")).VisibleEvent += new VisibleHandler(Instance_VisibleEvent);
    }

    /// <summary>
    /// Removing a newly created delegate works because delegates compare equal when they have the
    /// same target and method.
    /// </summary>
    ~ViewAnnotations()
    {
      ((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager")).VisibleEvent -= new VisibleHandler(Instance_VisibleEvent);
      ((LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager")).VisibleEvent -= new VisibleHandler(Instance_VisibleEvent);
      ((CircleAnnotationManager)ComponentToolbox.GetComponent("CircleAnnotationManager")).VisibleEvent -= new VisibleHandler(Instance_VisibleEvent);
    }
    

    #region IToggleable Members

    public override bool On
    {
      get
      {
        // True when text or line annotations are visible. The circle manager is not consulted
        // here.
        return ((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager")).IsVisible
            || ((LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager")).IsVisible;
      }
    }
    #endregion

    #region IExecutable Members

    public override bool Execute(object sender, ActionEventArgs e)
    {
      // The text manager decides the new state for all three. For example, with text visible and
      // lines hidden, Execute hides text, lines and circles.
      bool temp = ((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager")).IsVisible;
      ((TextAnnotationManager)ComponentToolbox.GetComponent("TextAnnotationManager")).IsVisible = !temp;
      ((LineAnnotationManager)ComponentToolbox.GetComponent("LineAnnotationManager")).IsVisible = !temp;
      ((CircleAnnotationManager)ComponentToolbox.GetComponent("CircleAnnotationManager")).IsVisible = !temp;
      return true;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// The manager argument is ignored. Any manager's change only asks listeners to read On again.
    /// </summary>
    private void Instance_VisibleEvent(IViewableManager manager)
    {
      OnPropertyChanged();
    }

    #endregion

  }
}
