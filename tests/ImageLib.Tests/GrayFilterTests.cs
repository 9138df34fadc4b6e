using ImageLib.Classes.Editor;
using ImageLib.Classes.Gray_Image;
using ImageLib.Classes.Gray_Image.Edge;
using ImageLib.Classes.Gray_Image.GrayOperations;
using ImageLib.Classes.Gray_Image.SmootFilters;
using ImageLib.Classes.Gray_Image.T_HistogramFilters;
using Xunit;

namespace ImageLib.Tests
{
    public class GrayFilterTests
    {
        // 5x5 image of 10 with one pixel of 200 at (x, y)
        static T_Matrix_Gray Dot(int x, int y, byte back, byte dot)
        {
            T_Matrix_Gray g = new T_Matrix_Gray(5, 5, back);
            // Rows are packed with no padding, so pixel (x, y) sits at y * width + x, with width 5
            // here.
            unsafe { g.Adr[y * 5 + x] = dot; }
            return g;
        }

        // I34: max / min over the size x size window (clipped at the border), and their compositions.
        [Fact]
        public void GrayErodeDilateOpenClose_OnABrightAndADarkDot()
        {
            T_Matrix_Gray bright = Dot(1, 1, 10, 200);
            // The 3x3 window around (1,1) covers columns 0-2 of rows 0-2, so exactly those nine
            // pixels take the 200.
            Assert.Equal(new byte[] { 200, 200, 200, 10, 10, 200, 200, 200, 10, 10, 200, 200, 200, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10 },
                Make.Bytes(T_Dilate.Dilate(bright, 3)));
            // Every window that holds the bright pixel also holds a 10, so erosion removes it.
            Assert.Equal(Make.Bytes(new T_Matrix_Gray(5, 5, 10)), Make.Bytes(T_Erode.Erode(bright, 3)));
            Assert.Equal(Make.Bytes(new T_Matrix_Gray(5, 5, 10)), Make.Bytes(T_Opening.Opening(bright, 3)));
            // Dilation lifts the dark pixel at (2,2) to 100 and erosion cannot bring it back, so
            // closing fills it.
            Assert.Equal(Make.Bytes(new T_Matrix_Gray(5, 5, 100)), Make.Bytes(T_Close.Close(Dot(2, 2, 100, 0), 3)));
            // A 9-wide window reaches 4 pixels each way, so even the far corner (4,0) sees the 0
            // at (0,4).
            Assert.Equal(Make.Bytes(new T_Matrix_Gray(5, 5, 0)), Make.Bytes(T_Erode.Erode(Dot(0, 4, 100, 0), 9)));
        }

        // managed bytes still held after 50 calls: work arrays left pinned are never collected
        // (a stale reference may keep a few calls' arrays, hence the margin)
        internal static long Held(System.Action call)
        {
            // The argument true forces a collection before measuring, so only memory still
            // reachable is counted.
            long before = System.GC.GetTotalMemory(true);
            for (int i = 0; i < 50; i++)
                call();
            return System.GC.GetTotalMemory(true) - before;
        }

        // Issue 18 (19, 21): the work arrays are unpinned once a call is done, so repeated calls hold no memory.
        [Fact]
        public void DilateErodeWienner_ReleaseTheirWorkArrays()
        {
            T_Matrix_Gray g = new T_Matrix_Gray(1000, 1000, 10); // 1 MB mask a call
            // If the mask were kept, 50 calls would hold about 50 MB; the 10 MB bound leaves room
            // for the margin.
            Assert.InRange(Held(() => T_Dilate.Dilate(g, 1).Dispose()), long.MinValue, 10000000);
            Assert.InRange(Held(() => T_Erode.Erode(g, 1).Dispose()), long.MinValue, 10000000);
            T_Matrix_Gray small = new T_Matrix_Gray(300, 300, 10); // 1.4 MB of doubles a call
            Assert.InRange(Held(() => T_Wienner.Wienner(small, 1).Dispose()), long.MinValue, 10000000);
        }

        // I36
        [Fact]
        public void Hist_CountsEachValue()
        {
            long[] h = T_Hist.Hist(Make.Gray(2, 2, 0, 5, 5, 255));
            Assert.Equal(256, h.Length);
            // The three counts add up to the 4 pixels of the image.
            Assert.Equal(new long[] { 1, 2, 1, 4 }, new long[] { h[0], h[5], h[255], h[0] + h[5] + h[255] });
            // A null image gives a null histogram rather than an exception.
            Assert.Null(T_Hist.Hist(null));
        }

        // I37: each value mapped to 256 x (share of the pixels darker than it).
        [Fact]
        public void HistogramEqualization_MapsThroughTheCumulativeHistogram()
        {
            // Only the rank matters: four distinct values, each a quarter of the pixels, map to
            // 256 x 0/4, 1/4, 2/4 and 3/4.
            Assert.Equal(new byte[] { 0, 64, 128, 192 }, Make.Bytes(T_HistogramEqualization.HistogramEqualization(Make.Gray(4, 1, 9, 50, 51, 250))));
            byte[] dot = Make.Bytes(T_HistogramEqualization.HistogramEqualization(Dot(2, 2, 10, 200)));
            // The dot has 24 of 25 pixels darker: 256 x 24 / 25 = 245.76, which rounds to 246.
            Assert.Equal(new byte[] { 0, 246 }, new byte[] { dot[0], dot[12] });
        }

