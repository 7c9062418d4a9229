/*
 * Handler signature for the stream MouseAction event; its parameters mirror the source interface
 * method one for one.
 */
namespace LorveDex.LorroRa
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _ICMCLStreamDiagramEvents_MouseActionEventHandler([In] int Year, [In] int Month, [In] int Day, [In] double Hours, [In] double Speed, [In] double Direction, [In] byte IsFlood);
}
