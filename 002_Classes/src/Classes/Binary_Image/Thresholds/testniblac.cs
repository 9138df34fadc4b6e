using System;

namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public class testniblac
    {
        public static unsafe T_Matrix_Binary niblock(T_Matrix_Gray matrix, double sigma, int size)
        {
            int height = matrix.Width;
            int width = matrix.Height;
            int length = size / 2;

            T_Matrix_Binary bin = new T_Matrix_Binary(height, width);

            byte* src = matrix.Adr;
            byte* dest = bin.Adr;

            byte[,] matrix1 = new byte[height, width];

            int i, j;
            for (i = 0; i < width; i++)
            {
                for (j = 0; j < height; j++)
                {
                    matrix1[j, i] = (*src);
                    src++;
                }
            }

            double x_avg = 0.0;
            double x_std = 0.0;
            int counter = 0;

            for (int iy = 0; iy < width; iy++)
            {
                for (int ix = 0; ix < height; ix++)
                {
                    x_avg = 0;
                    x_std = 0;
                    counter = 0;
                    for (int iy1 = -length; iy1 <= length; iy1++)
                    {
                        for (int ix1 = -length; ix1 <= length; ix1++)
                        {
                            if (((ix1 + ix) >= 0) && ((ix1 + ix) < height) && ((iy1 + iy) >= 0) && ((iy1 + iy) < width))
                            {
                                x_avg = x_avg + matrix1[ix + ix1, iy + iy1];
                                x_std = x_std + (matrix1[ix + ix1, iy + iy1] * matrix1[ix + ix1, iy + iy1]);
                                counter++;
                            }
                        }
                    }
                    x_avg = x_avg / counter;
                    x_std = x_std / counter;
                    x_std = Math.Sqrt(Math.Abs(x_std - (x_avg * x_avg)));
                    x_std = x_avg + sigma * x_std;
                    *dest = Convert.ToByte((int)x_std > matrix1[ix, iy] ? 255 : 0);
                    dest++;
                }
            }
            return bin;
        }
    }
}
