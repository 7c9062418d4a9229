/*
 * Declares a COM interface that sets and gets one property, chosen by integer ID and passed as a
 * VARIANT. Both calls report failure through a returned HRESULT rather than an exception.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorveDex.GeoDatabase.CM93v3
{

    /// <summary>
    /// Описание интерфейса IGeoProperties.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComImport,
    Guid("253F130F-4BA6-11D1-D0D3-D1C82DCCDDCF")]
    public interface IGeoProperties
    {
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Error)]
        int set_Property(
            [In]int idProperty,
            [In]Object Value);

        /// <summary>
        /// The value comes back through an out parameter, so on a failing HRESULT it should not be
        /// relied on.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Error)]
        int get_Property(
            [In]int idProperty,
            out Object Value);

    };
}// namespace LorveDex.GeoDatabase.CM93v3
