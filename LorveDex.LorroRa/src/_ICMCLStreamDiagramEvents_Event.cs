/*
 * Exposes the stream diagram's MouseAction callback as a .NET event, with ComEventInterface
 * connecting subscriptions to the COM source interface.
 */
namespace LorveDex.LorroRa
{
    using System.Runtime.InteropServices;

    [ComVisible(false), ComEventInterface(typeof(_ICMCLStreamDiagramEvents), typeof(_ICMCLStreamDiagramEvents_EventProvider)), TypeLibType(0x10)]
    public interface _ICMCLStreamDiagramEvents_Event
    {
        event _ICMCLStreamDiagramEvents_MouseActionEventHandler MouseAction;
    }
}