        // I38: 255 x (share of the window darker than the pixel), the window clipped at the border; flat areas go to 0.
        [Fact]
        public void AHE_MapsThroughTheLocalCumulativeHistogram()
        {
            // Windows {10,20}, {10,20,30}, {20,30,40} and {30,40} give 0, 255/3 = 85, 85 and 255/2
            // = 127.5, which rounds to 128.
            Assert.Equal(new byte[] { 0, 85, 85, 128 }, Make.Bytes(T_AdaptiveHistogramEqualization_AHE.AHE(Make.Gray(4, 1, 10, 20, 30, 40), 3)));
            byte[] dot = new byte[25];
            // The centre's window has 8 of 9 pixels darker: 255 x 8 / 9 = 226.7, which rounds to
            // 227. Every other pixel has nothing darker in its window, so it gives 0.
            dot[12] = 227;
            Assert.Equal(dot, Make.Bytes(T_AdaptiveHistogramEqualization_AHE.AHE(Dot(2, 2, 10, 200), 3)));
        }

        // I39: |Gx| + |Gy|, border pixels repeated, clamped to 255.
        [Fact]
        public void Sobel_AddsTheAbsoluteGradients()
        {
            // +20 right of x = 2, +10 below y = 2
            T_Matrix_Gray g = Make.Gray(4, 4, 0, 0, 20, 20, 0, 0, 20, 20, 10, 10, 30, 30, 10, 10, 30, 30);
            // At (1,1): Gx = 20 + 2 x 20 + 20 = 80 and Gy = 10 + 2 x 10 + 10 = 40, so the pixel is
            // 120.
            Assert.Equal(new byte[] { 0, 80, 80, 0, 40, 120, 120, 40, 40, 120, 120, 40, 0, 80, 80, 0 }, Make.Bytes(T_Sobel.Sobel(g)));
            // With the single row repeated, Gx = 4 x 100 = 400, which is clamped to 255.
            Assert.Equal(new byte[] { 0, 255, 255, 0 }, Make.Bytes(T_Sobel.Sobel(Make.Gray(4, 1, 0, 0, 100, 100))));
        }

        // I40: sigma 1, size 3: kernel 1 2 1 / 2 3 2 / 1 2 1, divided by its sum 15.
        [Fact]
        public void Gaussian_SmoothsADot()
        {
            // The centre is (12 x 10 + 3 x 200) / 15 = 48, an edge neighbour (13 x 10 + 2 x 200) /
            // 15 = 35.3, and a corner (14 x 10 + 200) / 15 = 22.7.
            Assert.Equal(new byte[] { 10, 10, 10, 10, 10, 10, 23, 35, 23, 10, 10, 35, 48, 35, 10, 10, 23, 35, 23, 10, 10, 10, 10, 10, 10 },
                Make.Bytes(T_Gaussian.Gaussian(Dot(2, 2, 10, 200), 1, 3)));
        }

        // I41: mean + (var - noise) / var * (pixel - mean) where the local variance passes the mean variance, else the mean.
        [Fact]
        public void Wienner_KeepsPartOfTheDetail()
        {
            Assert.Equal(new byte[] { 10, 10, 10, 10, 10, 10, 18, 18, 18, 10, 10, 18, 139, 18, 10, 10, 18, 18, 18, 10, 10, 10, 10, 10, 10 },
                Make.Bytes(T_Wienner.Wienner(Dot(2, 2, 10, 200), 3)));
        }

        // I42: box mean, the window clipped at the border.
        [Fact]
        public void Average_IsTheBoxMean()
        {
            // The edge windows hold two pixels: (0 + 30) / 2 = 15 and (60 + 90) / 2 = 75.
            Assert.Equal(new byte[] { 15, 30, 60, 75 }, Make.Bytes(T_Average.Average(Make.Gray(4, 1, 0, 30, 60, 90), 3)));
            byte[] dot = Make.Bytes(T_Average.Average(Dot(2, 2, 10, 200), 3));
            // Any window that holds the dot gives (8 x 10 + 200) / 9 = 31.1, which comes out as
            // 31. Pixel 20 at (0,4) sees only 10s.
            Assert.Equal(new byte[] { 10, 31, 31, 10 }, new byte[] { dot[0], dot[6], dot[12], dot[20] });
        }

        // I47: two overlapping halves give the image back; the seam is taken where the overlap differs least.
        [Fact]
        public void MergeImage_JoinsAtTheBestOverlapColumn()
        {
            byte[] all = new byte[24];
            byte[] left = new byte[15];
            byte[] right = new byte[15];
            for (int i = 0; i < 24; i++)
            {
                all[i] = (byte)(i * 7);
                // Left keeps columns 0-4 of each 8-wide row and right keeps columns 3-7, so the
                // two share columns 3 and 4.
                if (i % 8 < 5) left[i / 8 * 5 + i % 8] = all[i];
                if (i % 8 >= 3) right[i / 8 * 5 + i % 8 - 3] = all[i];
            }
            // The third argument is the number of overlapping columns.
            Assert.Equal(all, Make.Bytes(T_MergeImage.MergeImage(Make.Gray(5, 3, left), Make.Gray(5, 3, right), 2)));
            // 4 overlapping columns, equal only in the third: bit1 up to it, bit2 after
            T_Matrix_Gray bit1 = Make.Gray(5, 2, 1, 2, 3, 4, 5, 11, 12, 13, 14, 15);
            T_Matrix_Gray bit2 = Make.Gray(6, 2, 9, 9, 4, 7, 7, 7, 19, 19, 14, 17, 17, 17);
            T_Matrix_Gray m = T_MergeImage.MergeImage(bit1, bit2, 4);
            // The width is 5 + 6 - 4 = 7, since the overlap is counted once.
            Assert.Equal(new[] { 7, 2 }, new[] { m.Width, m.Height });
            Assert.Equal(new byte[] { 1, 2, 3, 4, 7, 7, 7, 11, 12, 13, 14, 17, 17, 17 }, Make.Bytes(m));
        }
    }
}
