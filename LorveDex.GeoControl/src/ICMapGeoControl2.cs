/*
 * Declares a vtable-bound COM interface for the map control. Calls go to native slots in
 * declaration order, so members must not be reordered, inserted or removed. It covers variant
 * filters, presentation parameters, display layers, highlighting and navigation. Position and view
 * values are read back through out parameters.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;
	using DISPPARAMS = System.Runtime.InteropServices.ComTypes.DISPPARAMS;

	[ComImport,
		Guid("4B321CFB-BB26-41ca-BC86-DEA665F1BB03"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface ICMapGeoControl2
	{
		/// <summary>
		/// The filter is a DISPPARAMS struct passed by value, the same shape Get_VariantFilter
		/// returns for that database name.
		/// </summary>
		void Put_VariantFilter(
			[In]string bstrGdbName,
			[In]DISPPARAMS dpFilter);

		DISPPARAMS Get_VariantFilter(
			[In]string bstrGdbName);

		DISPPARAMS Get_SceneVariantFilter(
			[In]string bstrGdbName);

		object GetScenePresentationParam(
			[In]PresentationParamType index);

		void SetVesselRedrawZone(
			[In]double dblLeftEdgeInPercents,
			[In]double dblTopEdgeInPercents,
			[In]double dblRightEdgeInPercents,
			[In]double dblBottomEdgeInPercents,
			[In]int nZoneType);

		/// <summary>
		/// The returned cookie is the handle UnregisterDisplayLayer takes, so keep it for as long
		/// as the layer stays registered.
		/// </summary>
		uint RegisterDisplayLayer(
			[In,MarshalAs(UnmanagedType.IUnknown)]object punkGeoDraw);

		void UnregisterDisplayLayer(
			[In]uint dwCookie);

		/// <summary>
		/// When the database argument is omitted, the default value null is marshalled as a null
		/// IUnknown.
		/// </summary>
		void HighlightGeoObjects(
			[In]object varGeoObjectsList, 
			[In,Optional,DefaultParameterValue(null),MarshalAs(UnmanagedType.IUnknown)]object punkGeoDatabase);

		void SetGeoDatabaseDisplayPriority(
			[In]object varGeoDatabaseID,
			[In]int priority );

		void ModifySupplementarySectionsList(
			[In]object varGeoDatabaseID,
			[In]object varRemove,
			[In]object varAdd );

		/// <summary>
		/// As with HighlightGeoObjects, omitting the database passes a null IUnknown.
		/// </summary>
		void GoToGeoObject(
			[In]object vGeoObject, 
			[In,Optional,DefaultParameterValue(null),MarshalAs(UnmanagedType.IUnknown)]object punkGeoDatabase);

		/// <summary>
		/// The method returns nothing itself, so a failing HRESULT surfaces as a COM exception
		/// rather than as a value.
		/// </summary>
		void GetViewParameters(
			out double scale,
			out double lat,
			out double lon,
			out double azimuth,
			out double dataScale);

		void GetMarkedObjectPosition(
			out double lat,
			out double lon);

		int GetSupplementarySectionState(
			[In]object varGeoDatabaseID,
			[In]int sectionID);

		void SetPresParam(
			[In]int nIndex,
			[In]object newVal);

		object GetPresParam(
			[In]int nIndex);

		object GetScenePresParam(
			[In]long nIndex);

		void GetVesselInfo(
			out double Lat,
			out double Lon, 
			out double COG,
			out double SOG,
			out double HDG,
			out double STW);

		int GetGeoDatabaseDisplayPriority(
			[In]object varGeoDatabaseID );
	}
}
