/*
 * Fills holes in a binary image: background pixels (0) that the fills started from the image
 * border do not reach become 255. FloodFillVoid runs FillVoid on a working copy from every
 * background pixel on the four borders, marking reachable background as 1, then writes the outcome
 * back into the caller's matrix. FloodFill builds a new matrix from its input and runs the same
 * steps on it. Because 1 is the marker, input pixels already equal to 1 end up 0.
 */
using System.Collections.Generic;
using System.Windows.Forms;
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_FloodFill
    {
        public static T_Matrix_Binary FloodFill(T_Matrix_Binary binary)
        {
            T_Matrix_Binary newmatrix = new T_Matrix_Binary(binary);
            FloodFillVoid(ref newmatrix);
            return newmatrix;
        }

        unsafe public static void FloodFillVoid(ref T_Matrix_Binary binary)
        {
            T_Matrix_Binary newmatrix = new T_Matrix_Binary(binary);

            int width = binary.Width;
            int height = binary.Height;

            byte* start = newmatrix.Adr;

            for (int i = 0; i < width; i++)
            {
                if (*start == 0)
                    FillVoid(ref newmatrix, (i), 0, 1);
                start++;
            }

            start = newmatrix.Adr + (height - 1) * width;

            for (int i = 0; i < width; i++)
            {
                if (*start == 0)
                    FillVoid(ref newmatrix, ((height - 1) * width + i), 0, 1);
                start++;
            }

            start = newmatrix.Adr;

            for (int i = 0; i < height; i++)
            {
                if (*start == 0)
                    FillVoid(ref newmatrix, (i * width), 0, 1);
                start += width;
            }

            // This loop starts at i = 1, so both start and the position i*width-1 name the last
            // pixel of row i-1. It covers rows 0 to height-2, because the bottom-row loop already
            // handled the bottom-right pixel.
            start = newmatrix.Adr + width - 1;

            for (int i = 1; i < height; i++)
            {
                if (*start == 0)
                    FillVoid(ref newmatrix, (i * width - 1), 0, 1);
                start += width;
            }
            start = newmatrix.Adr;
            byte* original = binary.Adr;


            // A 0 left in the copy is enclosed background and becomes 255 in binary; a 1 is
            // border-reached background and becomes 0; object pixels (255) stay as they are.
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (*start == 0)
                        *original = 255;
                    else if (*start == 1)
                        *original = 0;

                    start++;
                    original++;
                }
            }
            newmatrix.Dispose();

        }
        /// <summary>
        /// Stack fill that turns the region holding the start pixel's value into changebit. Each
        /// pixel is set to changebit when it is pushed, so no pixel is pushed twice.
        /// </summary>
        unsafe private static void FillVoid(ref T_Matrix_Binary matrix, int position, byte bit, byte changebit)
        {
            byte* start = matrix.Adr;
            int lenght = matrix.Lenght;
            byte oldbit;

            Stack<int> stack = new Stack<int>();

            int w = matrix.Width;

            stack.Clear();

            stack.Push(position);
            int index = 0;
            int[] neighbours = new int[10];

            oldbit = start[stack.Peek()];
            start[stack.Peek()] = bit;

            while (stack.Count > 0)
            {
                index = stack.Pop();
                start[index] = changebit;
                //---------------------------
                neighbours[1] = index - w - 1;
                neighbours[2] = neighbours[1] + w;
                neighbours[3] = neighbours[2] + w;
                neighbours[4] = neighbours[1] + 1;
                neighbours[5] = neighbours[2] + 1;
                neighbours[6] = neighbours[3] + 1;
                neighbours[7] = neighbours[4] + 1;
                neighbours[8] = neighbours[5] + 1;
                neighbours[9] = neighbours[6] + 1;

                for (int i = 2; i < 10; i += 2)
                {
                    if (neighbours[i] < lenght && neighbours[i] >= 0)
                    {
                        byte* p = start + neighbours[i];
                        if (*p == oldbit)
                        {
                            *p = changebit;
                            stack.Push(neighbours[i]);
                        }
                    }
                }
            }
        }
    }
}
