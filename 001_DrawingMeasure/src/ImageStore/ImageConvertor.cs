/*
 * Converts between GDI+ bitmaps and the Matrix type by locking the bitmap pixels and handing the
 * raw buffer pointer to Matrix. Loading passes the locked byte count (stride times height), either
 * in the bitmap's own format or, in the disposing variant, as 32-bit ARGB. Saving creates a new
 * bitmap and has Matrix write into its locked buffer.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace CompLibViewer.ImageStore
{
	public class ImageConvertor
	{
		public static Matrix LoadBitmapToRGB(Bitmap bmp)
		{
			return loadbmp(bmp);
		}
		public static Bitmap GetImage(Matrix matrix)
		{
			return savebmp(matrix);
		}
		
		#region privates
		private static Matrix loadbmp(Bitmap bmp)
		{
			// Working on a copy leaves the caller's bitmap unlocked and open. The copy is disposed
			// before returning.
			Bitmap copy = new Bitmap(bmp);
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			BitmapData bmpData = copy.LockBits(rect, ImageLockMode.ReadOnly, copy.PixelFormat);
			IntPtr ptr = bmpData.Scan0;
			Matrix m=new Matrix(ptr,bmpData.Stride*bmpData.Height,bmp.Width,bmp.Height);
			copy.UnlockBits(bmpData);
			copy.Dispose();
			return m;
		}
		/// <summary>
		/// Consumes the caller's bitmap: it is disposed after reading, so the caller must not use
		/// it afterwards.
		/// </summary>
		public static Matrix LoadBitmapToRGBDispose_bmp(Bitmap bmp)
		{
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			BitmapData bmpData = bmp.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			IntPtr ptr = bmpData.Scan0;
			Matrix m = new Matrix(ptr, bmpData.Stride * bmpData.Height, bmp.Width, bmp.Height);
			bmp.UnlockBits(bmpData);
			bmp.Dispose();
			return m;
		}
		private static Bitmap savebmp(Matrix matrix)
		{
			// A null matrix yields null rather than a bitmap.
			if (matrix != null)
			{
				Bitmap b = new Bitmap(matrix.Width, matrix.Height);
				Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
				BitmapData bmpData = b.LockBits(r, ImageLockMode.ReadWrite, b.PixelFormat);
				IntPtr ptr = bmpData.Scan0;
				matrix.ToBitmap(ptr);
	
				b.UnlockBits(bmpData);
				return b;
			}
			return null;
		}
		#endregion
		
		
		
	}
}
