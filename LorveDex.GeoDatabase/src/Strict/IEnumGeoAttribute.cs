/*
 * Declares a COM enumerator over IGeoAttribute objects shaped like the standard COM IEnum pattern:
 * Next, Skip, Reset and Clone, plus the owning object. Next, Skip and Reset return raw HRESULTs.
 * Clone and Owner throw on failure.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorveDex.GeoTypes;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase.Strict
{
	/// <summary>
	/// Описание интерфейса IEnumGeoAttribute.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComImport, 
	Guid("253F1306-4BA6-11D1-D0D3-D1C82DCCDDCF")]
	public interface IEnumGeoAttribute
	{
		/// <summary>
		/// The output array length comes from nItemsRequested. Read only nItemsFetched entries,
		/// because a shorter batch leaves the trailing slots unfilled.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Next(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			IGeoAttribute[] aIGeoAttributes,
			out int nItemsFetched);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Skip(int nItems);


		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Reset();


		/// <summary>
		/// Clone returns a separate enumerator of the same interface type.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Interface)]
		IEnumGeoAttribute Clone();


		Object Owner
		{
			[return: MarshalAs(UnmanagedType.IUnknown)]
			get;
		}

	};
}// namespace LorveDex.GeoDatabase.Strict
