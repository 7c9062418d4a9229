/*
 * Lists the points of interest nearest the search location. Find converts SearchLocation to
 * degrees and asks the view's ZenriTix state for the nearest points. It adds them as one result
 * group labelled with the _TAPOI class before ending the search.
 */
using System.Windows.Forms;

using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Dialogs.Search;
using AlreRo.Common.Fundamental.Utility;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Interactive.Mapping.View;

namespace AlreRo.Application.Actions
{
	public class PointsOfInterestForm : BaseSearchForm
	{
		ZenriTixObject[] mPointsOfInterest;

		public PointsOfInterestForm()
			:	base( "Points of Interest", false, new ZenriTixObjectCollectionCtrl( null, null, false ) )
		{
		}

		protected override void Find()
		{
			ZenriTixViewState vs = CurrentView.ViewState as ZenriTixViewState;
			if( vs == null )
			{
				FindEnded( 0, this.Cursor );
				return;
			}

			// The cursor is saved so FindEnded can restore it after the wait cursor.
			Cursor current = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			Coordinate begin = SearchLocation;
			double latInDegrees = begin.Latitude.ToDegree();
			double lonInDegrees = begin.Longitude.ToDegree();

			this.mPointsOfInterest = vs.GetNearestPointsOfInterest( latInDegrees, lonInDegrees );

			int max = 0;

			// The group's description comes from GetObjectDescriptor for the _TAPOI label.
			ZenriTixObject.ObjectClass scl = new ZenriTixObject.ObjectClass();
			scl.label = ZenriTixObjectCollectionCtrl._TAPOI;
			scl.desc = ZenriTixViewState.GetObjectDescriptor( scl.label );
			ObjectClassSearchResults scr = new ObjectClassSearchResults( scl, this.mPointsOfInterest );
			this.AddItem( scr );

			this.SelectItem( 0 );
			this.FindEnded( max, current );
		}
	}

}
