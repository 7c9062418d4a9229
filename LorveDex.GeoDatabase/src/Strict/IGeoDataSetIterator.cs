/*
 * Declares a COM iterator over data sets. A region-and-scale filter or a region-and-level filter
 * narrows the results, and the iterator yields them as GUIDs or as IGeoDataSet interfaces. Skip,
 * Reset, Clone and the owning database complete it. Because binding is by vtable slot, every
 * member must keep its declared position.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;
using LorveDex.GeoTypes;

namespace LorveDex.GeoDatabase.Strict
{
	/// <summary>
	/// Описание интерфейса IGeoDataSetIterator.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
	ComImport,
	Guid("253F1309-4BA6-11D1-D0D3-D1C82DCCDDCF")]
	public interface IGeoDataSetIterator
	{
		/// <summary>
		/// GeoCover crosses the boundary through GeoCover.Marshaler, a custom marshaler. The scale
		/// bounds are unsigned.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int SetMetricsFilter(
			[In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(GeoCover.Marshaler))]
			GeoCover gcvRegion,
			[In]uint dwScaleMin,
			[In]uint dwScaleMax);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Next(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			Guid[] aGuids,
			out int nItemsFetched);

		/// <summary>
		/// Same batching as Next, but each slot receives an IGeoDataSet interface instead of a
		/// GUID.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int NextIGeoDataSet(
			[In]int nItemsRequested,
			[Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]
			IGeoDataSet[] aIGeoDataSets,
			out int nItemsFetched);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Skip(int nItems);

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int Reset();


		[return: MarshalAs(UnmanagedType.Interface)]
		IGeoDataSetIterator Clone();


		IGeoDatabase Owner
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}


		/// <summary>
		/// SetLevelsFilter is declared after Owner, so it sits in the last vtable slot and must
		/// stay there. It takes the same GeoCover region as SetMetricsFilter, but bounds the
		/// results by signed level IDs instead of scales.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.Error)]
		int SetLevelsFilter(
			[In, MarshalAs(UnmanagedType.CustomMarshaler,
			MarshalTypeRef = typeof(GeoCover.Marshaler))]GeoCover gcvRegion,
		[In]int idLevelMin,
		[In]int idLevelMax);

	};
}// namespace LorveDex.GeoDatabase.Strict
