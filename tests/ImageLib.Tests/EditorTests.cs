using System;
using System.Drawing;
using System.Linq;
using ImageLib.Classes.Editor;
using ImageLib.Classes.Editor.Drawing;
using Xunit;

namespace ImageLib.Tests
{
    public class EditorTests
    {
        // An RGB matrix whose pixel i is (B,G,R,A) = (i, 10+i, 20+i, 255).
        static unsafe T_Matrix_RGB Rgb(int w, int h)
        {
            T_Matrix_RGB m = new T_Matrix_RGB(w, h);
            for (int i = 0; i < w * h; i++)
            {
                // Pixel i is written through the Adr pointer, four bytes each.
                m.Adr[i * 4] = (byte)i; m.Adr[i * 4 + 1] = (byte)(10 + i); m.Adr[i * 4 + 2] = (byte)(20 + i); m.Adr[i * 4 + 3] = 255;
            }
            return m;
        }

        // The first byte (B) of each pixel, which identifies it in Rgb().
        static byte[] Ids(T_Matrix_RGB m)
        {
            byte[] all = Make.Bytes(m), ids = new byte[all.Length / 4];
            for (int i = 0; i < ids.Length; i++) ids[i] = all[i * 4];
            return ids;
        }

        // I44: gray and RGB pixels under the mask are kept, the rest take the back colour.
        [Fact]
        public void SwapBinaryMerge_KeepsPixelsUnderTheMask()
        {
            T_Matrix_Binary mask = Make.Binary(3, 2, 0, 0, 2, 1, 2, 1, 1, 1);
            T_Matrix_Gray g = Make.Gray(3, 2, 10, 20, 30, 40, 50, 60);
            // The mask keeps pixels 0, 1 and 5. The back colour (7,7,7) gives gray 7.
            Assert.Equal(new byte[] { 10, 20, 7, 7, 7, 60 }, Make.Bytes(T_Fill.SwapBinaryMerge(g, mask, Color.FromArgb(7, 7, 7))));

            T_Matrix_RGB rgb = T_Fill.SwapBinaryMerge(Rgb(3, 2), mask, Color.FromArgb(200, 100, 50));
            // The back colour is stored B,G,R as 50,100,200.
            Assert.Equal(new byte[] { 0, 10, 20, 255, 1, 11, 21, 255, 50, 100, 200, 255 }, Make.Bytes(rgb).Take(12));
            Assert.Equal(new byte[] { 50, 100, 200, 255, 5, 15, 25, 255 }, Make.Bytes(rgb).Skip(16));
            // a mask of another size is refused
            Assert.Null(T_Fill.SwapBinaryMerge(g, Make.Binary(2, 2), Color.Black));
        }

        // I45: a gray, binary and RGB image pasted at an offset; a part of it; CopyAndFixImage grows the canvas.
        [Fact]
        public void CopyImage_PastesAtTheOffset()
        {
            T_Matrix_Gray dst = new T_Matrix_Gray(4, 3, 9);
            T_Matrix_Gray src = Make.Gray(2, 2, 1, 2, 3, 4);
            Assert.Equal(new byte[] { 9, 9, 9, 9, 9, 1, 2, 9, 9, 3, 4, 9 }, Make.Bytes(T_CopyImage.CopyImage(dst, src, 1, 1)));
            // dst is still all 9 here, so CopyImage returns a copy. Arguments 1,1,1,1 take just
            // source pixel (1,1) = 4, pasted at (3,2).
            Assert.Equal(new byte[] { 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 9, 4 }, Make.Bytes(T_CopyImage.CopyImage(dst, src, 3, 2, 1, 1, 1, 1)));
            // a paste that does not fit leaves the image as it was
            Assert.Equal(Make.Bytes(dst), Make.Bytes(T_CopyImage.CopyImage(dst, src, 3, 2)));

            T_Matrix_Binary bin = T_CopyImage.CopyImage(new T_Matrix_Binary(4, 4), Make.Binary(2, 2, 0, 0, 2, 2), 2, 1);
            Assert.Equal(Make.Bytes(Make.Binary(4, 4, 2, 1, 2, 2)), Make.Bytes(bin));

            T_Matrix_RGB rgb = T_CopyImage.CopyImage(new T_Matrix_RGB(3, 1, Color.Black), Make.Binary(2, 1, 1, 0, 1, 1), 1, 0, Color.Red);
            // Only the set source pixel is painted, at x 1+1 = 2, red with alpha 100. The unset
            // pixel leaves the black.
            Assert.Equal(new byte[] { 0, 0, 0, 255, 0, 0, 0, 255, 0, 0, 255, 100 }, Make.Bytes(rgb));

            T_Matrix_Gray fixedImg = T_CopyImage.CopyAndFixImage(src, Make.Gray(2, 2, 5, 0, 7, 8), 1, 1, Color.FromArgb(9, 9, 9), Color.Black, true);
            Assert.Equal(3, fixedImg.Width);
            // The canvas grows to 1+2 = 3 columns and rows, with new area filled with 9. The 5
            // overwrites the 4, but the pasted 0 (black) is skipped, so (2,1) keeps 9.
            Assert.Equal(new byte[] { 1, 2, 9, 3, 5, 9, 9, 7, 8 }, Make.Bytes(fixedImg));
        }

