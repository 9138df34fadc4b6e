/*
 * Thins the nonzero pixels of a binary matrix to one-pixel-wide lines in a new matrix built from
 * the input, using a neighbour count and a transition count. Each outer pass holds two
 * sub-iterations. Each one scans the interior pixels, queues the removable ones and then clears
 * them together. Passes repeat until one clears nothing.
 */
using System.Collections.Generic;

namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_ZHANG_Thinning
    {
        public static unsafe T_Matrix_Binary Thin(T_Matrix_Binary matrix)
        {
            int height = matrix.Height;
            int width = matrix.Width;
            // Copy matrix for return
            T_Matrix_Binary ret = new T_Matrix_Binary(matrix);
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
                    // The first and last row and column are skipped, which keeps neighbour reads
                    // in bounds and leaves border pixels untouched.
                    tmp_reptr = i_img_re + ii * width + 1;
                    for (int iii = 1; iii < width - 1; iii++)
                    {
                        int bp = 0;
                      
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

                            // The ring order p2..p9 runs left, lower-left, below, lower-right,
                            // right, upper-right, above, upper-left, and Sp below walks it in this
                            // order.
                            p2 = (*(tmp_reptr - 1)) > 0 ? true : false;
                            p3 = (*(tmp_reptr - 1 + width)) > 0 ? true : false;
                            p4 = (*(tmp_reptr + width)) > 0 ? true : false;
                            p5 = (*(tmp_reptr + 1 + width)) > 0 ? true : false;
                            p6 = (*(tmp_reptr + 1)) > 0 ? true : false;
                            p7 = (*(tmp_reptr + 1 - width)) > 0 ? true : false;
                            p8 = (*(tmp_reptr - width)) > 0 ? true : false;
                            p9 = (*(tmp_reptr - 1 - width)) > 0 ? true : false;

                            // Check how many pixel is neartby to the current pixel
                            if (p2) bp++;
                            if (p3) bp++;
                            if (p4) bp++;
                            if (p5) bp++;
                            if (p6) bp++;
                            if (p7) bp++;
                            if (p8) bp++;
                            if (p9) bp++;

                            // Sp counts empty-to-set steps around the closed ring, including the
                            // wrap from p9 back to p2.
                            int Sp = 0;

                            // Check the sequence is 01
                            if (!p2 && p3) Sp++;
                            if (!p3 && p4) Sp++;
                            if (!p4 && p5) Sp++;
                            if (!p5 && p6) Sp++;
                            if (!p6 && p7) Sp++;
                            if (!p7 && p8) Sp++;
                            if (!p8 && p9) Sp++;
                            if (!p9 && p2) Sp++;
                            
                            // Algorithm
                            if ((bp >= 2 && bp <= 6) && Sp == 1)
                            {
                                // Removal needs bp from 2 to 6, which spares endpoints and fully
                                // surrounded pixels. It also needs Sp == 1, meaning the set
                                // neighbours form one run; with only p2, p3 and p4 set, bp = 3 and
                                // Sp = 1. Sub-iteration 0 also requires that p8, p6, p4 are not
                                // all set and that p6, p4, p2 are not all set. Sub-iteration 1
                                // uses the triples p8, p6, p2 and p8, p4, p2.
                                if (iter == 0 ? (!p8 || !p6 || !p4) && (!p6 || !p4 || !p2) : (!p8 || !p6 || !p2) && (!p8 || !p4 || !p2))
                                {
                                    // Deferred, so that every decision in this scan reads the
                                    // unmodified image.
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
