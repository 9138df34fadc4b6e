/*
 * Checks object labelling in binary images and the tools built on its results. SearchObjects finds
 * connected objects and measures them. The T_Object and T_ObjectsList it returns then feed
 * removal, copying, cutting to a box, painting, and detecting squares and discs. The small images
 * from Two and L have objects whose areas, boxes and pixels can be worked out by hand. Index sets
 * each gray value to the pixel's linear index y * 10 + x. Several tests also confirm that the
 * source image keeps its pixel count after a call that returns a new image.
 */
using System;
using System.Drawing;
using System.Linq;
using ImageLib.Classes.Binary_Image;
using ImageLib.Classes.Binary_Image.Morphology_Detection;
using ImageLib.Classes.Editor;
using Xunit;

namespace ImageLib.Tests
{
    public class ObjectTests
    {
        // a 3x2 bar at (6,1) found first, a 3x3 square at (1,3) second; gray value = index
        static T_Matrix_Binary Two() { return Make.Binary(10, 8, 6, 1, 3, 2, 1, 3, 3, 3); }
        /// <summary>
        /// Gray value equals y * 10 + x, so a gray mean over an object equals the mean of its pixel
        /// indices.
        /// </summary>
        static T_Matrix_Gray Index()
        {
            byte[] g = new byte[80];
            for (int i = 0; i < 80; i++)
                g[i] = (byte)i;
            return Make.Gray(10, 8, g);
        }
        // an L of 5 pixels (corner (1,3)) after a 2x1 bar at (4,0)
        static T_Matrix_Binary L() { return Make.Binary(6, 6, 4, 0, 2, 1, 1, 1, 1, 3, 1, 3, 3, 1); }

        // I22: two objects with their areas, perimeters, centres and boxes; the input stays as it was.
        [Fact]
        public void SearchObjects_MeasuresEachObject()
        {
            T_Matrix_Binary b = Two();
            T_ObjectsList l = new T_SearchObj().SearchObjects(b);
            Assert.Equal(2, l.Count);
            T_Object bar = l[0], sq = l[1];
            // The bar spans x 6..8 and y 1..2. Its centre y of 1.5 reads as 1, ObjWidth and
            // ObjHeight are max minus min (2 and 1), and StartPoint 16 is the linear index 1 * 10
            // + 6. The perimeter of 6 matches all six pixels lying on the edge.
            Assert.Equal(new object[] { 6, 6.0, new Point(7, 1), 6, 1, 8, 2, 2, 1, new Point(7, 1), new Point(6, 1), 16 },
                new object[] { bar.area, bar.perimeter, bar.Center, bar.min_x, bar.min_y, bar.max_x, bar.max_y, bar.ObjWidth, bar.ObjHeight, bar.CenterRectangel, bar.StartPoint2, bar.StartPoint });
            // The square's perimeter is 8, one less than its area, because its centre pixel is not
            // on the edge.
            Assert.Equal(new object[] { 9, 8.0, new Point(2, 4), 1, 3, 3, 5, new Point(1, 3) },
                new object[] { sq.area, sq.perimeter, sq.Center, sq.min_x, sq.min_y, sq.max_x, sq.max_y, sq.StartPoint2 });
            Assert.Equal(15, Make.Count(b));
            // Index 1 is the square, whose area of 9 beats the bar's 6.
            Assert.Equal(1, l.IndexOfMaximumAreaObjects());
            // An index past the last object gives null rather than throwing.
            Assert.Null(l[2]);

            // with the gray image: the mean gray of each object
            l = new T_SearchObj().SearchObjects(b, Index());
            // The bar covers indices 16, 17, 18, 26, 27 and 28, which sum to 132, and 132 / 6 =
            // 22. The square's nine indices sum to 378, and 378 / 9 = 42.
            Assert.Equal(22, l[0].AverageColor);
            Assert.Equal(42, l[1].AverageColor);
        }

