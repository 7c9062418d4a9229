/*
 * Declares a COM interface bound by IID through an IUnknown vtable. It connects and disconnects a
 * sender object, switches updating on or off, exposes a storage object and reads or writes
 * properties keyed by integer. The runtime calls each member by its vtable slot in declaration
 * order, so members must not be reordered, inserted or removed.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using LorveDex.ComTypes;
using LorveDex.GeoTypes;
using LorveDex.GeoProjection;


namespace LorveDex.GeoDatabase.CM93v3
{
	/// <summary>
	/// Описание интерфейса ICM93v3GeoDatabaseInternal.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport, Guid("253F1355-4BA6-11D1-D0D3-D1C82DCCDDCF")]
	public interface ICM93v3GeoDatabaseInternal
	{

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Connect([In, MarshalAs(UnmanagedType.Interface)] object punkSender);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Disconnect([In, MarshalAs(UnmanagedType.Interface)] object punkSender, [In] uint uCookie);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int UseUpdating([In, MarshalAs(UnmanagedType.Bool)] bool blUseUpdating);

		LorveDex.ComTypes.IStorage Storage
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int put_Property([In]int idProperty, [In, MarshalAs(UnmanagedType.Struct)]Object valProperty);

		/// <summary>
		/// This getter has no PreserveSig, unlike put_Property: a failing HRESULT is thrown as an
		/// exception and the value comes back as a VARIANT.
		/// </summary>
		[return: MarshalAs(UnmanagedType.Struct)]
		Object get_Property([In]int idProperty);

	};
}// namespace LorveDex.GeoDatabase.CM93v3
