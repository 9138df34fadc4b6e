/*
 * Checks separate image routines against small hand-built inputs whose results can be worked out
 * by hand: bit planes, gray and masked-RGB cropping, unrolling an iris ring, Hough lines, binary
 * features and object-search colour lists. The Rgb helper builds colour inputs by writing raw
 * B,G,R,A bytes into a matrix's pixel buffer, and no test shares state with another.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using ImageLib.Classes.Binary_Image;
using ImageLib.Classes.Binary_Image.Morphology_Detection;
using ImageLib.Classes.Editor;
using ImageLib.Classes.Gray_Image.GrayOperations;
using ImageLib.Classes.Special_Project.IrisDetection;
using Xunit;
using SD = System.Drawing;

namespace ImageLib.Tests
{
    // Issue 5 slips: bit planes, crop to an object, iris strip, Hough, binary features, SearchObjects' colour lists.
    public class SlipTests
    {
        /// <summary>
        /// Starts from an all-black matrix and overwrites its buffer from the front, so callers
        /// pass four bytes per pixel in B,G,R,A order; a shorter array leaves the rest black.
        /// </summary>
        internal static unsafe T_Matrix_RGB Rgb(int w, int h, params byte[] bgra)
        {
            T_Matrix_RGB m = new T_Matrix_RGB(w, h, SD.Color.Black);
            Marshal.Copy(bgra, 0, (System.IntPtr)m.Adr, bgra.Length);
            return m;
        }

        [Fact] // I11
        public void ExtractLayer_Bit0AndBit7()
        {
            T_Matrix_Gray g = Make.Gray(4, 1, 1, 128, 129, 126);
            // Of the inputs 1, 128, 129 and 126, bit 0 is set in 1 and 129 and bit 7 in 128 and
            // 129; each set bit becomes 255, and plane 8 is out of range and gives null.
            Assert.Equal(new byte[] { 255, 0, 255, 0 }, Make.Bytes(T_ExtractLayer.ExtractLayer(g, 0)));
            Assert.Equal(new byte[] { 0, 255, 255, 0 }, Make.Bytes(T_ExtractLayer.ExtractLayer(g, 7)));
            Assert.Null(T_ExtractLayer.ExtractLayer(g, 8));
        }

        [Fact] // I43
        public void Cut_AndRgbCropOfMaskedObject()
        {
            // The 2x2 block at (1,1) of the 3x3 grid 1..9 is 5, 6, 8, 9; a request overrunning the
            // 3x3 source gives null.
            Assert.Equal(new byte[] { 5, 6, 8, 9 }, Make.Bytes(T_CutImage.Cut(Make.Gray(3, 3, 1, 2, 3, 4, 5, 6, 7, 8, 9), 1, 1, 2, 2)));
            Assert.Null(T_CutImage.Cut(Make.Gray(3, 3), 1, 1, 3, 2));

            byte[] px = new byte[4 * 3 * 4];
            for (int i = 0; i < 12; i++)
            {
                px[4 * i] = (byte)i; px[4 * i + 1] = (byte)(100 + i); px[4 * i + 2] = (byte)(200 + i); px[4 * i + 3] = 255;
            }
            T_Matrix_Binary mask = Make.Binary(4, 3, 1, 0, 2, 1, 1, 1, 1, 1); // (1,0) (2,0) (1,1)
            T_Matrix_RGB crop = T_CutImage.Cut_PixelMerge(Rgb(4, 3, px), mask, SD.Color.FromArgb(7, 8, 9));
            Assert.Equal(2, crop.Width);
            Assert.Equal(2, crop.Height);
            // The mask's box spans columns 1-2 and rows 0-1, so the crop is 2x2; pixels 1, 2 and 5
            // keep their bytes, and the unmasked corner (2,1) takes the fill colour, stored as
            // 9,8,7 with alpha 255.
            Assert.Equal(new byte[] { 1, 101, 201, 255, 2, 102, 202, 255, 5, 105, 205, 255, 9, 8, 7, 255 }, Make.Bytes(crop));
        }

        [Fact] // I54
        public void Normalize_StripOfRing()
        {
            byte[] v = new byte[256];
            for (int i = 0; i < 256; i++)
                v[i] = (byte)i; // value = 16 * y + x
            T_Matrix_Gray strip = T_normalizeImage.Normalize(Make.Gray(16, 16, v), 8, 8, 2, 5);
            // Radii 2 to 5 give 4 rows and one sample per degree gives 360 columns; at radius r,
            // columns 0, 90, 180 and 270 land on (8+r,8), (8,8+r), (8-r,8) and (8,8-r), read back
            // through value = 16y + x.
            Assert.Equal(360, strip.Width);
            Assert.Equal(4, strip.Height);
            byte[] s = Make.Bytes(strip);
            for (int k = 0; k < 4; k++)
            {
                int r = 2 + k;
                Assert.Equal(new byte[] { (byte)(8 * 16 + 8 + r), (byte)((8 + r) * 16 + 8), (byte)(8 * 16 + 8 - r), (byte)((8 - r) * 16 + 8) },
                    new byte[] { s[360 * k], s[360 * k + 90], s[360 * k + 180], s[360 * k + 270] });
            }
        }

        [Fact] // I27
        public void Hough_OneHorizontalOneVertical_TwoLines()
        {
            T_Matrix_Binary bin = Make.Binary(100, 100, 0, 30, 100, 1, 70, 0, 1, 100);
            List<T_HoughTransformation_LineData> lines = new List<T_HoughTransformation_LineData>();
            T_HoughTransformation_LineDetecion.Hough(bin, ref lines, 200);
            Assert.Equal(2, lines.Count);
            // Sorting by angle fixes the order: angle 0 is the full-height vertical line x=70 and
            // angle 90 the horizontal line y=30.
            lines.Sort((a, b) => a.Deta.CompareTo(b.Deta));
            Assert.Equal(new[] { 0, 70, 0, 70, 99 }, new[] { lines[0].Deta, lines[0].x1, lines[0].y1, lines[0].x2, lines[0].y2 });
            Assert.Equal(new[] { 90, 0, 30, 99, 30 }, new[] { lines[1].Deta, lines[1].x1, lines[1].y1, lines[1].x2, lines[1].y2 });
            Assert.Equal(-20.0, lines[1].b, 6); // horizontal: y - 50 = -20
        }

        [Fact] // issue 18 (15): a blank image gives a blank accumulator and no lines
        public void Hough_BlankImage_NoLines()
        {
            List<T_HoughTransformation_LineData> lines = new List<T_HoughTransformation_LineData>();
            T_Matrix_Gray hough = T_HoughTransformation_LineDetecion.Hough(new T_Matrix_Binary(20, 10), ref lines, 200);
            Assert.Empty(lines);
            Assert.All(Make.Bytes(hough), v => Assert.Equal(0, v));
        }

        [Fact] // I29
        public void BinaryFeature_MeanCountEmptyAndLineCentre()
        {
            T_Matrix_Binary bin = Make.Binary(10, 4, 2, 1, 5, 2, 8, 3, 1, 1);
            Assert.Equal(0.5, BinaryFeature.GetMeanBinaryColorFromBound(bin, 0, 9, 1, 1));
            Assert.Equal(1.0, BinaryFeature.GetMeanBinaryColorFromBound(bin, 1.6, 6.4, 0.6, 2.4));
            Assert.True(double.IsNaN(BinaryFeature.GetMeanBinaryColorFromBound(bin, 0, 9, -1, 1)));
            Assert.Equal(11, BinaryFeature.GetAllPixel(bin));
            Assert.False(BinaryFeature.IsEmptyImage(bin));
            Assert.True(BinaryFeature.IsEmptyImage(new T_Matrix_Binary(3, 3)));
            Assert.Equal(4, BinaryFeature.GetCenterofLine(bin, 1));
            Assert.Equal(8, BinaryFeature.GetCenterofLine(bin, 3));
        }

        [Fact] // T_SearchObj: the Red and Blue lists read bytes 2 and 0 of B,G,R,A
        public void SearchObjects_RedListIsRed()
        {
            // Only pixels 1 and 2 are masked; their byte 2 is 255 in both, while byte 0 is 0 and
            // 10, so the Red list holds only "255" and the Blue list holds "0" and "10".
            T_Matrix_RGB rgb = Rgb(3, 1, 0, 0, 0, 255, 0, 0, 255, 255, 10, 0, 255, 255);
            T_ObjectsList ol = new T_SearchObj().SearchObjects(Make.Binary(3, 1, 1, 0, 2, 1), Make.Gray(3, 1), rgb, 8192 | 32768);
            Assert.Equal(1, ol.Count);
            Assert.Equal(new[] { "255" }, ol[0].Red.Distinct());
            Assert.Equal(new[] { "0", "10" }, ol[0].Blue.Distinct().OrderBy(b => b));
        }
    }
}
