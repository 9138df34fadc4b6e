/*
 * Equalizes a gray image's histogram. It counts each level, turns the counts into fractions, maps
 * each level to 256 times the fraction of pixels strictly darker, and writes the mapped values to
 * a new image.
 */
using System;
namespace ImageLib.Classes.Gray_Image.T_HistogramFilters
{
    public class T_HistogramEqualization
    {
        unsafe public static T_Matrix_Gray HistogramEqualization(T_Matrix_Gray bitmap)
        {
            T_Matrix_Gray final = new T_Matrix_Gray(bitmap.Width, bitmap.Height);
            int count, counter;
            double[] p = new double[256];
            double[] pf = new double[256];
            byte* adr = bitmap.Adr;
            byte* result = final.Adr;
            long m = bitmap.Height * bitmap.Width;
            for (count = 0; count < 256; count++)
            {
                p[count] = 0;
                pf[count] = 0;
            }
            for (counter = 0; counter < m; counter++)
            {
                p[*adr]++;
                adr++;
            }
            double mm = Convert.ToDouble(m);
            for (count = 0; count < 256; count++)
            {
                p[count] = p[count] / mm;
            }
            for (count = 0; count < 256; count++)
            {
                // The inner loop stops before count, so a level's own share is left out and level
                // 0 always maps to 0. Example: an image half at 0 and half at 255 maps 0 to 0 and
                // 255 to 128.
                for (counter = 0; counter < count; counter++)
                {
                    pf[count] = pf[count] + p[counter];
                }
                pf[count] = pf[count] * 256;
            }
            adr = bitmap.Adr;

            for (count = 0; count < m; count++)
            {
                // Values above 255 are clamped, and Convert.ToByte rounds the rest to the nearest
                // integer.
                if (pf[*adr] > 255)
                {
                    (*result) = 255;
                }
                else
                {
                    (*result) = Convert.ToByte(pf[*adr]);
                }
                adr++;
                result++;
            }
            return final;
        }
    }
}
