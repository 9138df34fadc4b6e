using System;
using System.Drawing;
using System.Linq;
using ImageLib.Classes.Binary_Image.Thresholds;
using ImageLib.Classes.Binary_Image.Thresholds.AutoTh;
using Xunit;

namespace ImageLib.Tests
{
    public class ConvertAndThresholdTests
    {
        static Bitmap Row(params Color[] colors)
        {
            Bitmap bmp = new Bitmap(colors.Length, 1);
            for (int i = 0; i < colors.Length; i++)
                bmp.SetPixel(i, 0, colors[i]);
            return bmp;
        }

        // I1: a bitmap into RGB (B,G,R,A bytes), gray ((R+G+B)/3) and binary (non-black), and back.
        [Fact]
        public void Bitmap_LoadsIntoMatricesAndBack()
        {
            Bitmap bmp = Row(Color.FromArgb(255, 0, 0), Color.FromArgb(30, 60, 90), Color.FromArgb(0, 0, 0));
            T_Matrix_RGB rgb = T_Image.LoadBitmapToRGB(bmp);
            Assert.Equal(new byte[] { 0, 0, 255, 255, 90, 60, 30, 255, 0, 0, 0, 255 }, Make.Bytes(rgb));
            T_Matrix_Gray gray = T_Image.LoadBitmapToGray(bmp);
            // Integer means: (255+0+0)/3 = 85 and (30+60+90)/3 = 60.
            Assert.Equal(new byte[] { 85, 60, 0 }, Make.Bytes(gray));
            T_Matrix_Binary bin = T_Image.LoadBitmapToBinary(bmp);
            Assert.Equal(new byte[] { 255, 255, 0 }, Make.Bytes(bin));

            Assert.Equal(Color.FromArgb(30, 60, 90).ToArgb(), T_Image.GetImage(rgb).GetPixel(1, 0).ToArgb());
            Assert.Equal(Color.FromArgb(85, 85, 85).ToArgb(), T_Image.GetImage(gray).GetPixel(0, 0).ToArgb());
            Bitmap back = T_Image.GetImage(bin);   // objects black on white
            Assert.Equal(Color.Black.ToArgb(), back.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.White.ToArgb(), back.GetPixel(2, 0).ToArgb());

            // Any nonzero gray, here 85 and 60, becomes an object pixel.
            Assert.Equal(new byte[] { 255, 255, 0 }, Make.Bytes(new T_Matrix_Binary(gray)));
            Assert.Equal(new byte[] { 255, 255, 0 }, Make.Bytes(new T_Matrix_Gray(bin)));
            Assert.Equal(new byte[] { 7, 7 }, Make.Bytes(new T_Matrix_Gray(2, 1, 7)));
            // A gray value fills B, G and R alike, with alpha 255.
            Assert.Equal(new byte[] { 60, 60, 60, 255 }, Make.Bytes(new T_Matrix_RGB(Make.Gray(1, 1, 60))));
        }

