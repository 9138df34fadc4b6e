/*
 * Pastes a rectangular region of one image into another at a destination offset, for gray, binary
 * and 4-byte RGB matrices, and can also paint a binary mask onto an RGB image in one color.
 * CopyImage returns a new matrix built from the destination, while CopyImageVoid writes into the
 * destination itself. Shorter overloads take the whole source as the region, and mixed overloads
 * convert the binary side to a temporary gray matrix first. CopyAndFixImage builds a canvas large
 * enough for both images, draws the first at the origin and the second at Left and Top, and can
 * skip pixels that match a transparency color.
 */
using System.Drawing;
namespace ImageLib.Classes.Editor
{
	public class T_CopyImage
	{
		public static T_Matrix_Gray CopyImage(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis)
		{
			// Region corners are inclusive, so 0..Width-1 and 0..Height-1 select all of bitmap2.
			return T_CopyImage.CopyImage(bitmap1, bitmap2, xDis, yDis, 0, 0, bitmap2.Width - 1, bitmap2.Height - 1);
		}

		public static T_Matrix_Gray CopyImage(T_Matrix_Gray bitmap1, T_Matrix_Binary bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			// The temporary gray matrix is only read by the inner call, so it is disposed before
			// the result is returned.
			T_Matrix_Gray gray = new T_Matrix_Gray(bitmap2);
			T_Matrix_Gray result = T_CopyImage.CopyImage(bitmap1, gray, xDis, yDis, x1, y1, x2, y2);
			gray.Dispose();
			return result;
		}

		public static T_Matrix_Gray CopyImage(T_Matrix_Binary bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			// Here the destination is the one converted, so the result is gray, and the inner call
			// returns a matrix it constructs itself.
			T_Matrix_Gray gray = new T_Matrix_Gray(bitmap1);
			T_Matrix_Gray result = T_CopyImage.CopyImage(gray, bitmap2, xDis, yDis, x1, y1, x2, y2);
			gray.Dispose();
			return result;
		}

		public static T_Matrix_Gray CopyImage(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			// The paste goes into a new matrix constructed from bitmap1, not into bitmap1 itself.
			T_Matrix_Gray result = new T_Matrix_Gray(bitmap1);
			T_CopyImage.CopyImageVoid(result, bitmap2, xDis, yDis, x1, y1, x2, y2);
			return result;
		}

		/// <summary>
		/// ایمپوز کردن یک تصویر خاکستری بر روی تصویر دیگر در دیس دلخواه
		/// </summary>
		/// <param name="bitmap1">result</param>
		/// <param name="bitmap2">sourse</param>
		public unsafe static void CopyImageVoid(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			// If any of the three checks below fails, the method returns without copying anything,
			// and the region is never clipped. Example: with destination width 100, xDis 90, x1 0
			// and x2 19, copyWidth is 20, and 90 + 20 > 100 rejects the call. A region with x2 <
			// x1 or y2 < y1 passes the checks, but its loops run zero times.
			int copyWidth = x2 - x1 + 1;
			int copyHeight = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int i;
			byte* src = bitmap2.Adr;
			byte* adr = bitmap1.Adr;
			byte* srcPtr = src;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bitmap2.Height || y2 >= bitmap2.Height)
			{
				return;
			}
			if (xDis + copyWidth > width || yDis + copyHeight > bitmap1.Height)
			{
				return;
			}
			byte* dstPtr = adr;
			for (i = y1; i <= y2; i++)
			{
				// Each row start is recomputed because source and destination have different
				// widths. Example: with width2 30 and x1 5, row 2 starts at source byte 65 and
				// lands on destination row yDis + 2 - y1.
				srcPtr = src + (i * width2 + x1);
				dstPtr = adr + ((yDis + i - y1) * width + xDis);
				for (int j = x1; j <= x2; j++)
				{
					*dstPtr = *srcPtr;
					dstPtr++;
					srcPtr++;
				}
			}
		}

