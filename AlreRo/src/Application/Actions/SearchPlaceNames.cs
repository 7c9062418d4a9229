/*
 * Binds the "Action.SearchPlaceNames" action to a name search form, with one form shared
 * statically across instances.
 */
using System;
using System.Windows.Forms;

using AlreRo.Common.Interactive.Mapping.View;
using AlreRo.Common.Fundamental.Binders;
using AlreRo.Application.Dialogs.Search;

namespace AlreRo.Application.Actions
{
	[ActionBinder( "Action.SearchPlaceNames" )]
	public class SearchPlaceNames : ZenriTixFormAction
	{
		static Form mForm;

		public SearchPlaceNames() : base( "Action.SearchPlaceNames" )
		{

		}

		/// <summary>
		/// The form type is picked from the primary view's state when the form is created. Because
		/// the form is cached, that choice holds until the form is disposed.
		/// </summary>
		protected override Form CreateNewForm()
		{
			if( ActionHelpers.PrimaryView.ViewState is ZenriTixViewState )
				return new PlaceNameSearchForm();
			else
				return new GeoLocationSearchForm();
		}
		protected override Form CurrentForm
		{
			get { return mForm; }
			set { mForm = value; }
		}	
	}
}
