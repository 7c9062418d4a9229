/*
 * Checks RECT arithmetic: construction from a point and a size, intersection, union, containment,
 * offset and inflate, and conversion to and from Rectangle and RectangleF.
 */
using System.Drawing;
using LorveDex;
using Xunit;

namespace GeoTypes.Tests
{
    public class RectTests
    {
        [Fact]
        public void RectMaths()
        {
            RECT rc = new RECT(new Point(10, 20), new Size(30, 40));
            Assert.Equal(new RECT(10, 20, 40, 60), rc);
            Assert.Equal(new Size(30, 40), rc.Size);
            Assert.Equal(new RECT(20, 30, 40, 50), RECT.Intersect(rc, new RECT(20, 30, 50, 50)));
            // Rectangles that don't meet intersect to RECT.Empty.
            Assert.Equal(RECT.Empty, RECT.Intersect(rc, new RECT(50, 70, 60, 80)));
            Assert.Equal(new RECT(0, 0, 40, 60), RECT.Union(rc, new RECT(0, 0, 5, 5)));
            Assert.True(rc.Contains(10, 20));
            // Right and bottom edges are exclusive, so x = 40 lies outside, and rectangles that
            // only touch at x = 40 don't intersect.
            Assert.False(rc.Contains(40, 30));
            Assert.True(rc.Contains(new RECT(15, 25, 40, 60)));
            Assert.False(rc.IntersectsWith(new RECT(40, 20, 50, 30)));

            RECT moved = rc;
            moved.Offset(5, -5);
            moved.Inflate(1, 2);
            // Offset(5, -5) gives (15, 15, 45, 55); Inflate(1, 2) then moves each side outward,
            // giving (14, 13, 46, 57).
            Assert.Equal(new RECT(14, 13, 46, 57), moved);

            Rectangle r = rc;
            Assert.Equal(new Rectangle(10, 20, 30, 40), r);
            Assert.Equal(rc, (RECT)r);
            Assert.Equal(new RECT(1, -1, 3, 0), RECT.Ceiling(new RectangleF(0.2f, -1.5f, 2f, 1f)));
            Assert.Equal(new RECT(0, -1, 2, 0), RECT.Truncate(new RectangleF(0.2f, -1.5f, 2f, 1f)));
        }
    }
}
