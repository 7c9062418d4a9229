/*
 * Returns the primary map view to idle and ends any shape creation still open in each listed
 * drawing manager. These run from the distance tools and zoom box to zones, markers, routes,
 * annotations and weather downloads. The action tracks the view's ModeChanged event, so its On
 * state, which is true while the view is in Create mode, is reported again on every mode change.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Interactive.Mapping.Distance;
using AlreRo.Common.Interactive.Mapping.Zoom;
using AlreRo.Common.Interactive.Objects;
using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.WeatherAddOn;
using AlreRo.Common.Fundamental.Foundation;

namespace AlreRo.Application.Actions
{
    [AlreRo.Common.Fundamental.Binders.ActionBinderAttribute("Action.BeginIdle")]
    public class PrimaryViewBeginIdle : AlreRo.Common.Fundamental.Actions.Action
    {
        public PrimaryViewBeginIdle()
            : base( "Action.BeginIdle" )
        {
            IMapView view = ActionHelpers.PrimaryView;

            view.ModeChanged += new EventHandler( ModeChanged );
        }

        ~PrimaryViewBeginIdle()
        {
            IMapView view = ActionHelpers.PrimaryView;

            view.ModeChanged -= new EventHandler( ModeChanged );
        }

        public override bool Execute( object sender, AlreRo.Common.Fundamental.Actions.ActionEventArgs e )
        {
            // The view is switched to idle first. EndCreate is then called on each manager, so
            // whichever one was in the middle of a creation is ended together with the mode
            // change.
            ActionHelpers.PrimaryView.BeginIdle();

            (ParallelIndexLineManager.Instance as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (RangeCircleManager.Instance as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (StraightLineDistanceManager.Instance as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            
            (ZoomBoxManager.Instance as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();

            (ComponentToolbox.GetComponent( "ZoneManager" ) as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (ComponentToolbox.GetComponent( "MarkerManager" ) as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (ComponentToolbox.GetComponent( "RouteManager" ) as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (ComponentToolbox.GetComponent( "CircleAnnotationManager" ) as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (ComponentToolbox.GetComponent( "TextAnnotationManager" ) as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();
            (ComponentToolbox.GetComponent( "LineAnnotationManager" ) as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();

            (WeatherDownloadManager.Instance as AlreRo.Common.Interactive.Managers.ProjectedShapeManager).EndCreate();

            // Always reports success; the EndCreate calls give no result that is checked.
            return true;
        }

        public override bool On
        {
            get
            {
                IMapView view = ActionHelpers.PrimaryView;

                // On is true exactly while the view is in Create mode, which is the state this
                // action ends.
                return view.Mode == AlreRo.Common.Modeling.Mapping.View.Modes.Create;
            }
        }

        private void ModeChanged( object sender, EventArgs e )
        {
            // Raises a property change so that On is read again after each change of the view
            // mode.
            OnPropertyChanged();
        }
    }
}
