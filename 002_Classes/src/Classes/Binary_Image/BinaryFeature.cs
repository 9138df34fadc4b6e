/*
 * Measures simple properties of a binary image stored as one byte per pixel, row by row, through
 * matrix.Adr. The box mean, the empty check and the row centre treat any nonzero byte as set,
 * while GetAllPixel counts only bytes equal to 255. Every method reads the buffer directly and
 * keeps no state between calls.
 */
using System;

namespace ImageLib.Classes.Binary_Image
{
    public class BinaryFeature
    {
        public static double GetMeanBinaryColorFromBound(T_Matrix_Binary matrix, double x1, double x2, double y1, double y2)
        {
            // Each bound is rounded with Math.Round, which rounds halves to even (2.5 becomes 2),
            // and then the integer overload runs.
            return GetMeanBinaryColorFromBound(matrix, (int)Math.Round(x1), (int)Math.Round(x2), (int)Math.Round(y1), (int)Math.Round(y2));
        }
        public unsafe static double GetMeanBinaryColorFromBound(T_Matrix_Binary matrix, int x1, int x2, int y1, int y2)
        {
            byte* bufer = matrix.Adr;
            byte* cur = bufer;

            double white = 0;
            long count = 0;

            int width = matrix.Width;
            int height = matrix.Height;

            // Only the upper bounds are clamped to the last row and column. A negative or
            // too-large lower bound is not clamped and gives NaN below.
            if(y2 >= height)
                y2 = height - 1;
            if(x2 >= width)
                x2 = width - 1;

            if(y1 < 0 || y2 < 0 || y1 >= height || y2 >= height)
                return double.NaN;
            if(x1 < 0 || x2 < 0 || x1 >= width || x2 >= width)
                return double.NaN;

            // Both bounds are inclusive. The box x 2..4, y 0..1 covers 6 pixels, so 3 nonzero ones
            // give 0.5. If x1 > x2 or y1 > y2, no pixel is visited and 0/0 yields NaN.
            for(int j = y1; j <= y2; j++)
            {
                cur = bufer + j * width + x1;
                for(int i = x1; i <= x2; i++)
                {
                    if(*cur != 0)
                        white++;
                    cur++;
                    count++;
                }
            }

            return white / count;

        }
        /// <summary>
        /// Returns true only when all Lenght bytes are zero, and stops at the first nonzero byte.
        /// </summary>
        public unsafe static bool IsEmptyImage(T_Matrix_Binary matrix)
        {
            byte* bufer = matrix.Adr;

            int Lenght = matrix.Lenght;

            for(int i = 0; i < Lenght; i++)
            {
                if(*bufer != 0)
                {
                    return false;
                }
                bufer += 1;
            }

            return true;
        }

        /// <summary>
        /// Counts bytes equal to exactly 255, so a pixel stored as another nonzero value is not
        /// counted.
        /// </summary>
        public unsafe static int GetAllPixel(T_Matrix_Binary matrix)
        {
            byte* bufer = matrix.Adr;

            int Lenght = matrix.Lenght;

            byte TRUE = 255;
            int white = 0;
            for(int i = 0; i < Lenght; i++)
            {
                if(*bufer == TRUE)
                {
                    white++;
                }
                bufer += 1;
            }
            return white;
        }

        /// <summary>
        /// Takes the first and last nonzero column in row y and returns their integer midpoint: set
        /// pixels at 3 and 10 give 6. A row with no set pixel returns 0. y is not range-checked, so
        /// it must lie in 0..Height-1.
        /// </summary>
        public unsafe static int GetCenterofLine(T_Matrix_Binary bin,  int y)
        {
            int width = bin.Width;

            byte* current = bin.Adr + y * width;

            int left = 0;
            int right = 0;

            bool check = false;


            for (int x = 0; x < width; x++)
            {
                if (*current != 0 && !check)
                {
                    left = right = x;
                    check = true;
                }
                else if (*current != 0 && check)
                {
                    right = x;
                }
                current += 1;

            }
            
            int center = (right + left) / 2;

            return center;
        }
    }
}
