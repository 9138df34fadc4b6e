/*
 * Provides the helpers that move pixels between plain byte arrays and the library's matrices. Gray
 * and Binary fill new matrices through their Adr pointer, and Bytes and Count read them back so
 * tests can compare whole images as arrays.
 */
using System.Runtime.InteropServices;
using ImageLib;

namespace ImageLib.Tests
{
    // Builds test matrices from plain arrays and reads them back.
    static class Make
    {
        /// <summary>
        /// Values are copied row by row from the start. A shorter array leaves the remaining pixels
        /// as the constructor set them.
        /// </summary>
        public static unsafe T_Matrix_Gray Gray(int w, int h, params byte[] values)
        {
            T_Matrix_Gray m = new T_Matrix_Gray(w, h);
            Marshal.Copy(values, 0, (System.IntPtr)m.Adr, values.Length);
            return m;
        }

        // A binary image with the given rectangles (x, y, width, height) set to 255.
        public static unsafe T_Matrix_Binary Binary(int w, int h, params int[] rects)
        {
            T_Matrix_Binary m = new T_Matrix_Binary(w, h);
            // Each rectangle takes four numbers; a trailing group of fewer than four is ignored.
            for (int r = 0; r + 3 < rects.Length; r += 4)
                for (int y = rects[r + 1]; y < rects[r + 1] + rects[r + 3]; y++)
                    for (int x = rects[r]; x < rects[r] + rects[r + 2]; x++)
                        m.Adr[y * w + x] = 255;
            return m;
        }

        public static unsafe byte[] Bytes(T_Matrix_Gray m) { return Read(m.Adr, m.Lenght); }
        public static unsafe byte[] Bytes(T_Matrix_Binary m) { return Read(m.Adr, m.Lenght); }
        /// <summary>
        /// RGB pixels take four bytes each, so the length is Width * Height * 4 rather than Lenght.
        /// </summary>
        public static unsafe byte[] Bytes(T_Matrix_RGB m) { return Read(m.Adr, m.Width * m.Height * 4); }

        /// <summary>
        /// Counts nonzero pixels, which is the object area of a binary image.
        /// </summary>
        public static unsafe int Count(T_Matrix_Binary m)
        {
            int n = 0;
            for (int i = 0; i < m.Lenght; i++)
                if (m.Adr[i] != 0) n++;
            return n;
        }

        static unsafe byte[] Read(byte* p, int n)
        {
            byte[] a = new byte[n];
            Marshal.Copy((System.IntPtr)p, a, 0, n);
            return a;
        }
    }
}
