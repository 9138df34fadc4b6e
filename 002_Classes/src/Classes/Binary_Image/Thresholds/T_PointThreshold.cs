/*
 * Region growing from a seed pixel. Starting at (x, y), it spreads through 8-connected neighbours
 * whose gray value lies within th of the seed's value, and it uses an explicit stack instead of
 * recursion. PointThreshold sets the shared fields that testPoint reads, so testPoint only makes
 * sense during a PointThreshold call. Visited pixels are cleared to 0 in the result, which then
 * goes through res.Invers() before it is returned.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public class T_PointThreshold
    {
        private const byte FALSE = 0;
        private const byte TRUE = 255;
        #region class members
        private int W;
        private int H;
        unsafe private byte* start;
        unsafe private byte* start_g;
        private int Lenght;
        /// <summary>
        /// Holds pixels that have been accepted but not yet expanded.
        /// </summary>
        private Stack<Point> m_stack;
        private int valuepoint;
        private int valuepoint_th;
        private byte objectValue;
        #endregion

        #region constructor & destructor
        unsafe public T_PointThreshold()
        {
            m_stack = new Stack<Point>();
            start = null;
            start_g = null;
            Lenght = 0;
            objectValue = 0;
        }
        ~T_PointThreshold()
        {
            m_stack.Clear();
            m_stack = null;
        }
        #endregion
        /// <summary>
        /// x and y must lie inside the image, because the seed offset y*W + x is not range-checked.
        /// Returns null when the seed's byte in the filled result is 0.
        /// </summary>
        unsafe public T_Matrix_Binary PointThreshold(T_Matrix_Gray matrix_gray, int x, int y, int th)
        {
            T_Matrix_Binary res = new T_Matrix_Binary(matrix_gray.Width, matrix_gray.Height);
            res.Fill();

            W = res.Width;
            H = res.Height;

            int start_n = y * W + x;
            start = res.Adr;
            start_g = matrix_gray.Adr;
            Lenght = res.Lenght;
            valuepoint = start_g[start_n];
            valuepoint_th = th;

            if(start[start_n] == FALSE)
            {
                res.Dispose();
                return null;
            }

            m_stack.Clear();
            m_stack.Push(new Point(x, y));

            Point p;
            int pos = 0;
            byte* output = res.Adr;
            objectValue = start[start_n];
            // XOR with 127 always changes the byte (255 becomes 128), so the seed counts as queued
            // and is never pushed again.
            start[start_n] = (byte)(objectValue ^ 127);
            while(m_stack.Count > 0)
            {
                p = m_stack.Pop();
                x = p.X;
                y = p.Y;
                pos = y * W + x;
                // objectValue is nonzero here, so a cleared pixel can never match it again and is
                // never revisited.
                output[pos] = FALSE;

                if(x > 0 && y > 0)
                    testPoint(x - 1, y - 1);
                if(x > 0)
                    testPoint(x - 1, y);
                if(y > 0)
                    testPoint(x, y - 1);
                if(x < W - 1)
                    testPoint(x + 1, y);
                if(y < H - 1)
                    testPoint(x, y + 1);
                if(x < W - 1 && y < H - 1)
                    testPoint(x + 1, y + 1);
                if(x > 0 && y < H - 1)
                    testPoint(x - 1, y + 1);
                if(x < W - 1 && y > 0)
                    testPoint(x + 1, y - 1);
            }

            res.Invers();
            return res;
        }

        /// <summary>
        /// Accepts a neighbour only if its result byte still equals objectValue and its gray value
        /// is within the tolerance, inclusive: seed 100 with th 10 accepts 90..110. An accepted
        /// pixel is marked and pushed at once.
        /// </summary>
        unsafe private void testPoint(int x, int y)
        {
            int pos = y * W + x;
            if(pos < Lenght && pos >= 0)
            {
                byte* curr_res = start + pos;
                byte* curr_g = start_g + pos;
                if(*curr_res == objectValue && *curr_g >= valuepoint - valuepoint_th && *curr_g <= valuepoint + valuepoint_th)
                {
                    *curr_res = (byte)(objectValue ^ 127);
                    m_stack.Push(new Point(x, y));
                }
            }
        }
    }
}
