/*
 * Unwraps a ring of a gray image into a rectangle: row r - r1 of the result samples the circle of
 * radius r around (cx, cy) at every whole degree from 0 to 359, taking the nearest pixel, so the
 * result is 360 columns wide.
 */
using System;
using ImageLib.Classes.Editor;

namespace ImageLib.Classes.Special_Project.IrisDetection
{
     
    public class T_normalizeImage
    {
        static double[] SinTable(int size)
        {
            double[] res = new double[size];
            for (int i = 0; i < size; i++)
            {
                res[i] = Math.Sin(i * (Math.PI / 180));
            }
            return res;
        }
        static double[] CosTable(int size)
        {
            double[] res = new double[size];
            for (int i = 0; i < size; i++)
            {
                res[i] = Math.Cos(i * (Math.PI / 180));
            }
            return res;
        }
        public static unsafe T_Matrix_Gray Normalize(T_Matrix_Gray gray,int cx,int cy,int r1, int r2)
        {
            byte* Source = gray.Adr;
            double[] sin = SinTable(360);
            double[] cos = CosTable(360);
            T_Matrix_Gray res = new T_Matrix_Gray(360, r2 - r1 + 1);
            byte* Result = res.Adr;
            int X = 0, Y = 0;
            int ws = gray.Width;

            int hs = gray.Height;
            for (int r = r1; r <= r2; r++)
            {
                for (int teta = 0; teta < 360; teta++)
                {

                    // Angle 0 points right and, since y grows downward, 90 points down; e.g. r 10
                    // at 90 degrees samples (cx, cy + 10). Samples outside the image are skipped
                    // and keep the result's initial value, but the output pointer still advances.
                    Y = (int)Math.Round(sin[teta] * r) + cy;
                    X = (int)Math.Round(cos[teta] * r) + cx;
                    if (X >= 0 && X < ws && Y >= 0 && Y < hs)
                        *Result = *(Source + Y * ws + X);
                    Result++;
                }
            }
            return res;
        }
    }
}
