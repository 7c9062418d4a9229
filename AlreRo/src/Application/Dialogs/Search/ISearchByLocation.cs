using System.Windows.Forms;

using AlreRo.Common.Modeling.Mapping.View;
using AlreRo.Common.Modeling.Orienteering;
using AlreRo.Common.Modeling.Mapping;
using AlreRo.Common.Fundamental.Resources;


namespace AlreRo.Application.Dialogs.Search
{
	/////////////////////////////////////////////////////////////////////////////
	//
	// Interface: ISearchByLocation
	//
	// Reason:	Used for sorting, must be implemented by all features that
	//			can be searched by location.
	//
	public interface ISearchByLocation
	{
		// Method: StartSearch
		void StartSearch();

		// Method: StopSearch
		void StopSearch();

		// Property: SearchLocation
		Coordinate SearchLocation
		{
			// Point that location searches are measured from.
			get;
			set;
		}

		// Property: CurrentView
		IMapView CurrentView
		{
			get;
			set;
		}

	}
}
