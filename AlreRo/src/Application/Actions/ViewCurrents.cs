/*
 * Binds "Action.ViewCurrent" to a ViewAction over the CurrentObjectManager taken from
 * ComponentToolbox. The action is enabled only while the ViewManager reports
 * PrimaryInOtherDataSource.
 */
using System;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
  [ActionBinderAttribute("Action.ViewCurrent")]
  public class ViewCurrents : ViewAction
  {
    public ViewCurrents()
      : base("Action.ViewCurrent", (CurrentObjectManager)ComponentToolbox.GetComponent("CurrentObjectManager"))
    {
    }

    #region IEnableable Members

    public override bool Enabled
    {
      get
      {
        return ((ViewManager)ComponentToolbox.GetComponent("ViewManager")).PrimaryInOtherDataSource;
      }
    }

    #endregion
  }
}