        // I2: every logic operation, counts, equality, invert, clear, fill and GetPoint.
        [Fact]
        public void BinaryMatrix_LogicAndCounts()
        {
            T_Matrix_Binary a = Make.Binary(3, 1, 0, 0, 2, 1);   // 255 255 0
            T_Matrix_Binary b = Make.Binary(3, 1, 1, 0, 2, 1);   // 0 255 255
            Func<EnumMatrixBinaryOperation, byte[]> op = o => Make.Bytes(T_Matrix_Binary.BinaryOperation(a, b, o));
            Assert.Equal(new byte[] { 0, 255, 0 }, op(EnumMatrixBinaryOperation.BinaryOperation_AND));
            Assert.Equal(new byte[] { 255, 0, 255 }, op(EnumMatrixBinaryOperation.BinaryOperation_NAND));
            Assert.Equal(new byte[] { 255, 255, 255 }, op(EnumMatrixBinaryOperation.BinaryOperation_OR));
            Assert.Equal(new byte[] { 0, 0, 0 }, op(EnumMatrixBinaryOperation.BinaryOperation_NOR));
            Assert.Equal(new byte[] { 255, 0, 255 }, op(EnumMatrixBinaryOperation.BinaryOperation_XOR));
            Assert.Equal(new byte[] { 0, 255, 0 }, op(EnumMatrixBinaryOperation.BinaryOperation_XNOR));
            // NOT looks only at a.
            Assert.Equal(new byte[] { 0, 0, 255 }, op(EnumMatrixBinaryOperation.BinaryOperation_NOT));
            // Exclude keeps the pixels of a that are not in b.
            Assert.Equal(new byte[] { 255, 0, 0 }, op(EnumMatrixBinaryOperation.BinaryOperation_Exclude));
            // NExclude keeps the pixels of b that are not in a.
            Assert.Equal(new byte[] { 0, 0, 255 }, op(EnumMatrixBinaryOperation.BinaryOperation_NExclude));
            Assert.Equal(new byte[] { 255, 255, 0 }, Make.Bytes(a));   // inputs untouched

            Assert.Equal(2, T_Matrix_Binary.GetAllObjectPixelCount(a));
            Assert.True(T_Matrix_Binary.BinaryEqual(a, new T_Matrix_Binary(a)));
            Assert.False(T_Matrix_Binary.BinaryEqual(a, b));
            Assert.Equal(255, a.GetPoint(1, 0));
            Assert.Equal(0, a.GetPoint(2, 0));
            // Invers, Fill and Clear change the matrix in place.
            a.Invers();
            Assert.Equal(new byte[] { 0, 0, 255 }, Make.Bytes(a));
            a.Fill();
            Assert.Equal(3, Make.Count(a));
            a.Clear();
            Assert.Equal(0, Make.Count(a));
            // a missing matrix is answered, not thrown
            Assert.Equal(-1, T_Matrix_Binary.GetAllObjectPixelCount(null));
            // Comparing with null is false, not an exception.
            Assert.False(T_Matrix_Binary.BinaryEqual(a, null));
        }

        // I3: RGB pixels under the mask are kept, the rest turns white.
        [Fact]
        public void MergeMatrix_KeepsRgbUnderMask()
        {
            T_Matrix_RGB rgb = T_Image.LoadBitmapToRGB(Row(Color.FromArgb(10, 20, 30), Color.FromArgb(40, 50, 60)));
            T_Matrix_RGB res = T_Matrix_RGB.MergeMatrix(Make.Binary(2, 1, 0, 0, 1, 1), rgb);
            // Pixel 0 keeps its B,G,R = 30,20,10. Pixel 1 becomes white, alpha included.
            Assert.Equal(new byte[] { 30, 20, 10, 255, 255, 255, 255, 255 }, Make.Bytes(res));
            Assert.Null(T_Matrix_RGB.MergeMatrix(null, rgb));
        }

        // I4: the band [start, end] is inclusive at both ends.
        [Fact]
        public void GrayThreshold_KeepsTheBand()
        {
            T_Matrix_Gray g = Make.Gray(5, 1, 10, 49, 50, 100, 101);
            Assert.Equal(new byte[] { 0, 0, 255, 255, 0 }, Make.Bytes(T_GrayThreshold.GrayThreshold(g, 50, 100)));
        }

        // I5: iterates from the mean gray value (110 here) to the mean of the two class means and keeps the dark class;
        // a dark square is found also when every value lies above 128 or at or below it.
        [Fact]
        public void GeneralGrayThreshold_SplitsAtTheMeanOfClassMeans()
        {
            T_Matrix_Gray g = Make.Gray(3, 2, 10, 20, 200, 210, 100, 120);
            // At 110 the dark class {10,20,100} has mean 43.3 and the light class {120,200,210}
            // has mean 176.7. Their mean is 110 again, so the split holds and the dark class
            // becomes objects.
            Assert.Equal(new byte[] { 255, 255, 0, 0, 255, 0 }, Make.Bytes(T_GeneralGrayThreshold.GeneralGrayThreshold(g)));
            byte[] square = Make.Bytes(Make.Binary(40, 40, 10, 10, 20, 20));
            foreach (byte[] fb in new[] { new byte[] { 180, 240 }, new byte[] { 20, 100 } })
            {
                // The square always takes the darker value of the pair, so it must come out as the
                // object both times.
                T_Matrix_Gray sq = Make.Gray(40, 40, square.Select(v => v != 0 ? fb[0] : fb[1]).ToArray());
                Assert.Equal(square, Make.Bytes(T_GeneralGrayThreshold.GeneralGrayThreshold(sq)));
            }
        }

