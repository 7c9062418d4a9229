/*
 * Round-trips MapMetrics through its custom marshalers. FilledByEngine marshals an empty instance
 * to native memory, lets FillArea write a one-polygon area into it as the engine would, marshals
 * it back into the same instance and cleans up the native block. The tests then read the geometry,
 * dispose it, read native data with the non-finalized marshaler, and leave undisposed copies to
 * the finalizer.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using LorveDex;
using Xunit;

namespace GeoTypes.Tests
{
    public class MapMetricsTests
    {
        // The engine's side: an area of one polygon (3 points, one chain) written into the
        // native data the marshaler hands over, in malloc'ed buffers the engine's clear frees.
        static void FillArea(IntPtr p)
        {
            int ptr = IntPtr.Size;
            // Native layout: the type int at 0, the cover rectangle at 8, an int count at 24, then
            // three pointers. With 8-byte pointers, anPolyPoints is at 28, aPolygons at 36 and
            // aPoints at 44.
            int ppc = 8, anPolyPoints = ppc + 20, aPolygons = anPolyPoints + ptr, aPoints = aPolygons + ptr;
            // A chain holds two ints, its rectangle at 8 and further fields, 48 bytes in all. A
            // polygon holds an int, a chain pointer, and its rectangle right after that pointer.
            int cbChain = 8 + 16 + 16 + 8, cbPolygon = 4 + ptr + 16;
            Marshal.WriteInt32(p, 0, (int)MapMetricsType.egtArea);
            WriteRect(p, ppc, 1, 2, 30, 40);
            Marshal.WriteInt32(p, ppc + 16, 1);
            IntPtr counts = Marshal.AllocHGlobal(4);
            Marshal.WriteInt32(counts, 3);
            Marshal.WriteIntPtr(p, anPolyPoints, counts);
            IntPtr points = Marshal.AllocHGlobal(3 * 8);
            // The six ints are three (x, y) points, (1,2), (30,2) and (1,40), whose bounds are the
            // cover rectangle 1,2 to 30,40.
            Marshal.Copy(new[] { 1, 2, 30, 2, 1, 40 }, 0, points, 6);
            Marshal.WriteIntPtr(p, aPoints, points);
            IntPtr chain = Marshal.AllocHGlobal(cbChain);
            Marshal.WriteInt32(chain, 0, 3);
            Marshal.WriteInt32(chain, 4, 0);
            WriteRect(chain, 8, 1, 2, 30, 40);
            IntPtr polygon = Marshal.AllocHGlobal(cbPolygon);
            Marshal.WriteInt32(polygon, 0, 1);
            Marshal.WriteIntPtr(polygon, 4, chain);
            WriteRect(polygon, 4 + ptr, 1, 2, 30, 40);
            Marshal.WriteIntPtr(p, aPolygons, polygon);
        }

        static void WriteRect(IntPtr p, int offset, int x1, int y1, int x2, int y2)
        {
            // Writes the four edges as consecutive ints at p + offset; ToInt64 keeps the address
            // arithmetic correct with 64-bit pointers.
            Marshal.Copy(new[] { x1, y1, x2, y2 }, 0, new IntPtr(p.ToInt64() + offset), 4);
        }

        static MapMetrics FilledByEngine()
        {
            MapMetrics mm = new MapMetrics();
            ICustomMarshaler m = MapMetrics.Marshaler.GetInstance(null);
            // The order matters: FillArea needs the block this call returns, and the read-back
            // must come before CleanUpNativeData releases it.
            IntPtr p = m.MarshalManagedToNative(mm);
            FillArea(p);
            // The returned object is ignored; the assertions show that the geometry is read into
            // mm itself.
            m.MarshalNativeToManaged(p);
            m.CleanUpNativeData(p);
            return mm;
        }

        [Fact]
        public void ReadGeometryAndFree()
        {
            MapMetrics mm = FilledByEngine();
            Assert.Equal(MapMetricsType.egtArea, mm.egt);
            MapMetrics.PolyPolygon_t ppg = mm.polyPolygon;
            Assert.Equal(new RECT(1, 2, 30, 40), ppg.rcCover);
            Assert.Equal(new[] { 3 }, ppg.anPolyPoints);
            Assert.Equal(new[] { new Point(1, 2), new Point(30, 2), new Point(1, 40) }, ppg.aPoints);
            MapMetrics.PolyPolygon_t.Polygon polygon = ppg.aPolygons[0];
            Assert.Equal(new RECT(1, 2, 30, 40), polygon.rcCover);
            Assert.Equal(3, polygon.aChains[0].nPoints);
            Assert.Equal(new RECT(1, 2, 30, 40), polygon.aChains[0].rcCover);
            Assert.Null(mm.point);
            mm.Dispose();
            // After Dispose the per-polygon point counts read back as empty.
            Assert.Empty(mm.polyPolygon.anPolyPoints);

            // Built from a single point, point.P and aPoints both hold that point.
            MapMetrics pt = new MapMetrics(new Point(5, 6));
            Assert.Equal(new Point(5, 6), pt.point.P);
            Assert.Equal(new[] { new Point(5, 6) }, pt.aPoints);
        }

        [Fact]
        public void NonFinalizedCopyReadsEngineDataAndLeavesIt()
        {
            // The 64 bytes cover the last pointer field, which ends at 52 with 8-byte pointers.
            // Zeroing first leaves every field FillArea skips at zero.
            IntPtr p = Marshal.AllocHGlobal(64);
            for (int i = 0; i < 64; i += 4)
                Marshal.WriteInt32(p, i, 0);
            FillArea(p);
            // No MarshalManagedToNative call comes first; this marshaler reads native data it
            // never allocated.
            MapMetrics view = (MapMetrics)MapMetrics.MarshalerNonFinalized.GetInstance(null).MarshalNativeToManaged(p);
            Assert.Equal(new[] { new Point(1, 2), new Point(30, 2), new Point(1, 40) }, view.aPoints);
            Assert.Equal(3, view.polyPolygon.aPolygons[0].aChains[0].nPoints);
            view.Dispose();
            // Dispose on this copy leaves the values it has read in place.
            Assert.Equal(3, view.polyPolygon.aPolygons[0].aChains[0].nPoints);
        }

        [Fact]
        public void CollectedMetricsAreFreed()
        {
            // Fifty undisposed results become garbage. Collect, WaitForPendingFinalizers, then
            // Collect again makes their finalizers run, and the test passes if none of them fails.
            for (int i = 0; i < 50; i++)
                FilledByEngine();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
