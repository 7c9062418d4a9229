/*
 * Declares COM-imported IUnknown interfaces that bind managed code to a native presentation
 * engine. IGeoPresentation lists symbolizations for a topic GUID, creates an IGeoSymbolization
 * from a name and resolution, and creates an IGeoDraw. IGeoSymbolization draws single objects,
 * query results or data sets onto a CMGEOCANVAS, reports symbol size, offset and Z priority, and
 * brackets work with the Init/Exit and InitPostprocess/ExitPostprocess pairs.
 * IGeoPresentationPalette builds a palette handle for one PaletteType value. DispParams and
 * MapMetrics arguments go through custom marshalers found by assembly-qualified name, so that
 * assembly must load under exactly that name.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using LorveDex.ComTypes;
using LorveDex.GeoDatabase;

namespace LorveDex.GeoPres
{
    /// <summary>
    /// The main interface for generating visual representations from GeoDatabase objects. It creates two interpreter objects that provide the actual presentations.
    /// </summary>
    [Guid("3FC20120-B784-11D1-8E21-00A024133A16")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IGeoPresentation
    {
        /// <summary>
        /// The Guid is passed by reference, so the native side receives a pointer to it; the
        /// returned IEnumString enumerates strings for that topic.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumString EnumSymbolizations([In] ref Guid TopicId);

        /// <summary>
        /// SymbName is marshalled as an ANSI LPStr, so characters outside the system code page can
        /// change on the way to the native side.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IGeoSymbolization CreateSymbolization([In] ref Guid TopicId,
            [MarshalAs(UnmanagedType.LPStr), In]
            string SymbName,
            [In] ref Point Resolution);

        /// <summary>
        /// The result is marshalled as an interface pointer and gives access to the Display, Play
        /// and isoline methods declared on IGeoDraw.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IGeoDraw CreateGeoDraw();
    }

    /// <summary>
    /// As an IUnknown interface, member order fixes the vtable slots, so members must not be
    /// inserted or reordered. None of these methods use PreserveSig, so a failing HRESULT from the
    /// native side is raised as an exception by the interop layer instead of being returned.
    /// </summary>
    [Guid("3FC20121-B784-11D1-8E21-00A024133A16")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IGeoSymbolization
    {
        /// <summary>
        /// Draws one object; the canvas is passed by reference and marked In, so the native side
        /// reads it through a pointer and no changes are copied back.
        /// </summary>
        void Draw([In, MarshalAs(UnmanagedType.Interface)]
	        IGeoObject pIGeoObject,
            [In] ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Same canvas and DispParams as Draw, but the objects to draw come from a database query
        /// instead of a single object.
        /// </summary>
        void QueryDraw([In, MarshalAs(UnmanagedType.Interface)]
	        IGeoDatabaseQuery pIGeoDatabaseQuery,
            [In] ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Same pattern as Draw, with a whole data set as the source of objects.
        /// </summary>
        void DrawDataSet([In, MarshalAs(UnmanagedType.Interface)]
	        IGeoDataSet pIGeoDataSet,
            [In] ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Takes the same inputs as QueryDraw but returns an enumerator of visible objects instead
        /// of drawing them.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumVisibleObjects GetVisibleObjects([In, MarshalAs(UnmanagedType.Interface)]
	        IGeoDatabaseQuery pIGeoDatabaseQuery,
            [In] ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Draws a symbol chosen by index straight onto a device context, placed by MapMetrics and
        /// the transform matrix instead of a canvas.
        /// </summary>
        void DrawMetricsSymbol(int SymbolIdx, IntPtr hdc,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
            [In] ref CM2DTRAMSFORM pTransformMatrix,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// anPointsNum takes its length from PolyNum (index 4), so PolyNum must equal
        /// anPointsNum.Length; aPoints carries no size and must hold the sum of all counts, for
        /// example counts {3,4} need 7 points.
        /// </summary>
        void DrawSymbol(int SymbolIdx, IntPtr hdc,
            [In, MarshalAs(UnmanagedType.LPArray)]
	        Point[] aPoints,
            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]
	        int[] anPointsNum,
            [In]
            int PolyNum,
            [In] 
            ref CM2DTRAMSFORM pTransformMatrix,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Looks up the Z priority for a symbol index and returns it as a plain int.
        /// </summary>
        int GetSymbolZPriority(int SymbolIdx);

        /// <summary>
        /// The size comes back through the out parameter; System.Drawing.Size is two ints, so it
        /// maps onto a native SIZE.
        /// </summary>
        void GetSymbolSize(int SymbolIdx,
            IntPtr hdc,
            [In] ref CM2DTRAMSFORM pTransformMatrix,
            out Size size,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Align is a uint passed unchanged to the native side; the resulting offset comes back as
        /// a Point through the out parameter.
        /// </summary>
        void GetSymbolOffset(int SymbolIdx,
            IntPtr hdc,
            uint Align,
            [In] ref CM2DTRAMSFORM pTransformMatrix,
            out Point Offset,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Converts a size given in the symbology's TMM units into pixels.
        /// </summary>
        Size TMM2Pels(Size szTMM);

        /// <summary>
        /// bUseMetrics is marshalled as a 4-byte Win32 BOOL, so true arrives as a nonzero value.
        /// pIGeoObject has no MarshalAs and uses the default interface marshalling.
        /// </summary>
        void DrawMetrics(
            [In]
            IGeoObject pIGeoObject,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
            [In] 
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams,
            [In, MarshalAs(UnmanagedType.Bool)]
            bool bUseMetrics);

        /// <summary>
        /// The array length comes from NumberOfQueries (index 1), so the count must not be larger
        /// than the array.
        /// </summary>
        void QueryDrawExt([In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
	        IGeoDatabaseQuery[] ppIGeoDatabaseQuery,
            [In]
            int NumberOfQueries,
            [In] 
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Same layout as QueryDrawExt, but the count here is declared uint.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumVisibleObjects GetVisibleObjectsExt(
            [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
            IGeoDatabaseQuery[] ppIGeoDatabaseQuery,
            [In] 
            uint NumberOfQueries,
            [In] 
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// InitPostprocess, the Postprocess calls and ExitPostprocess share the same canvas and
        /// dispParams.
        /// </summary>
        void InitPostprocess([In] 
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// hRegion is a native region handle carried as IntPtr, so its width follows the process
        /// bitness; pIGeoObject uses default interface marshalling.
        /// </summary>
        void Postprocess(int dwFlags, int lSymbolIdx, IGeoObject pIGeoObject,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
            [In]
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams,
            [In] IntPtr hRegion);

        /// <summary>
        /// Takes the same canvas and DispParams given to InitPostprocess, closing the postprocess
        /// sequence.
        /// </summary>
        void ExitPostprocess([In]
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// The IntPtr returned by Init is meant to be passed back as pLocalParams to Exit on the
        /// same canvas; drawing events that return SKIP bypass this Init/Exit pair.
        /// </summary>
        IntPtr Init([In]
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// pLocalParams is a plain pointer value; marshalling neither copies nor frees the memory
        /// it points to, it only hands the address back.
        /// </summary>
        void Exit([In]
            ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams,
            IntPtr pLocalParams);

        /// <summary>
        /// The only parameter is DispParams, so the command and all of its arguments travel inside
        /// it.
        /// </summary>
        void DoCommand([In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        /// <summary>
        /// Same signature as DoCommand; everything the native side receives comes through
        /// dispParams.
        /// </summary>
        void UnDoCommand([In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);
    }

    /// <summary>
    /// Palette setup is a separate IUnknown interface with its own GUID, so its two members keep
    /// their own vtable order.
    /// </summary>
    [Guid("2AE61B9C-9BD0-489D-BEAE-935AB20513B4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IGeoPresentationPalette
    {
        /// <summary>
        /// aUserColors takes its length from nNumUserColors (index 4), so the count must match the
        /// array; the Optional parameters may be left out by late-bound callers.
        /// </summary>
        void CreatePalette(out
            IntPtr hPalette,
            PaletteType nPaletteIndex,
            [In, Optional] 
            IntPtr hDC,

            [In, Optional] 
            ref Point Resolution,
            [In, Optional] 
            int nNumUserColors,
            [In, Optional, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)]
	        int[] aUserColors);

        /// <summary>
        /// A string parameter without MarshalAs in a COM import interface is marshalled as a BSTR
        /// by default, in line with the bstr prefix of the name.
        /// </summary>
        void SetAppPalPathName(string bstrAppPalPathName);
    }
}
