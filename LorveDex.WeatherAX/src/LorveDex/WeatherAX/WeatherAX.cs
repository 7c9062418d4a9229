/*
 * Declares the managed event side of a COM control. _IWeatherGraphEvents is the dispatch source
 * interface. The runtime routes handlers added through the hidden _IWeatherGraphEvents_Event
 * interface to it by way of the provider type named in the ComEventInterface attribute.
 */
namespace LorveDex.WeatherAX
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Dispinterface for _IWeatherGraphEvents
    /// </summary>
    [ComImport()]
    [Guid("F9F98A2D-DDAD-48A2-AE15-AF30C381DF93")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IWeatherGraphEvents
    {
        /// <summary>
        /// DispId 1 is the number the control invokes through IDispatch to raise this event.
        /// </summary>
        [DispId(1)]
        void MouseAction([In()] double dDate);
    }
    
    /// <summary>
    /// _IWeatherGraphEvents_Event
    /// </summary>
    [ComEventInterface(typeof(_IWeatherGraphEvents), typeof(_IWeatherGraphEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _IWeatherGraphEvents_Event
    {
        
        event _IWeatherGraphEvents_MouseActionEventHandler MouseAction;
    }
    
    /// <summary>
    /// _IWeatherGraphEvents_MouseActionEventHandler
    /// </summary>
    [ComVisible(false)]
    public delegate void _IWeatherGraphEvents_MouseActionEventHandler([In()] double dDate);
}
