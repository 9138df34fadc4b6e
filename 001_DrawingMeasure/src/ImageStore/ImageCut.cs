/*
 * Copies a rectangular region of a 4-byte-per-pixel Matrix into a new Matrix, forcing the fourth
 * byte of every copied pixel to 255.
 */
using System.Drawing;

namespace CompLibViewer.ImageStore
{
    public class ImageCut
    {

        public static Matrix Cut(Matrix bitmap, Rectangle rect)
        {
            return Cut(bitmap, rect.Left, rect.Top, rect.Right, rect.Bottom);
        }

        /// <summary>
        /// Corners are inclusive; coordinates past the right or bottom edge are clamped to the last
        /// column or row, but any negative coordinate makes the method return null. Example: on a
        /// 100-wide matrix, x1 10 and x2 150 clamp to a 90-wide copy.
        /// </summary>
        public static unsafe Matrix Cut(Matrix bitmap, int x1, int y1, int x2, int y2)
        {
            if (y2 >= bitmap.Height) y2 = bitmap.Height - 1;
            if (y1 >= bitmap.Height) y1 = bitmap.Height - 1;
            if (x1 >= bitmap.Width) x1 = bitmap.Width - 1;
            if (x2 >= bitmap.Width) x2 = bitmap.Width - 1;

            int width = x2 - x1 + 1;
            int height = y2 - y1 + 1;
            int bmpsize = bitmap.Width;
            int x, y;
            byte* src = bitmap.Adr;
            byte* f = src;
            if (y1 < bitmap.Height && y2 < bitmap.Height && y1 >= 0 && y2 >= 0 && x1 >= 0 && x2 >= 0 && x1 < bitmap.Width && x2 < bitmap.Width)
            {
                Matrix N = new Matrix(width, height);
                byte* dst = N.Adr;
                for (y = y1; y <= y2; y++)
                {
                    // The source offset assumes rows of exactly Width pixels with no padding
                    // between them.
                    f = src + ((y * bmpsize) + x1) * 4;
                    for (x = x1; x <= x2; x++)
                    {
                        *dst = *f;
                        *(dst + 1) = *(f + 1);
                        *(dst + 2) = *(f + 2);
                        *(dst + 3) = 255;
                        dst = dst + 4;
                        f = f + 4;
                    }
                }
                return N;
            }
            else return null;
        }

    }


}
