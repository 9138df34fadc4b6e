/*
 * Produces a new gray matrix in which each pixel is the kernel-weighted sum of its neighbourhood,
 * then optionally divided by the kernel sum, made absolute, shifted by offset and clamped to
 * 0..255, in that order.
 */
using System;

namespace ImageLib.Classes.Gray_Image
{
    public class T_Filter
    {
        /// <summary>
        /// correlation of src with the size x size kernel; pixels outside the image repeat the border
        /// </summary>
        public static unsafe T_Matrix_Gray Filter(T_Matrix_Gray src, int[,] kernel, int size, bool divide, bool absolute, bool clamp, int offset)
        {
            int width = src.Width;
            int height = src.Height;
            // With odd size the window is centred: size 3 gives half 1, so offsets run -1..1,
            // while size 4 gives offsets -2..1.
            int half = size / 2;
            // A zero kernel sum skips the division, even when divide is requested.
            long ksum = 0;
            for (int j = 0; j < size; j++)
                for (int i = 0; i < size; i++)
                    ksum += kernel[j, i];

            T_Matrix_Gray result = new T_Matrix_Gray(width, height);
            byte* adr = src.Adr;
            byte* res = result.Adr;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    long sum = 0;
                    for (int j = 0; j < size; j++)
                    {
                        int yy = Math.Min(Math.Max(y + j - half, 0), height - 1);
                        for (int i = 0; i < size; i++)
                        {
                            int xx = Math.Min(Math.Max(x + i - half, 0), width - 1);
                            sum += kernel[j, i] * adr[yy * width + xx];
                        }
                    }
                    long value = sum;
                    if (divide && ksum != 0)
                        value = (long)Math.Round((double)sum / ksum);
                    if (absolute)
                        value = Math.Abs(value);
                    value += offset;
                    // Without clamp the byte cast keeps only the low eight bits, so 300 becomes 44
                    // in an unchecked context.
                    if (clamp)
                        value = Math.Min(Math.Max(value, 0), 255);
                    *res = (byte)value;
                    // Output is written sequentially, matching the row-major loop order.
                    res++;
                }
            }
            return result;
        }
    }
}
