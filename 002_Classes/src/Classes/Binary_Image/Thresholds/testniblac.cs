/*
 * Binarises a gray matrix against a local threshold: the mean plus sigma times the standard
 * deviation over a square window centred on each pixel. Pixels are first copied into an [x, y]
 * array. Each output byte is then 255 where the truncated threshold exceeds the pixel, and 0
 * otherwise.
 */
using System;

namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public class testniblac
    {
        public static unsafe T_Matrix_Binary niblock(T_Matrix_Gray matrix, double sigma, int size)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            int length = size / 2;

            T_Matrix_Binary bin = new T_Matrix_Binary(width, height);

            byte* src = matrix.Adr;
            byte* dest = bin.Adr;

            byte[,] pixels = new byte[width, height];

            int i, j;
            for (i = 0; i < height; i++)
            {
                for (j = 0; j < width; j++)
                {
                    pixels[j, i] = (*src);
                    src++;
                }
            }

            double x_avg = 0.0;
            double x_std = 0.0;
            int counter = 0;

            for (int iy = 0; iy < height; iy++)
            {
                for (int ix = 0; ix < width; ix++)
                {
                    x_avg = 0;
                    x_std = 0;
                    counter = 0;
                    // The window reaches size / 2 on each side, so 31 gives 31 by 31. It is
                    // clipped at the borders, so windows near a corner hold fewer samples and
                    // counter reflects that.
                    for (int iy1 = -length; iy1 <= length; iy1++)
                    {
                        for (int ix1 = -length; ix1 <= length; ix1++)
                        {
                            if (((ix1 + ix) >= 0) && ((ix1 + ix) < width) && ((iy1 + iy) >= 0) && ((iy1 + iy) < height))
                            {
                                x_avg = x_avg + pixels[ix + ix1, iy + iy1];
                                x_std = x_std + (pixels[ix + ix1, iy + iy1] * pixels[ix + ix1, iy + iy1]);
                                counter++;
                            }
                        }
                    }
                    x_avg = x_avg / counter;
                    x_std = x_std / counter;
                    // Variance is the mean of the squares minus the squared mean; Abs keeps
                    // rounding from producing a negative root argument.
                    x_std = Math.Sqrt(Math.Abs(x_std - (x_avg * x_avg)));
                    // With sigma 0 and a mean of 100, the threshold is 100, so pixel 99 becomes
                    // 255 and pixel 100 becomes 0.
                    x_std = x_avg + sigma * x_std;
                    *dest = Convert.ToByte((int)x_std > pixels[ix, iy] ? 255 : 0);
                    dest++;
                }
            }
            return bin;
        }
    }
}
