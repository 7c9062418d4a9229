/*
 * Declares the dual COM interface of a map display control. It covers setting and reading
 * interfaces and properties, locking the window, navigation and view parameters, and conversion
 * between device pixels and geographic coordinates, along with presentation parameters, drawing,
 * and vessel position. As a ComImport interface, its vtable follows declaration order, so members
 * must stay in place to match the server, while the DispIds serve callers going through IDispatch.
 * Pairs such as set_Interface and get_Interface share one DispId as the put and get halves of a
 * single dispatch property.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LorveDex.GeoPres;

namespace LorveDex.GeoControl
{
    [ComImport
    , InterfaceType(ComInterfaceType.InterfaceIsDual)
    , Guid("5381FA9E-AD39-11d2-9BAB-0080ADB76CD2")
    ]

    public interface ICMapGeoControl
    {

        //Запись и чтение свойств и интерфейсов
        [DispId(1)]
        void set_Interface([In] InterfaceType type, [In, MarshalAs(UnmanagedType.IUnknown)]object pIUnknown);

        [DispId(1)]
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object get_Interface([In] InterfaceType type);

        [DispId(2)]
        void set_Property([In] PropertyType type, [In] int value);

        [DispId(2)]
        int get_Property([In] PropertyType type);




        //Управление окном контрола
        [DispId(3)]
        void LockControl();

        [DispId(4)]
        void UnlockControl();




        //Навигационные методы
        [DispId(5)]
        void SearchGeoObjects([In] int la, [In] int fi, [In] int offset, out object value);

        /// <summary>
        /// Write-only property; the current value is read back through GetWorkObject (DispId 34).
        /// </summary>
        [DispId(6)]
        System.String WorkObject
        {
            set;
        }

        [DispId(7)]
        void PrintPage(
                        [In] Int32 hPrintDC,
                        [In] Int32 nClipLeft,
                        [In] Int32 nClipTop,
                        [In] Int32 nClipRight,
                        [In] Int32 nClipBottom,
                        [In] double resolution);




        //Работа с картой
        [DispId(8)]
        void Overview();

        /// <summary>
        /// Arguments are VARIANTs, so each can be any marshallable value, while GetParams returns
        /// concrete double and Int32 types.
        /// </summary>
        [DispId(9)]
        void PutParams(
                    [In] object scale,
                    [In] object la,
                    [In] object fi,
                    [In] object azimuth,
                    [In] object dataScale);

        [DispId(10)]
        void GetParams(
                    out double scale,
                    out Int32 la,
                    out Int32 fi,
                    out Int32 azimuth,
                    out Int32 sataScale);

        [DispId(11)]
        void Back();

        [DispId(12)]
        void PutVesselCenter([In]double lon, [In]double lat, [In]double course, [In]double speed);




        //Конвертация
        [DispId(13)]
        void Dev2GeoNorm([In] Int32 x, [In] Int32 y, out Int32 fi, out Int32 la);

        [DispId(14)]
        void Dev2Geo([In] Int32 x, [In] Int32 y, out double lat, out double lon);

        [DispId(15)]
        void GeoNorm2Dev([In] Int32 fi, [In] Int32 la, out Int32 x, out Int32 y);

        [DispId(16)]
        void Geo2Dev([In] double lat, [In] double lon, out Int32 x, out Int32 y);




        //Презентационная библиотека
        [DispId(17)]
        void PutPresentationParam([In] PresentationParamType index, [In] object value);

        [DispId(18)]
        object GetPresentationParam([In] PresentationParamType index);




        /// <summary>
        /// Each accessor repeats the property's DispId 19, and RegTopic does the same with 20.
        /// </summary>
        [DispId(19)]
        string Name
        {
            [DispId(19)]
            get;
            [DispId(19)]
            set;
        }

        [DispId(20)]
        string RegTopic
        {
            [DispId(20)]
            get;
            [DispId(20)]
            set;
        }

        [DispId(21)]
        void OverviewRect([In] double sw_lat, [In] double sw_lon, [In] double ne_lat, [In] double ne_lon);

        [DispId(22)]
        void SetPalette([In] Int32 newVal, [In] Int32 palette);

        [DispId(23)]
        void AddDatabase([In] string databaseName, [In, MarshalAs(UnmanagedType.IUnknown)]object pIGeoDatabase);

        /// <summary>
        /// Get-only property whose value comes back as a VARIANT.
        /// </summary>
        [DispId(24)]
        object _3DPoints 
        { 
            [DispId(24)]
            get; 
        }

        /// <summary>
        /// Returns a name string and hands the related database back as a raw IUnknown out
        /// parameter.
        /// </summary>
        [DispId(25)]
        string GetDataSetUnderPos([In] double lon, [In] double lat, [MarshalAs(UnmanagedType.IUnknown)] out object pIGeoDatabase);

        [DispId(26)]
        ScaleState GetScaleState([In] double lon, [In] double lat);

        [DispId(27)]
        void SetManualCenter([In] int x, [In] int y);

        [DispId(28)]
        void SearchMarinerObjects([In] Int32 la, [In] Int32 fi, [In] Int32 offset, out Object objectsArray);

        [DispId(29)]
        Object GetDataSetsUnderPos([In] double lon, [In] double lat);

        [DispId(30)]
        void MarkPosition([In] Double lon, [In] Double lat);

        [DispId(31)]
        void EnsureVisible([In] string satabaseName, [In] string datasetName);

        [DispId(32)]
        void Geo23D([In] double lat, [In] double lon, out double x, out double y);

        /// <summary>
        /// bMapMargins has a default of 0, so C# callers may omit it and 0 is passed.
        /// </summary>
        [DispId(33)]
        void DrawGrid([In, MarshalAs(UnmanagedType.IUnknown)] object pIGeoSymbolization,
                      [In, MarshalAs(UnmanagedType.IUnknown)] object pIGeoProjection,
                      [In] Int32 hDC,
                      [In] Int32 left,
                      [In] Int32 top,
                      [In] Int32 right,
                      [In] Int32 bottom,
                      [In] Int32 bMapMargins = 0);

        [DispId(34)]
        string GetWorkObject();

        [DispId(35)]
        string GetDataSetUnderPos2([In] Double lon, [In] Double lat, [MarshalAs(UnmanagedType.IUnknown)]out Object pIGeoDatabase);

        [DispId(36)]
        void Draw([In] DrawElementType element, [In, MarshalAs(UnmanagedType.IUnknown)] object pIGeoSymbolization, [In]object Canvas);

        /// <summary>
        /// Write-only; no getter is declared for the palette path.
        /// </summary>
        [DispId(37)]
        String PalettePathName
        {
            [DispId(37)]
            set;
        }

        /// <summary>
        /// set_DataSetFilter and get_DataSetFilter share DispId 38 as one put/get property keyed by
        /// database name.
        /// </summary>
        [DispId(38)]
        void set_DataSetFilter([In] string databaseName, [In] object filter);

        [DispId(38)]
        object get_DataSetFilter([In] string DatabaseName);

        [DispId(39)]
        void SetResolution([In] Int32 xResolutionDPM, [In] Int32 yResolutionDPM);

        [DispId(40)]
        void SetVessel([In] double lat, [In] double lon, [In] double COG, [In] double SOG, [In] double HDG, [In] double STW);

        /// <summary>
        /// PreserveSig stops the runtime from turning a failing HRESULT into an exception, and the
        /// HRESULT itself is returned as Int32, so callers must inspect every code, failures
        /// included.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig),DispId(41)]
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.Error)]
        Int32 IsOnScreen([In] Double lat, [In] Double lon);

        /// <summary>
        /// Passed by reference, so the VARIANT goes as a pointer and the server may change it in
        /// place.
        /// </summary>
        [DispId(42)]
        void InvalidateScene([In] ref object pvarLayers);

        [DispId(43)]
        void RedrawScene();

        [DispId(44)]
        void ClearScene();
    }
}
