/*
 * Finds port services nearest the search location. Find runs on the UI thread and gets grouped
 * results and a total count from the view's ZenriTix state. It adds each PortServiceSearchResults
 * group as a row, then adds an "(ALL)" row when there are two or more groups. It ends by passing
 * the count and the saved cursor to FindEnded.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using AlreRo.Application.Dialogs.Search;

using GlacialComponents.Controls.GlacialListView;

using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Common.Modeling.Orienteering;

namespace AlreRo.Application.Actions
{

	public class ServicesSearchForm : BaseSearchForm
	{
		public ServicesSearchForm() 
			: base( "Nearest Port Service Search",  new ZenriTixObjectCollectionCtrl( null, null, true ) )
		{
			this.KeyPreview = true;
		}

		private delegate void Find_Delegate();

		protected override void Find()
		{
			if( this.InvokeRequired )
			{
				Find_Delegate find = new Find_Delegate( Find );
				this.Invoke( find );
				return;
			}

			ZenriTixViewState vs = CurrentView.ViewState as ZenriTixViewState;
			if( vs == null )
			{
				FindEnded( 0, this.Cursor );
				return;
			}

			Cursor current = this.Cursor;

			int max = 0;
			// max is filled by FindNearestPorts through ref and passed unchanged to FindEnded.
			ArrayList results = vs.FindNearestPorts( SearchLocation, ref max );


			for( int i = 0; i < results.Count; i++ )
			{
				PortServiceSearchResults pss = results[ i ] as PortServiceSearchResults;
				if( pss != null )
					this.AddItem( pss );
			}

			// The "(ALL)" row uses service 0 and joins every group's found items. It is added only
			// when that joined total is non-zero.
			if( results.Count > 1 )
			{
				ArrayList Found = new ArrayList();

				for( int i = 0; i < results.Count; i++ )
				{
					PortServiceSearchResults pss = results[ i ] as PortServiceSearchResults;
					Found.AddRange( pss.FoundItems );
				}

				if( Found.Count > 0 )
				{
					ZenriTixObject[] objects = new ZenriTixObject[ Found.Count ];
					Found.CopyTo( objects );
					PortService allServices = new PortService();
					allServices.service = 0;
					allServices.desc = "(ALL)";
					PortServiceSearchResults pss = new PortServiceSearchResults( allServices, objects );
					this.AddItem( pss );
				}
			}

			this.FindEnded( max, current );
		}
	}
}
