/*
 * Holds a 32-bit image in unmanaged memory from Marshal.AllocHGlobal: four bytes per pixel in
 * blue, green, red, alpha order, with rows packed and no padding. Constructors allocate through
 * new_matrix and fill the buffer from a color, another matrix, a gray or binary image, or raw
 * memory. Adr exposes the pointer for the unsafe image routines. The object owns PtrBufer: Dispose
 * or the finalizer frees it, and FalseDispose drops it without freeing. ConvertToRGBClass adopts a
 * caller's buffer, and MergeMatrix masks a color image with a binary one.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ImageLib
{
    public class T_Matrix_RGB
    {
        private const byte TRUE = 255;
        private const byte FALSE = 0;

        #region class members
        private int m_width;
        private int m_height;
        /// <summary>
        /// Points at the same memory as PtrBufer, and the two are set and cleared together.
        /// </summary>
        unsafe private byte* bufer;
        private IntPtr PtrBufer;
        #endregion

        #region properties
        public int Width
        {
            get { return m_width; }
        }
        public int Height
        {
            get { return m_height; }
        }
        unsafe public byte* Adr
        {
            get { return bufer; }
        }
        /// <summary>
        /// A byte count, not a pixel count: a 10×5 image gives 200.
        /// </summary>
        public int Lenght
        {
            get { return m_height * m_width * 4; }
        }
        #endregion

        public IntPtr GetPtrAdr()
        {
            return PtrBufer;
        }
        unsafe public byte* GetbuferAdr()
        {
            return bufer;
        }

        /// <summary>
        /// Copies Lenght bytes as one block, so the destination must hold at least that many bytes
        /// laid out with a row stride of Width·4.
        /// </summary>
        unsafe public void ToBitmap(IntPtr ptr)
        {
            int lenght = Lenght;
            byte* dest = (byte*)ptr.ToPointer();
            byte* src = Adr;
            for(int i = 0; i < lenght; i++)
            {
                *dest = *src;
                src++;
                dest++;
            }
        }

        /// <summary>
        /// Where the mask byte equals 255, the color pixel is copied with alpha 255. Any other mask
        /// value, including other nonzero ones, gives opaque white.
        /// </summary>
        unsafe public static T_Matrix_RGB MergeMatrix(T_Matrix_Binary matrix1, T_Matrix_RGB matrix2)
        {
            if(matrix1 == null || matrix2 == null)
                return null;

            if(matrix1.Width != matrix2.Width || matrix1.Height != matrix2.Height)
            {
                // A size mismatch is reported with a message box and returns null.
                MessageBox.Show("to matrix bound not equal");
                return null;
            }

            byte* bufer1 = matrix1.Adr;
            byte* bufer2 = matrix2.Adr;

            int width = matrix1.Width;
            int height = matrix1.Height;

            T_Matrix_RGB res = new T_Matrix_RGB(width, height);
            byte* current = res.Adr;

            long lenght = width * height;
            for(long i = 0; i < lenght; i++)
            {
                if(*bufer1 == TRUE)
                {
                    *current = *bufer2;
                    *(current + 1) = *(bufer2 + 1);
                    *(current + 2) = *(bufer2 + 2);
                    *(current + 3) = 255;
                }
                else
                {
                    *current = 255;
                    *(current + 1) = 255;
                    *(current + 2) = 255;
                    *(current + 3) = 255;
                }
                bufer1++;
                bufer2 += 4;
                current += 4;
            }

            return res;
        }

        /// <summary>
        /// The new object takes over PtrBufer. A later Dispose or the finalizer calls FreeHGlobal
        /// on it, so it must come from AllocHGlobal unless FalseDispose is called first. bufer and
        /// the sizes are stored as given, without checks.
        /// </summary>
        unsafe public static T_Matrix_RGB ConvertToRGBClass(IntPtr PtrBufer, byte* bufer, int m_width, int m_height)
        {
            T_Matrix_RGB res = new T_Matrix_RGB();
            res.PtrBufer = PtrBufer;
            res.bufer = bufer;
            res.m_width = m_width;
            res.m_height = m_height;
            return res;
        }

        #region constructor & destructor
        /// <summary>
        /// Leaves no buffer: Adr is null and Dispose does nothing.
        /// </summary>
        public T_Matrix_RGB()
        {
        }
        unsafe public T_Matrix_RGB(T_Matrix_RGB matrix)
        {
            // A null source leaves the object without a buffer instead of throwing.
            if(matrix == null)
                return;

            int lenght = matrix.Lenght;
            new_matrix(lenght, matrix.Width, matrix.Height);

            byte* src = matrix.Adr;
            byte* dest = Adr;
            for(int i = 0; i < lenght; i++)
            {
                *dest = *src;
                dest++;
                src++;
            }
        }
        /// <summary>
        /// Each gray byte goes into blue, green and red, so the image looks unchanged in color, and
        /// alpha is 255.
        /// </summary>
        unsafe public T_Matrix_RGB(T_Matrix_Gray matrix)
        {
            if(matrix == null)
                return;

            int width = matrix.Width;
            int height = matrix.Height;
            byte* src = matrix.Adr;
            int lenght = matrix.Lenght;

            new_matrix(width * height * 4, width, height);

            byte* dest = Adr;
            for(int i = 0; i < lenght; i++)
            {
                *dest = *src;
                *(dest + 1) = *src;
                *(dest + 2) = *src;
                *(dest + 3) = 255;

                src++;
                dest += 4;
            }
        }
        /// <summary>
        /// Same expansion for a binary matrix: a 255 byte becomes white and 0 becomes black.
        /// </summary>
        unsafe public T_Matrix_RGB(T_Matrix_Binary matrix)
        {
            if(matrix == null)
                return;

            int width = matrix.Width;
            int height = matrix.Height;
            byte* src = matrix.Adr;
            int lenght = matrix.Lenght;

            new_matrix(width * height * 4, width, height);

            byte* dest = Adr;
            for(int i = 0; i < lenght; i++)
            {
                *dest = *src;
                *(dest + 1) = *src;
                *(dest + 2) = *src;
                *(dest + 3) = 255;

                src++;
                dest += 4;
            }
        }
        public T_Matrix_RGB(int width_, int height_)
        {
            new_matrix(width_ * height_ * 4, width_, height_);
        }
        public T_Matrix_RGB(int width_, int height_, Color BackColor)
        {
            new_matrix(width_ * height_ * 4, width_, height_, BackColor);
        }
        /// <summary>
        /// lenght_ bytes are copied from ptr_. It should equal width_·height_·4 so that Lenght
        /// agrees with Width and Height.
        /// </summary>
        unsafe public T_Matrix_RGB(IntPtr ptr_, int lenght_, int width_, int height_)
        {
            new_matrix(lenght_, width_, height_);

            byte* src = (byte*)ptr_.ToPointer();
            byte* dest = Adr;
            for(int i = 0; i < lenght_; i++)
            {
                *dest = *src;
                dest++;
                src++;
            }
        }
        /// <summary>
        /// Frees the buffer if Dispose has not already done so. Dispose zeroes PtrBufer, so the
        /// memory is freed only once.
        /// </summary>
        unsafe ~T_Matrix_RGB()
        {
            if(PtrBufer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PtrBufer);
                PtrBufer = IntPtr.Zero;
                bufer = null;
            }
        }
        #endregion

        unsafe public void Dispose()
        {
            if(PtrBufer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PtrBufer);
                PtrBufer = IntPtr.Zero;
                bufer = null;
            }
        }
        /// <summary>
        /// Forgets the buffer without freeing it, so neither Dispose nor the finalizer will free
        /// it; the memory stays with whoever allocated it.
        /// </summary>
        unsafe public void FalseDispose()
        {
            if(PtrBufer != IntPtr.Zero)
            {
                PtrBufer = IntPtr.Zero;
                bufer = null;
            }
        }

        /// <summary>
        /// Any previous buffer is freed first. The new buffer is filled with 255, so every channel
        /// starts at 255 and the image is opaque white.
        /// </summary>
        unsafe private void new_matrix(int lenght_, int width_, int height_)
        {
            if(PtrBufer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PtrBufer);
                PtrBufer = IntPtr.Zero;
                bufer = null;
            }

            m_width = width_;
            m_height = height_;

            PtrBufer = Marshal.AllocHGlobal(lenght_);
            bufer = (byte*)PtrBufer.ToPointer();

            byte* current = Adr;
            for(int i = 0; i < lenght_; i++)
            {
                *current = 255;
                current++;
            }
        }
        /// <summary>
        /// Blue, green and red come from BackColor and alpha is always 255, so BackColor.A is
        /// ignored. Assumes lenght_ is width_·height_·4.
        /// </summary>
        unsafe private void new_matrix(int lenght_, int width_, int height_, Color BackColor)
        {
            if(PtrBufer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PtrBufer);
                PtrBufer = IntPtr.Zero;
                bufer = null;
            }

            m_width = width_;
            m_height = height_;

            PtrBufer = Marshal.AllocHGlobal(lenght_);
            bufer = (byte*)PtrBufer.ToPointer();

            byte* current = Adr;
            byte R = BackColor.R;
            byte G = BackColor.G;
            byte B = BackColor.B;
            for(int y = 0; y < height_; y++)
            {
                for(int x = 0; x < width_; x++)
                {
                    *current = B;
                    *(current + 1) = G;
                    *(current + 2) = R;
                    *(current + 3) = 255;
                    current += 4;
                }
            }
        }

        /// <summary>
        /// Repaints the existing buffer in place, like the colored new_matrix, without
        /// reallocating.
        /// </summary>
        unsafe public void Clear(Color BackColor)
        {
            byte* current = Adr;
            byte R = BackColor.R;
            byte G = BackColor.G;
            byte B = BackColor.B;
            int height = Height;
            int width = Width;
            for(int y = 0; y < height; y++)
            {
                for(int x = 0; x < width; x++)
                {
                    *current = B;
                    *(current + 1) = G;
                    *(current + 2) = R;
                    *(current + 3) = 255;
                    current += 4;
                }
            }
        }
    }
}
