// GeoMetrics.cs
using System;
using System.Runtime.InteropServices;
namespace LorveDex.GeoTypes
{
    /// <summary>
    /// Geometry in geographic coordinates: its kind and its polygons (one GeoPoint array each).
    /// </summary>
    public class GeoMetrics
    {
        private MapMetricsType m_egt;
        private GeoPoint[][] m_aPolygons = new GeoPoint[0][];

        public GeoMetrics(MapMetricsType egt)
        {
            m_egt = egt;
        }

        public MapMetricsType egt
        {
            get { return m_egt; }
        }

        public GeoPoint[][] aPolygons
        {
            get { return m_aPolygons; }
        }

        /// <summary>
        /// Reads cPolygons coverage polygons from a data set record and moves p past them. Each
        /// polygon is an Int32 point count followed by that many Int32 pairs La, Fi, in the same
        /// units as the record's cover rectangle.
        /// </summary>
        public void load_COV(ref IntPtr p, int cPolygons)
        {
            m_aPolygons = new GeoPoint[cPolygons][];
            for (int i = 0; i < cPolygons; i++)
            {
                int cPoints = Marshal.ReadInt32(p);
                p = new IntPtr(p.ToInt64() + 4);
                GeoPoint[] agpt = new GeoPoint[cPoints];
                for (int n = 0; n < cPoints; n++)
                {
                    agpt[n].La = Marshal.ReadInt32(p, 0);
                    agpt[n].Fi = Marshal.ReadInt32(p, 4);
                    p = new IntPtr(p.ToInt64() + 8);
                }
                m_aPolygons[i] = agpt;
            }
        }
    }
}
