/*
 * Dual COM interface for an object inspector: objects are added one per call, and Alignment can
 * only be set.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport ,
		Guid("3BCAE4A3-DAFD-11d2-9BEF-0080ADB76CD2"),
		InterfaceType(ComInterfaceType.InterfaceIsDual)
	]
	public interface ICMapObjectInspector
	{
		[DispId(1)]
		void AddObject(
			[In]object value);

		[DispId(2)]
		int Alignment
		{
			set;
		}
	}
}