        // I6: two equal peaks at 10 and 200: the balance point and the binary it gives.
        [Fact]
        public void BalancedHistogram_FindsTheBalancePoint()
        {
            long[] hist = new long[256];
            hist[10] = 50;
            hist[200] = 50;
            Assert.Equal(197, BalancedHistogramThresholding.getBHThreshold(hist));
            byte[] px = new byte[100];
            for (int i = 0; i < 100; i++)
                px[i] = (byte)(i % 2 == 0 ? 10 : 200);
            T_Matrix_Binary bin = BalancedHistogramThresholding.BHT(Make.Gray(10, 10, px));
            // Half the pixels are objects; the dark value 10 is the object side.
            Assert.Equal(50, Make.Count(bin));
            Assert.Equal(255, bin.GetPoint(0, 0));
            Assert.Equal(0, bin.GetPoint(1, 0));
            // an empty or one-valued histogram has no threshold
            Assert.Equal(0, BalancedHistogramThresholding.getBHThreshold(new long[256]));
            hist[200] = 0;
            Assert.Equal(0, BalancedHistogramThresholding.getBHThreshold(hist));
        }

        // I7: threshold mean + k*std over a centred size x size window, clipped at the border.
        [Fact]
        public void Niblack_UsesTheCentredWindow()
        {
            T_Matrix_Gray g = Make.Gray(5, 1, 0, 0, 50, 255, 255);
            // Clipped window means are 0, 16.7, 101.7, 186.7 and 255. Only pixels strictly below
            // their mean become objects, so the flat ends, equal to their mean, stay 0.
            Assert.Equal(new byte[] { 0, 255, 255, 0, 0 }, Make.Bytes(testniblac.niblock(g, 0.0, 3)));
            // k = 1 adds the window deviation. For pixel 3 this lifts T above 255, so it becomes
            // an object. The flat ends have deviation 0 and keep T equal to their value.
            Assert.Equal(new byte[] { 0, 255, 255, 255, 0 }, Make.Bytes(testniblac.niblock(g, 1.0, 3)));
            // in two dimensions the window is clipped at every side
            T_Matrix_Gray g2 = Make.Gray(3, 2, 0, 0, 0, 0, 90, 0);
            // Every clipped window holds the 90, so each mean is positive: 22.5 at the corners, 15
            // in the middle column. Only the 90 itself is not below its mean.
            Assert.Equal(new byte[] { 255, 255, 255, 255, 0, 255 }, Make.Bytes(testniblac.niblock(g2, 0.0, 3)));
        }

        // I8: T = mean * (1 + k * (std / max std - 1)); pixels darker than T are objects.
        [Fact]
        public void Sauvola_ThresholdsByLocalMeanAndDeviation()
        {
            T_Matrix_Gray g = Make.Gray(3, 1, 20, 30, 90);
            // means 25, 46.7, 60; stds 5, 30.9 (max), 30: T = 14.5, 46.7, 59.1
            Assert.Equal(new byte[] { 0, 255, 0 }, Make.Bytes(T_SauvolaThreshold.Sauvola(g, 0.5, 3)));
            // With k = 0, T is the plain mean (25, 46.7, 60), so pixel 0 (20) becomes an object
            // too.
            Assert.Equal(new byte[] { 255, 255, 0 }, Make.Bytes(T_SauvolaThreshold.Sauvola(g, 0.0, 3)));
        }

        // Issue 18 (20): the two work arrays are unpinned once a call is done, so repeated calls hold no memory.
        [Fact]
        public void Sauvola_ReleasesItsWorkArrays()
        {
            T_Matrix_Gray g = new T_Matrix_Gray(300, 300, 10); // 1.4 MB of doubles a call
            // The result is disposed, so any memory still held comes from the work arrays.
            Assert.InRange(GrayFilterTests.Held(() => T_SauvolaThreshold.Sauvola(g, 0.5, 1).Dispose()), long.MinValue, 10000000);
        }

