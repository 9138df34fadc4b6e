/*
 * Stores a binary image as one byte per pixel in unmanaged memory, with 255 for object pixels and
 * 0 for background. Constructors allocate and zero the buffer through new_matrix, then fill it
 * from a gray, RGB or binary matrix. The static helpers combine, count and compare matrices byte
 * by byte through Adr. Dispose or the finalizer frees the buffer, after which Adr is null, so the
 * object must stay alive while raw pointers from it are in use.
 */
using System;
using System.Runtime.InteropServices;

namespace ImageLib
{
    /// <summary>
    /// به خاطر سرعت در پردازش تصاویر دودویی از کلاس 
    /// بایت استفاده میکنیم
    /// همچنین در برخورداری با تصاویر دودویی بیت ها هر دودویی را به مقدار 
    /// 
    /// در نظر خواهیم گرفت
    /// <summary>
    /// </summary>
    public class T_Matrix_Binary
    {
        //Variable
        private const byte TRUE = (255);
        /// <summary>
        /// FALSE is the byte written for background; TRUE above (255) marks object pixels.
        /// </summary>
        private const byte FALSE = (0);

        private int m_width;
        private int m_height;
        
        /// <summary>
        /// Holds the pixel bytes in row order, Width × Height of them with no row padding, in the
        /// same memory as PtrBufer.
        /// </summary>
        private unsafe byte* bufer;

        /// <summary>
        /// Holds the handle from Marshal.AllocHGlobal. IntPtr.Zero means nothing is allocated, and
        /// Dispose and the finalizer check for it before freeing.
        /// </summary>
        private IntPtr PtrBufer;

