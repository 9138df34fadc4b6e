using System.Drawing;
using System.IO;
using ImageLib.Classes.Special_Project.IrisDetection;
using ImageLib.Classes.Special_Project.RTI;
using Xunit;

namespace ImageLib.Tests
{
    public class RtiTests
    {
        // A 400x300 image: a bright seam [60,340)x[110,190) on a dark ground, with a dark 12x12 flaw at (194,144).
        static byte[] Seam()
        {
            byte[] a = new byte[400 * 300];
            for (int i = 0; i < a.Length; i++)
                a[i] = (byte)(i % 400 >= 60 && i % 400 < 340 && i / 400 >= 110 && i / 400 < 190 ? 200 : 30);
            for (int y = 144; y < 156; y++)
                for (int x = 194; x < 206; x++)
                    a[y * 400 + x] = 60;
            return a;
        }

        // Every set pixel of b lies in the box [x1,x2)x[y1,y2); returns how many are set.
        static int Within(byte[] b, int x1, int x2, int y1, int y2)
        {
            int n = 0;
            for (int i = 0; i < b.Length; i++)
                if (b[i] != 0)
                {
                    Assert.True(i % 400 >= x1 && i % 400 < x2 && i / 400 >= y1 && i / 400 < y2, "far pixel " + i % 400 + "," + i / 400);
                    n++;
                }
            return n;
        }

        // The region found is the seam: its inside near its four borders is set, nothing 12 pixels beyond it.
        static byte[] IsSeam(T_Matrix_Binary region)
        {
            Assert.Equal(400, region.Width);
            byte[] p = Make.Bytes(region);
            // These points lie 2 rows inside the top and bottom edges, 12 columns inside the
            // sides, and one near the top-left corner.
            foreach (int i in new[] { 112 * 400 + 200, 187 * 400 + 200, 150 * 400 + 72, 150 * 400 + 328, 120 * 400 + 100 })
                Assert.NotEqual(0, p[i]);
            // The box is 12 pixels wider than the seam on each side: 60 - 12 = 48, 340 + 12 = 352,
            // 110 - 12 = 98 and 190 + 12 = 202.
            Within(p, 48, 352, 98, 202);
            return p;
        }

        // I55: the seam is found from a gray matrix and from a file (shrunk by 3); from the file the flaw is
        // found as an error and the seam's edge is drawn in red on the image.
        [Fact]
        public unsafe void EdgeDetect_FindsTheSeamAndItsFlaw()
        {
            RTI_EdgeDetect rti = new RTI_EdgeDetect();
            rti.EdgeDetect(Make.Gray(400, 300, Seam()));
            IsSeam(rti.GetMbinEdge);

            string path = Path.Combine(Path.GetTempPath(), "rti_seam.png");
            using (Bitmap bmp = new Bitmap(1200, 900))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.FromArgb(30, 30, 30));
                    // Everything is drawn at three times Seam(): 180 = 3 x 60, 330 = 3 x 110, 840
                    // = 3 x 280 and 240 = 3 x 80. Shrinking by 3 gives back the same layout.
                    g.FillRectangle(new SolidBrush(Color.FromArgb(200, 200, 200)), 180, 330, 840, 240);
                    g.FillRectangle(new SolidBrush(Color.FromArgb(60, 60, 60)), 582, 432, 36, 36);
                }
                bmp.Save(path);
            }
            rti = new RTI_EdgeDetect();
            rti.EdgeDetect(path);
            File.Delete(path);
            byte[] seam = IsSeam(rti.GetMbinEdge);

            byte[] err = Make.Bytes(rti.GetMbinErr);
            Assert.NotEqual(0, err[150 * 400 + 200]);
            // The flaw covers x 194-205 and y 144-155. The error may spread up to about 10 pixels
            // around it.
            Within(err, 185, 215, 135, 165);

            // red marks only the seam region's own border pixels; the rest of the image is kept
            byte[] rgb = Make.Bytes(rti.GetMRGBEdge);
            byte[] red = new byte[400 * 300];
            for (int i = 0; i < red.Length; i++)
                if (rgb[i * 4 + 2] == 255 && rgb[i * 4] == 0 && rgb[i * 4 + 1] == 0)
                {
                    Assert.NotEqual(0, seam[i]);
                    red[i] = 255;
                }
            // The seam's outline is about 2 x (280 + 80) = 720 pixels, so more than 600 must be
            // red.
            Assert.True(Within(red, 48, 352, 98, 202) > 600);
            Assert.Equal(0, red[150 * 400 + 100]);
            // The seam pixel (100,150) keeps its 200 and background pixel (10,0) keeps its 30.
            Assert.Equal(new byte[] { 200, 200, 200, 30, 30, 30 }, new[] { rgb[(150 * 400 + 100) * 4], rgb[(150 * 400 + 100) * 4 + 1], rgb[(150 * 400 + 100) * 4 + 2], rgb[40], rgb[41], rgb[42] });
        }

        // An even dark image leaves no object after thresholding: no seam is found, and nothing throws.
        [Fact]
        public void EdgeDetect_NoObject_GivesNoSeam()
        {
            RTI_EdgeDetect rti = new RTI_EdgeDetect();
            rti.EdgeDetect(new T_Matrix_Gray(400, 300, 30));
            Assert.Equal(0, Make.Count(rti.GetMbinEdge));
        }

        // Iris ring reaching past the image's left edge: samples outside the image stay 0.
        [Fact]
        public void Normalize_RingPastTheEdge_OutsideSamplesAreZero()
        {
            T_Matrix_Gray strip = T_normalizeImage.Normalize(new T_Matrix_Gray(16, 16, 200), 2, 8, 4, 4);
            byte[] s = Make.Bytes(strip);
            // Of these four samples, only s[180] falls outside the 16x16 image.
            Assert.Equal(new byte[] { 200, 200, 0, 200 }, new[] { s[0], s[90], s[180], s[270] });
        }
    }
}
