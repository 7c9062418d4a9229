/*
 * Declares the managed views of a COM map manager: a dual dispatch interface, a managed event
 * interface wired to the EventProvider connection-point adapter, and a second interface reachable
 * only through IUnknown. Because these interfaces are ComImport, the runtime calls through vtable
 * slots in declaration order, so members must not be reordered, inserted or removed unless the
 * server's layout changes to match. The Guid attributes name the interfaces the server must return
 * from QueryInterface. Map views are addressed by name strings throughout, while controls and
 * databases cross the boundary as raw IUnknown objects.
 */
using System;
using System.Runtime.InteropServices;
using LorveDex.GeoPres;

namespace LorveDex.GeoControl
{
    /// <summary>
    /// InterfaceIsDual lets the same methods be reached through the vtable or through IDispatch
    /// using the DispId values below.
    /// </summary>
    [ComImport
    , InterfaceType(ComInterfaceType.InterfaceIsDual)
    , Guid("EFA2B931-D780-11D2-9BEA-0080ADB76CD2")]
    public interface ICMapCM93Manager
    {
        [DispId(1)]
        void Initialize([In] string stringRegKey);

        [DispId(2)]
        void Close();



        /// <summary>
        /// pControl is marshalled as a bare IUnknown, so any COM object can be passed; the two
        /// strings give the data set name and the map view name.
        /// </summary>
        [DispId(3)]
        void AttachControl([In, MarshalAs(UnmanagedType.IUnknown)] object pControl, [In]
                           String DSName, [In] string mapViewName);
        [DispId(4)]
        void DetachControl([In, MarshalAs(UnmanagedType.IUnknown)] object pControl);

        [DispId(5)]
        void ClearLinks();

        /// <summary>
        /// Returns a raw IUnknown for the requested InterfaceType, which the caller casts to the
        /// interface it needs.
        /// </summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object Get_Interface([In] InterfaceType type);

        /// <summary>
        /// The setter and getter share DispId 7 as the two halves of one dispatch property.
        /// </summary>
        [DispId(7)]
        PaletteType PaletteIndex { 
            set;
            get;
        }



        [DispId(8)]
        void PutDisplay([In] object mapView, [In] DisplayType index, [In] String customName);

        /// <summary>
        /// Counterpart of PutDisplay: the index and custom name come back through out parameters
        /// instead of a return value.
        /// </summary>
        [DispId(9)]
        void GetDisplay([In] object mapView, out DisplayType index, out String customName);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetSymbolization([In] string SymbName);

        [DispId(11)]
        void PutSymbolization([In]String symbName, [In]object mapView);

        [DispId(12)]
        String GetSymbolizationByName([In]String mapViewName);

        /// <summary>
        /// The palette comes back as an IntPtr, a native pointer the runtime neither tracks nor
        /// frees.
        /// </summary>
        [DispId(13)]
        IntPtr GetPalette([In, MarshalAs(UnmanagedType.IUnknown)] object pIGeoSymbolization);



        [DispId(14)]
        void SetDisplayPage([In, MarshalAs(UnmanagedType.IUnknown)]	object pControl, [In] String pageName);



        [DispId(15)]
        void MarkObject([In]string mapViewName, [In]string geoObject);