        // I22: the feature flags: pixel lists, axes, orientation, MBB; unselected features stay unset.
        [Fact]
        public void SearchObjects_FeatureFlags()
        {
            T_Matrix_Binary b = Two();
            T_Matrix_Gray g = Index();
            // The flag set selects only the features the test comment lists. Features left out
            // keep their default values, as the asserts below confirm.
            T_ObjectsList l = new T_SearchObj().SearchObjects(b, g, 1 | 16 | 64 | 256 | 1024 | 2048 | 4096);
            T_Object bar = l[0], sq = l[1];
            Assert.Equal(6, bar.X.Count);
            for (int i = 0; i < bar.X.Count; i++)
                Assert.Equal(int.Parse(bar.Y[i]) * 10 + int.Parse(bar.X[i]), int.Parse(bar.Gray[i]));
            Assert.Equal(new[] { 16, 17, 18, 26, 27, 28 }, bar.Gray.Select(int.Parse).OrderBy(v => v));
            Assert.Equal(0, bar.Orientation);
            // The expected lengths equal 4 * sqrt(variance + 1/12) of the pixel coordinates. For
            // the bar, x gives 2/3 + 1/12 = 3/4, so 2 * sqrt(3), and y gives 1/4 + 1/12 = 1/3, so
            // 4 * sqrt(3) / 3.
            Assert.Equal(2 * Math.Sqrt(3), bar.MajorAxisLength, 9);
            Assert.Equal(4 * Math.Sqrt(3) / 3, bar.MinorAxisLength, 9);
            Assert.Equal(2 * Math.Sqrt(3), sq.MinorAxisLength, 9);
            // The corners are pixel coordinates of the square's outer pixels, so width and length
            // are 3 - 1 = 2.
            Assert.Equal(new[] { 1, 3, 1, 5, 3, 5, 3, 3 }, new[] { sq.MBB.x1, sq.MBB.y1, sq.MBB.x2, sq.MBB.y2, sq.MBB.x3, sq.MBB.y3, sq.MBB.x4, sq.MBB.y4 });
            Assert.Equal(2.0, sq.MBB.Width, 9);
            Assert.Equal(2.0, sq.MBB.length, 9);
            Assert.Equal(0.0, bar.perimeter);   // not asked for
            Assert.Equal(0, bar.max_x);

            // The colour image is built from the gray one, so the green values equal the pixel
            // indices. The pixel-list flag is not set this time, so X stays null.
            l = new T_SearchObj().SearchObjects(b, g, new T_Matrix_RGB(g), 1 | 16384);
            Assert.Equal(new[] { 31, 32, 33, 41, 42, 43, 51, 52, 53 }, l[1].Green.Select(int.Parse).OrderBy(v => v));
            Assert.Null(l[1].X);
        }

        // After a search with a colour image, a search without one lists no colour values.
        [Fact]
        public void SearchObjects_WithoutColourImage_ListsNoColours()
        {
            // The same searcher is reused. A colour search must not leave its colour data behind
            // for a later search that has no colour image.
            T_SearchObj s = new T_SearchObj();
            T_Matrix_Binary b = Two();
            T_Matrix_Gray g = Index();
            s.SearchObjects(b, g, new T_Matrix_RGB(g), 8192);
            T_ObjectsList l = s.SearchObjects(b, g, 8192);
            Assert.Empty(l[0].Red);
        }

        // I23: removal by area (copy and in place), by object, by seed, and of border objects.
        [Fact]
        public void RemoveObject_ByAreaObjectSeedAndBorder()
        {
            T_Matrix_Binary b = Two();
            T_RemoveObject rm = new T_RemoveObject();
            T_ObjectsList l = new T_SearchObj().SearchObjects(b);
            // An area limit of 6 removes the 6-pixel bar and keeps the square, so an area equal to
            // the limit is removed. The list passed by ref is cut to the survivor.
            T_Matrix_Binary r = rm.RemoveObject(b, ref l, 6);
            Assert.Equal(9, Make.Count(r));
            Assert.Equal(255, r.GetPoint(2, 4));
            Assert.Equal(1, l.Count);
            Assert.Equal(9, l[0].area);
            Assert.Equal(15, Make.Count(b));
            Assert.Equal(6, Make.Count(rm.RemoveObject(b, l[0])));
            // Seed (8, 2) lies on the bar, so only the bar is removed.
            Assert.Equal(9, Make.Count(rm.RemoveObject(b, 8, 2)));
            Assert.Equal(15, Make.Count(rm.RemoveObject(b, 0, 0)));   // a background seed removes nothing

            // Only the middle square, at (4, 3), touches no image edge. The squares at (0, 0) and
            // (8, 6) reach the border of the 10x8 image.
            T_Matrix_Binary border = Make.Binary(10, 8, 0, 0, 2, 2, 4, 3, 2, 2, 8, 6, 2, 2);
            T_Matrix_Binary inner = rm.RemoveBorders(border);
            Assert.Equal(4, Make.Count(inner));
            Assert.Equal(255, inner.GetPoint(4, 3));

            l = new T_SearchObj().SearchObjects(b);
            // Unlike RemoveObject, this changes b and the list in place.
            l.ClearObjectsByArea(b, 6);
            Assert.Equal(9, Make.Count(b));
            Assert.Equal(0, b.GetPoint(6, 1));
            Assert.Equal(1, l.Count);
            Assert.Equal(9, l[0].area);
        }

