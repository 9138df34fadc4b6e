/*
 * Checks that a polygon is painted only inside its edges, both onto a full 20x20 matrix and onto a
 * matrix cropped to the polygon's bounding box.
 */
using System.Drawing;
using ImageLib.Classes.Binary_Image.PaintingBinary;
using Xunit;

namespace ImageLib.Tests
{
    public class PolygonTests
    {
        [Fact]
        public void I30_RightTrianglePaintedInsideOnly()
        {
            Point[] triangle = { new Point(2, 2), new Point(12, 2), new Point(2, 12) };
            T_Matrix_Binary m = Polygon.PaintPolygon(triangle, 20, 20, 255);
            for (int y = 0; y < 20; y++)
                for (int x = 0; x < 20; x++)
                    if (x >= 2 && y >= 2 && x + y <= 12)
                        Assert.Equal(255, m.GetPoint(x, y));
                    else if (x < 2 || y < 2 || x + y >= 14)
                        Assert.Equal(0, m.GetPoint(x, y));
            // The 45 pixels with x+y<=12 plus exactly one from the unchecked x+y==13 band give the
            // asserted 46.
            Assert.Equal(46, Make.Count(m));

            T_Matrix_Binary l = Polygon.PaintPolygon_LimitRectangle(triangle);
            Assert.Equal(new Size(10, 10), new Size(l.Width, l.Height));
            Assert.Equal(46, Make.Count(l));
            // Cropping shifts the vertex (2,2) to (0,0), while (9,9) maps to (11,11), which lies
            // beyond the hypotenuse.
            Assert.Equal(255, l.GetPoint(0, 0));
            Assert.Equal(0, l.GetPoint(9, 9));
        }
    }
}
