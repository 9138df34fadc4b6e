/*
 * Erases foreground pixels of a binary matrix whose number of foreground neighbours equals a given
 * count, using the 8-neighbourhood or the 4-neighbourhood, and repeats this for a set number of
 * passes. Each pass first scans every interior pixel and queues the offsets of matching ones, then
 * clears them all, so pixels cleared in a pass do not change neighbour counts seen in that same
 * pass. The first and last row and column are never examined or changed.
 */
using ImageLib;

namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_Conv
    {
        /// <summary>
        /// Any nonzero byte counts as foreground. Example: count 1 picks pixels with exactly one
        /// foreground neighbour, such as the end of a one-pixel-wide line; with repeat 3 such an
        /// end is cut back by up to three pixels, one per pass.
        /// </summary>
        public static unsafe T_Matrix_Binary RemovePixelsConectionsCount_8(T_Matrix_Binary matrix, int count, int repeat)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            int Count = 0;
            T_Matrix_Binary result = new T_Matrix_Binary(matrix);
            byte* resa = result.Adr;
            byte* adr = resa;
            System.Collections.Generic.Queue<int> queue = new System.Collections.Generic.Queue<int>();
            for (int y = 0; y < repeat; y += 1)
            {
                for (int j = 1; j < height - 1; j += 1)
                {
                    // Starts at column 1 of row j; the pointer then advances one byte per column,
                    // so the neighbours sit at ±1, ±width and their sums.
                    adr = resa + j * width + 1;
                    for (int i = 1; i < width - 1; i += 1)
                    {
                        Count = 0;
                        if (*(adr) > 0)
                        {
                            Count += (*(adr - 1) <= 0) ? 0 : 1;
                            Count += (*(adr - 1 + width) <= 0) ? 0 : 1;
                            Count += (*(adr + width) <= 0) ? 0 : 1;
                            Count += (*(adr + 1 + width) <= 0) ? 0 : 1;
                            Count += (*(adr + 1) <= 0) ? 0 : 1;
                            Count += (*(adr + 1 - width) <= 0) ? 0 : 1;
                            Count += (*(adr - width) <= 0) ? 0 : 1;
                            Count += (*(adr - 1 - width) <= 0) ? 0 : 1;
                            if (Count == count)
                                queue.Enqueue(i + j * width);
                        }
                        adr++;
                    }
                }
                // Drains the whole queue, so it is empty when the next pass starts.
                int number = queue.Count;
                adr = resa;
                for (int i = 0; i < number; i += 1)
                    *(resa + (queue.Dequeue())) = 0;
            }
            return result;
        }
        /// <summary>
        /// Same two-phase passes, counting only left, right, up and down neighbours; a count
        /// outside 0 to 4 never matches and leaves the pixels unchanged.
        /// </summary>
        public static unsafe T_Matrix_Binary RemovePixelsConectionsCount_4(T_Matrix_Binary matrix, int count, int repeat)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            int Count = 0;
            T_Matrix_Binary result = new T_Matrix_Binary(matrix);
            byte* resa = result.Adr;
            byte* adr = resa;
            System.Collections.Generic.Queue<int> queue = new System.Collections.Generic.Queue<int>();
            for (int y = 0; y < repeat; y += 1)
            {
                for (int j = 1; j < height - 1; j += 1)
                {
                    adr = resa + j * width + 1;
                    for (int i = 1; i < width - 1; i += 1)
                    {
                        Count = 0;
                        if (*adr > 0)
                        {
                            Count += (*(adr - 1) <= 0) ? 0 : 1;
                            Count += (*(adr + width) <= 0) ? 0 : 1;
                            Count += (*(adr + 1) <= 0) ? 0 : 1;
                            Count += (*(adr - width) <= 0) ? 0 : 1;
                            if (Count == count)
                                queue.Enqueue(i + j * width);
                        }
                        adr++;
                    }
                }
                int number = queue.Count;
                adr = resa;
                for (int i = 0; i < number; i += 1)
                    *(resa + (queue.Dequeue())) = 0;
            }
            return result;
        }
    }
}
