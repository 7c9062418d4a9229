/*
 * Surfaces the inspector's single SelectObject COM event as a .NET event, through the
 * _ICMapObjectInspectorEvents sink.
 */
namespace LorveDex.GeoControl
{
	using System.Runtime.InteropServices;
	using Handlers = EventHandlers.ICMapObjectInspectorEvents;

	[ComVisible(false),
		ComEventInterface(typeof(_ICMapObjectInspectorEvents), 
			typeof(__ICMapObjectInspectorEvents.EventProvider))
	]
	public interface ICMapObjectInspectorEvents
	{
		event Handlers.ehSelectObject SelectObject;
	}
}
