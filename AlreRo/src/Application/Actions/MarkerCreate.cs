/*
 * Binds Action.Marker.Create to a ManagerAction over the MarkerManager component. Unlike
 * AnchorCreate it overrides nothing, so no bow position, anchor setting or exit alarm is applied
 * to the marker.
 */
#region Using Directives
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;
#endregion

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.Marker.Create" )]
    public class MarkerCreate : ManagerAction
    {
        public MarkerCreate()
            :
                base( "Action.Marker.Create", ComponentToolbox.GetComponent( "MarkerManager" ) as MarkerManager )
        {

        }
    }
}
