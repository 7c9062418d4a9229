/*
 * Declares a COM dispatch event interface and the managed event interface through which .NET code
 * subscribes to its two callbacks.
 */
namespace LorveDex.UpdateAdmin
{

    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The COM source invokes these through IDispatch by DispId, so the DispId values must match
    /// the source's type library.
    /// </summary>
    [ComImport, Guid("F0D3114F-D6F0-11D2-8DBC-008048C219D3"), TypeLibType(TypeLibTypeFlags.FDispatchable), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IVisUpdatesXEvents
    {
        [DispId(1)]
        void GoToFrame([In, MarshalAs(UnmanagedType.BStr)] string guidDS, [In, MarshalAs(UnmanagedType.BStr)] string guidOB, [In] int xSW, [In] int ySW, [In] int xNE, [In] int yNE);
        [DispId(2)]
        void SelChanged();
    }

    [ComVisible(false)]
    public delegate void _IVisUpdatesXEvents_SelChangedEventHandler();
    /// <summary>
    /// ComEventInterface has the runtime route subscriptions on these events to the named provider,
    /// which connects a sink for the dispatch interface.
    /// </summary>
    [ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden), ComEventInterface(typeof(_IVisUpdatesXEvents), typeof(_IVisUpdatesXEvents_EventProvider))]
    public interface _IVisUpdatesXEvents_Event
    {
        event _IVisUpdatesXEvents_GoToFrameEventHandler GoToFrame;
        event _IVisUpdatesXEvents_SelChangedEventHandler SelChanged;
    }
}
