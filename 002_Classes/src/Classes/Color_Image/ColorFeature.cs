/*
 * Reads color statistics from a 32-bit image stored as blue, green, red and a fourth byte per
 * pixel. It returns the mean color of a box as text, and checks whether every color byte is either
 * 0 or 255. Both methods walk T_Matrix_RGB.Adr directly and keep no state.
 */
using System;

namespace ImageLib.Classes.Color_Image
{
    public class ColorFeature
    {
        /// <summary>
        /// Bounds are rounded with Math.Round, which rounds halves to even, before the integer
        /// overload runs.
        /// </summary>
        public static string GetMeanColorFromBound(T_Matrix_RGB matrix, double x1, double x2, double y1, double y2)
        {
            return GetMeanColorFromBound(matrix, (int)Math.Round(x1), (int)Math.Round(x2),  (int)Math.Round(y1),  (int)Math.Round(y2));
        }
        public unsafe static string GetMeanColorFromBound(T_Matrix_RGB matrix, int x1, int x2, int y1, int y2)
        {
            byte* bufer = matrix.Adr;
            byte* cur = bufer;

            double r = 0, g = 0, b = 0;
            long N = 0;

            int width = matrix.Width;
            int height = matrix.Height;

            // Only the upper bounds are clamped; an out-of-range lower bound gives an empty
            // string.
            if(x2 >= width)
                x2 = width - 1;
            if(y2 >= height)
                y2 = height - 1;


            if(y1 < 0 || y2 < 0 || y1 >= height || y2 >= height) return "";
            if(x1 < 0 || x2 < 0 || x1 >= width || x2 >= width) return "";

            for(int j = y1; j <= y2; j++)
            {
                // Casting to uint* makes the offset count whole 4-byte pixels, so cur lands on
                // pixel (x1, j).
                cur = (byte*)((uint*)bufer + j * width + x1);
                for(int i = x1; i <= x2; i++)
                {
                    b += *cur;
                    g += *(cur + 1);
                    r += *(cur + 2);
                    cur += 4;
                    N++;
                }
            }

            // If x1 > x2 or y1 > y2, N is 0 and each mean is NaN.
            r /= N;
            b /= N;
            g /= N;

            // Invariant culture keeps '.' as the decimal separator, so commas only split fields,
            // as in "{12.5,0,255}" in red, green, blue order.
            System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;
            return "{" + r.ToString(inv) + "," + g.ToString(inv) + "," + b.ToString(inv) + "}";
        }
        /// <summary>
        /// Returns false as soon as any blue, green or red byte is strictly between 0 and 255. A
        /// pixel (0,255,0) passes and (0,128,0) does not. The fourth byte is never checked.
        /// </summary>
        public unsafe static bool IsEmptyImage(T_Matrix_RGB matrix)
        {
            byte* bufer = matrix.Adr;

            int Lenght = matrix.Width * matrix.Height;

            for(int i = 0; i < Lenght; i++)
            {
                if(*bufer!=0 && *bufer != 255 ||
                    *(bufer+1) != 0 && *(bufer + 1) != 255 ||
                   *(bufer + 2) != 0 && *(bufer + 2) != 255)
                {
                    return false;
                }
                bufer+=4;
            }

            return true;
        }
    }
}
