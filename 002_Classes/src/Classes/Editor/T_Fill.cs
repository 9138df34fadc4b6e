/*
 * Flood-fills one 8-connected object from its seed pixel. The object can be painted into an RGB
 * copy, marked in a binary copy, or cut out into a new matrix with a margin. All fills share one
 * explicit stack and the fields W, H, start, Lenght and objectValue. Each entry method sets these
 * before its loop and testPoint reads them, so one instance must not run two fills at once.
 * Visited pixels are marked by changing their value in the scanned buffer, and that buffer stays
 * changed after the call.
 */
using System.Collections.Generic;
using System.Drawing;
using ImageLib;
using ImageLib.Classes.Binary_Image;

namespace ImageLib.Classes.Editor
{
    public class T_Fill
    {
        private int W;
        private int H;
        private unsafe byte* start;
        private int Lenght;
        /// <summary>
        /// Holds the value of the seed pixel; only neighbours with exactly this value join the
        /// fill.
        /// </summary>
        private byte objectValue;
        /// <summary>
        /// Holds the pixels still to be visited, which keeps recursion depth from growing with the
        /// size of the object.
        /// </summary>
        private Stack<Point> m_stack;

        public unsafe T_Fill()
        {
            m_stack = new Stack<Point>();
            start = null;
            Lenght = 0;
            objectValue = 0;
        }
        ~T_Fill()
        {
            if (m_stack != null)
            {
                m_stack.Clear();
                m_stack = null;
            }
        }
        /// <summary>
        /// Converts the gray image to an RGB copy, fills a further copy of it, and disposes the
        /// intermediate one.
        /// </summary>
        public T_Matrix_RGB Fill(T_Matrix_Gray matrix, T_Object obj, Color color)
        {
            T_Matrix_RGB resultmatrix = new T_Matrix_RGB(matrix);
            T_Matrix_RGB res = Fill(resultmatrix, obj, color);
            resultmatrix.Dispose();
            resultmatrix = null;
            return res;
        }
        /// <summary>
        /// The input stays untouched; the colour is written into a new copy, which the caller owns.
        /// </summary>
        public T_Matrix_RGB Fill(T_Matrix_RGB matrix, T_Object obj, Color color)
        {
            T_Matrix_RGB resultmatrix = new T_Matrix_RGB(matrix);

            FillVoid(resultmatrix, obj, color);
            return resultmatrix;
        }
        public T_Matrix_Binary Fill(T_Matrix_Binary bit, T_Object obj)
        {
            T_Matrix_Binary resultmatrix = new T_Matrix_Binary(bit);
            FillVoid(ref resultmatrix, obj);
            return resultmatrix;
        }

       
        /// <summary>
        /// Sets every pixel of obj's region to 255 in matrix. The region is scanned in
        /// obj.ArrMatrix using obj's own width and height, so matrix must have those same
        /// dimensions. Pixel (x, y) is written at index y·W + x.
        /// </summary>
        public unsafe void FillVoid(ref T_Matrix_Binary matrix, T_Object obj)
        {
            int x = 0, y = 0;

            W = obj.Matrix_Width;
            H = obj.Matrix_Height;
            start = obj.ArrMatrix;
            Lenght = (obj.Matrix_Height * obj.Matrix_Width);
            m_stack.Clear();
            m_stack.Push(obj.StartPoint2);

            Point p;
            int o = 0;
            byte* objectmatrix = matrix.Adr;
            // The seed is read and marked through the flat index StartPoint, while StartPoint2
            // gives it as a point. XOR 127 moves the value off objectValue (255 becomes 128, 0
            // becomes 127), so a marked pixel never matches again and is pushed only once.
            objectValue = start[obj.StartPoint];
            start[obj.StartPoint] = (byte)(objectValue ^ 127);

            while (m_stack.Count > 0)
            {
                p = (Point)m_stack.Pop();
                o = ((p.Y * W) + p.X);
                objectmatrix[o] = (byte)255;
                x = p.X;
                y = p.Y;

                // Visits the eight neighbours, each guarded so that x stays in 0..W−1 and y in
                // 0..H−1. Without the x guards, a flat index would wrap into the next or previous
                // row.
                if ((x > 0) && (y > 0))
                    testPoint(x - 1, y - 1);
                if (x > 0)
                    testPoint(x - 1, y);
                if (y > 0)
                    testPoint(x, y - 1);

                if (x < (W - 1))
                    testPoint(x + 1, y);
                if (y < (H - 1))
                    testPoint(x, y + 1);

                if ((x < (W - 1)) && (y < (H - 1)))
                    testPoint(x + 1, y + 1);
                if ((x > 0) && (y < (H - 1)))
                    testPoint(x - 1, y + 1);
                if ((x < (W - 1)) && (y > 0))
                    testPoint(x + 1, y - 1);
            }
        }

