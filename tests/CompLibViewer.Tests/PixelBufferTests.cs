/*
 * Tests of the Matrix pixel buffer and the operations built on it: conversion to and from Bitmap,
 * cutting, clearing, mean values, flips and swaps. They also cover the Overlaping view, which
 * joins two parts of an image and blends them where one is dragged over the other. Most checks use
 * an image from ViewerHost.MakeImage, where each pixel's red and green give its own x and y, so a
 * moved pixel shows where it came from. Px and Row read results back through
 * ImageConvertor.GetImage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CompLibViewer.DoubleImage;
using CompLibViewer.ImageStore;
using Xunit;

namespace CompLibViewer.Tests
{
    public class PixelBufferTests
    {
        // "x,y,b" per pixel of the test image (pixel (x,y) = RGB(x, y, 100)), or "r,g,b"
        static string Px(Matrix m, int x, int y)
        {
            // Converts the whole matrix to a new Bitmap on each call, then reads one pixel.
            using (Bitmap b = ImageConvertor.GetImage(m))
            {
                Color c = b.GetPixel(x, y);
                return c.R + "," + c.G + "," + c.B;
            }
        }

        static string Row(Matrix m, int y)
        {
            string s = ""; // per pixel: its x, then its row as a letter
            for (int x = 0; x < m.Width; x++)
            {
                string[] p = Px(m, x, y).Split(',');
                // Green holds the row, so row 0 shows as a and row 3 as d; "4a" is the pixel from
                // column 4 of row 0.
                s += p[0] + (char)('a' + int.Parse(p[1]));
            }
            return s;
        }

        static Matrix Test(int w, int h)
        {
            using (Bitmap b = ViewerHost.MakeImage(w, h)) return ImageConvertor.LoadBitmapToRGB(b);
        }

        [Fact]
        public void V28_Overlap_DragSecondHalf_Blends()
        {
            Matrix pic;
            using (Bitmap b = new Bitmap(100, 60))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(Color.White); // gap: columns 40..59
                    // Red fills columns 0..39 and blue fills columns 60..99.
                    g.FillRectangle(new SolidBrush(Color.FromArgb(200, 0, 0)), 0, 0, 40, 60);
                    g.FillRectangle(new SolidBrush(Color.FromArgb(0, 100, 200)), 60, 0, 40, 60);
                }
                pic = ImageConvertor.LoadBitmapToRGB(b);
            }
            // A width of 0 leaves the viewer without a picture; Overlaping supplies it.
            using (ViewerHost h = new ViewerHost(0))
            {
                Overlaping o = new Overlaping(pic, h.Viewer, Color.Black);
                o.ImageOpecity = 0.5;
                o.Refresh(); // halves side by side, the gap gone
                Func<int, string> at = x => Px(h.Viewer.matrix, x, 30);
                // After Refresh, column 39 is still red and column 40 is already blue. Column 80
                // lies past the content and shows the Black background given to the constructor.
                Assert.Equal("200,0,0|0,100,200|0,0,0", at(39) + "|" + at(40) + "|" + at(80));

                h.Down(h.Img(90, 30)); // outside both halves: no drag
                h.Move(h.Img(60, 30), MouseButtons.Left);
                h.Up(h.Img(60, 30));
                Assert.Equal("0,100,200", at(40));

                h.Down(h.Img(50, 30)); // drag the right half 10 px left
                h.Move(h.Img(40, 30), MouseButtons.Left);
                h.Up(h.Img(40, 30));
                // The right part now starts at 30, so columns 30..39 lie under both parts and
                // blend at opacity 0.5: ((200+0)/2, (0+100)/2, (0+200)/2) = (100,50,100). The
                // content ends at column 69, and column 70 is background.
                Assert.Equal("200,0,0|100,50,100|100,50,100|0,100,200|0,100,200|0,0,0",
                    at(29) + "|" + at(30) + "|" + at(39) + "|" + at(40) + "|" + at(69) + "|" + at(70));
            }
        }

        [Fact]
        public void V29_Matrix_Convert_Cut()
        {
            Matrix m = Test(6, 4);
            // Four bytes per pixel: 6*4*4.
            Assert.Equal(6 * 4 * 4, m.Lenght);
            Assert.Equal("5,3,100", Px(m, 5, 3));
            Matrix c = ImageCut.Cut(m, new Rectangle(2, 1, 2, 2)); // right and bottom inclusive: 3x3
            Assert.Equal(new[] { 3, 3 }, new[] { c.Width, c.Height });
            Assert.Equal("2,1,100|4,3,100", Px(c, 0, 0) + "|" + Px(c, 2, 2));
            c = ImageCut.Cut(m, 4, 2, 50, 50); // clipped to the image
            Assert.Equal("2x2 5,3,100", c.Width + "x" + c.Height + " " + Px(c, 1, 1));
            // A negative x gives null instead of a matrix.
            Assert.Null(ImageCut.Cut(m, -1, 0, 3, 3));
            Assert.Null(ImageConvertor.GetImage(null));

            // The copy keeps its pixels when the original is cleared.
            Matrix copy = new Matrix(m);
            m.Clear(Color.FromArgb(10, 20, 30));
            Assert.Equal("10,20,30|3,2,100", Px(m, 3, 2) + "|" + Px(copy, 3, 2));
            // A new matrix without a colour is white.
            Assert.Equal("255,255,255", Px(new Matrix(2, 2), 1, 1));
            Assert.Equal("200,10,50", Px(new Matrix(2, 2, Color.FromArgb(200, 10, 50)), 1, 1));
            // Each pixel counts as (r+g+b)/3 in integers: (0,0), (1,0), (0,1) and (1,1) sum to
            // 100, 101, 101 and 102, giving 33, 33, 33 and 34.
            Assert.Equal(33, copy.GetMeanPoint(3, -1, -1)); // (33+33+33+34)/4: only the 2x2 inside the image
            // From (4,2) the sums are 106, 107, 107 and 108, giving 35, 35, 35 and 36.
            Assert.Equal(35, copy.GetMeanPoint(2, 4, 2)); // (35+35+35+36)/4
        }

        [Fact]
        public void V29_MeanPointOutsideTheImageIsZero()
        {
            // The window lies wholly outside the 6x4 image.
            Assert.Equal(0, Test(6, 4).GetMeanPoint(2, 10, 10));
        }

        [Fact]
        public void V29_Flip_And_Swap()
        {
            Matrix m = Test(5, 4);
            Rotate.FlipHorizontalVoid(m, 0, 0, 4, 3); // columns 0..4, rows 0..3
            Assert.Equal("4a3a2a1a0a|4d3d2d1d0d", Row(m, 0) + "|" + Row(m, 3));
            Rotate.FlipVerticalVoid(m, 1, 0, 4, 3); // columns 1..4, rows 0..3
            // Column 0 keeps its rows, while columns 1..4 are turned upside down.
            Assert.Equal("4a3d2d1d0d|4d3a2a1a0a", Row(m, 0) + "|" + Row(m, 3));

            m = Test(6, 2);
            // Swaps the 2x2 blocks at (0,0) and (4,0); columns 2 and 3 stay in place.
            Swap.swap_EqualImages(m, 2, 2, 0, 0, 4, 0);
            Assert.Equal("4a5a2a3a0a1a", Row(m, 0));
            m = Test(6, 2); // three images 2, 3 and 1 wide; swap the first and the last
            Matrix s = Swap.swap(m, new[] { new Size(2, 2), new Size(3, 2), new Size(1, 2) }, 0, 2);
            // The result is a new matrix: the last image (column 5) comes first, the middle one
            // (columns 2..4) keeps its order, and the first (columns 0 and 1) moves to the end.
            Assert.Equal("5b2b3b4b0b1b", Row(s, 1));
        }
    }
}
