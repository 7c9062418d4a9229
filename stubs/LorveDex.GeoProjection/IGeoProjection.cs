// Stand-in for the chart engine's LorveDex.GeoProjection type library (the map projection the engine
// draws and tests positions with), which ships with the engine and no registry serves. The parts
// only pass the projection on, so the interfaces declare no members.
using System.Runtime.InteropServices;

namespace LorveDex.GeoProjection
{
	/// <summary>
	/// A map projection between geographic positions and device coordinates.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoProjection
	{
	}

	namespace Strict
	{
		/// <summary>
		/// The same projection in the form whose methods return raw HRESULTs.
		/// </summary>
		[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
		public interface IGeoProjection
		{
		}
	}
}
