using System;
using System.Runtime.InteropServices;

namespace LorveDex.GeoPres
{
    /// <summary>
    /// The drawing surface a symbolization draws on, passed by reference to the engine.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CMGEOCANVAS
    {
    }

    /// <summary>
    /// The 2D transform from metrics coordinates to device coordinates, passed by reference to the
    /// engine.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CM2DTRAMSFORM
    {
    }

    /// <summary>
    /// Enumerator of the objects a symbolization found visible on a canvas.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEnumVisibleObjects
    {
    }
}
