/*
 * Declares the chart legend's dispatch interface. SetLegendData takes a dataset and a projection
 * as raw COM objects plus two integer values; the other members are read-only properties returning
 * strings, doubles and longs, each bound by its own DispId.
 */
namespace LorveDex.CMInfo {
	using System;
	using System.Runtime.InteropServices;
	
	[ComImport(), 
	 Guid("BC6AE086-7B0F-11D3-B219-0080ADB76CD2"), 
	 InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IXChartLegend {
				
		/// <summary>
		/// Both object parameters marshal as IUnknown, so any COM object can be passed; the two
		/// integers go through unchanged.
		/// </summary>
		[DispId(1)]
		void SetLegendData(
				[
					In(),
					MarshalAs(UnmanagedType.IUnknown)
				]
			object pIGeoDataSet,
				[
					In(),
					MarshalAs(UnmanagedType.IUnknown)
				]
			object pIGeoProjection, 
				[
					In()
				]
			int nGeoPointLa,
				[
					In()
				]
			int nGeoPointFi);
		
		[DispId(2)]
		string DepthUnits { get; }
		
		[DispId(3)]
		string HeightUnits { get; }
		
		[DispId(4)]
		string SoundingDatum { get; }
		
		[DispId(5)]
		string VerticalDatum { get; }
		
		[DispId(6)]
		string HorizontalDatum { get; }
		
		[DispId(7)]
		double EditionDate { get; }
		
		[DispId(8)]
		double UpdateDate { get; }
		
		[DispId(9)]
		long EditionNumber { get; }
		
		[DispId(10)]
		long UpdateNumber { get; }
		
		[DispId(11)]
		string SourceIDCode { get; }
		
		[DispId(12)]
		string BathymetricQuality { get; }
		
		[DispId(13)]
		double NonBathymetricQuality { get; }
		
		[DispId(14)]
		long DefaultScale { get; }
		
		[DispId(15)]
		string Projection { get; }
		
		[DispId(16)]
		double MagneticVariation { get; }
		
		[DispId(17)]
		string SourceProducingAgency { get; }
	}
}
