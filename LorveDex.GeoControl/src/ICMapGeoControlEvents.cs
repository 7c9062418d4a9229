/*
 * Exposes the map control's seven COM source events as .NET events. ComEventInterface ties them to
 * the _ICMapGeoControlEvents sink and its EventProvider type.
 */
namespace LorveDex.GeoControl
{
	using System.Runtime.InteropServices;
	using Handlers = EventHandlers.ICMapGeoControlEvents;

	[ComVisible(false),
		ComEventInterface(typeof(_ICMapGeoControlEvents), 
			typeof(__ICMapGeoControlEvents.EventProvider)),
		TypeLibType(TypeLibTypeFlags.FHidden)
	]
	public interface ICMapGeoControlEvents
	{
		event Handlers.ehMouseAction MouseAction;
		event Handlers.ehSelfDraw SelfDraw;
		event Handlers.ehViewChanged ViewChanged;
		event Handlers.ehAntigrounding Antigrounding;
		event Handlers.ehKeyAction KeyAction;
		event Handlers.ehFrameAction FrameAction;
		event Handlers.ehNotify Notify;
	}
}
