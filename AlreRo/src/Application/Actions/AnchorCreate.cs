/*
 * Places an anchor marker at the ship's bow. The action checks the navigation position, then
 * creates a marker through the MarkerManager component and moves it to the bow coordinate. It then
 * marks the marker as the anchor and arms an Exit alarm with the default anchor exit radius from
 * the range-alarm options. Only after all of that does it end creation.
 */
using System;

using AlreRo.Common.Fundamental.Actions;
using AlreRo.Common.Interactive.Managers;
using AlreRo.Common.Interactive.Navigation;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Interactive.Options;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute( "Action.Anchor.Create" )]
    public class AnchorCreate : ManagerAction
    {
        public AnchorCreate()
            :
                base( "Action.Anchor.Create", ComponentToolbox.GetComponent( "MarkerManager" ) as MarkerManager )
        {

        }
        public override bool Execute( object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e )
        {
            NavigationControllerManager nav = ComponentToolbox.GetComponent( "NavigationControllerManager" ) as NavigationControllerManager;
            ICoordinate position = nav.Position;

            // Without a navigation position no marker is made, and the action reports failure by
            // returning false.
            if ( object.ReferenceEquals( position, null ) )
            {
                return false;
            }

            ICreateableManager createableManager = ComponentToolbox.GetComponent( "MarkerManager" ) as ICreateableManager;

            MarkerManager markerManager = ( MarkerManager )createableManager;
            markerManager.Create();

            NavigationControllerManager navigationControllerManager = ComponentToolbox.GetComponent( "NavigationControllerManager" ) as NavigationControllerManager;

            Coordinate coordinate = new Coordinate( navigationControllerManager.ShipBowCoordinate );

            // The new marker is read at index Count - 1, which relies on Create having appended it
            // to the end of the manager's list.
            Marker marker = markerManager[ markerManager.Count - 1 ];

            marker.Coordinate = coordinate;
            markerManager.SetToAnchor( marker );

            RangeAlarmOptions rao = ComponentToolbox.GetComponent( "RangeAlarmOptions" ) as RangeAlarmOptions;
            marker.Trigger = AlreRo.Common.Modeling.Orienteering.Alarms.AlarmTrigger.Exit;
            marker.ArrivalRadius = rao.DefaultAnchorExitRadius;

            // EndCreate runs only after the coordinate, the anchor setting and the alarm are in
            // place, which closes the creation that Create opened.
            markerManager.EndCreate();

            return true;
        }
    }
}