        public int Width { get { return (m_width); } }
        public int Height { get { return (m_height); } }
        public unsafe byte* Adr { get { return bufer; } }
        /// <summary>
        /// Computed from width and height on each call, not stored.
        /// </summary>
        public int Lenght { get { return (m_width * m_height); } }
        /// <summary>
        /// Allocates a width × height matrix with every pixel set to 0.
        /// </summary>
        public T_Matrix_Binary(int width_, int height_)
        {
            new_matrix(width_ * height_, width_, height_); 
        }
        /// <summary>
        /// Any gray value above 0 becomes 255, so only pure black pixels stay background.
        /// </summary>
        public unsafe T_Matrix_Binary(T_Matrix_Gray matrix)
        {
            int width = matrix.Width;
            int height = matrix.Height;

            byte* adr_gray = matrix.Adr;
            byte* adr_binary = Adr;
            new_matrix(width * height, width, height);
            adr_binary = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                //برای سادگی کار اگر مقدار ای جیره مثبت است به مقد
                //ار 
                //و اگر صفر است به مقدار 
                //قرار داده میشود

                //معمولا همیشه تصویر دودویی را با حرف 
                //نشان می دهند
                //و همچنین مقابل تصویر دودویی بیتمپ هم تصاویری ک//ه 
                //دودویی شده با رنگ 
                //به رنگ سیاه  می آوریم
                *adr_binary = ((*adr_gray) > 0 ? TRUE : FALSE);
                adr_binary++;
                adr_gray++;
            }
        }
        /// <summary>
        /// Reads four bytes per pixel and ignores the fourth. A pixel is an object if any of the
        /// first three colour bytes is non-zero.
        /// </summary>
        public unsafe T_Matrix_Binary(T_Matrix_RGB matrix)
        {
            int width = matrix.Width;
            int height = matrix.Height;

            byte* adr_rgb = matrix.Adr;
            byte* adr_binary = Adr;
            new_matrix(width * height, width, height);
            adr_binary = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                //برای سادگی کار اگر مقدار ای جیره مثبت است به مقد
                //ار 
                //و اگر صفر است به مقدار 
                //قرار داده میشود

                //معمولا همیشه تصویر دودویی را با حرف 
                //نشان می دهند
                //و همچنین مقابل تصویر دودویی بیتمپ هم تصاویری ک//ه 
                //دودویی شده با رنگ 
                //به رنگ سیاه  می آوریم
                *adr_binary = ((*adr_rgb > 0 || *(adr_rgb + 1) > 0 || *(adr_rgb + 2) > 0) ? TRUE : FALSE);
                adr_binary++;
                adr_rgb += 4;
            }
        }


        /// <summary>
        /// تصویر دودویی یا بیت مپ رو صفر می کنه
        /// <summary>
        public unsafe void Clear()
        {
            byte* adr_matrix = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                *adr_matrix = 0;
                adr_matrix++;
            }
        }
        /// <summary>
        /// تصویر دودویی یا بیت مپ رو همه را یک می کنه
        /// <summary>
        public unsafe void Fill()
        {
            byte* adr_matrix = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                *adr_matrix = TRUE;
                adr_matrix++;
            }
        }
        /// <summary>
        /// تصویر دودویی یا بیت مپ رو به حالت معکوس برمیگرد
        /// <summary>
        public unsafe void Invers()
        {
            // Non-zero bytes become 0 and zero bytes become 255, so any value other than 0 or 255
            // also ends up as a proper binary value.
            byte* adr_matrix = Adr;
            for (int i = 0; i < Lenght; i++)
            {
                if (*adr_matrix > 0)
                    *adr_matrix = 0;
                else
                    *adr_matrix = 255;
                adr_matrix++;
            }
        }
        /// <summary>
        /// Makes a byte-for-byte copy with its own buffer, so changes to the copy leave matrix
        /// unchanged.
        /// </summary>
        public unsafe T_Matrix_Binary(T_Matrix_Binary matrix)
        {
            int w = matrix.Width;
            int h = matrix.Height;

            byte* adr_matrix2 = matrix.Adr;

            new_matrix(w * h, w, h);

            byte* adr_matrix1 = Adr;
            for (int i = 0; i < Lenght; i++)
            {
               *adr_matrix1 = *adr_matrix2;
                adr_matrix1++;
                adr_matrix2++;
            }
        }
        /// <summary>
        /// دودویی x و y هایک نقطه را میگیر،
        /// و مقدار مربوط به تعریف رنگ سیاه یا سفید را باز گشت می دهد
        /// <summary>
        public unsafe byte GetPoint(int x, int y)
        {
            // Reads index y·Width + x with no range check, so x must lie in 0..Width−1 and y in
            // 0..Height−1.
            return *(Adr + ((y * (Width)) + x));
        }

        /// <summary>
        /// Frees any earlier buffer first, then allocates lenght_ bytes and zeroes them, because
        /// AllocHGlobal memory is not initialised. Width and height are set here, so Lenght is
        /// valid right after this call.
        /// </summary>
        private unsafe void new_matrix(int lenght_, int width_, int height_)
        {
            if (PtrBufer != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(PtrBufer);
                PtrBufer = new IntPtr();
                bufer = null;
            }
            m_width = width_;
            m_height = height_;

            PtrBufer = Marshal.AllocHGlobal(lenght_);
            bufer = (byte*)PtrBufer.ToPointer();
            byte* adr_matrix = Adr;
            for (int i = 0; i < lenght_; i++)
            {
                *adr_matrix = 0;
                adr_matrix++;
            }
        }

        /// <summary>
        /// Copies matrix2 and applies the operation with matrix1 as the first operand, so neither
        /// input changes. The caller owns the result.
        /// </summary>
        public static T_Matrix_Binary BinaryOperation(T_Matrix_Binary matrix1, T_Matrix_Binary matrix2, EnumMatrixBinaryOperation operate)
        {
            T_Matrix_Binary re = new T_Matrix_Binary(matrix2);

            BinaryOperationVoid(matrix1, re, operate);

            return re;
        }
        /// <summary>
        /// Combines src with srcAndDis pixel by pixel and writes the result back into srcAndDis. A
        /// pixel counts as set only when it equals 255. Both matrices must be the same size, since
        /// the width comes from src and the height from srcAndDis. A null argument returns without
        /// changes, and an operation not listed leaves srcAndDis as it was.
        /// </summary>
        public static unsafe void BinaryOperationVoid(T_Matrix_Binary src, T_Matrix_Binary srcAndDis, EnumMatrixBinaryOperation operate)
        {
            if (src == null || srcAndDis == null)
                return;
            byte* ptrSrc = src.Adr;
            byte* ptrSrcAndDis = srcAndDis.Adr;
            int width = src.Width;
            int height = srcAndDis.Height;

            // ptrDis starts on the same memory as ptrSrcAndDis and moves with it, so each byte is
            // read before it is overwritten.
            byte* ptrDis = ptrSrcAndDis;

            long lenght = width * height;

            switch (operate)
            {
                // AND sets 255 only where both operands are 255; NAND below gives the opposite.
                case EnumMatrixBinaryOperation.BinaryOperation_AND:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 255 && *ptrSrcAndDis == 255)
                        *ptrDis = 255;
                    else
                        *ptrDis = 0;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                case EnumMatrixBinaryOperation.BinaryOperation_NAND:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 255 && *ptrSrcAndDis == 255)
                        *ptrDis = 0;
                    else
                        *ptrDis = 255;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                // OR sets 255 where either operand is 255; NOR below gives the opposite.
                case EnumMatrixBinaryOperation.BinaryOperation_OR:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 255 || *ptrSrcAndDis == 255)
                        *ptrDis = 255;
                    else
                        *ptrDis = 0;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                case EnumMatrixBinaryOperation.BinaryOperation_NOR:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 255 || *ptrSrcAndDis == 255)
                        *ptrDis = 0;
                    else
                        *ptrDis = 255;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                // XOR sets 255 where exactly one operand is 255; XNOR below gives the opposite.
                case EnumMatrixBinaryOperation.BinaryOperation_XOR:
                for (long i = 0; i < lenght; i++)
                {
                    if ((*ptrSrc == 255 || *ptrSrcAndDis == 255) && !(*ptrSrc == 255 && *ptrSrcAndDis == 255))
                        *ptrDis = 255;
                    else
                        *ptrDis = 0;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                case EnumMatrixBinaryOperation.BinaryOperation_XNOR:
                for (long i = 0; i < lenght; i++)
                {
                    if ((*ptrSrc == 255 || *ptrSrcAndDis == 255) && !(*ptrSrc == 255 && *ptrSrcAndDis == 255))
                        *ptrDis = 0;
                    else
                        *ptrDis = 255;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                // NOT reads only src, and the old contents of srcAndDis are overwritten.
                case EnumMatrixBinaryOperation.BinaryOperation_NOT:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 255)
                        *ptrDis = 0;
                    else
                        *ptrDis = 255;

                    ptrSrc++;
                    ptrDis++;
                }
                break;
                // Exclude keeps src pixels whose matching byte in srcAndDis is exactly 0, which is
                // src minus srcAndDis. NExclude below gives srcAndDis minus src.
                case EnumMatrixBinaryOperation.BinaryOperation_Exclude:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 255 && *ptrSrcAndDis == 0)
                        *ptrDis = 255;
                    else
                        *ptrDis = 0;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
                case EnumMatrixBinaryOperation.BinaryOperation_NExclude:
                for (long i = 0; i < lenght; i++)
                {
                    if (*ptrSrc == 0 && *ptrSrcAndDis == 255)
                        *ptrDis = 255;
                    else
                        *ptrDis = 0;

                    ptrSrc++;
                    ptrSrcAndDis++;
                    ptrDis++;
                }
                break;
            }
        }
        /// <summary>
        /// Counts pixels equal to 255, or returns −1 for null. A 3×3 matrix with four object pixels
        /// gives 4.
        /// </summary>
        public static unsafe int GetAllObjectPixelCount(T_Matrix_Binary src)
        {
            if (src == null)
                return -1;
            byte* ptr = src.Adr;
            int width = src.Width;
            int height = src.Height;

            long Lenght = width * height;

            int count = 0;

            for (int i = 0; i < Lenght; i++)
            {
                if (*ptr == 255)
                    count++;
                ptr++;
            }

            return count;
        }
        /// <summary>
        /// Compares the first Width × Height bytes of both buffers, using src1's size, and returns
        /// true only if they all match. A null argument gives false, and src2 must hold at least
        /// that many bytes.
        /// </summary>
        public static unsafe bool BinaryEqual(T_Matrix_Binary src1, T_Matrix_Binary src2)
        {
            if (src1 == null || src2 == null)
                return false;
            byte* ptrsrc1 = src1.Adr;
            byte* ptrsrc2 = src2.Adr;
            int width = src1.Width;
            int height = src1.Height;

            long Lenght = width * height;

            for (int i = 0; i < Lenght; i++)
            {
                if (*ptrsrc1 != *ptrsrc2)
                    return false;
                ptrsrc1++;
                ptrsrc2++;
            }
            return true;

        }

        /// <summary>
        /// Frees the buffer if Dispose has not, so the memory is released when the object is
        /// collected.
        /// </summary>
        ~T_Matrix_Binary()
        {
            unsafe
            {
                if (PtrBufer != new IntPtr())
                {
                    Marshal.FreeHGlobal(PtrBufer);
                    PtrBufer = new IntPtr();
                    bufer = null;
                }
            }
        }
        /// <summary>
        /// Frees the buffer at once and resets the handle, so a later Dispose or the finalizer
        /// finds IntPtr.Zero and does not free it twice.
        /// </summary>
        public void Dispose()
        {
            unsafe
            {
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
