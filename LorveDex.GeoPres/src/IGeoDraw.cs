using System;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;
using LorveDex.GeoDatabase;

namespace LorveDex.GeoPres
{
    /// <summary>
    /// Indicates the results that may be returned by the IGeoDrawEvents interface events.<br/>
    /// ACCEPT - Successfully finishes, could return if no objects to draw<br/>
    /// SKIP - the execution skips the Init() and Exit() methods in the symbology<br/>
    /// </summary>
    public enum IGeoDrawEventsResult : int
    {
        ACCEPT = 0,
        SKIP = 1,
        /// <summary>
        /// Equal to the COM HRESULT E_ABORT, so the value crosses the COM boundary unchanged as a
        /// failure code; the unchecked cast is needed because 0x80004004 does not fit a signed int.
        /// </summary>
        BREAK = unchecked((int)0x80004004)
    }

    /// <summary>
    /// Types of object symbology.
    /// </summary>
    public enum PresentationType : int
    {
        S52 = 0,

        INT = 1
    }

    /// <summary>
    /// Version of S-52 symbology.
    /// </summary>
    public enum S52SymbologyType : int
    {
        /// <summary>
        /// "Traditional" S-52 dataset
        /// </summary>
        Traditional = 0,

        /// <summary>
        /// "Simplified" S-52 dataset
        /// </summary>
        Simplified = 1
    }

    /// <summary>
    /// Colour palettes supported by S-52.
    /// </summary>
    public enum PaletteType : int
    {
        Day = 0,
        DayBlackBack = 1,
        DayWhiteBack = 2,
        Dusk = 3,
        Night = 4
    }

    /// <summary>
    /// Member order must match the native vtable exactly; inserting, removing or reordering members
    /// here shifts every later slot and calls the wrong native method.
    /// </summary>
    [Guid("3FC20126-B784-11D1-8E21-00A024133A16")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport()]
    public interface IGeoDraw
    {
        /// <summary>
        /// Flags is read and written as a whole; ModifyFlags clears the dwRemove bits and sets the
        /// dwAdd bits in a single call.
        /// </summary>
        int Flags { get; set; }
        void ModifyFlags(int dwRemove, int dwAdd);

        /// <summary>
        /// PreserveSig hands back the raw HRESULT as the int result instead of throwing, so a
        /// failing Play does not raise an exception and the caller must check the value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Error)]
        int Play([In] ref CMGEOCANVAS pCanvas,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams);

        void Clear();

        /// <summary>
        /// PreserveSig hands back the raw HRESULT as the result instead of throwing, so a failing
        /// Display does not raise an exception and the caller must check the value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
        HRESULT Display(int dwFlags,
            [In, MarshalAs(UnmanagedType.Interface)]
	        IGeoObject pIGeoObject,
            int ZPriority,
            [In, MarshalAs(UnmanagedType.Interface)]
	        IGeoSymbolization pIGeoSymbolization,
            int SymbolIdx,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
	        [In] ref CM2DTRAMSFORM pTransformMatrix,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        DispParams dispParams,
            IntPtr hRegion);

        void AddClippingRegion(IntPtr hRegion);
        IIsoline CreateIsolines();
    }

    /// <summary>
    /// As an IUnknown interface, member order fixes the vtable layout, so the property accessors of
    /// Shear must stay last.
    /// </summary>
    [Guid("9C8EDA7E-4FE9-11D3-A9BA-00105A1FEBD3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IIsoline
    {
        /// <summary>
        /// Returns the value range the object covers inside the region given by mapMetrics through
        /// the two out parameters.
        /// </summary>
        void ObjectInRegion([In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
            [In, MarshalAs(UnmanagedType.Interface)]
	        IGeoObject pIGeoObject,
            out double dMinVal,
            out double dMaxVal);

        void ObjectInsideShear([In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
            [In, MarshalAs(UnmanagedType.Interface)]
	        IGeoObject pIGeoObject);

        /// <summary>
        /// dMostMinVal and dLeastMaxVal come back through out parameters and need no initial value
        /// from the caller.
        /// </summary>
        void ObjectValues([In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+InMarshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]
	        MapMetrics mapMetrics,
            [In, MarshalAs(UnmanagedType.Interface)]
	        IGeoObject pIGeoObject,
            out double dMostMinVal,
            out double dLeastMaxVal);

        double Shear { get; set; }
    }
}
