/*
 * Holds an image as a raw unmanaged buffer of width × height pixels. Each pixel takes four bytes
 * in blue, green, red, alpha order with no row padding, so Lenght is width*height*4. Four
 * constructors allocate the buffer with AllocHGlobal through new_matrix and fill or copy into it,
 * and the other two wrap an existing buffer. Dispose and the finalizer free the buffer once and
 * null the pointers, while FalseDispose forgets it without freeing. GetMeanPoint reads a gray
 * average over a square window.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
namespace CompLibViewer.ImageStore
{
   public unsafe class Matrix
   {
       private const byte TRUE = 255;
       private const byte FALSE = 0;




       private int m_width;
       private int m_height;
       private byte* bufer;

       private IntPtr PtrBufer;

       public int Width { get { return m_width; } }
       public int Height { get { return m_height; } }
       public byte* Adr { get { return bufer; } }
    

       public IntPtr GetPtrAdr()
       {
           return PtrBufer;
       }
       public byte* GetbuferAdr()
       {
           return bufer;
       }
       /// <summary>
       /// Wraps an existing buffer without copying or filling it; since PtrBufer is set, Dispose
       /// and the finalizer will pass it to FreeHGlobal unless FalseDispose runs first.
       /// </summary>
       public Matrix(IntPtr ptr, int m_width, int m_height)
       {
           PtrBufer = ptr;
           bufer = (byte*)ptr.ToPointer();
           this.m_width = m_width;
           this.m_height = m_height;
       }
       public Matrix(IntPtr PtrBufer, byte* bufer, int m_width, int m_height)
       {
           this.PtrBufer = PtrBufer;
           this.bufer = bufer;
           this.m_width = m_width;
           this.m_height = m_height;
       }
       #region Filter

       /// <summary>
       /// Averages a DiskSize × DiskSize square whose top-left corner is (X, Y), skipping pixels
       /// outside the image; each pixel counts as the mean of its first three bytes. It returns 0
       /// when no pixel falls inside, and the result is clamped to 0..255.
       /// </summary>
       public int GetMeanPoint(int DiskSize, int X, int Y)
       {
           byte* pos = Adr;
           int width = Width;
           int height = Height;


           int sum = 0;
           int count = 0;
           for (int i = 0; i < DiskSize; i++)
           {
               if (Y + i >= 0 && Y + i < height)
               {
                   // Casting to int* makes the offset count whole 4-byte pixels, so e.g. width 10,
                   // row 2, X 3 lands at byte (2*10+3)*4 = 92.
                   pos = (byte*)(((int*)(Adr)) + ((Y + i) * width + X));


                   for (int j = 0; j < DiskSize; j++)
                   {
                       if (X + j >= 0 && X + j < width)
                       {
                           sum += (*pos + *(pos + 1) + *(pos + 2)) / 3;
                           count++;
                       }

                       // Advances one pixel even when the column was skipped, keeping pos aligned
                       // with X + j.
                       pos += 4;
                   }
               }
           }
           if (count > 0)
               sum = sum / count;
           if (sum < 0)
               sum = 0;
           if (sum > 255)
               sum = 255;
           return sum;
       }
       #endregion


       /// <summary>
       /// Copies all Lenght bytes to ptr; the destination must hold at least width*height*4 bytes
       /// in the same layout.
       /// </summary>
       public void ToBitmap(IntPtr ptr)
       {
           int lenght = Lenght;

           byte* bufer_ = (byte*)ptr.ToPointer();
           byte* t1 = Adr;
           for (int i = 0; i < lenght; i++)
           {
               *bufer_ = *t1;

               t1 += 1;
               bufer_ += 1;
           }


       }

       public int Lenght { get { return m_height * m_width * 4; } }

       /// <summary>
       /// Deep copy: allocates a new buffer and copies every byte; a null matrix leaves this one
       /// with zero size and no buffer.
       /// </summary>
       public Matrix(Matrix matrix)
       {
           if (matrix != null)
           {
               int lenght = matrix.Lenght;


               new_matrix(lenght, matrix.Width, matrix.Height);

               byte* bufer_ = matrix.Adr;

               byte* t1 = Adr;
               for (int i = 0; i < lenght; )
               {
                   *t1 = *bufer_;
                   t1 += 1;
                   bufer_ += 1;
                   i++;


               }


           }
       }

       public Matrix(int width_, int height_)
       {
           new_matrix(width_ * height_ * 4, width_, height_);

       }
       public Matrix(int width_, int height_, Color BackColor)
       {
           new_matrix(width_ * height_ * 4, width_, height_, BackColor);
       }
       /// <summary>
       /// Allocates lenght_ bytes and copies that many from ptr_; lenght_ is used as given and is
       /// not compared with width_ * height_ * 4.
       /// </summary>
       public Matrix(IntPtr ptr_, int lenght_, int width_, int height_)
       {

           new_matrix(lenght_, width_, height_);

           byte* bufer_ = (byte*)ptr_.ToPointer();
           byte* t1 = Adr;
           for (int i = 0; i < lenght_; i++)
           {
               *t1 = *bufer_;
               t1 += 1;
               bufer_ += 1;
           }


       }

       /// <summary>
       /// Frees the buffer only while PtrBufer is non-zero, so after Dispose or FalseDispose this
       /// does nothing.
       /// </summary>
       ~Matrix()
       {
           if (PtrBufer != IntPtr.Zero)
           {
               Marshal.FreeHGlobal(PtrBufer);

               PtrBufer = IntPtr.Zero;
               bufer = null;
           }
       }

       public bool IsDispose()
       {
           if (PtrBufer == IntPtr.Zero)
               return true;
           return false;
       }
       public void Dispose()
       {
           if (PtrBufer != IntPtr.Zero)
           {
               Marshal.FreeHGlobal(PtrBufer);

               PtrBufer = IntPtr.Zero;
               bufer = null;
           }
       }
       /// <summary>
       /// Clears the pointers without freeing, so neither Dispose nor the finalizer will free the
       /// buffer afterward.
       /// </summary>
       public void FalseDispose()
       {
           if (PtrBufer != IntPtr.Zero)
           {
               PtrBufer=IntPtr.Zero;
               bufer = null;
           }

       }

       #region private

       /// <summary>
       /// Frees any buffer already held, then allocates and sets every byte to 255, which gives
       /// opaque white pixels.
       /// </summary>
       private void new_matrix(int lenght_, int width_, int height_)
       {

           if (PtrBufer != IntPtr.Zero)
           {
               Marshal.FreeHGlobal(PtrBufer);
               PtrBufer = IntPtr.Zero;
               bufer = null;
           }
           m_width = width_;
           m_height = height_;
           PtrBufer = System.Runtime.InteropServices.Marshal.AllocHGlobal(lenght_);
           bufer = (byte*)PtrBufer.ToPointer();
           byte* t1 = Adr;
           for (int i = 0; i < lenght_; i++)
           {
               *t1 = 255;
               t1 += 1;
           }
       }
       private void new_matrix(int lenght_, int width_, int height_, Color BackColor)
       {

           if (PtrBufer != IntPtr.Zero)
           {
               Marshal.FreeHGlobal(PtrBufer);

               PtrBufer = IntPtr.Zero;
               bufer = null;
           }
           m_width = width_;
           m_height = height_;
           PtrBufer = System.Runtime.InteropServices.Marshal.AllocHGlobal(lenght_);
           bufer = (byte*)PtrBufer.ToPointer();
           byte* t1 = Adr;
           byte red = BackColor.R;
           byte green = BackColor.G;
           byte blue = BackColor.B;

           // Writes blue, green, red, then alpha 255 for each pixel; the loop covers the buffer
           // only when lenght_ equals width_ * height_ * 4.
           for (int i = 0; i < height_; i++)
               for (int j = 0; j < width_; j++)
               {
                   *t1 = blue;
                   *(t1 + 1) = green;
                   *(t1 + 2) = red;
                   *(t1 + 3) = 255;
                   t1 = t1 + 4;
               }
       }

       /// <summary>
       /// Rewrites every pixel's color bytes but leaves its alpha byte as it was.
       /// </summary>
       public void Clear(Color BackColor)
       {
           byte* t1 = Adr;
           int h_ = Height;
           int w_ = Width;
           byte red = BackColor.R;
           byte green = BackColor.G;
           byte blue = BackColor.B;

           for (int i = 0; i < h_; i++)
               for (int j = 0; j < w_; j++)
               {
                   *t1 = blue;
                   *(t1 + 1) = green;
                   *(t1 + 2) = red;
                   t1 = t1 + 4;
               }
       }
       #endregion

    }
}
