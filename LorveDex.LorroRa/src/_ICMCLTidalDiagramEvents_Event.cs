/*
 * Exposes the tidal diagram's MouseAction callback as a .NET event bound to its COM source
 * interface by ComEventInterface.
 */
namespace LorveDex.LorroRa
{
    using System.Runtime.InteropServices;

    [ComVisible(false), TypeLibType(0x10), ComEventInterface(typeof(_ICMCLTidalDiagramEvents), typeof(_ICMCLTidalDiagramEvents_EventProvider))]
    public interface _ICMCLTidalDiagramEvents_Event
    {
        event _ICMCLTidalDiagramEvents_MouseActionEventHandler MouseAction;
    }
}
