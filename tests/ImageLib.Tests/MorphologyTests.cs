using System;
using ImageLib.Classes.Binary_Image.BinaryOperation;
using ImageLib.Classes.Gray_Image.Transforms;
using Xunit;

namespace ImageLib.Tests
{
    public class MorphologyTests
    {
        static readonly T_StructureElement Sq3 = new T_StructureElement(EnumStructureElementType.Squre, 3);

        // the binary image as text rows, '#' for object pixels
        static string[] Rows(T_Matrix_Binary m)
        {
            byte[] b = Make.Bytes(m);
            string[] r = new string[m.Height];
            for (int y = 0; y < m.Height; y++)
            {
                char[] c = new char[m.Width];
                for (int x = 0; x < m.Width; x++)
                    c[x] = b[y * m.Width + x] == 0 ? '.' : '#';
                r[y] = new string(c);
            }
            return r;
        }

        // I13: a 20x20 square eroded / dilated by a 3x3 square; opening drops a lone pixel; closing bridges a 1-pixel gap.
        [Fact]
        public void ErodeDilateOpenClose_WithA3x3Square()
        {
            T_Matrix_Binary square = Make.Binary(30, 30, 5, 5, 20, 20);
            // A 3x3 square takes one pixel off each side: the 20x20 square at 5 becomes 18x18 at
            // 6. Dilation adds one: 22x22 at 4.
            Assert.Equal(Make.Bytes(Make.Binary(30, 30, 6, 6, 18, 18)), Make.Bytes(T_Erode.Erode(square, Sq3)));
            Assert.Equal(Make.Bytes(Make.Binary(30, 30, 4, 4, 22, 22)), Make.Bytes(T_Dilate.Dilate(square, Sq3)));
            // The lone pixel at (1,1) cannot hold a 3x3 square, so opening drops it; the square
            // comes back unchanged.
            Assert.Equal(Make.Bytes(square), Make.Bytes(T_Opening.Opening(Make.Binary(30, 30, 5, 5, 20, 20, 1, 1, 1, 1), Sq3)));
            // Two 7x4 blocks cover x 2-8 and x 10-16, leaving the single column x = 9 empty
            // between them.
            T_Matrix_Binary gap = Make.Binary(20, 10, 2, 3, 7, 4, 10, 3, 7, 4);
            // Closing fills column 9, giving one 15-wide block.
            Assert.Equal(Make.Bytes(Make.Binary(20, 10, 2, 3, 15, 4)), Make.Bytes(T_Closing.Closing(gap, Sq3)));
            // Both blocks are at least 3 wide, so opening keeps them.
            Assert.Equal(Make.Bytes(gap), Make.Bytes(T_Opening.Opening(gap, Sq3)));
        }

        // Calcute: pixels outside the image are background; only cells equal to Value belong to the element.
        [Fact]
        public void Calcute_BorderIsBackground_AndZeroCellsAreOutsideTheElement()
        {
            T_Matrix_Binary full = Make.Binary(10, 10, 0, 0, 10, 10);
            // With the outside counted as background, even a full image loses its outer ring.
            Assert.Equal(Make.Bytes(Make.Binary(10, 10, 1, 1, 8, 8)), Make.Bytes(T_Erode.Erode(full, Sq3)));
            T_Matrix_Binary dot = Make.Binary(9, 9, 4, 4, 1, 1);
            // A horizontal rectangle of size 5 spreads the dot over x 2-6 on its own row only.
            Assert.Equal(Make.Bytes(Make.Binary(9, 9, 2, 4, 5, 1)),
                Make.Bytes(T_Dilate.Dilate(dot, new T_StructureElement(EnumStructureElementType.HorizontalRectangle, 5))));
            Assert.Equal(Make.Bytes(Make.Binary(9, 9, 3, 3, 3, 3)),
                Make.Bytes(T_Dilate.Dilate(dot, new T_StructureElement(EnumStructureElementType.Squre, 3, 255))));
        }

        // Elements holding 2 are hit-and-miss tests: 1 object, 2 background, 0 don't care.
        [Fact]
        public void Calcute_ElementWith2_IsAHitAndMissTest()
        {
            // a lone pixel, a diagonal pair and a 3x3 block
            T_Matrix_Binary m = Make.Binary(9, 9, 1, 1, 1, 1, 4, 1, 1, 1, 5, 2, 1, 1, 1, 5, 3, 3);
            T_StructureElement lone = new T_StructureElement();
            // The digits are read row by row: centre object, all eight neighbours background. Only
            // the lone pixel matches.
            lone.Import_Matrix("222212222");
            Assert.Equal(Make.Bytes(Make.Binary(9, 9, 1, 1, 1, 1)), Make.Bytes(T_Erode.Erode(m, lone)));
            T_StructureElement no4 = new T_StructureElement();
            // The diagonals don't matter here, so both pixels of the diagonal pair match, but no
            // pixel of the block does.
            no4.Import_Matrix("020212020");
            Assert.Equal(Make.Bytes(Make.Binary(9, 9, 1, 1, 1, 1, 4, 1, 1, 1, 5, 2, 1, 1)), Make.Bytes(T_Erode.Erode(m, no4)));
        }