        // I9: grows 8-connected from the seed over values within seed +- th.
        [Fact]
        public void PointThreshold_GrowsTheConnectedRegion()
        {
            T_Matrix_Gray g = Make.Gray(4, 2,
                10, 12, 50, 11,
                50, 50, 14, 50);
            T_Matrix_Binary r = new T_PointThreshold().PointThreshold(g, 0, 0, 5);
            // The range is 5 to 15. The 11 at (3,0) is reached only diagonally through the 14 at
            // (2,1); the 50s block everything else.
            Assert.Equal(new byte[] { 255, 255, 0, 255, 0, 0, 255, 0 }, Make.Bytes(r));
            // a narrower range stops at the seed's row
            r = new T_PointThreshold().PointThreshold(g, 0, 0, 2);
            // The range is 8 to 12. The 14 drops out, so the 11 is no longer connected, although
            // it lies in range.
            Assert.Equal(new byte[] { 255, 255, 0, 0, 0, 0, 0, 0 }, Make.Bytes(r));
        }

        // I10: hue in degrees, saturation and brightness in percent; H1 > H2 wraps round red.
        [Fact]
        public void ColorThreshold_KeepsTheHslBox()
        {
            T_Matrix_RGB rgb = T_Image.LoadBitmapToRGB(Row(Color.FromArgb(255, 0, 0), Color.FromArgb(0, 255, 0),
                Color.FromArgb(128, 0, 0), Color.FromArgb(255, 0, 20)));
            // Arguments run H1, H2, S1, S2, B1, B2. (255,0,20) has hue 355.3 and falls outside 0
            // to 10.
            Assert.Equal(new byte[] { 255, 0, 0, 0 }, Make.Bytes(T_ColorThreshold.ColorThreshold(rgb, 0, 10, 50, 100, 60, 100)));
            // 350 to 10 wraps round red and now takes hue 355.3 too.
            Assert.Equal(new byte[] { 255, 0, 0, 255 }, Make.Bytes(T_ColorThreshold.ColorThreshold(rgb, 350, 10, 50, 100, 60, 100)));
            Assert.Equal(new byte[] { 0, 255, 0, 0 }, Make.Bytes(T_ColorThreshold.ColorThreshold(rgb, 110, 130, 50, 100, 60, 100)));
            // 128/255 is a brightness of 50 %, inside 40 to 60; the full reds are at 100 %.
            Assert.Equal(new byte[] { 0, 0, 255, 0 }, Make.Bytes(T_ColorThreshold.ColorThreshold(rgb, 0, 10, 50, 100, 40, 60)));
        }

        // I12: the shapes the wizard makes, import and export.
        [Fact]
        public void StructureElement_ShapesImportAndExport()
        {
            Assert.Equal("111111111", new T_StructureElement(EnumStructureElementType.Squre, 3).Export_MatrixString());
            Assert.Equal("000111000", new T_StructureElement(EnumStructureElementType.HorizontalRectangle, 3).Export_MatrixString());
            Assert.Equal("010010010", new T_StructureElement(EnumStructureElementType.VerticalRectangle, 3).Export_MatrixString());
            Assert.Equal("0010001110111110111000100", new T_StructureElement(EnumStructureElementType.Circle, 5).Export_MatrixString());
            T_StructureElement hm = new T_StructureElement(EnumStructureElementType.HitAndMissStep1, 7);
            // HitAndMissStep1 is always 3 wide, whatever size is asked.
            Assert.Equal(3, hm.Size);
            Assert.Equal("011211220", hm.Export_MatrixString());
            // The third argument sets Value.
            Assert.Equal(2, new T_StructureElement(EnumStructureElementType.Squre, 2, 2).Value);

            T_StructureElement se = new T_StructureElement();
            Assert.True(se.Import_Matrix("010111010"));
            // The size is the square root of the string length: 9 digits give 3.
            Assert.Equal(3, se.Size);
            Assert.Equal(1, se.Value);
            byte[,] m = se.Export_2DMatrix();
            Assert.Equal(1, m[1, 0]);
            Assert.Equal(0, m[2, 0]);
            Assert.True(se.Import_Matrix(new byte[] { 1, 0, 0, 1 }));
            Assert.Equal(new byte[] { 1, 0, 0, 1 }, se.Export_Matrix());
            Assert.Equal(2, se.Size);
            // a string that is not all digits is refused by the parser
            Assert.Throws<FormatException>(() => new T_StructureElement().Import_Matrix("01x"));
        }
    }
}
