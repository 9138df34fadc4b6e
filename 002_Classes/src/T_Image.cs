/*
 * Converts between System.Drawing bitmaps and the library's RGB, gray and binary matrices. Loading
 * redraws the bitmap into a fresh one and builds a T_Matrix_RGB from its locked pixels; the gray
 * and binary loaders then convert that matrix and dispose it. Saving goes the other way: it builds
 * an RGB matrix when needed and has it write into a new bitmap's locked pixels. The caller owns
 * every returned bitmap and matrix.
 */
using System;


namespace ImageLib
{
    public class T_Image
    {
        /// <summary>
        /// <param name="bmp">بارگذاری بیتمپ.</یaram>
        /// <summary>
        public static T_Matrix_RGB LoadBitmapToRGB(System.Drawing.Bitmap bmp)
        {
            return loadbmp(bmp);
        }
        /// <summary>
        /// <param name="bmp">تبدیل بیتمپ به خاکستری.</یaram>
        /// <summary>
        public static T_Matrix_Gray LoadBitmapToGray(System.Drawing.Bitmap bmp)
        {
            // The temporary RGB matrix is freed once it has been converted, so only the gray
            // matrix remains.
            T_Matrix_RGB matrix = loadbmp(bmp);
            T_Matrix_Gray gray = new T_Matrix_Gray(matrix);
            matrix.Dispose();
            return gray;
        }
        /// <summary>
        /// <param name="bmp">تبدیل بیتمپ به دودویی.</یaram>
        /// <summary>
        public static T_Matrix_Binary LoadBitmapToBinary(System.Drawing.Bitmap bmp)
        {
            T_Matrix_RGB matrix = loadbmp(bmp);
            T_Matrix_Binary binary = new T_Matrix_Binary(matrix);
            matrix.Dispose();
            return binary;
        }
        /// <summary>
        /// <param name="matrix">تبدیل بیتمپ به رنگی.</یaram>
        /// <summary>
        public static System.Drawing.Bitmap GetImage(T_Matrix_RGB matrix)
        {
            return savebmp(matrix);
        }
        /// <summary>
        /// <param name="matrix">تبدیل بیتمپ به رنگی بر اساس ماتریسهای خاکستری.</یaram>
        /// <summary>
        public static unsafe System.Drawing.Bitmap GetImage(T_Matrix_Gray matrix)
        {
            if (matrix != null)
            {
                // Each gray byte becomes equal blue, green and red with alpha 255, four bytes per
                // pixel. A null matrix gives null.
                T_Matrix_RGB mrgb = new T_Matrix_RGB(matrix.Width, matrix.Height);
                byte* adrRgb = mrgb.Adr;
                byte* adr = matrix.Adr;
                int lenght = matrix.Lenght;
                for (int i = 0; i < lenght; i++)
                {
                    *adrRgb = *adr;
                    *(adrRgb + 1) = *adr;
                    *(adrRgb + 2) = *adr;
                    *((sbyte*)adrRgb + 3) = unchecked((sbyte)255);
                    adrRgb += 4;
                    adr++;
                }
                // The bitmap is produced before mrgb is disposed; the binary overload below uses
                // the same order.
                System.Drawing.Bitmap bit = savebmp(mrgb);
                mrgb.Dispose();
                return bit;
            }
            return null;
        }
        /// <summary>
        /// <param name="matrix">تبدیل بیتمپ به رنگی بر اساس ماتریسهای دودویی.</یaram>
        /// <summary>
        public static unsafe System.Drawing.Bitmap GetImage(T_Matrix_Binary matrix)
        {
            if (matrix != null)
            {
                T_Matrix_RGB mrgb = new T_Matrix_RGB(matrix.Width, matrix.Height);
                byte* adrRgb = mrgb.Adr;
                byte* adr = matrix.Adr;
                int lenght = matrix.Lenght;
                byte gray;
                for (int i = 0; i < lenght; i++)
                {
                    // Non-zero object pixels are drawn black and background pixels white, so 255
                    // becomes 0 and 0 becomes 255.
                    gray = ((*adr) == (byte)0) ? (byte)255 : (byte)0;
                    *adrRgb = gray;
                    *(adrRgb + 1) = gray;
                    *(adrRgb + 2) = gray;
                    *((sbyte*)adrRgb + 3) = unchecked((sbyte)255);
                    adrRgb += 4;
                    adr++;
                }
                System.Drawing.Bitmap bit = savebmp(mrgb);
                mrgb.Dispose();
                return bit;
            }
            return null;
        }
        private static T_Matrix_RGB loadbmp(System.Drawing.Bitmap bmp)
        {
            // Bitmap(width, height) is 32-bit ARGB, so drawing the source into it gives one pixel
            // layout whatever the source format was. The four-byte RGB matrix depends on that
            // layout.
            System.Drawing.Bitmap newbmp = new System.Drawing.Bitmap(bmp.Width, bmp.Height);
            System.Drawing.Graphics Graph = System.Drawing.Graphics.FromImage(newbmp);
            Graph.DrawImage(bmp, new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), 
                               new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.GraphicsUnit.Pixel);
            Graph.Dispose();

            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
            System.Drawing.Imaging.BitmapData bmpData = newbmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadOnly
                                                                                                 , newbmp.PixelFormat);
           
            IntPtr Ptr = bmpData.Scan0;
            // The matrix is built from Stride × Height bytes at Scan0 while the bits are still
            // locked, before UnlockBits and Dispose release them.
            T_Matrix_RGB matrix = new T_Matrix_RGB(Ptr, (bmpData.Stride * bmpData.Height), newbmp.Width, newbmp.Height);
            
            newbmp.UnlockBits(bmpData);
            newbmp.Dispose();

            return matrix;
        }
        /// <summary>
        /// Creates a 32-bit ARGB bitmap, locks it for writing and has the matrix fill its pixels
        /// through ToBitmap. A null matrix gives null.
        /// </summary>
        private static System.Drawing.Bitmap savebmp(T_Matrix_RGB matrix)
        {
            if (matrix != null)
            {
                System.Drawing.Bitmap newbmp = new System.Drawing.Bitmap(matrix.Width, matrix.Height);
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, newbmp.Width, newbmp.Height);
                System.Drawing.Imaging.BitmapData bmpData = newbmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite
                                                                                                     , newbmp.PixelFormat);
                IntPtr Ptr = bmpData.Scan0;

                matrix.ToBitmap(Ptr);

                // Unlocking commits the written pixels to the bitmap before it is returned.
                newbmp.UnlockBits(bmpData);
                return newbmp;
            }
            return null;
        }
    }
}