        // I24: one object copied in place, cut to its box, and cut with a margin.
        [Fact]
        public void CopyObject_InPlaceAndCut()
        {
            T_Matrix_Binary b = L();
            // Seed (2, 3) lies on the L, so the 2-pixel bar at (4, 0) is not copied.
            T_Matrix_Binary c = new T_CopyObject().CopyObject(b, 2, 3);
            Assert.Equal(5, Make.Count(c));
            Assert.Equal(0, c.GetPoint(4, 0));
            Assert.Equal(7, Make.Count(b));
            T_Matrix_Binary both = new T_Matrix_Binary(6, 6);
            // Seeds pair up by index as (2, 3), (0, 0) and (5, 0). The background seed adds
            // nothing, and the other two rebuild b.
            new T_CopyObject().CopyObjectVoid(b, both, new[] { 2, 0, 5 }, new[] { 3, 0, 0 });
            Assert.True(T_Matrix_Binary.BinaryEqual(b, both));
            Assert.Equal(0, Make.Count(new T_CopyObject().CopyObject(b, 0, 0)));   // background seed

            // Index 1 is the L, found after the bar in row 0.
            T_Object obj = new T_SearchObj().SearchObjects(b)[1];
            T_Matrix_Binary cut = new T_BreakObjects().CopyObject(new T_Matrix_Binary(b), obj);
            // The cut is the L's 3x3 box, x 1..3 by y 1..3, read row by row.
            Assert.Equal(new byte[] { 255, 0, 0, 255, 0, 0, 255, 255, 255 }, Make.Bytes(cut));

            // A margin of 1 frames the 3x3 box in one empty pixel on each side, giving a 5x5
            // image.
            T_Matrix_Binary m = new T_Fill().GetObjectMatrix(obj, new T_Matrix_Binary(b), 1);
            Assert.Equal(new byte[] {
                0, 0, 0, 0, 0,
                0, 255, 0, 0, 0,
                0, 255, 0, 0, 0,
                0, 255, 255, 255, 0,
                0, 0, 0, 0, 0 }, Make.Bytes(m));
        }

        // I25: the object painted in colour on RGB and gray images and into a binary image, again and again.
        [Fact]
        public void Fill_PaintsTheObject()
        {
            T_Matrix_Binary b = L();
            T_Object obj = new T_SearchObj().SearchObjects(b)[1];
            T_Fill f = new T_Fill();
            byte[] px = Make.Bytes(f.Fill(new T_Matrix_RGB(6, 6), obj, Color.Red));
            // Bytes are stored per pixel as blue, green, red, alpha, so pure red is 0, 0, 255.
            Func<byte[], int> red = a => Enumerable.Range(0, 36).Count(i => a[i * 4] == 0 && a[i * 4 + 1] == 0 && a[i * 4 + 2] == 255);
            Assert.Equal(5, red(px));
            Assert.Equal(new byte[] { 0, 0, 255, 255 }, px.Skip((3 * 6 + 3) * 4).Take(4));
            // A pixel off the object, here (2, 1), reads 255 in all four bytes.
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, px.Skip((1 * 6 + 2) * 4).Take(4));

            px = Make.Bytes(f.Fill(Make.Gray(6, 6), obj, Color.Red));
            Assert.Equal(5, red(px));
            // Painting a gray image yields an RGB result, in which the unpainted black pixel
            // becomes 0, 0, 0, 255.
            Assert.Equal(new byte[] { 0, 0, 0, 255 }, px.Take(4));

            T_Matrix_Binary into = f.Fill(new T_Matrix_Binary(6, 6), obj);
            Assert.Equal(5, Make.Count(into));
            Assert.Equal(255, into.GetPoint(1, 1));
            T_Matrix_Binary again = new T_Matrix_Binary(6, 6);
            f.FillVoid(ref again, obj);
            Assert.True(T_Matrix_Binary.BinaryEqual(into, again));
        }

        // I26: squares and discs told apart by S*16/P^2 and 4*pi*S/P^2, with a minimum area.
        [Fact]
        public unsafe void MathMorphologyDetection_SquaresAndCircles()
        {
            // squares 30x30 (107%) and 20x20 (110.8%), a disc of radius 15 (square 116%, circle 91%)
            T_Matrix_Binary b = Make.Binary(90, 40, 2, 2, 30, 30, 36, 2, 20, 20);
            // Adds a disc of radius 15 at (72, 18), which holds 2009 - 1300 = 709 pixels.
            for (int y = 0; y < 40; y++)
                for (int x = 0; x < 90; x++)
                    if ((x - 72) * (x - 72) + (y - 18) * (y - 18) <= 225)
                        b.Adr[y * 90 + x] = 255;
            // Taking the perimeter as the edge-pixel count, a 30x30 square has 4 * 30 - 4 = 116,
            // so 900 * 16 / 116^2 ≈ 1.07. The 20x20 square gives 6400 / 76^2 ≈ 1.11. Both lie
            // within 100..113 percent, while the disc's 116 percent does not.
            T_Matrix_Binary sq = T_MathMorphologyDetection.SqureDetection(b, 100, 113, 0);
            Assert.Equal(1300, Make.Count(sq));
            Assert.Equal(0, sq.GetPoint(72, 18));
            // A minimum area of 500 drops the 400-pixel square, leaving 900.
            Assert.Equal(900, Make.Count(T_MathMorphologyDetection.SqureDetection(b, 100, 113, 500)));
            T_Matrix_Binary ci = T_MathMorphologyDetection.CircleDetection(b, 90, 100, 0);
            Assert.Equal(709, Make.Count(ci));
            Assert.Equal(255, ci.GetPoint(72, 18));
            // The source keeps all 2009 pixels after both detections.
            Assert.Equal(2009, Make.Count(b));
            Assert.Null(T_MathMorphologyDetection.CircleDetection(null, 90, 100, 0));
        }
    }
}
