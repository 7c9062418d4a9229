// Stand-in for the chart engine's LorveDex.GeoDict2 type library (its unit convertor, which turns
// stored values into the units the user picked), which ships with the engine and no registry
// serves. The weather graph (007) only hands the convertor on, so the interface declares no members.
using System.Runtime.InteropServices;

namespace LorveDex.GeoDict2
{
	/// <summary>
	/// Converts values between units of measure.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IUnitConvertor
	{
	}
}
