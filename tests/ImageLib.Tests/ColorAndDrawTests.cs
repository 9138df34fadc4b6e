/*
 * Checks colour, drawing, lookup-table, colour-feature and Welcome-filter routines by building
 * tiny images, running one library call and comparing raw bytes or pixel colours. Each test builds
 * its own images and shares no state. Bytes read through Make.Bytes keep the library's storage
 * order, while GetPixel results go through Rgb.
 */
using System;
using System.Drawing;
using System.Linq;
using ImageLib.Classes.Color_Image;
using ImageLib.Classes.Editor.Drawing;
using ImageLib.Classes.Gray_Image.GrayOperations;
using ImageLib.Classes.Gray_Image.GrayOperations.Coloring;
using ImageLib.Special_Project.Welcom_Filter;
using Xunit;
using SD = System.Drawing;

namespace ImageLib.Tests
{
    // Issue 5 slips in colour order (B,G,R,A bytes): contour bands, lines, LUTs, colour features, Welcome filter.
    public class ColorAndDrawTests
    {
        /// <summary>
        /// Both overloads reduce a colour to R,G,B and drop alpha, so the library's Color type and
        /// System.Drawing.Color compare in the same order.
        /// </summary>
        static byte[] Rgb(ImageLib.Classes.Color_Image.Color c) { return new[] { c.R, c.G, c.B }; }
        static byte[] Rgb(SD.Color c) { return new[] { c.R, c.G, c.B }; }

        [Fact] // I35
        public void ContourPlan_GrayBandsAndColourBands()
        {
            T_Matrix_Gray g = Make.Gray(4, 1, 0, 64, 65, 255);
            // Expects each value to become the middle of its 64-wide band: 0 gives 32, 64 and 65
            // give 96, 255 gives 224.
            Assert.Equal(new byte[] { 32, 96, 96, 224 }, Make.Bytes(T_ContourPlan.ContourPlan(g, 4)));
            // hues 1/4, 2/4, 2/4 and 4/4 (red): 64 starts the second band; stored B,G,R,A
            Assert.Equal(new byte[] { 0, 255, 128, 255, 255, 255, 0, 255, 255, 255, 0, 255, 0, 0, 255, 255 },
                Make.Bytes(T_ContourPlanColor.ContourPlan(g, 4)));
            // A null matrix gives null rather than an exception.
            Assert.Null(T_ContourPlanColor.ContourPlan(null, 4));
        }

        [Fact] // I48
        public void DrawLine_RedStaysRed_AndBinaryLines()
        {
            T_Matrix_RGB rgb = new T_Matrix_RGB(5, 2, SD.Color.Black);
            // The arguments are row, start x and end x, both ends drawn.
            T_DrawLine.DrawHorizontalLineVoid(rgb, 1, 3, 1, SD.Color.Red);
            Assert.Equal(new byte[] { 0, 0, 0, 255 }, Make.Bytes(rgb).Take(4));
            // Skip(20) jumps the 5 pixels of row 0. Pixels 1 to 3 of row 1 read 0,0,255,255, which
            // is red in B,G,R,A, and pixels 0 and 4 stay black.
            Assert.Equal(new byte[] { 0, 0, 0, 255, 0, 0, 255, 255, 0, 0, 255, 255, 0, 0, 255, 255, 0, 0, 0, 255 },
                Make.Bytes(rgb).Skip(20));

            T_Matrix_Gray gray = Make.Gray(4, 2);
            // Row 0, x 1 to 2. The gray written is 77, the red component, not the 25 a channel
            // mean would give.
            T_DrawLine.DrawHorizontalLineVoid(gray, 0, 1, 2, SD.Color.FromArgb(77, 0, 0));
            Assert.Equal(new byte[] { 0, 77, 77, 0, 0, 0, 0, 0 }, Make.Bytes(gray));

            T_Matrix_Binary src = new T_Matrix_Binary(6, 6);
            // DrawLine returns a new matrix: the 5 diagonal pixels include (3,3) at index 3*6+3 =
            // 21, and src stays empty.
            T_Matrix_Binary diag = T_DrawLine.DrawLine(src, new Point(0, 0), new Point(4, 4), 255, 1);
            Assert.Equal(5, Make.Count(diag));
            Assert.Equal(255, Make.Bytes(diag)[3 * 6 + 3]);
            Assert.Equal(0, Make.Count(src));

            // DrawLines draws in place on src, joining consecutive points. The expected rectangles
            // are row 0 for x 0..4 and column 4 for rows 0..3.
            T_DrawLine.DrawLines(src, new[] { new Point(0, 0), new Point(4, 0), new Point(4, 3) }, 255, 1);
            Assert.Equal(Make.Bytes(Make.Binary(6, 6, 0, 0, 5, 1, 4, 0, 1, 4)), Make.Bytes(src));

            // A line width of 2 is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => T_DrawLine.DrawLineVoid(src, new Point(0, 0), new Point(1, 1), 255, 2));
        }

