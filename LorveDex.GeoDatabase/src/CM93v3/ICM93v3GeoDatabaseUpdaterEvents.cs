/*
 * Declares a COM callback interface with paired start and end notifications for updating. Each
 * notification carries the sender as IUnknown. Both methods return a raw HRESULT, and their vtable
 * order must match the native declaration.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase.CM93v3
{
    /// <summary>
    /// Описание интерфейса ICM93v3GeoDatabaseUpdaterEvents.
    /// </summary>
    [ComVisible(false),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    ComImport,
    Guid("253F1356-4BA6-11D1-D0D3-D1C82DCCDDCF")]
    public interface ICM93v3GeoDatabaseUpdaterEvents
    {
        /// <summary>
        /// PreserveSig lets an implementation return its HRESULT directly instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Error)]
        int StartOfUpdating(
            [In, MarshalAs(UnmanagedType.IUnknown)]
            object punkSender);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.Error)]
        int EndOfUpdating(
            [In, MarshalAs(UnmanagedType.IUnknown)]
            object punkSender);
    };

}// namespace LorveDex.GeoDatabase.CM93v3
