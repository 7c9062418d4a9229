/*
 * Declares the COM contract of a safety navigation component and the filter callbacks that go with
 * it. A caller configures it by setting a geo database, priority index, filter string or
 * parameters, query and safety filters, scale range, position and zone, then calls
 * EnumDangerObjects to get an enumerator of danger objects. _ISafetyNavigationFilter answers per
 * position and per geo object with ACCEPT or SKIP. ISafetyNavigationFilter and the delegates below
 * offer the same callbacks as .NET events returning bool.
 */
using LorveDex.GeoDatabase;
using LorveDex.GeoTypes;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LorveDex.SafeNav
{
    /// <summary>
    /// Members are bound by vtable slot, so their order here must match the native interface;
    /// moving or inserting a member shifts every later call onto the wrong slot.
    /// </summary>
    [ComImport()]
    [Guid("4DFC3F57-8239-11D3-9101-00105A1FEC4B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface
    ISafetyNavigation
    {
        /// <summary>
        /// Both getter and setter pass the database as a raw COM interface pointer.
        /// </summary>
        IGeoDatabase pIGeoDatabase
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            get;

            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        int hObjectPriorityIndex
        {
            set;
        }

        string bstrFilter
        {
            set;
        }

        System.Runtime.InteropServices.ComTypes.DISPPARAMS dsppFilter
        {
            [param: In]
            set;
        }

        _IGeoDatabaseQueryFilter pIGeoDatabaseQueryFilter
        {
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        _ISafetyNavigationFilter pISafetyNavigationFilter
        {
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        void put_ScaleRange(uint ulScaleMin, uint ulScaleMax);

        /// <summary>
        /// Position is read through this property but written through set_gptPosition, which passes
        /// the GeoPoint struct by reference.
        /// </summary>
        GeoPoint gptPosition
        {
            get;
        }

        void set_gptPosition([In] ref GeoPoint gptPos);

        /// <summary>
        /// With PreserveSig the HRESULT comes back as the int result instead of being thrown, so
        /// callers must check it for failure themselves.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int get_gpgZone
        (
          [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.GeoTypes.TGeoPolygon+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")] TGeoPolygon gpgZone
        );

        /// <summary>
        /// The custom marshaler is found by its assembly-qualified name, so the version and public
        /// key token must match the loaded GeoTypes assembly or the call fails when marshaling.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int put_gpgZone
        (
          [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.GeoTypes.TGeoPolygon+Marshaler, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")] TGeoPolygon  gpgZone
        );

        /// <summary>
        /// The returned HRESULT must show success before ppIEnumDangerObjects is used.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int EnumDangerObjects
        (
          [MarshalAs(UnmanagedType.Interface)] out Strict.IEnumDangerObjects ppIEnumDangerObjects
        );

        /// <summary>
        /// Without PreserveSig, a failing HRESULT from Flush is raised as an exception by the
        /// interop layer.
        /// </summary>
        void Flush();
    }

    /// <summary>
    /// Managed-only event form of the filter; its checks use delegates returning bool instead of
    /// SNFResult, and QueryCheckGeoObject reuses the geo database query filter's delegate type.
    /// </summary>
    [ComVisible(false)]
    public interface ISafetyNavigationFilter
    {
        event
        EventHandlers.ISafetyNavigationFilter.ehCheckPosition CheckPosition;

        event
        EventHandlers.ISafetyNavigationFilter.ehCheckGeoObject CheckGeoObject;

        event
        EventHandlers.ISafetyNavigationFilter.ehFlush Flush;

        event
        GeoDatabase.EventHandlers.IGeoDatabaseQueryFilter.ehCheckGeoObject QueryCheckGeoObject;
    }

    /// <summary>
    /// ACCEPT is 0 and SKIP is 1, and the filter methods return these values as their raw result,
    /// so the order must not change.
    /// </summary>
    public enum SNFResult
    {
        ACCEPT,
        SKIP,
    }

    /// <summary>
    /// Both check methods use PreserveSig, so the SNFResult value itself is the native return value
    /// rather than an HRESULT.
    /// </summary>
    [ComImport()]
    [Guid("4DFC3F54-8239-11D3-9101-00105A1FEC4B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]   //IUnknown
    [ComVisible(false)]
    public interface _ISafetyNavigationFilter
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        SNFResult CheckPosition
        (
            [In] ref GeoPoint gptPosition,
            [In, MarshalAs(UnmanagedType.Interface)] IGeoDataSet pIGeoDataSet,
            [In, MarshalAs(UnmanagedType.Interface)] LorveDex.GeoProjection.IGeoProjection pIGeoProjection
        );

        /// <summary>
        /// mm and gcvRegion use the non-finalized variants of their custom marshalers, while
        /// rcRegion is passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        SNFResult CheckGeoObject
        (
            [In, MarshalAs(UnmanagedType.Interface)] IGeoObject pIGeoObject,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.MapMetrics+MarshalerNonFinalized, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")] MapMetrics mm,
            [In, MarshalAs(UnmanagedType.Interface)] LorveDex.GeoProjection.IGeoProjection pIGeoProjection,
            [In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.GeoTypes.GeoCover+MarshalerNonFinalized, LorveDex.GeoTypes, Version=2.0.2.0, Culture=neutral, PublicKeyToken=6395808ab6ce9589")]  GeoCover gcvRegion,
            [In] RECT rcRegion
        );

        void Flush();
    }

    namespace EventHandlers.ISafetyNavigationFilter
    {
        /// <summary>
        /// Same parameters as _ISafetyNavigationFilter.CheckPosition, but the GeoPoint is taken by
        /// value and the answer is a bool.
        /// </summary>
        [ComVisible(false)]
        public delegate bool ehCheckPosition
        (
          GeoPoint gptPosition,
          IGeoDataSet pIGeoDataSet,
          LorveDex.GeoProjection.IGeoProjection pIGeoProjection
        );

        [ComVisible(false)]
        public delegate bool ehCheckGeoObject
        (
          IGeoObject pIGeoObject,
          MapMetrics mm,
          LorveDex.GeoProjection.IGeoProjection pIGeoProjection,
          GeoCover gcvRegion,
          RECT rcRegion
        );

        [ComVisible(false)]
        public delegate void ehFlush();
    }
}
