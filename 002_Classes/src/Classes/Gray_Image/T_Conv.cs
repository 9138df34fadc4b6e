/*
 * Pins managed arrays so they can be used through pointers, and computes window statistics over a
 * gray matrix. Pin allocates a pinned GCHandle and records it per thread, keyed by the array
 * itself. FreePtr, called on the same thread, frees that handle and forgets it, so each Pin needs
 * exactly one matching FreePtr. The max, min and mean/deviation routines each write one value per
 * pixel, in row-major order, into buffers supplied by the caller. Those buffers need at least
 * Width*Height elements, and the windows are clipped at the image edges.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ImageLib.Classes.Gray_Image
{
    public class T_Conv
    {
        // the array stays pinned until FreePtr(arr), so the pointer stays valid while the caller uses it
        [ThreadStatic]
        private static Dictionary<Array, GCHandle> pinned;
        public static unsafe byte* GetPtr(byte[] arr)
        {
            return (byte*)Pin(arr);
        }
        internal static IntPtr Pin(Array arr)
        {
            GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
            if (pinned == null)
                pinned = new Dictionary<Array, GCHandle>();
            // Dictionary.Add throws if the same array is already pinned and not yet freed.
            pinned.Add(arr, handle);
            return handle.AddrOfPinnedObject();
        }
        public static void FreePtr(Array arr)
        {
            // The indexer throws KeyNotFoundException for an array that is not pinned on this
            // thread.
            pinned[arr].Free();
            pinned.Remove(arr);
        }
        /// <summary>
        /// local maximum of each size x size window (clipped at the border) into dst
        /// </summary>
        public static unsafe void GetMatrix_Max(T_Matrix_Gray matrix, int size, byte* dst)
        {
            MinMax(matrix, size, dst, true);
        }
        /// <summary>
        /// local minimum of each size x size window (clipped at the border) into dst
        /// </summary>
        public static unsafe void GetMatrix_Min(T_Matrix_Gray matrix, int size, byte* dst)
        {
            MinMax(matrix, size, dst, false);
        }
        private static unsafe void MinMax(T_Matrix_Gray matrix, int size, byte* dst, bool max)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            int half = size / 2;
            byte* adr = matrix.Adr;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Starting from the centre pixel means the result is never worse than that
                    // pixel, even if the window loops do not run.
                    byte value = adr[y * width + x];
                    // Rows run from y-half to y-half+size-1, clipped to 0..height-1. For size 3 at
                    // y=0, only rows 0 and 1 are used. An even size such as 4 covers y-2..y+1, so
                    // that window is off-centre.
                    for (int yy = Math.Max(y - half, 0); yy < Math.Min(y - half + size, height); yy++)
                    {
                        for (int xx = Math.Max(x - half, 0); xx < Math.Min(x - half + size, width); xx++)
                        {
                            byte v = adr[yy * width + xx];
                            if (max ? v > value : v < value)
                                value = v;
                        }
                    }
                    *dst = value;
                    dst++;
                }
            }
        }
        /// <summary>
        /// local mean and local standard deviation of each size x size window (clipped at the border)
        /// </summary>
        public static unsafe void GetMatrix_Min_Var(T_Matrix_Gray matrix, int size, double* mean, double* std)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            int half = size / 2;
            byte* adr = matrix.Adr;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    double sum = 0, sum2 = 0;
                    int counter = 0;
                    for (int yy = Math.Max(y - half, 0); yy < Math.Min(y - half + size, height); yy++)
                    {
                        for (int xx = Math.Max(x - half, 0); xx < Math.Min(x - half + size, width); xx++)
                        {
                            double v = adr[yy * width + xx];
                            sum += v;
                            sum2 += v * v;
                            counter++;
                        }
                    }
                    // For size 1 or more the window always contains (x,y), so counter is at least
                    // 1.
                    sum /= counter;
                    *mean = sum;
                    *std = Math.Sqrt(Math.Abs(sum2 / counter - sum * sum));
                    mean++;
                    std++;
                }
            }
        }
    }
}
