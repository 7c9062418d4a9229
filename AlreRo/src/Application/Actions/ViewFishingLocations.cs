/*
 * Binds "Action.ViewFishLocations" to a ViewAction over the FishLocationManager singleton. It
 * overrides nothing, so enabling follows the base ViewAction.
 */
using System;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Fundamental.Foundation;
using AlreRo.Common.Interactive.Mapping;
using AlreRo.Common.Interactive.Objects;

namespace AlreRo.Application.Actions
{
  [ActionBinderAttribute("Action.ViewFishLocations")]
  public class ViewFishingLocations : ViewAction
  {
    #region Instance Management

    public ViewFishingLocations()
      : base("Action.ViewFishLocations", FishLocationManager.Instance)
    {
    }

    #endregion
  }
}