        // I14: both edge methods give the inner boundary; pixels at the image border are edge pixels.
        [Fact]
        public void Edge_And_Edge2_GiveTheInnerBoundary()
        {
            string[] ring = { ".......", ".#####.", ".#...#.", ".#...#.", ".#...#.", ".#####.", "......." };
            T_Matrix_Binary square = Make.Binary(7, 7, 1, 1, 5, 5);
            Assert.Equal(ring, Rows(T_Edge.Edge(square, Sq3)));
            Assert.Equal(ring, Rows(new T_Edge().Edge2(square)));
            string[] border = { "####", "#..#", "####" };
            // On an image filled to its edge, every border pixel is an edge pixel; only the 2x1
            // inside stays off.
            Assert.Equal(border, Rows(T_Edge.Edge(Make.Binary(4, 3, 0, 0, 4, 3), Sq3)));
            Assert.Equal(border, Rows(new T_Edge().Edge2(Make.Binary(4, 3, 0, 0, 4, 3))));
        }

        // I15: the four hit-and-miss elements find the four corners of a rectangle, nothing on a thin line.
        [Fact]
        public void HitAndMiss_FindsTheCornersOfARectangle()
        {
            T_Matrix_Binary m = Make.Binary(12, 9, 1, 1, 6, 4, 1, 7, 8, 1);
            // The 6x4 rectangle has its corners at (1,1), (6,1), (1,4) and (6,4). The 8x1 line at
            // y = 7 gives none.
            Assert.Equal(Make.Bytes(Make.Binary(12, 9, 1, 1, 1, 1, 6, 1, 1, 1, 1, 4, 1, 1, 6, 4, 1, 1)),
                Make.Bytes(T_HitAndMiss.HitAndMiss(m)));
        }

        // I16: a 12x5 bar thinned by the three algorithms.
        [Fact]
        public void Thin_ReducesABarToALine()
        {
            T_Matrix_Binary bar = Make.Binary(14, 9, 1, 2, 12, 5);
            string[] line = { "..............", "..............", "..............", "..............", null,
                "..............", "..............", "..............", ".............." };
            // Zhang keeps x 3-9 of the bar's middle row y = 4, and Guo-Hall keeps x 3-10.
            line[4] = "...#######....";
            Assert.Equal(line, Rows(T_ZHANG_Thinning.Thin(bar)));
            line[4] = "...########...";
            Assert.Equal(line, Rows(T_Guo_Hall_Thinning.Thin(bar)));
            Assert.Equal(new[] { "..............", "..............", "..............", ".##........##.", "..##########..",
                ".##........#..", "...........#..", "..............", ".............." }, Rows(T_Thin.Thin(bar)));
            // Thinning leaves its input as it was.
            Assert.Equal(255, Make.Bytes(bar)[2 * 14 + 1]);
        }

        // I17: skeleton of a 7x3 bar is its middle row minus the ends, of a 5x5 square its centre.
        [Fact]
        public void Skeleton_OfABarAndASquare()
        {
            T_Matrix_Binary m = Make.Binary(16, 9, 1, 1, 7, 3, 10, 2, 5, 5);
            // The 7x3 bar keeps x 2-6 of row 2, and the 5x5 square keeps its centre (12,4).
            Assert.Equal(Make.Bytes(Make.Binary(16, 9, 2, 2, 5, 1, 12, 4, 1, 1)), Make.Bytes(T_Skeleton.Skeleton(m)));
        }

        // I18
        [Fact]
        public void Invers_SwapsObjectAndBackground()
        {
            T_Matrix_Binary m = Make.Binary(3, 1, 0, 0, 1, 1);
            Assert.Equal(new byte[] { 0, 255, 255 }, Make.Bytes(T_Invers.Invers(m)));
        }

        // I19: 8-neighbour count 0 removes a lone pixel; 4-neighbour count 1, twice, trims a line from both ends.
        [Fact]
        public void RemovePixelsConectionsCount_RemovesByNeighbourCount()
        {
            T_Matrix_Binary m = Make.Binary(10, 6, 1, 1, 1, 1, 2, 4, 5, 1);
            // One pass removes the pixel at (1,1), which has no neighbours, and keeps the 5-pixel
            // line.
            Assert.Equal(Make.Bytes(Make.Binary(10, 6, 2, 4, 5, 1)), Make.Bytes(T_Conv.RemovePixelsConectionsCount_8(m, 0, 1)));
            // Each pass removes the line's two end pixels, so x 2-6 becomes 3-5 and then 4. The
            // lone pixel has no 4-neighbour and stays.
            Assert.Equal(Make.Bytes(Make.Binary(10, 6, 1, 1, 1, 1, 4, 4, 1, 1)), Make.Bytes(T_Conv.RemovePixelsConectionsCount_4(m, 1, 2)));
        }

