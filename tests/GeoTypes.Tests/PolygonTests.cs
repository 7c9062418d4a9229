/*
 * Checks TGeoPolygon's bounding rectangle, its cell covers (inner, border and outer) and
 * great-circle point generation. Angles are in radians, built from degrees through Deg.
 */
using System;
using System.Linq;
using LorveDex.GeoTypes;
using Xunit;

namespace GeoTypes.Tests
{
    public class PolygonTests
    {
        const double Deg = Math.PI / 180;

        [Fact]
        public void PolygonCover()
        {
            using (TGeoPolygon gpg = new TGeoPolygon())
            {
                gpg.Add(10, 20);
                gpg.Add(10, 30);
                gpg.Add(0.35, 0.6, true);
                Assert.Equal(3, gpg.cPoints);
                Assert.Equal(30 * Deg, gpg.ToArray()[1].La, 12);

                GeoRect grc;
                Assert.True(gpg.calcCover(out grc));
                // The rectangle lists minimum La, minimum Fi, maximum La, maximum Fi: La spans 20°
                // to 0.6 and Fi spans 10° to 0.35.
                Assert.Equal(new GeoRect(20 * Deg, 10 * Deg, 0.6, 0.35), grc);

                GeoCover border;
                GeoCover inner = gpg.calcCover(true, out border);
                GeoCover outer = gpg.calcCover();
                Assert.True(inner);
                Assert.True(border);
                // Inner and border cells never overlap, and together they make the outer cover.
                Assert.False(inner & border);
                Assert.True(inner + border == outer);
                // The outer cover lies inside the bounding rectangle without filling it, and holds
                // more than the inner cells.
                Assert.True(outer <= grc && !grc.ContainedIn(outer) && !(outer <= inner));
                // the corner of the bounding rectangle away from the triangle is not covered
                Assert.False(outer & new GeoRect(20 * Deg, 0.34, 20.2 * Deg, 0.35));
            }
        }

        [Fact]
        public void RectangularPolygonHasNoBorderCells()
        {
            GeoPoint[] agpt = { P(0.1, 0.1), P(0.3, 0.1), P(0.3, 0.2), P(0.1, 0.2) };
            GeoCover border;
            // For an axis-aligned rectangle, the inner cover is one cell equal to the rectangle,
            // with no border cells, and it matches the outer cover.
            GeoCover inner = TGeoPolygon.calcCover(agpt, true, out border);
            Assert.Equal(new[] { new GeoRect(0.1, 0.1, 0.3, 0.2) }, inner.ToArray());
            Assert.False(border);
            Assert.True(inner == TGeoPolygon.calcCover(agpt, false));
        }

        [Fact]
        public void EmptyPolygonHasNoCover()
        {
            GeoRect grc;
            Assert.False(TGeoPolygon.calcCover(new GeoPoint[0], out grc));
            // With no points, the bool overload returns false and the cover overload throws.
            Assert.Throws<InvalidOperationException>(() => TGeoPolygon.calcCover(new GeoPoint[0]));
        }

        [Fact]
        public void Orthodrome()
        {
            // A 90° span with a 20° step is split into five equal 18° steps, the fewest steps no
            // longer than 20°, which gives six points on the equator.
            GeoPoint[] agpt = TGeoPolygon.getOrthodromeArray(P(0, 0), P(90 * Deg, 0), 20 * Deg);
            Assert.Equal(6, agpt.Length);
            Assert.Equal(new[] { 0.0, 18, 36, 54, 72, 90 }, agpt.Select(g => Math.Round(g.La / Deg, 9)));
            Assert.All(agpt, g => Assert.Equal(0, g.Fi, 12));

            // along a parallel the great circle bends towards the pole, through the midpoint latitude
            GeoPoint[] arc = TGeoPolygon.getOrthodrome(P(-45 * Deg, 45 * Deg), P(45 * Deg, 45 * Deg), 50 * Deg).ToArray();
            Assert.Equal(3, arc.Length);
            Assert.Equal(0, arc[1].La, 12);
            // At the midpoint longitude 0, the great circle through (±45°, 45°) reaches atan(√2),
            // about 54.7°, which is north of the 45° parallel.
            Assert.Equal(Math.Atan(Math.Sqrt(2)), arc[1].Fi, 12);
            // A zero step throws ArgumentException.
            Assert.Throws<ArgumentException>(() => TGeoPolygon.getOrthodrome(P(0, 0), P(1, 0), 0));
        }

        static GeoPoint P(double la, double fi)
        {
            return new GeoPoint { La = la, Fi = fi };
        }
    }
}