        /// <summary>
        /// Follows the same walk as the binary version, but paints each region pixel with color
        /// into a buffer of four bytes per pixel.
        /// </summary>
        public unsafe void FillVoid(T_Matrix_RGB matrix, T_Object obj, Color color)
        {
            byte R = color.R;
            byte G = color.G;
            byte B = color.B;
            int x = 0, y = 0;

            W = obj.Matrix_Width;
            H = obj.Matrix_Height;
            start = obj.ArrMatrix;
            Lenght = (obj.Matrix_Height * obj.Matrix_Width);

            m_stack.Push(obj.StartPoint2);
            Point p;
            int o = 0;
            byte* objectmatrix = matrix.Adr;
            objectValue = start[obj.StartPoint];
            start[obj.StartPoint] = (byte)(objectValue ^ 127);
            while (m_stack.Count > 0)
            {
                p = (Point)m_stack.Pop();
                // Each pixel takes four bytes, written as blue, green and red; the fourth byte
                // keeps its old value.
                o = ((p.Y * W) + p.X) * 4;
                objectmatrix[o] = B;
                *(objectmatrix + o + 1) = G;
                *(objectmatrix + o + 2) = R;
                x = p.X;
                y = p.Y;

                if ((x > 0) && (y > 0))
                    testPoint(x - 1, y - 1);
                if (x > 0)
                    testPoint(x - 1, y);
                if (y > 0)
                    testPoint(x, y - 1);

                if (x < (W - 1))
                    testPoint(x + 1, y);
                if (y < (H - 1))
                    testPoint(x, y + 1);

                if ((x < (W - 1)) && (y < (H - 1)))
                    testPoint(x + 1, y + 1);
                if ((x > 0) && (y < (H - 1)))
                    testPoint(x - 1, y + 1);
                if ((x < (W - 1)) && (y > 0))
                    testPoint(x + 1, y - 1);
            }
        }

        /// <summary>
        /// Copies obj's region out of b_src into a new matrix just large enough for its bounding
        /// box plus Hashiye empty pixels on each side. Here the scan and the marking run on b_src
        /// itself, so its region pixels no longer hold their old value after the call.
        /// </summary>
        public unsafe T_Matrix_Binary GetObjectMatrix(T_Object obj, T_Matrix_Binary b_src, int Hashiye)
        {
            int Obj_w = obj.ObjWidth; int Obj_h = obj.ObjHeight;
            int x1 = obj.min_x; int y1 = obj.min_y;
            W = b_src.Width; H = b_src.Height;

            // With ObjWidth 10 and Hashiye 2, the new width is 10 + 4 + 1 = 15.
            int new_w = Obj_w + Hashiye * 2 + 1;
            int new_h = Obj_h + Hashiye * 2 + 1;

            Lenght = b_src.Width * b_src.Height;


            T_Matrix_Binary new_obj = new T_Matrix_Binary(new_w, new_h);
            start = b_src.Adr;
            byte* objmatrix = new_obj.Adr;
            Lenght = W * H;
            m_stack.Clear();

            m_stack.Push(obj.StartPoint2);
            Point p;
            int o;

            int x = 0;
            int y = 0;
            objectValue = start[obj.StartPoint];
            start[obj.StartPoint] = (byte)(objectValue ^ 127);
            while (m_stack.Count > 0)
            {
                p = (Point)m_stack.Pop();
                x = p.X;
                y = p.Y;
                // Shifts by the top-left corner of the box and by the margin, so a pixel at
                // (min_x, min_y) lands at column Hashiye and row Hashiye.
                o = ((y - y1 + Hashiye) * new_w) + (x - x1 + Hashiye);
                objmatrix[o] = 255;
                if ((x > 0) && (y > 0))
                    testPoint(x - 1, y - 1);
                if (x > 0)
                    testPoint(x - 1, y);
                if (y > 0)
                    testPoint(x, y - 1);

                if (x < (W - 1))
                    testPoint(x + 1, y);
                if (y < (H - 1))
                    testPoint(x, y + 1);

                if ((x < (W - 1)) && (y < (H - 1)))
                    testPoint(x + 1, y + 1);
                if ((x > 0) && (y < (H - 1)))
                    testPoint(x - 1, y + 1);
                if ((x < (W - 1)) && (y > 0))
                    testPoint(x + 1, y - 1);
            }
            return new_obj;
        }

