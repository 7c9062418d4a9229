/*
 * Declares a COM enumerator over danger objects in the Next, Skip, Reset, Clone pattern, plus
 * getters for distances and bearings and for sectors.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LorveDex.SafeNav.Strict
{
    [ComImport()]
    [Guid("4DFC3F56-8239-11D3-9101-00105A1FEC4B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]   //IUnknown
    [ComVisible(false)]
    public interface
    IEnumDangerObjects
    {
        /// <summary>
        /// Fills up to cItemsRequested entries of apIDangerObjects, which must hold at least that
        /// many, and reports the real count in pcItemsFetched; a short batch comes back as a
        /// success code in the int rather than as an exception.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Next
        (
          Int32 cItemsRequested, 
          [Out, MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.Interface)] IDangerObject[] apIDangerObjects, 
          out Int32 pcItemsFetched
        );


        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Skip(Int32 cItems);


        [return: MarshalAs(UnmanagedType.Error)]
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reset();

        /// <summary>
        /// Clone lacks PreserveSig, so a failing HRESULT becomes an exception.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IEnumDangerObjects Clone();

        /// <summary>
        /// Untyped object properties such as this one and varSectors marshal as VARIANT, so callers
        /// must check the runtime type of the value they get.
        /// </summary>
        object DistancesAndBearings
        {
            get;

        }

        Sector[] Sectors
        {
            [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.SafeNav.Sector+Marshaler")]
            get;
        }

        Object varSectors
        {
            get;
        }
    }
}