        // I20: a hole is filled, an open bay is not; FloodFillVoid fills in place; the outside does not leak through diagonal steps.
        [Fact]
        public void FloodFill_FillsHolesOnly()
        {
            // a 5x5 ring and a U open at the top
            T_Matrix_Binary m = Make.Binary(12, 8, 1, 1, 5, 1, 1, 5, 5, 1, 1, 1, 1, 5, 5, 1, 1, 5, 7, 1, 1, 5, 10, 1, 1, 5, 7, 5, 4, 1);
            T_Matrix_Binary filled = T_FloodFill.FloodFill(m);
            // The 5x5 ring becomes solid. The U keeps its open top, so it is unchanged.
            Assert.Equal(Make.Bytes(Make.Binary(12, 8, 1, 1, 5, 5, 7, 1, 1, 5, 10, 1, 1, 5, 7, 5, 4, 1)), Make.Bytes(filled));
            // The in-place version must give the same image as the copy.
            T_FloodFill.FloodFillVoid(ref m);
            Assert.Equal(Make.Bytes(filled), Make.Bytes(m));
            // a diamond outline is filled to the whole diamond
            Func<int, int> d = i => Math.Abs(i % 11 - 5) + Math.Abs(i / 11 - 5);
            byte[] px = new byte[121], diamond = new byte[121];
            for (int i = 0; i < 121; i++) { px[i] = (byte)(d(i) == 4 ? 255 : 0); diamond[i] = (byte)(d(i) <= 4 ? 255 : 0); }
            // The result shows the background fill does not pass between pixels that touch only at
            // their corners.
            Assert.Equal(diamond, Make.Bytes(T_FloodFill.FloodFill(new T_Matrix_Binary(Make.Gray(11, 11, px)))));
        }

        // I21: the hull outline of an L-shaped object, of three scattered points (all three sides), and of a vertical line.
        [Fact]
        public void ConvexHull_OfAnObjectAndOfThePoints()
        {
            // The L is a 2x7 bar at (1,1) with a 7x2 bar at (1,6). Its hull adds the diagonal from
            // (2,1) to (7,6).
            T_Matrix_Binary l = Make.Binary(10, 9, 1, 1, 2, 7, 1, 6, 7, 2);
            Assert.Equal(new[] { "..........", ".##.......", ".#.#......", ".#..#.....", ".#...#....", ".#....#...",
                ".#.....#..", ".#######..", ".........." }, Rows(new T_ConvexHull().ConvexHullObjects(l, 1)));
            // The three points (1,1), (7,1) and (4,4) give a triangle; all three of its sides are
            // drawn.
            T_Matrix_Binary pts = Make.Binary(9, 6, 1, 1, 1, 1, 7, 1, 1, 1, 4, 4, 1, 1);
            Assert.Equal(new[] { ".........", ".#######.", "..#...#..", "...#.#...", "....#....", "........." },
                Rows(new T_ConvexHull().ConvexHullImage(pts, 1)));
            T_Matrix_Binary line = Make.Binary(40, 30, 30, 15, 1, 11);
            // A hull with no width comes out as the line itself, from both methods.
            Assert.Equal(Make.Bytes(line), Make.Bytes(new T_ConvexHull().ConvexHullImage(line, 1)));
            Assert.Equal(Make.Bytes(line), Make.Bytes(new T_ConvexHull().ConvexHullObjects(line, 1)));
        }

        // The hull of an image with no object pixels is a blank image.
        [Fact]
        public void ConvexHullImage_OfABlankImage_IsBlank()
        {
            // A blank image must give an empty result without throwing.
            Assert.Equal(0, Make.Count(new T_ConvexHull().ConvexHullImage(new T_Matrix_Binary(8, 6), 1)));
        }

        // I28: chessboard distance to the background times the scale; the image border ends the search.
        [Fact]
        public void DistanceTransform_GivesScaledChessboardDistance()
        {
            T_Matrix_Gray d = T_DistanceTransform.DistanceTransform(Make.Binary(7, 7, 1, 1, 5, 5), 10);
            // The 5x5 square gives 10, 20 and 30 from its edge to its centre (3,3).
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0, 0, 0, 0, 10, 10, 10, 10, 10, 0, 0, 10, 20, 20, 20, 10, 0,
                0, 10, 20, 30, 20, 10, 0, 0, 10, 20, 20, 20, 10, 0, 0, 10, 10, 10, 10, 10, 0, 0, 0, 0, 0, 0, 0, 0 }, Make.Bytes(d));
            // On a full 3x3 image the border pixels get 1 and the centre 2, since beyond the image
            // counts as background.
            Assert.Equal(new byte[] { 1, 1, 1, 1, 2, 1, 1, 1, 1 }, Make.Bytes(T_DistanceTransform.DistanceTransform(Make.Binary(3, 3, 0, 0, 3, 3), 1)));
        }
    }
}
