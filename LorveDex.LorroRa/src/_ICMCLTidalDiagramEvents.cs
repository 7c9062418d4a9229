/*
 * Declares the IDispatch source interface through which the tidal diagram reports a date,
 * fractional hours and a tide height.
 */
namespace LorveDex.LorroRa
{
    using System.Runtime.InteropServices;

    [Guid("18DCE7D9-C445-4861-A15B-9190E638AE6D"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(0x1000)]
    public interface _ICMCLTidalDiagramEvents
    {
        [DispId(1)]
        void MouseAction([In] int Year, [In] int Month, [In] int Day, [In] double Hours, [In] double TideHeight);
    }
}
