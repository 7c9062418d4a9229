/*
 * Binds "Action.ViewTides" to a ViewAction over the TideObjectManager taken from ComponentToolbox.
 * It is enabled only while the ViewManager's PrimaryInOtherDataSource flag is true.
 */
using System;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
  [ActionBinderAttribute("Action.ViewTides")]
  public class ViewTides : ViewAction
  {
    public ViewTides()
      : base("Action.ViewTides", (TideObjectManager)ComponentToolbox.GetComponent("TideObjectManager"))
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