        [DispId(16)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object pICMapGeoControl([In] string mapViewName);



        [DispId(17)]
        void PutPresentationParam([In] string mapViewName, [In] PresentationParamType index, [In] object value);

        [DispId(18)]
        object GetPresentationParam([In] string mapViewName, [In] PresentationParamType index);



        [DispId(19)]
        void LockControl([In] String mapViewName);

        [DispId(20)]
        void UnlockControl([In] String mapViewName);



        /// <summary>
        /// Each value is a VARIANT, so a caller can pass any marshallable type; GetParams returns
        /// scale as double and the rest as Int32.
        /// </summary>
        [DispId(21)]
        void PutParams(
                        [In] string mapViewName,
                        [In] object scale,
                        [In] object la,
                        [In] object fi,
                        [In] object azimuth,
                        [In] object dataScale);

        [DispId(22)]
        void GetParams(
                        [In] String mapViewName,
                        out double scale,
                        out Int32 la,
                        out Int32 fi,
                        out Int32 azimuth,
                        out Int32 dataScale);



        /// <summary>
        /// Corners are given south-west first, then north-east, each as a latitude/longitude pair.
        /// </summary>
        [DispId(23)]
        void OverviewRect([In]String mapViewName, [In] double sw_lat, [In] double sw_lon, [In] double ne_lat, [In] double ne_lon);



        [DispId(24)]
        Int32 ScreenSize
        {
            set;
            get;
        }

        [DispId(25)]
        void AddDatabase([In] String databaseName);

        [DispId(26)]
        void RemoveDatabase([In] string databaseName);

        /// <summary>
        /// databaseName is a VARIANT, so it is not limited to a string; ppUpdatesDatabase is a
        /// second IUnknown out parameter next to ppDatabase.
        /// </summary>
        [DispId(27)]
        void GetDatabase([In] object databaseName, [MarshalAs(UnmanagedType.IUnknown)] out Object ppDatabase, [Optional][DefaultParameterValue(0)][MarshalAs(UnmanagedType.IUnknown)] out Object ppUpdatesDatabase);

        [DispId(28)]
        String Get_PresentationVersion([In] string symbName, [In, MarshalAs(UnmanagedType.IUnknown)] object pIGeoDatabase);

        [DispId(29)]
        void MarkPosition([In]String mapViewName, [In]double lon, [In]double lat);

        /// <summary>
        /// Put_ViewProperty and Get_ViewProperty share DispId 30, forming a put/get pair for one
        /// dispatch property; DispIds 32 and 33 repeat the same pattern.
        /// </summary>
        [DispId(30)]
        void Put_ViewProperty([In]string mapViewName, [In]PropertyType type, [In]Int32 newVal);

        [DispId(30)]
        Int32 Get_ViewProperty([In]string mapViewName, [In] PropertyType type);

        [DispId(31)]
        void EnsureVisible([In]string mapViewName, [In] string databaseName, [In] string DSName);

        [DispId(32)]
        void Put_LockDatabase([In] string databaseName, [In] Int32 bLock);

        [DispId(32)]
        Int32 Get_LockDatabase([In] string databaseName);

        [DispId(33)]
        void Put_Property([In] Int32 propertyID, [In] Object newVal);

        [DispId(33)]
        Object Get_Property([In] Int32 propertyID);

        [DispId(34)]
        void Ruler([In] Int32 Hpix, [In] double HMM, [In] Int32 Vpix, [In] double VMM);

        /// <summary>
        /// Declared without a DispId attribute, unlike its neighbours; its vtable slot still
        /// follows declaration order.
        /// </summary>
        void SetGeoDatabaseDisplayPriority([In] string stringMapViewName, [In] object varGeoDatabaseID, [In] Int32 priority);

        [DispId(35)]
		[return: MarshalAs(UnmanagedType.IUnknown)]
        object GetZenriTixGeoControl([In] Object GeoControlNameOrIndex);
    }

	/// <summary>
	/// ComEventInterface ties this managed event interface to the _ICMapCM93ManagerEvents source
	/// interface and to EventProvider, which is built from the connection point container, advises
	/// on the first subscription and unadvises once no handlers remain. ComVisible(false) keeps the
	/// interface out of COM exports.
	/// </summary>
	[ComEventInterface(typeof(_ICMapCM93ManagerEvents), typeof(LorveDex.GeoControl.__ICMapCM93ManagerEvents.EventProvider))]
	[ComVisible(false)]
	public interface ICMapCM93ManagerEvents
	{
		event LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDisplayTypeChanged DisplayTypeChanged;
		event LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehGDBListChanged GDBListChanged;
		event LorveDex.GeoControl.EventHandlers.ICMapCM93ManagerEvents.ehDataSetLoadStatus DataSetLoadStatus;
	}

	// Additional interface for VB6
	[ComImport
    , InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
    , Guid("B754B8B7-0DF5-493e-8458-7A2B6CA756C5")
    ]
	public interface ICMapCM93Manager2
    {
		/// <summary>
		/// InterfaceIsIUnknown gives vtable-only access with no DispIds; each method here adds a
		/// topic ID string to a database or priority operation.
		/// </summary>
		void AddDatabase2([In] string strDatabaseName, [In] string strTopicID);

		void RemoveDatabase2([In] string strDatabaseName, [In] string strTopicID);

		void GetDatabase2([In] object databaseName, [In] string strTopicID, [MarshalAs(UnmanagedType.IUnknown)] out Object ppDatabase, [Optional][DefaultParameterValue(0)][MarshalAs(UnmanagedType.IUnknown)] out Object ppUpdatesDatabase);

		void SetLockDatabase2([In] string strDatabaseName, [In] string strTopicID, [In] Int32 bLock);

		Int32 GetLockDatabase2([In] string strDatabaseName, [In] string strTopicID);

		void SetGeoDatabaseDisplayPriority2([In] string strMapViewName, [In] object varGeoDatabaseID, [In] string strTopicID, [In] Int32 nPriority);

		/// <summary>
		/// Reads back the priority set by SetGeoDatabaseDisplayPriority2, keyed by the same view
		/// name, database ID and topic.
		/// </summary>
		Int32 GetGeoDatabaseDisplayPriority2([In] string strMapViewName, [In] object varGeoDatabaseID, [In] string strTopicID);
    }
}
