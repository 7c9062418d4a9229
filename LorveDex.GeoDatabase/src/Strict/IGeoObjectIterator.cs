/*
 * Declares a COM iterator over geo objects. It can be tuned with a priority index and a DispParams
 * filter, batches objects through Next and opens or closes projection streams by integer cookie.
 * Skip, Reset, Clone and the owning data set complete it. Members bind by vtable order.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;
using LorveDex.GeoTypes;
using LorveDex.GeoProjection;

namespace LorveDex.GeoDatabase.Strict
{
	/// <summary>
	/// Описание интерфейса IGeoObjectIterator.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport,
	ComVisible(false),
	Guid("253F130A-4BA6-11D1-D0D3-D1C82DCCDDCF")]
	public interface IGeoObjectIterator
	{
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int SetObjectPriorityIndex(int indexCookie, int flags);

		/// <summary>
		/// The marshaler is named by a type string, not by typeof. Renaming or moving
		/// DispParams.Marshaler, or its assembly, fails only at runtime. The int return carries the
		/// raw HRESULT.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int SetVariantFilter(
			[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "LorveDex.ComTypes.DispParams+Marshaler, LorveDex.GeoTypes")]
			DispParams dispParams);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Next(
			[In]int ItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			IGeoObject[] pIGeoObject,
			out int ItemsFetched);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Skip(int Items);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Reset();


		[return: MarshalAs(UnmanagedType.Interface)]
		IGeoObjectIterator Clone();


		/// <summary>
		/// The projection goes in as an interface and the RECT by reference. The out parameter
		/// streamCookie returns an integer handle for the stream.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int	CreateProjectionStream(
			[In]
			GeoProjection.Strict.IGeoProjection pIGeoProjection,
			[In]ref RECT rcRgn,
			out int streamCookie);

		/// <summary>
		/// Takes an integer stream cookie, the same kind CreateProjectionStream returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int ReleaseProjectionStream(int streamCookie);

		IGeoDataSet Owner
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

	};

}// namespace LorveDex.GeoDatabase.Strict
