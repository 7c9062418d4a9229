/*
 * Tests GeoCover, a cover of the globe made of latitude/longitude rectangles: its set operators,
 * comparisons, equality and hashing, how it merges its rectangle list, and how its native list is
 * freed. Covers built by the tests are released by Dispose or by the finalizer, while a list
 * handed over by the engine stays with the engine and is freed here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using LorveDex.GeoTypes;
using Xunit;

namespace GeoTypes.Tests
{
    public class GeoCoverTests
    {
        static GeoRect R(double la1, double fi1, double la2, double fi2)
        {
            return new GeoRect(la1, fi1, la2, fi2);
        }

        static double Area(GeoCover gcv)
        {
            // Sums the rectangles' areas, so it gives the cover's true area only while its
            // rectangles don't overlap.
            return gcv.Sum(r => (r.NE.La - r.SW.La) * (r.NE.Fi - r.SW.Fi));
        }

        [Fact]
        public void SetAlgebra()
        {
            using (GeoCover a = new GeoCover(R(0, 0, 0.2, 0.2)))
            using (GeoCover b = new GeoCover(R(0.1, 0.1, 0.3, 0.3)))
            {
                GeoCover union = a + b;
                // Each square is 0.2 by 0.2 (0.04) and they share 0.1 by 0.1 (0.01), so 0.04 +
                // 0.04 - 0.01 = 0.07.
                Assert.Equal(0.07, Area(union), 9);
                GeoRect grc;
                // The union isn't one rectangle, so it reports GCV_COMPLEX and hands back its
                // bounding box.
                Assert.Equal(GeoCover.GCV_CONTENT.GCV_COMPLEX, union.ToGeoRect(out grc));
                Assert.Equal(R(0, 0, 0.3, 0.3), grc);
                Assert.True(a * b == new GeoCover(R(0.1, 0.1, 0.2, 0.2)));
                Assert.Equal(0.03, Area(a - b), 9);
                // The symmetric difference is each square less the shared part: 0.03 + 0.03 =
                // 0.06.
                Assert.Equal(0.06, Area(a ^ b), 9);
                Assert.True(a + b == (a ^ b) + (a * b));

                GeoCover not = ~a;
                // The & operator answers whether two covers overlap; it doesn't build their
                // intersection.
                Assert.False(not & a);
                Assert.True(not + a == GeoCover.AllTheWorld);
                Assert.True(a & b);
                Assert.False(a & R(0.5, 0.5, 0.6, 0.6));
                Assert.True(a <= R(-1, -1, 1, 1));
                Assert.True(a >= R(0.05, 0.05, 0.1, 0.1));
                Assert.False(a >= R(0.05, 0.05, 0.25, 0.1));
                Assert.True(a * b <= union && !(union <= a));
                Assert.Equal(new[] { R(0.1, 0.1, 0.2, 0.2) }, (a * b).ToArray());
            }
        }

        [Fact]
        public void CoverMinusRectIsNotRectMinusCover()
        {
            using (GeoCover a = new GeoCover(R(0, 0, 0.2, 0.2)))
            {
                GeoRect left = R(0, 0, 0.1, 0.2);
                // Taking the left half away from a leaves its right half.
                Assert.Equal(new[] { R(0.1, 0, 0.2, 0.2) }, (a - left).ToArray());
                // The left half lies wholly inside a, so nothing is left of it.
                Assert.Empty((left - a).ToArray());
                // The subtraction builds a new cover and leaves a as it was.
                Assert.Equal(R(0, 0, 0.2, 0.2), a.Single());
            }
        }

        [Fact]
        public void ListIsKeptDisjointAndContentReported()
        {
            GeoCover gcv = new GeoCover(new[] { R(0, 0, 0.2, 0.1), R(0, 0.1, 0.2, 0.2), R(0.1, 0, 0.2, 0.2) });
            // The three overlapping pieces fill the square exactly, so they merge into a single
            // rectangle.
            Assert.Equal(1, gcv.cGeoRects);
            // an equal cover (another list) hashes alike, so it is found as a key
            Assert.Contains(new GeoCover(R(0, 0, 0.2, 0.2)), new HashSet<GeoCover> { gcv });
            GeoRect grc;
            Assert.Equal(GeoCover.GCV_CONTENT.GCV_SIMPLE, gcv.ToGeoRect(out grc));
            Assert.Equal(GeoCover.GCV_CONTENT.GCV_EMPTY, new GeoCover().ToGeoRect(out grc));
            // An invalid rectangle gives an empty cover, which tests false.
            Assert.False(new GeoCover(GeoRect.Invalid));
            // A rectangle of zero width covers nothing, so it equals the empty cover.
            Assert.True(new GeoCover() == new GeoCover(R(0.1, 0.1, 0.1, 0.2)));
        }

        [Fact]
        public void CoverHandedOverByEngineIsReadAndLeftToIt()
        {
            // the engine's list: one node, next pointer then rectangle
            IntPtr p = Marshal.AllocHGlobal(IntPtr.Size + 32);
            // A null next pointer ends the list after this node, and its four doubles follow the
            // pointer.
            Marshal.WriteIntPtr(p, IntPtr.Zero);
            Marshal.Copy(new[] { 0, 0, 0.2, 0.1 }, 0, p + IntPtr.Size, 4);
            GeoCover gcv = (GeoCover)GeoCover.MarshalerNonFinalized.GetInstance(null).MarshalNativeToManaged(p);
            Assert.Equal(new[] { R(0, 0, 0.2, 0.1) }, gcv.ToArray());
            Assert.Contains(gcv, new HashSet<GeoCover> { gcv });
            Assert.True(gcv.Clone().Equals(gcv));
            gcv.Dispose();
            // Dispose doesn't free a list that the engine owns, so its single rectangle is still
            // readable.
            Assert.Equal(1, gcv.cGeoRects);
            // The block is freed by its allocator, here the test.
            Marshal.FreeHGlobal(p);
        }

        [Fact]
        public void DisposeAndCollectFreeTheList()
        {
            GeoCover a = new GeoCover(R(0, 0, 0.2, 0.2));
            a.Dispose();
            // A second Dispose is harmless.
            a.Dispose();
            Assert.False(a);
            for (int i = 0; i < 100; i++)
                new GeoCover(R(0, 0, 0.1 + i * 0.001, 0.2)).ToString();
            // The hundred covers that were never disposed are freed by their finalizers.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }
    }
}
