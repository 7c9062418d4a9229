/*
 * Maps the search object's single Action COM event to a .NET event, through the
 * _IFindInGeoDatabaseEvents sink.
 */
namespace LorveDex.GeoControl
{
	using System;
	using System.Runtime.InteropServices;
	using Handlers = EventHandlers.IFindInGeoDatabaseEvents;

	[ComVisible(false),
		ComEventInterface(
			typeof(_IFindInGeoDatabaseEvents), 
			typeof(__IFindInGeoDatabaseEvents.EventProvider))
	]
	public interface IFindInGeoDatabaseEvents
	{
		event Handlers.ehAction Action;
	}
}