        // I46: rotations by 90 degrees and flips move each pixel where it belongs.
        [Fact]
        public void RotateAndFlip_MovePixels()
        {
            // 3x2 ids 0 1 2 / 3 4 5
            T_Matrix_RGB cw = T_Rotate.Rotate_90(Rgb(3, 2));
            Assert.Equal(2, cw.Width);
            // Rotate_90 turns clockwise: the 3x2 becomes 2x3 with rows 3 0 / 4 1 / 5 2.
            Assert.Equal(new byte[] { 3, 0, 4, 1, 5, 2 }, Ids(cw));
            // Rotate90 turns the other way: rows 2 5 / 1 4 / 0 3.
            Assert.Equal(new byte[] { 2, 5, 1, 4, 0, 3 }, Ids(T_Rotate.Rotate90(Rgb(3, 2))));
            Assert.Equal(new byte[] { 2, 1, 0, 5, 4, 3 }, Ids(T_Rotate.FlipHorizontal(Rgb(3, 2))));
            Assert.Equal(new byte[] { 3, 4, 5, 0, 1, 2 }, Ids(T_Rotate.FlipVertical(Rgb(3, 2))));
            // A flip moves all four bytes of a pixel together.
            Assert.Equal(new byte[] { 3, 13, 23, 255 }, Make.Bytes(T_Rotate.FlipVertical(Rgb(3, 2))).Take(4));

            T_Matrix_Gray g = Make.Gray(3, 2, 1, 2, 3, 4, 5, 6);
            Assert.Equal(new byte[] { 3, 2, 1, 6, 5, 4 }, Make.Bytes(T_Rotate.FlipHorizontal(g)));
            Assert.Equal(new byte[] { 4, 5, 6, 1, 2, 3 }, Make.Bytes(T_Rotate.FlipVertical(g)));
            // Flips return copies; g is unchanged.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, Make.Bytes(g));
            T_Matrix_Binary b = Make.Binary(3, 2, 0, 0, 1, 1);
            Assert.Equal(Make.Bytes(Make.Binary(3, 2, 2, 0, 1, 1)), Make.Bytes(T_Rotate.FlipHorizontal(b)));
            Assert.Equal(Make.Bytes(Make.Binary(3, 2, 0, 1, 1, 1)), Make.Bytes(T_Rotate.FlipVertical(b)));

            // any angle: 5x5 onto an 8x8 canvas; pixel (4,2), 2 right of the pivot (2,2), turns to 2 above the pivot (4,4)
            byte[] one = new byte[25];
            one[2 * 5 + 4] = 200;
            T_Matrix_Gray rot = T_Rotate.Rotate(90, Make.Gray(5, 5, one));
            Assert.Equal(8, rot.Width);
            byte[] r = Make.Bytes(rot);
            Assert.Equal(200, r[2 * 8 + 4]);
            Assert.Single(Array.FindAll(r, v => v != 0));
            // Rotate(0) keeps every pixel, column 0 and the last row too; Rotate2(180) turns the image round in place
            Assert.Equal(231, Make.Bytes(T_Rotate.Rotate(0, new T_Matrix_Gray(21, 11, 255))).Count(v => v != 0));
            Assert.Equal(231, Make.Count(T_Rotate.Rotate(0, Make.Binary(21, 11, 0, 0, 21, 11))));
            // The three zero bytes of each black pixel are B, G and R; alpha is 255.
            Assert.Equal(231 * 3, Make.Bytes(T_Rotate.Rotate(0, new T_Matrix_RGB(21, 11, Color.Black))).Count(v => v == 0));
            Assert.Equal(new byte[] { 9, 8, 7, 6, 5, 4, 3, 2, 1 }, Make.Bytes(T_Rotate.Rotate2(180, Make.Gray(3, 3, 1, 2, 3, 4, 5, 6, 7, 8, 9))));
        }

