// GeoRect.cs
using System;
using System.Runtime.InteropServices;
namespace LorveDex.GeoTypes
{
    /// <summary>
    /// Geographic rectangle between its south-west and north-east corners.
    /// The layout is shared with CMGBase.dll (the GeoCover list nodes hold it by value).
    /// </summary>
    [Serializable()]
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct GeoRect
    {
        public GeoPoint SW;
        public GeoPoint NE;

        /// <summary>
        /// A rectangle whose corners are crossed over; it covers nothing.
        /// </summary>
        public static readonly GeoRect Invalid = new GeoRect(double.MaxValue, double.MaxValue, -double.MaxValue, -double.MaxValue);

        public GeoRect(double laSW, double fiSW, double laNE, double fiNE)
        {
            SW.La = laSW;
            SW.Fi = fiSW;
            NE.La = laNE;
            NE.Fi = fiNE;
        }

        /// <summary>
        /// True if this rectangle lies completely inside the given coverage
        /// </summary>
        public bool ContainedIn(GeoCover gcv)
        {
            using (GeoCover gcvThis = new GeoCover(this))
            {
                return gcvThis.ContainedIn(gcv);
            }
        }
    }
}
