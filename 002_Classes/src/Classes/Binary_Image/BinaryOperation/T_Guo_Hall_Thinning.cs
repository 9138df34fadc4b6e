/*
 * Thins the nonzero pixels of a binary matrix to one-pixel-wide lines and returns them in a new
 * matrix built from the input. Each outer pass runs two sub-iterations. Each sub-iteration scans
 * the interior pixels, queues those that pass its removal test, then clears them all at once.
 * Passes repeat until a whole pass clears nothing.
 */
using System.Collections.Generic;

namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_Guo_Hall_Thinning
    {
        public static unsafe T_Matrix_Binary Thin(T_Matrix_Binary matrix)
        {
            int height = matrix.Height;
            int width = matrix.Width;
            // Copy matrix for return
            T_Matrix_Binary ret = new T_Matrix_Binary(matrix);
            // Pixels are addressed as row-major bytes with a stride of width, and every deletion
            // is written to this buffer.
            byte* i_img_re = ret.Adr;           // image for output thin image
            byte* tmp_reptr = i_img_re;
            Queue<int> queue = new Queue<int>();
            bool thin = true;
            while (thin)
            {
                thin = false;
                for (int iter = 0; iter <= 1; iter++)
                {
                    for (int ii = 1; ii < height - 1; ii++)
                    {
                        // Only interior pixels are visited, so each neighbour read stays inside
                        // the buffer and border pixels are never cleared.
                        tmp_reptr = i_img_re + ii * width + 1;
                        for (int iii = 1; iii < width - 1; iii++)
                        {
                            bool p = (*tmp_reptr) > 0 ? true : false;
                            // Normal object
                            if (p)
                            {
                                bool p2;
                                bool p3;
                                bool p4;
                                bool p5;
                                bool p6;
                                bool p7;
                                bool p8;
                                bool p9;

                                // The eight neighbours form a ring p2..p9: left, lower-left,
                                // below, lower-right, right, upper-right, above, upper-left.
                                p2 = (*(tmp_reptr - 1)) > 0 ? true : false;
                                p3 = (*(tmp_reptr - 1 + width)) > 0 ? true : false;
                                p4 = (*(tmp_reptr + width)) > 0 ? true : false;
                                p5 = (*(tmp_reptr + 1 + width)) > 0 ? true : false;
                                p6 = (*(tmp_reptr + 1)) > 0 ? true : false;
                                p7 = (*(tmp_reptr + 1 - width)) > 0 ? true : false;
                                p8 = (*(tmp_reptr - width)) > 0 ? true : false;
                                p9 = (*(tmp_reptr - 1 - width)) > 0 ? true : false;

                                // A1 counts the edge neighbours (p8, p6, p4, p2) that are empty
                                // while at least one of the two ring pixels before them is set. A1
                                // == 1 means the set neighbours form one group. In the middle of a
                                // horizontal line (only p2 and p6 set) A1 = 2, so the pixel is
                                // kept.
                                int A1 = (((!p8) & (p7 | p6)) ? 1 : 0) +
                                         (((!p6) & (p5 | p4)) ? 1 : 0) +
                                         (((!p4) & (p3 | p2)) ? 1 : 0) +
                                         (((!p2) & (p9 | p8))? 1 : 0);

                                int N1 = ((p9 | p2) ? 1 : 0) + ((p3 | p4) ? 1 : 0) +
                                          ((p5 | p6) ? 1 : 0) + ((p7 | p8) ? 1 : 0);

                                int N2 = ((p2 | p3) ? 1 : 0) + ((p4 | p5) ? 1 : 0) +
                                           ((p6 | p7) ? 1 : 0) + ((p8 | p9) ? 1 : 0);

                                // N is the smaller of the two set-pair counts, and it must be 2 or
                                // 3. An endpoint with only p2 set gives N1 = N2 = 1, so it
                                // survives.
                                int N = (N1 <= N2) ? N1 : N2;

                                int m;
                                // The extra test differs per sub-iteration, so the two halves peel
                                // opposite sides of an object.
                                if (iter == 0)
                                    m = ((p4 | p3 | !p9) & p2) ? 1 : 0;
                                else
                                    m = ((p8 | p7 | !p5) & p6) ? 1 : 0;

                                if (A1 == 1 && ((N == 2) || (N == 3)))
                                {

                                    if ((p == true) && (m == 0))
                                    {
                                        // Queued rather than cleared, so later pixels in this scan
                                        // still see the image as it was when the scan began.
                                        queue.Enqueue(iii + (ii * width));
                                    }                                    
                                }
                            }
                            tmp_reptr++;
                        }
                    }
                int tmp = 0;
                while (queue.Count > 0)
                {
                    tmp = queue.Dequeue();
                    thin = true;
                    i_img_re[tmp] = 0;
                }
                }
            }
            tmp_reptr = i_img_re;
            return ret;
        }
    }
}
