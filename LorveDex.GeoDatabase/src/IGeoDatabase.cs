using System;
using System.Runtime.InteropServices;

namespace LorveDex.GeoDatabase
{
	/// <summary>
	/// A chart database; the same object answers for its dictionary (IGeoDatabaseDictionary).
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoDatabase
	{
	}

	/// <summary>
	/// One dataset (chart cell) of a database.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoDataSet
	{
		IGeoDatabase Owner
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// One chart object of a dataset; ClassCode is its object class in the dictionary.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoObject
	{
		int ClassCode
		{
			get;
		}

		IGeoDataSet Owner
		{
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	/// <summary>
	/// One attribute of a chart object; ClassCode is its attribute class in the dictionary.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoAttribute
	{
		int ClassCode
		{
			get;
		}
	}

	/// <summary>
	/// A query over a database whose objects are drawn or listed.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IGeoDatabaseQuery
	{
	}
}// namespace LorveDex.GeoDatabase