        [Fact] // I51
        public void LockupTable_FromBitmap_Shift_Scale()
        {
            // 256 pixels wide, one per table entry.
            Bitmap bmp = new Bitmap(256, 1);
            bmp.SetPixel(0, 0, SD.Color.Red);
            bmp.SetPixel(1, 0, SD.Color.Blue);
            LockupTable lut = LockupTable.FromBitmap(bmp);
            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(lut.Lut[0]));
            Assert.Equal(new byte[] { 0, 0, 255 }, Rgb(lut.Lut[1]));
            // Shift(2) moves entry 0 to entry 2.
            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(lut.Shift(2).Lut[2]));

            Bitmap scale = lut.GetScale();
            Assert.Equal(new Size(256, 20), scale.Size);
            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(scale.GetPixel(0, 9)));
            Assert.Equal(new byte[] { 0, 0, 255 }, Rgb(scale.GetPixel(1, 0)));
            // Rows 0 and 9 show the table colour, while row 15 at x 200 shows gray 200.
            Assert.Equal(new byte[] { 200, 200, 200 }, Rgb(scale.GetPixel(200, 15)));

            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(new LockupTable(0.5, 0, 0, 0, 0, 0).Lut[100]));
            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(new LockupTable(FamousLut.Blue_Red).Lut[255]));
            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(new LockupTable(FamousLut.Hsl).Lut[0]));
            // A name it cannot resolve throws ArgumentException.
            Assert.Throws<ArgumentException>(() => LockupTable.FromBitmap("unknown"));
        }

        [Fact] // I52
        public void ColorFeature_MeanColourAndEmpty()
        {
            T_Matrix_RGB m = SlipTests.Rgb(3, 2, 0, 0, 255, 255, 100, 0, 255, 255);
            Assert.Equal("{255,0,50}", ColorFeature.GetMeanColorFromBound(m, 0, 1, 0, 0));
            // A bound of -1 gives an empty string instead of a colour.
            Assert.Equal("", ColorFeature.GetMeanColorFromBound(m, -1, 1, 0, 0));

            T_Matrix_RGB bw = SlipTests.Rgb(2, 1, 255, 255, 255, 255);
            Assert.True(ColorFeature.IsEmptyImage(bw));
            // A mid-gray pixel makes the image count as not empty.
            Assert.False(ColorFeature.IsEmptyImage(SlipTests.Rgb(2, 1, 255, 255, 255, 255, 128, 128, 128, 255)));
        }

        [Fact] // I53
        public void WelcomFilter_SaturationAndSmoothing()
        {
            Bitmap bmp = new Bitmap(2, 1);
            bmp.SetPixel(0, 0, SD.Color.FromArgb(200, 100, 50));
            bmp.SetPixel(1, 0, SD.Color.Red);
            Bitmap gray = WelcomFilter.ChangeHsL(bmp, 0);
            // Saturation 0 gives 200, the largest channel, not the lightness mean (200+50)/2 =
            // 125.
            Assert.Equal(new byte[] { 200, 200, 200 }, Rgb(gray.GetPixel(0, 0)));
            Bitmap full = WelcomFilter.ChangeHsL(bmp, 1);
            // Full saturation drops the smallest channel to 0 and rescales the middle one:
            // (100-50)/(200-50) * 200 = 66.7, which rounds to 67.
            Assert.Equal(new byte[] { 200, 67, 0 }, Rgb(full.GetPixel(0, 0)));
            Assert.Equal(new byte[] { 255, 0, 0 }, Rgb(full.GetPixel(1, 0)));

            Bitmap dot = new Bitmap(5, 5);
            for (int y = 0; y < 5; y++)
                for (int x = 0; x < 5; x++)
                    dot.SetPixel(x, y, SD.Color.Black);
            dot.SetPixel(2, 2, SD.Color.FromArgb(90, 90, 90));
            Bitmap smooth = WelcomFilter.ChangeSmooth(dot, 1);
            // Radius 1 averages a 3x3 window: the lone 90 spread over 9 pixels gives 10 wherever
            // the window covers (2,2).
            Assert.Equal(new byte[] { 10, 10, 10 }, Rgb(smooth.GetPixel(1, 1)));
            Assert.Equal(new byte[] { 10, 10, 10 }, Rgb(smooth.GetPixel(2, 2)));
            Assert.Equal(new byte[] { 0, 0, 0 }, Rgb(smooth.GetPixel(0, 0)));
            // Radius 0 leaves the pixel unchanged.
            Assert.Equal(new byte[] { 90, 90, 90 }, Rgb(WelcomFilter.ChangeSmooth(dot, 0).GetPixel(2, 2)));
        }
    }
}
