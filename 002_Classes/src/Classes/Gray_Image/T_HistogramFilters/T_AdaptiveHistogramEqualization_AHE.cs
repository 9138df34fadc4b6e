using ImageLib.Classes;

namespace ImageLib.Classes.Gray_Image.T_HistogramFilters
{
    public class T_AdaptiveHistogramEqualization_AHE
    {
        /// <summary>
        /// Each pixel mapped through the cumulative histogram of its size x size neighbourhood
        /// (clipped at the image border): 255 * (pixels darker than it) / (pixels in the window),
        /// as T_HistogramEqualization does for the whole image
        /// </summary>
        public static unsafe T_Matrix_Gray AHE(T_Matrix_Gray matrix, int size)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            byte* adr = matrix.Adr;
            T_Matrix_Gray gray = new T_Matrix_Gray(width, height);
            byte* ngr = gray.Adr;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    byte value = adr[y * width + x];
                    int below = 0;
                    int count = 0;
                    // This window is inclusive on both sides, so an even size covers size+1 rows
                    // and columns, e.g. size 4 covers 5. The windows in T_Conv do not work this
                    // way.
                    for (int yy = System.Math.Max(0, y - size / 2); yy <= System.Math.Min(height - 1, y + size / 2); yy++)
                    {
                        for (int xx = System.Math.Max(0, x - size / 2); xx <= System.Math.Min(width - 1, x + size / 2); xx++)
                        {
                            if (adr[yy * width + xx] < value)
                            {
                                below++;
                            }
                            count++;
                        }
                    }
                    *ngr = (byte)((255 * below + count / 2) / count);
                    ngr++;
                }
            }
            return gray;
        }
    }
}
