/*
 * Binds "Action.ViewGeoLocations" to a ViewAction over the GeoLocationManager singleton. It is
 * enabled only while the ViewManager's PrimaryInOtherDataSource flag is true.
 */
using System;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
  [ActionBinderAttribute("Action.ViewGeoLocations")]
  public class ViewGeoLocations : ViewAction
  {
    public ViewGeoLocations()
      : base("Action.ViewGeoLocations", GeoLocationManager.Instance)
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
