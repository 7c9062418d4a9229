/*
 * Searches by place name: SearchByNameForm calls Search with the typed text and lists what the
 * primary view's ZenriTix state finds.
 */
using System;
using System.Windows.Forms;

using AlreRo.Application.Dialogs.Search;

using GlacialComponents.Controls.GlacialListView;

using AlreRo.Common.Interactive.Mapping.View;

namespace AlreRo.Application.Actions
{
	public class PlaceNameSearchForm : SearchByNameForm
	{
		public PlaceNameSearchForm()
			: base( "Search by Place Name", new ZenriTixObjectCollectionCtrl( null, null, false ) )
		{
			this.KeyPreview = true;
		}

		/// <summary>
		/// The text is upper-cased before lookup. Returns null when the view has no ZenriTix state,
		/// which the base form counts as zero items.
		/// </summary>
		protected override object[] Search( string text )
		{
			ZenriTixViewState s = ActionHelpers.PrimaryView.ViewState as ZenriTixViewState;
			if( s != null )
				return s.Find( text.ToUpper() );
			else
				return null;
		}
	}

}