		/// <param name="bitmap1"> تصویر سیاه و سفید یک بیت تغییر داده شونده</param>
		/// <param name="bitmap2"> تصویر سیاه و سفید یک بیت تغییر دهنده</param>
		public static T_Matrix_Binary CopyImage(T_Matrix_Binary bitmap1, T_Matrix_Binary bitmap2, int xDis, int yDis)
		{
			return T_CopyImage.CopyImage(bitmap1, bitmap2, xDis, yDis, 0, 0, bitmap2.Width - 1, bitmap2.Height - 1);
		}

		public static T_Matrix_Binary CopyImage(T_Matrix_Binary bitmap1, T_Matrix_Binary bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			T_Matrix_Binary result = new T_Matrix_Binary(bitmap1);
			T_CopyImage.CopyImageVoid(result, bitmap2, xDis, yDis, x1, y1, x2, y2);
			return result;
		}

		/// <summary>
		/// Uses the same checks and row addressing as the gray overload, with one byte per pixel.
		/// </summary>
		public unsafe static void CopyImageVoid(T_Matrix_Binary bitmap1, T_Matrix_Binary bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			int copyWidth = x2 - x1 + 1;
			int copyHeight = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int i;
			byte* src = bitmap2.Adr;
			byte* srcPtr = src;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bitmap2.Height || y2 >= bitmap2.Height)
			{
				return;
			}
			if (xDis + copyWidth > width || yDis + copyHeight > bitmap1.Height)
			{
				return;
			}
			byte* adr = bitmap1.Adr;
			byte* dstPtr = adr;
			for (i = y1; i <= y2; i++)
			{
				srcPtr = src + (i * width2 + x1);
				dstPtr = adr + ((yDis + i - y1) * width + xDis);
				for (int j = x1; j <= x2; j++)
				{
					*dstPtr = *srcPtr;
					// 1 / sizeof(byte) is 1, so both pointers move one byte per pixel.
					dstPtr += 1 / sizeof(byte);
					srcPtr += 1 / sizeof(byte);
				}
			}
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int xDis, int yDis)
		{
			return T_CopyImage.CopyImage(bitmap1, bitmap2, xDis, yDis, 0, 0, bitmap2.Width - 1, bitmap2.Height - 1);
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			T_Matrix_RGB result = new T_Matrix_RGB(bitmap1);
			T_CopyImage.CopyImageVoid(result, bitmap2, xDis, yDis, x1, y1, x2, y2);
			return result;
		}

		public static void CopyImageVoid(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int xDis, int yDis)
		{
			T_CopyImage.CopyImageVoid(bitmap1, bitmap2, xDis, yDis, 0, 0, bitmap2.Width - 1, bitmap2.Height - 1);
		}

		/// <summary>
		/// ایمپوز کردن یک تصویر رنگی بر روی تصویر دیگر در دیس دلخواه
		/// </summary>
		/// <param name="bitmap1">result</param>
		/// <param name="bitmap2">sourse</param>
		public unsafe static void CopyImageVoid(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			// RGB pixels take 4 bytes and all four are copied, including the fourth. The bounds
			// checks count pixels, as in the gray overload.
			int copyWidth = x2 - x1 + 1;
			int copyHeight = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int i;
			byte* src = bitmap2.Adr;
			byte* srcPtr = src;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bitmap2.Height || y2 >= bitmap2.Height)
			{
				return;
			}
			if (xDis + copyWidth > width || yDis + copyHeight > bitmap1.Height)
			{
				return;
			}
			byte* adr = bitmap1.Adr;
			byte* dstPtr = adr;
			for (i = y1; i <= y2; i++)
			{
				// Offsets are in pixels and are multiplied by 4 for bytes: with width2 30 and x1
				// 5, row 2 starts at byte (2*30+5)*4 = 260.
				srcPtr = src + (i * width2 + x1) * 4;
				dstPtr = adr + ((yDis + i - y1) * width + xDis) * 4;
				for (int j = x1; j <= x2; j++)
				{
					*dstPtr = *srcPtr;
					dstPtr[1] = srcPtr[1];
					dstPtr[2] = srcPtr[2];
					dstPtr[3] = srcPtr[3];
					dstPtr += 4;
					srcPtr += 4;
				}
			}
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, Color color)
		{
			return T_CopyImage.CopyImage(bitmap1, bit, xDis, yDis, 0, 0, bit.Width - 1, bit.Height - 1, color);
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, int x1, int y1, int x2, int y2, Color color)
		{
			T_Matrix_RGB result = new T_Matrix_RGB(bitmap1);
			T_CopyImage.CopyImageVoid(result, bit, xDis, yDis, x1, y1, x2, y2, color);
			return result;
		}

		public static void CopyImageVoid(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, Color color)
		{
			T_CopyImage.CopyImageVoid(bitmap1, bit, xDis, yDis, 0, 0, bit.Width - 1, bit.Height - 1, color);
		}

		/// <summary>
		/// Only mask pixels above zero paint, and zero pixels leave the destination as it was. The
		/// mask has 1 byte per pixel and the destination 4, so the two pointers step by different
		/// amounts.
		/// </summary>
		public unsafe static void CopyImageVoid(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, int x1, int y1, int x2, int y2, Color color)
		{
			byte r = color.R;
			byte g = color.G;
			byte b = color.B;
			int copyWidth = x2 - x1 + 1;
			int copyHeight = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bit.Width;
			int i;
			byte* src = bit.Adr;
			byte* srcPtr = src;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bit.Height || y2 >= bit.Height)
			{
				return;
			}
			if (xDis + copyWidth > width || yDis + copyHeight > bitmap1.Height)
			{
				return;
			}
			byte* adr = bitmap1.Adr;
			byte* dstPtr = adr;
			for (i = y1; i <= y2; i++)
			{
				srcPtr = src + (i * width2 + x1);
				dstPtr = adr + ((yDis + i - y1) * width + xDis) * 4;
				for (int j = x1; j <= x2; j++)
				{
					if (*srcPtr > 0)
					{
						*dstPtr = b;
						dstPtr[1] = g;
						dstPtr[2] = r;
						dstPtr[3] = 100;
					}
					dstPtr += 4;
					srcPtr++;
				}
			}
		}

		public unsafe static T_Matrix_Gray CopyAndFixImage(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int Left, int Top, Color BackColor, Color TransparencyColor, bool EnableTransprency)
		{
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int height = bitmap1.Height;
			int height2 = bitmap2.Height;
			int i;
			byte* adr1 = bitmap1.Adr;
			byte* adr2 = bitmap2.Adr;
			// The adjustments below always leave newWidth at Left + width2, and it is then raised
			// to width if smaller. Example: width 100, width2 40 and Left 80 give 120, while Left
			// 30 gives 70, which is raised to 100. Height follows the same rule with Top.
			int newWidth = width + width2;
			int newHeight = height + height2;
			if (Left > width)
			{
				newWidth += Left - width;
			}
			if (Top > height)
			{
				newHeight += Top - height;
			}
			if (Left < width)
			{
				newWidth -= width - Left;
			}
			if (Top < height)
			{
				newHeight -= height - Top;
			}
			if (newWidth < width)
			{
				newWidth = width;
			}
			if (newHeight < height)
			{
				newHeight = height;
			}
			byte r = TransparencyColor.R;
			// The background gray is the integer mean of BackColor's three channels, so (255, 0,
			// 0) gives 85.
			T_Matrix_Gray result = new T_Matrix_Gray(newWidth, newHeight, (byte)((BackColor.R + BackColor.G + BackColor.B) / 3));
			byte* adr = result.Adr;
			byte* res = adr;
			// bitmap1 is copied unchanged into the top-left corner, row by row, with the new width
			// as the stride.
			for (i = 0; i < height; i++)
			{
				res = adr + i * newWidth;
				for (int j = 0; j < width; j++)
				{
					*res = *adr1;
					res++;
					adr1++;
				}
			}
			for (i = 0; i < height2; i++)
			{
				res = adr + ((Top + i) * newWidth + Left);
				for (int j = 0; j < width2; j++)
				{
					// With EnableTransprency on, a source pixel equal to TransparencyColor's red
					// channel is skipped and the bitmap1 or background pixel beneath stays. Only
					// the red channel is compared.
					if (*adr2 != r || !EnableTransprency)
					{
						*res = *adr2;
					}
					res++;
					adr2++;
				}
			}
			return result;
		}

		public unsafe static T_Matrix_Binary CopyAndFixImage(T_Matrix_Binary bitmap1, T_Matrix_Binary bitmap2, int Left, int Top, Color TransparencyColor, bool EnableTransprency)
		{
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int height = bitmap1.Height;
			int height2 = bitmap2.Height;
			int i;
			byte* adr1 = bitmap1.Adr;
			byte* adr2 = bitmap2.Adr;
			// The canvas size follows the same rule as the gray overload: Left + width2 by Top +
			// height2, and at least bitmap1's size.
			int newWidth = width + width2;
			int newHeight = height + height2;
			if (Left > width)
			{
				newWidth += Left - width;
			}
			if (Top > height)
			{
				newHeight += Top - height;
			}
			if (Left < width)
			{
				newWidth -= width - Left;
			}
			if (Top < height)
			{
				newHeight -= height - Top;
			}
			if (newWidth < width)
			{
				newWidth = width;
			}
			if (newHeight < height)
			{
				newHeight = height;
			}
			byte r = TransparencyColor.R;
			// No background color is passed, so unpainted pixels keep the values set by this
			// constructor.
			T_Matrix_Binary result = new T_Matrix_Binary(newWidth, newHeight);
			byte* adr = result.Adr;
			byte* res = adr;
			for (i = 0; i < height; i++)
			{
				res = adr + i * newWidth;
				for (int j = 0; j < width; j++)
				{
					*res = *adr1;
					res++;
					adr1++;
				}
			}
			for (i = 0; i < height2; i++)
			{
				res = adr + ((Top + i) * newWidth + Left);
				for (int j = 0; j < width2; j++)
				{
					// Transparency again compares the byte only with TransparencyColor's red
					// channel.
					if (*adr2 != r || !EnableTransprency)
					{
						*res = *adr2;
					}
					res++;
					adr2++;
				}
			}
			return result;
		}

		public unsafe static T_Matrix_RGB CopyAndFixImage(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int Left, int Top, Color BackColor, Color TransparencyColor, bool EnableTransprency)
		{
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int height = bitmap1.Height;
			int height2 = bitmap2.Height;
			int i;
			byte* adr1 = bitmap1.Adr;
			byte* adr2 = bitmap2.Adr;
			// The canvas size is taken directly as the larger of each bitmap1 dimension and the
			// far edge of the pasted image.
			int newWidth = width;
			if (newWidth < width2 + Left)
			{
				newWidth = width2 + Left;
			}
			int newHeight = height;
			if (newHeight < height2 + Top)
			{
				newHeight = height2 + Top;
			}
			byte r = TransparencyColor.R;
			byte b = TransparencyColor.B;
			byte g = TransparencyColor.G;
			T_Matrix_RGB result = new T_Matrix_RGB(newWidth, newHeight, BackColor);
			byte* adr = result.Adr;
			byte* res = adr;
			for (i = 0; i < height; i++)
			{
				res = adr + i * newWidth * 4;
				for (int j = 0; j < width; j++)
				{
					*res = *adr1;
					res[1] = adr1[1];
					res[2] = adr1[2];
					res[3] = adr1[3];
					res += 4;
					adr1 += 4;
				}
			}
			for (i = 0; i < height2; i++)
			{
				res = adr + ((Top + i) * newWidth + Left) * 4;
				for (int j = 0; j < width2; j++)
				{
					// A source pixel is skipped only when its first three bytes match the
					// transparency color in blue, green, red order. The fourth byte is not
					// compared, but it is copied with the rest.
					if (!(*adr2 == b && adr2[1] == g && adr2[2] == r) || !EnableTransprency)
					{
						*res = *adr2;
						res[1] = adr2[1];
						res[2] = adr2[2];
						res[3] = adr2[3];
					}
					res += 4;
					adr2 += 4;
				}
			}
			return result;
		}
	}
}
