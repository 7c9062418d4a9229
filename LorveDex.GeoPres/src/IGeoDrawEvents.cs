/*
 * Declares the COM event sinks a drawing component calls before and after each Z-priority layer,
 * and binds them to .NET events. The before-layer handler returns an IGeoDrawEventsResult; the
 * after-layer handler returns nothing.
 */
using System;
using System.Runtime.InteropServices;
using LorveDex.ComTypes;
using LorveDex.GeoDatabase;

namespace LorveDex.GeoPres
{
    [Guid("3FC20127-B784-11D1-8E21-00A024133A16")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IGeoDrawEvents
    {
        /// <summary>
        /// PreserveSig hands the handler's IGeoDrawEventsResult back as the return value instead of
        /// treating it as an HRESULT, so SKIP or BREAK reach the caller as values.
        /// </summary>
        [PreserveSig]
        [DispId(1)]
        IGeoDrawEventsResult BeforeZPriorityLayer(int hDC, int lZPriority);

        [DispId(2)]
        void AfterZPriorityLayer(int hDC, int lZPriority);
    }

    [Guid("3FC20128-B784-11D1-8E21-00A024133A16")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IGeoDrawEvents2
    {
        /// <summary>
        /// The dispatch id matches the older sink, but the device context arrives as IntPtr,
        /// keeping pointer width in 64-bit processes.
        /// </summary>
        [PreserveSig]
        [DispId(1)]
        IGeoDrawEventsResult BeforeZPriorityLayer(IntPtr hDC, int lZPriority);

        [DispId(2)]
        void AfterZPriorityLayer(IntPtr hDC, int lZPriority);
    }

    /// <summary>
    /// ComEventInterface routes these events through __IGeoDrawEvents.EventProvider to the
    /// _IGeoDrawEvents source interface.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IGeoDrawEvents), typeof(__IGeoDrawEvents.EventProvider))]
    public interface IGeoDrawEvents
    {
        event GeoPres.EventHandlers.IGeoDrawEvents.ehBeforeZPriorityLayer BeforeZPriorityLayer;
        event GeoPres.EventHandlers.IGeoDrawEvents.ehAfterZPriorityLayer AfterZPriorityLayer;
    }
}

namespace LorveDex.GeoPres.EventHandlers.IGeoDrawEvents
{
    [ComVisible(false)]
    public delegate IGeoDrawEventsResult ehBeforeZPriorityLayer(IntPtr hDC, int lZPriority);

    [ComVisible(false)]
    public delegate void ehAfterZPriorityLayer(IntPtr hDC, int lZPriority);
}
