/*
 * Copies one 8-connected object out of a binary image. Starting from a seed pixel, it walks the
 * object with a stack, clearing each visited pixel in a scratch copy of the source and setting it
 * to 255 in the destination. _CopyObjectVoid sets the seed size and buffer pointers in instance
 * fields and testPoint reads them, so each fill must finish before another starts on the same
 * instance.
 */
using System.Collections.Generic;
using System.Drawing;
namespace ImageLib.Classes.Binary_Image
{
    public class T_CopyObject
    {
        const byte FALSE = 0;
        const byte TRUE = 255;
        int W, H;
        unsafe byte* start;
        unsafe byte* newstart;
        int Lenght;
        Stack<Point> m_stack;
        unsafe public T_CopyObject()
        {
            m_stack = new Stack<Point>();
            start = null;
            Lenght = 0;
        }
        ~T_CopyObject()
        {
            m_stack.Clear();
            m_stack = null;
        }
        public T_Matrix_Binary CopyObject(T_Matrix_Binary matrix, int x, int y)
        {

            // The result is a new matrix of the source size, and the object's pixels are written
            // into it.
            T_Matrix_Binary result = new T_Matrix_Binary(matrix.Width, matrix.Height);
            CopyObjectVoid(matrix, result, x, y);
            return result;
        }
        public void CopyObjectVoid(T_Matrix_Binary Src, T_Matrix_Binary dis, int x, int y)
        {
            T_Matrix_Binary temp = new T_Matrix_Binary(Src);
            _CopyObjectVoid(temp, dis, x, y);
            temp.Dispose();
        }
        /// <summary>
        /// All seeds share one scratch copy, so once an object is copied, a later seed on the same
        /// object finds 0 and adds nothing. x.Length sets the number of seeds, so y needs at least
        /// that many entries.
        /// </summary>
        public void CopyObjectVoid(T_Matrix_Binary Src, T_Matrix_Binary dis, int[] x, int[] y)
        {
            T_Matrix_Binary temp = new T_Matrix_Binary(Src);
            for (int i = 0; i < x.Length; i++)
            {
                _CopyObjectVoid(temp, dis, x[i], y[i]);
            }
            temp.Dispose();
        }
        unsafe private void _CopyObjectVoid(T_Matrix_Binary Src, T_Matrix_Binary dis, int x, int y)
        {
            W = Src.Width;
            H = Src.Height;
            // The seed must lie inside the image; a seed pixel of 0 copies nothing.
            int startpoint = (y * W + x);
            start = Src.Adr;
            newstart = dis.Adr;
            Lenght = Src.Lenght;
            if ((start[startpoint]) == 0)
            {
                return;
            }
            m_stack.Clear();
            m_stack.Push(new Point(x, y));

            Point P;
            int pt = 0;
            newstart[startpoint] = TRUE;
            start[startpoint] = FALSE;
            while (m_stack.Count > 0)
            {
                P = m_stack.Pop();
                x = P.X;
                y = P.Y;
                pt = y * W + x;
                newstart[pt] = TRUE;
                start[pt] = FALSE;

                #region for all neighbors pixels
                if (x > 0 && y > 0)
                    testPoint(x - 1, y - 1);
                if (x > 0)
                    testPoint(x - 1, y);

                if (y > 0)
                    testPoint(x, y - 1);

                if (x < W - 1)
                    testPoint(x + 1, y);
                if (y < H - 1)
                    testPoint(x, y + 1);

                if (x < W - 1 && y < H - 1)
                    testPoint(x + 1, y + 1);
                if (x > 0 && y < H - 1)
                    testPoint(x - 1, y + 1);
                if (x < W - 1 && y > 0)
                    testPoint(x + 1, y - 1);
                #endregion
            }
        }
        unsafe private void testPoint(int x, int y)
        {
            int startpoint = y * W + x;

            if (startpoint < Lenght && startpoint >= 0)
            {
                byte* p = start + startpoint;
                // Only neighbours equal to 255 are followed, although the seed only has to be
                // nonzero. A pixel is cleared before it is pushed, which keeps it from being
                // pushed twice.
                if (*(p) == (TRUE))
                {
                    *(p) = FALSE;
                    m_stack.Push(new Point(x, y));
                }

            }
        }
    }
}
