// Stand-in for the chart engine's LorveDex.WeatherGeoDatabase type library (the weather database
// and the codes of its object and attribute classes), which ships with the engine and no registry
// serves. The weather graph (007) only passes these on, so the enums name no codes and the
// database declares no members.
using System.Runtime.InteropServices;

namespace LorveDex.WeatherGeoDatabase
{
	/// <summary>
	/// Object class codes of the weather database (the kind of weather object a series belongs to).
	/// </summary>
	public enum WeatherClassCodes
	{
	}

	/// <summary>
	/// Attribute class codes of the weather database (the value a series carries).
	/// </summary>
	public enum WeatherAttrClassCodes
	{
	}

	/// <summary>
	/// The weather database a fixed-point time series provider reads from.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface WeatherGeoDatabase
	{
	}
}
