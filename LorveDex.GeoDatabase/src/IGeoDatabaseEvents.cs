using System;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;

namespace LorveDex.GeoDatabase
{
	/// <summary>
	/// Source interface of the database's change notifications.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface _IGeoDatabaseEvents
	{
		void BeforeChange(
			[In, MarshalAs(UnmanagedType.IUnknown)] object punkSender,
			[In, MarshalAs(UnmanagedType.Interface)] IEnumGUID pIEnumGUID);

		void AfterChange([In, MarshalAs(UnmanagedType.IUnknown)] object punkSender);
	}

	/// <summary>
	/// .NET events of _IGeoDatabaseEvents, advised through the connection point on the first handler.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComEventInterface(typeof(_IGeoDatabaseEvents), typeof(__IGeoDatabaseEvents.EventProvider))]
	public interface IGeoDatabaseEvents
	{
		event EventHandlers.IGeoDatabaseEvents.ehBeforeChange BeforeChange;
		event EventHandlers.IGeoDatabaseEvents.ehAfterChange AfterChange;
	}

	/// <summary>
	/// A query filter's verdict on an object, ordered from the loosest to the strictest: ACCEPT
	/// keeps the object, SKIP leaves it out, BREAK ends the query.
	/// </summary>
	public enum GDBQueryFilterResult : int
	{
		ACCEPT = 0,
		SKIP = 1,
		BREAK = 2
	}

	/// <summary>
	/// Source interface of a query filter: the query asks it about each object.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface _IGeoDatabaseQueryFilter
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
		GDBQueryFilterResult CheckGeoObject(
			[In, MarshalAs(UnmanagedType.IUnknown)] object punkSender,
			[In, MarshalAs(UnmanagedType.Interface)] IGeoObject pIGeoObject);
	}

	/// <summary>
	/// .NET event of _IGeoDatabaseQueryFilter; the handlers' verdicts are merged into one.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComEventInterface(typeof(_IGeoDatabaseQueryFilter), typeof(__IGeoDatabaseQueryFilter.EventProvider))]
	public interface IGeoDatabaseQueryFilter
	{
		event EventHandlers.IGeoDatabaseQueryFilter.ehCheckGeoObject CheckGeoObject;
	}

	/// <summary>
	/// Source interface of an object iterator's notifications around each priority layer.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface _IGeoObjectIteratorEvents
	{
		void PreprocessZPriorityLayer([In, MarshalAs(UnmanagedType.IUnknown)] object punkSender, [In] int PriLayerNum);

		void PostprocessZPriorityLayer([In, MarshalAs(UnmanagedType.IUnknown)] object punkSender, [In] int PriLayerNum);
	}

	/// <summary>
	/// .NET events of _IGeoObjectIteratorEvents.
	/// </summary>
	[ComVisible(false)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ComEventInterface(typeof(_IGeoObjectIteratorEvents), typeof(__IGeoObjectIteratorEvents.EventProvider))]
	public interface IGeoObjectIteratorEvents
	{
		event EventHandlers.IGeoObjectIteratorEvents.ehProcessZPriorityLayer PreprocessZPriorityLayer;
		event EventHandlers.IGeoObjectIteratorEvents.ehProcessZPriorityLayer PostprocessZPriorityLayer;
	}
}// namespace LorveDex.GeoDatabase
