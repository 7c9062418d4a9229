/*
 * Declares a COM enumerator over object relations. Next yields related objects as interfaces, and
 * NextGUID yields their GUIDs. Skip, Reset, Clone and an owner getter complete the standard
 * enumerator shape. Methods marked PreserveSig return raw HRESULTs, while Clone and Owner throw on
 * failure.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase.Strict
{
	/// <summary>
	/// Описание интерфейса IEnumGeoObjectRelations.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComImport, 
	Guid("253F1307-4BA6-11D1-D0D3-D1C82DCCDDCF")]
	public interface IEnumGeoObjectRelations
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Next(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			IGeoObject[] apIGeoObjects,
			out int pnItemsFetched);

		/// <summary>
		/// Works like Next but fills a Guid array, with its length again taken from
		/// nItemsRequested.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int NextGUID(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			Guid[] aGuids,
			out int pnItemsFetched);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Skip(int nItems);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Reset();


		[return: MarshalAs(UnmanagedType.Interface)]
		IEnumGeoObjectRelations Clone();


		/// <summary>
		/// Owner is marshaled as a bare IUnknown, so callers must cast it to whatever interface
		/// they need.
		/// </summary>
		Object Owner
		{
			[return: MarshalAs(UnmanagedType.IUnknown)]
			get;
		}

	};
}// namespace LorveDex.GeoDatabase.Strict
