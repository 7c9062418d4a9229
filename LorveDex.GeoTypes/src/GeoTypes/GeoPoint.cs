// GeoPoint.cs
using System;
using System.Runtime.InteropServices;
namespace LorveDex.GeoTypes
{
    /// <summary>
    /// Geographic point: longitude La and latitude Fi in radians.
    /// The layout is shared with CMGBase.dll, which reads and writes it through ref parameters.
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct GeoPoint
    {
        public double La;
        public double Fi;
    }
}
