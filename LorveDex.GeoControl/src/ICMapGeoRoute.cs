/*
 * Vtable-bound COM interface for a route. IsEmpty comes back as an int rather than a bool.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;

	[ComImport,
		Guid("75D11BA7-E9E8-4bca-AD22-06FBEAFC7E53"),
		InterfaceType(ComInterfaceType.InterfaceIsIUnknown)
	]
	public interface ICMapGeoRoute
	{
		int IsEmpty { get; }

		object GetSegmentCoverage(
			[In]int segIndex);

		void ResetHighlight();
	}
}
