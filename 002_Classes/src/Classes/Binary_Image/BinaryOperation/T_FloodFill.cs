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

            start = newmatrix.Adr + width - 1;

            for (int i = 1; i < height; i++)
            {
                if (*start == 0)
                    FillVoid(ref newmatrix, (i * width - 1), 0, 1);
                start += width;
            }
            start = newmatrix.Adr;
            byte* oriend = binary.Adr;


            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < width; j++)
                {
                    if (*start == 0)
                        *oriend = 255;
                    else if (*start == 1)
                        *oriend = 0;

                    start++;
                    oriend++;
                }
            }
            newmatrix.Dispose();

        }
        unsafe private static void FillVoid(ref T_Matrix_Binary matrix, int pp, byte bit, byte changebit)
        {
            byte* start = matrix.Adr;
            int lenght = matrix.Lenght;
            byte oldbit;

            Stack<int> stack = new Stack<int>();

            int w = matrix.Width;

            stack.Clear();

            stack.Push(pp);
            int index = 0;
            int[] tst = new int[10];

            oldbit = start[stack.Peek()];
            start[stack.Peek()] = bit;

            while (stack.Count > 0)
            {
                index = stack.Pop();
                start[index] = changebit;
                //---------------------------
                tst[1] = index - w - 1;
                tst[2] = tst[1] + w;
                tst[3] = tst[2] + w;
                tst[4] = tst[1] + 1;
                tst[5] = tst[2] + 1;
                tst[6] = tst[3] + 1;
                tst[7] = tst[4] + 1;
                tst[8] = tst[5] + 1;
                tst[9] = tst[6] + 1;

                for (int i = 2; i < 10; i += 2)
                {
                    if (tst[i] < lenght && tst[i] >= 0)
                    {
                        byte* p = start + tst[i];
                        if (*p == oldbit)
                        {
                            *p = changebit;
                            stack.Push(tst[i]);
                        }
                    }
                }
            }
        }
    }
}