        /// <summary>
        /// Pushes (x, y) when it holds objectValue, marking it first so later tests skip it. The
        /// flat range check keeps the read inside the buffer, and callers guard rows and columns
        /// themselves.
        /// </summary>
        private unsafe void testPoint(int x, int y)
        {
            int pos = (y * W) + x;

            if ((pos < Lenght) && (pos >= 0))
            {
                byte* adr = start + pos;

                if (*adr == objectValue)
                {
                    *adr = (byte)(objectValue ^ 127);
                    m_stack.Push(new Point(x, y));
                }
            }

        }

        /// <summary>
        /// Keeps source pixels where the mask is exactly 255 and puts BackColor's red value
        /// everywhere else; any other mask value counts as background. Returns null when the pixel
        /// counts differ.
        /// </summary>
        public static unsafe T_Matrix_Gray SwapBinaryMerge(T_Matrix_Gray source, T_Matrix_Binary ObjSource,
                                                           Color BackColor)
        {
            byte* adrSwap = ObjSource.Adr;
            byte* adrSwapSrc = source.Adr;
            byte* adrSwapStart = adrSwap;
            byte* adrSwapSrcStart = adrSwapSrc;
            byte end = (byte)255;
            int lenght = source.Lenght;
            byte colBack = BackColor.R; //  0 , 255

            if (source.Lenght == ObjSource.Lenght)
            {
                T_Matrix_Gray merge = new T_Matrix_Gray(source.Width, source.Height);
                byte* adrMerge = merge.Adr;
                byte* adrMerge_Start = adrMerge;

                for (int i = 0; i < lenght; i++)
                {
                    if (*adrSwap == end)
                        *adrMerge = *adrSwapSrc;
                    else
                        *adrMerge = colBack;
                    adrSwap++; adrSwapSrc++; adrMerge++;
                }
                return merge;
            }
            return null;
        }
        /// <summary>
        /// The mask has one byte per pixel while source and result have four, so the mask pointer
        /// moves by 1 and the others by 4. Background pixels get BackColor's blue, green and red
        /// with alpha 255. Returns null unless width and height both match.
        /// </summary>
        public static unsafe T_Matrix_RGB SwapBinaryMerge(T_Matrix_RGB source, T_Matrix_Binary ObjSource,
                                                           Color BackColor)
        {
            byte* adrSwap = ObjSource.Adr;
            byte* adrSwapSrc = source.Adr;
            byte* adrSwapStart = adrSwap;
            byte* adrSwapSrcStart = adrSwapSrc;
            byte end = (byte)255;
            int lenght = ObjSource.Lenght;
            byte colBack_B = BackColor.B; //  0 , 255
            byte colBack_G = BackColor.G; //  0 , 255
            byte colBack_R = BackColor.R; //  0 , 255

            if (source.Width == ObjSource.Width && source.Height == ObjSource.Height)
            {
                T_Matrix_RGB merge = new T_Matrix_RGB(source.Width, source.Height);
                byte* adrMerge = merge.Adr;
                byte* adrMerge_Start = adrMerge;

                for (int i = 0; i < lenght; i++)
                {
                    if (*adrSwap == end)
                    {
                        *adrMerge = *adrSwapSrc;
                        *(adrMerge + 1) = *(adrSwapSrc + 1);
                        *(adrMerge + 2) = *(adrSwapSrc + 2);
                        *(adrMerge + 3) = *(adrSwapSrc + 3);
                    }
                    else
                    {
                        *adrMerge = colBack_B;
                        *(adrMerge + 1) = colBack_G;
                        *(adrMerge + 2) = colBack_R;
                        *((sbyte*)(adrMerge + 3)) = unchecked((sbyte)255);
                    }
                    adrSwap++;
                    adrSwapSrc += 4;
                    adrMerge += 4;
                }
                return merge;
            }
            return null;
        }
    }
}
