/*
 * Owns a row-major block of Width*Height bytes in unmanaged memory from Marshal.AllocHGlobal,
 * exposed as a raw pointer through Adr. The constructors either fill the block with a constant,
 * copy another gray or binary matrix byte for byte, or average the first three bytes of each
 * 4-byte RGB pixel. Dispose frees the block once and clears the pointer. The finalizer also calls
 * Dispose, so the memory is freed at collection if Dispose was never called. Any pointer taken
 * from Adr must not be used after Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace ImageLib
{
    /// <summary>
    /// تصویر خاکستری: برای هر پیکسل یک بایت
    /// </summary>
    public class T_Matrix_Gray
    {
        private int m_width;
        private int m_height;

        private unsafe byte* bufer;

        private IntPtr PtrBufer;

        public object Tag;
        public int Width { get { return (m_width); } }
        public int Height { get { return (m_height); } }
        public unsafe byte* Adr { get { return bufer; } }
        public int Lenght { get { return (m_width * m_height); } }
        public T_Matrix_Gray(int width_, int height_)
        {
            new_matrix(width_ * height_, width_, height_, 0);
        }
        public T_Matrix_Gray(int width_, int height_, byte value)
        {
            new_matrix(width_ * height_, width_, height_, value);
        }
        public unsafe T_Matrix_Gray(T_Matrix_Gray matrix)
        {
            copy_matrix(matrix.Adr, matrix.Width, matrix.Height);
        }
        public unsafe T_Matrix_Gray(T_Matrix_Binary matrix)
        {
            // Reads Width*Height bytes from the binary matrix's buffer, so that buffer must hold
            // at least that many.
            copy_matrix(matrix.Adr, matrix.Width, matrix.Height);
        }
        public unsafe T_Matrix_Gray(T_Matrix_RGB matrix)
        {
            new_matrix(matrix.Width * matrix.Height, matrix.Width, matrix.Height, 0);
            byte* adr_rgb = matrix.Adr;
            byte* adr_gray = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                *adr_gray = (byte)((*adr_rgb + *(adr_rgb + 1) + *(adr_rgb + 2)) / 3);
                adr_gray++;
                adr_rgb += 4;
            }
        }
        private unsafe void copy_matrix(byte* adr_src, int width_, int height_)
        {
            new_matrix(width_ * height_, width_, height_, 0);
            byte* adr_gray = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                *adr_gray = *adr_src;
                adr_gray++;
                adr_src++;
            }
        }
        private unsafe void new_matrix(int lenght_, int width_, int height_, byte value)
        {
            m_width = width_;
            m_height = height_;

            // AllocHGlobal returns uninitialized memory, which is why the loop below fills every
            // byte.
            PtrBufer = Marshal.AllocHGlobal(lenght_);
            bufer = (byte*)PtrBufer.ToPointer();
            byte* adr_matrix = Adr;
            for (int i = 0; i < lenght_; i++)
            {
                *adr_matrix = value;
                adr_matrix++;
            }
        }
        ~T_Matrix_Gray()
        {
            Dispose();
        }
        public void Dispose()
        {
            unsafe
            {
                // A zero IntPtr marks the block as freed, so a second call, such as the finalizer
                // after an explicit Dispose, does nothing.
                if (PtrBufer != new IntPtr())
                {
                    Marshal.FreeHGlobal(PtrBufer);
                    PtrBufer = new IntPtr();
                    bufer = null;
                }
            }
        }
    }
}