        // I49: a one-pixel circle of radius 3 sets exactly its 16 ring pixels; a ring of width 3 or 5 covers that many radii round R.
        [Fact]
        public void DrawCircle_SetsTheRingPixels()
        {
            T_Matrix_Binary c = T_DrawCircle.DrawCircle(new T_Matrix_Binary(11, 11), new Point(5, 5), 3, 255, 1);
            T_Matrix_Binary expected = Make.Binary(11, 11,
                8, 5, 1, 1, 5, 8, 1, 1, 2, 5, 1, 1, 5, 2, 1, 1, 8, 6, 1, 1, 4, 8, 1, 1, 2, 4, 1, 1, 6, 2, 1, 1,
                7, 7, 1, 1, 3, 7, 1, 1, 3, 3, 1, 1, 7, 3, 1, 1, 6, 8, 1, 1, 2, 6, 1, 1, 4, 2, 1, 1, 8, 4, 1, 1);
            Assert.Equal(Make.Bytes(expected), Make.Bytes(c));

            byte[] thick = Make.Bytes(T_DrawCircle.DrawCircle(new T_Matrix_Binary(15, 15), new Point(7, 7), 4, 255, 3));
            string row = "";
            for (int x = 0; x < 15; x++) row += thick[7 * 15 + x] != 0 ? "#" : ".";
            // Radius 4, width 3 covers radii 3 to 5 each side of x 7: columns 2 to 4 and 10 to 12.
            Assert.Equal("..###.....###..", row);
            // radius 15, width 3: every pixel within radii 14..16 is set, none rounding to another radius
            byte[] ring = Make.Bytes(T_DrawCircle.DrawCircle(new T_Matrix_Binary(41, 41), new Point(20, 20), 15, 255, 3));
            for (int i = 0; i < ring.Length; i++)
            {
                double d = Math.Sqrt((i % 41 - 20) * (i % 41 - 20) + (i / 41 - 20) * (i / 41 - 20));
                if (d >= 14 && d <= 16) Assert.Equal(255, ring[i]);
                // Distances in [13.5, 14) and [16, 16.5) are not checked, as they may round either
                // way.
                if (d < 13.5 || d >= 16.5) Assert.Equal(0, ring[i]);
            }
            // width 5: radii 13..17 across the middle row and column
            byte[] ring5 = Make.Bytes(T_DrawCircle.DrawCircle(new T_Matrix_Binary(41, 41), new Point(20, 20), 15, 255, 5));
            for (int x = 0; x < 41; x++)
            {
                // Along the middle row and column the radius is |x − 20|. Width 5 sets it when
                // within 2 of 15.
                Assert.Equal(Math.Abs(Math.Abs(x - 20) - 15) <= 2 ? 255 : 0, ring5[20 * 41 + x]);
                Assert.Equal(Math.Abs(Math.Abs(x - 20) - 15) <= 2 ? 255 : 0, ring5[x * 41 + 20]);
            }
        }

        // I50: text drawn on a gray and an RGB image changes pixels only inside its box, in its colour.
        [Fact]
        public void DrawString_ChangesPixelsInTheBox()
        {
            Font font = new Font(FontFamily.GenericSansSerif, 10);
            T_Matrix_Gray g = new T_Matrix_Gray(60, 30);
            T_DrawString.DrawString(ref g, font, Color.White, "HI", 20, 5, false);
            // The box the text may occupy is the size MeasureString gives for the same font.
            Size box = Size.Ceiling(Graphics.FromImage(new Bitmap(1, 1)).MeasureString("HI", font));
            byte[] p = Make.Bytes(g);
            int inside = 0;
            for (int i = 0; i < p.Length; i++)
            {
                int x = i % 60, y = i / 60;
                bool inBox = x >= 20 && x < 20 + box.Width && y >= 5 && y < 5 + box.Height;
                if (p[i] != 0) { Assert.True(inBox, "pixel " + x + "," + y); inside++; }
            }
            Assert.True(inside > 10);

            T_Matrix_RGB rgb = new T_Matrix_RGB(60, 30, Color.Black);
            T_DrawString.DrawString(ref rgb, font, Color.Red, "HI", 30, 15, true);
            byte[] c = Make.Bytes(rgb);
            int red = 0;
            for (int i = 0; i < c.Length; i += 4)
            {
                // Red leaves B and G at 0 everywhere.
                Assert.Equal(0, c[i] + c[i + 1]);
                // With the last argument true the text sits round x 30, so red columns must lie
                // within half the box width of it, one pixel slack each side.
                if (c[i + 2] != 0) { Assert.InRange(i / 4 % 60, 30 - box.Width / 2 - 1, 30 + box.Width / 2 + 1); red++; }
            }
            Assert.True(red > 10);
        }
    }
}
