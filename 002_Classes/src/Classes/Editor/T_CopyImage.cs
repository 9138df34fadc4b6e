using System.Drawing;
namespace ImageLib.Classes.Editor
{
	public class T_CopyImage
	{
		public static T_Matrix_Gray CopyImage(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis)
		{
			return T_CopyImage.CopyImage(bitmap1, bitmap2, xDis, yDis, 0, 0, bitmap2.Width - 1, bitmap2.Height - 1);
		}

		public static T_Matrix_Gray CopyImage(T_Matrix_Gray bitmap1, T_Matrix_Binary bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			T_Matrix_Gray t_Matrix_Gray = new T_Matrix_Gray(bitmap2);
			T_Matrix_Gray result = T_CopyImage.CopyImage(bitmap1, t_Matrix_Gray, xDis, yDis, x1, y1, x2, y2);
			t_Matrix_Gray.Dispose();
			return result;
		}

		public static T_Matrix_Gray CopyImage(T_Matrix_Binary bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			T_Matrix_Gray t_Matrix_Gray = new T_Matrix_Gray(bitmap1);
			T_Matrix_Gray result = T_CopyImage.CopyImage(t_Matrix_Gray, bitmap2, xDis, yDis, x1, y1, x2, y2);
			t_Matrix_Gray.Dispose();
			return result;
		}

		public static T_Matrix_Gray CopyImage(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			T_Matrix_Gray t_Matrix_Gray = new T_Matrix_Gray(bitmap1);
			T_CopyImage.CopyImageVoid(t_Matrix_Gray, bitmap2, xDis, yDis, x1, y1, x2, y2);
			return t_Matrix_Gray;
		}

		/// <summary>
		/// ایمپوز کردن یک تصویر خاکستری بر روی تصویر دیگر در دیس دلخواه
		/// </summary>
		/// <param name="bitmap1">result</param>
		/// <param name="bitmap2">sourse</param>
		public unsafe static void CopyImageVoid(T_Matrix_Gray bitmap1, T_Matrix_Gray bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			int num = x2 - x1 + 1;
			int num2 = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int i;
			byte* ptr = bitmap2.Adr;
			byte* ptr2 = bitmap1.Adr;
			byte* ptr3 = ptr;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bitmap2.Height || y2 >= bitmap2.Height)
			{
				return;
			}
			if (xDis + num > width || yDis + num2 > bitmap1.Height)
			{
				return;
			}
			byte* ptr4 = ptr2;
			for (i = y1; i <= y2; i++)
			{
				ptr3 = ptr + (i * width2 + x1);
				ptr4 = ptr2 + ((yDis + i - y1) * width + xDis);
				for (int j = x1; j <= x2; j++)
				{
					*ptr4 = *ptr3;
					ptr4++;
					ptr3++;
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
			T_Matrix_Binary t_Matrix_Binary = new T_Matrix_Binary(bitmap1);
			T_CopyImage.CopyImageVoid(t_Matrix_Binary, bitmap2, xDis, yDis, x1, y1, x2, y2);
			return t_Matrix_Binary;
		}

		public unsafe static void CopyImageVoid(T_Matrix_Binary bitmap1, T_Matrix_Binary bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			int num = x2 - x1 + 1;
			int num2 = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int i;
			byte* ptr = bitmap2.Adr;
			byte* ptr2 = ptr;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bitmap2.Height || y2 >= bitmap2.Height)
			{
				return;
			}
			if (xDis + num > width || yDis + num2 > bitmap1.Height)
			{
				return;
			}
			byte* adr = bitmap1.Adr;
			byte* ptr3 = adr;
			for (i = y1; i <= y2; i++)
			{
				ptr2 = ptr + (i * width2 + x1);
				ptr3 = adr + ((yDis + i - y1) * width + xDis);
				for (int j = x1; j <= x2; j++)
				{
					*ptr3 = *ptr2;
					ptr3 += 1 / sizeof(byte);
					ptr2 += 1 / sizeof(byte);
				}
			}
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int xDis, int yDis)
		{
			return T_CopyImage.CopyImage(bitmap1, bitmap2, xDis, yDis, 0, 0, bitmap2.Width - 1, bitmap2.Height - 1);
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int xDis, int yDis, int x1, int y1, int x2, int y2)
		{
			T_Matrix_RGB t_Matrix_RGB = new T_Matrix_RGB(bitmap1);
			T_CopyImage.CopyImageVoid(t_Matrix_RGB, bitmap2, xDis, yDis, x1, y1, x2, y2);
			return t_Matrix_RGB;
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
			int num = x2 - x1 + 1;
			int num2 = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int i;
			byte* ptr = bitmap2.Adr;
			byte* ptr2 = ptr;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bitmap2.Height || y2 >= bitmap2.Height)
			{
				return;
			}
			if (xDis + num > width || yDis + num2 > bitmap1.Height)
			{
				return;
			}
			byte* adr = bitmap1.Adr;
			byte* ptr3 = adr;
			for (i = y1; i <= y2; i++)
			{
				ptr2 = ptr + (i * width2 + x1) * 4;
				ptr3 = adr + ((yDis + i - y1) * width + xDis) * 4;
				for (int j = x1; j <= x2; j++)
				{
					*ptr3 = *ptr2;
					ptr3[1] = ptr2[1];
					ptr3[2] = ptr2[2];
					ptr3[3] = ptr2[3];
					ptr3 += 4;
					ptr2 += 4;
				}
			}
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, Color color)
		{
			return T_CopyImage.CopyImage(bitmap1, bit, xDis, yDis, 0, 0, bit.Width - 1, bit.Height - 1, color);
		}

		public static T_Matrix_RGB CopyImage(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, int x1, int y1, int x2, int y2, Color color)
		{
			T_Matrix_RGB t_Matrix_RGB = new T_Matrix_RGB(bitmap1);
			T_CopyImage.CopyImageVoid(t_Matrix_RGB, bit, xDis, yDis, x1, y1, x2, y2, color);
			return t_Matrix_RGB;
		}

		public static void CopyImageVoid(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, Color color)
		{
			T_CopyImage.CopyImageVoid(bitmap1, bit, xDis, yDis, 0, 0, bit.Width - 1, bit.Height - 1, color);
		}

		public unsafe static void CopyImageVoid(T_Matrix_RGB bitmap1, T_Matrix_Binary bit, int xDis, int yDis, int x1, int y1, int x2, int y2, Color color)
		{
			byte r = color.R;
			byte g = color.G;
			byte b = color.B;
			int num = x2 - x1 + 1;
			int num2 = y2 - y1 + 1;
			int width = bitmap1.Width;
			int width2 = bit.Width;
			int i;
			byte* ptr = bit.Adr;
			byte* ptr2 = ptr;
			if (xDis < 0 || xDis >= width || yDis < 0 || yDis >= bitmap1.Height)
			{
				return;
			}
			if (x1 < 0 || y1 < 0 || x2 < 0 || y2 < 0 || x1 >= width2 || x2 >= width2 || y1 >= bit.Height || y2 >= bit.Height)
			{
				return;
			}
			if (xDis + num > width || yDis + num2 > bitmap1.Height)
			{
				return;
			}
			byte* adr = bitmap1.Adr;
			byte* ptr3 = adr;
			for (i = y1; i <= y2; i++)
			{
				ptr2 = ptr + (i * width2 + x1);
				ptr3 = adr + ((yDis + i - y1) * width + xDis) * 4;
				for (int j = x1; j <= x2; j++)
				{
					if (*ptr2 > 0)
					{
						*ptr3 = b;
						ptr3[1] = g;
						ptr3[2] = r;
						ptr3[3] = 100;
					}
					ptr3 += 4;
					ptr2++;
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
			byte* ptr = bitmap1.Adr;
			byte* ptr2 = bitmap2.Adr;
			byte* ptr3 = ptr;
			byte* ptr4 = ptr2;
			int num = width + width2;
			int num2 = height + height2;
			if (Left > width)
			{
				num += Left - width;
			}
			if (Top > height)
			{
				num2 += Top - height;
			}
			if (Left < width)
			{
				num -= width - Left;
			}
			if (Top < height)
			{
				num2 -= height - Top;
			}
			if (num < width)
			{
				num = width;
			}
			if (num2 < height)
			{
				num2 = height;
			}
			byte r = TransparencyColor.R;
			T_Matrix_Gray t_Matrix_Gray = new T_Matrix_Gray(num, num2, (byte)(((int)BackColor.R + (int)BackColor.G + (int)BackColor.B) / 3));
			byte* adr = t_Matrix_Gray.Adr;
			byte* ptr5 = adr;
			for (i = 0; i < height; i++)
			{
				ptr5 = adr + i * num;
				for (int j = 0; j < width; j++)
				{
					*ptr5 = *ptr3;
					ptr5++;
					ptr3++;
				}
			}
			for (i = 0; i < height2; i++)
			{
				ptr5 = adr + ((Top + i) * num + Left);
				for (int j = 0; j < width2; j++)
				{
					if (*ptr4 != r || !EnableTransprency)
					{
						*ptr5 = *ptr4;
					}
					ptr5++;
					ptr4++;
				}
			}
			return t_Matrix_Gray;
		}

		public unsafe static T_Matrix_Binary CopyAndFixImage(T_Matrix_Binary bitmap1, T_Matrix_Binary bitmap2, int Left, int Top, Color TransparencyColor, bool EnableTransprency)
		{
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int height = bitmap1.Height;
			int height2 = bitmap2.Height;
			int i;
			byte* ptr = bitmap1.Adr;
			byte* ptr2 = bitmap2.Adr;
			byte* ptr3 = ptr;
			byte* ptr4 = ptr2;
			int num = width + width2;
			int num2 = height + height2;
			if (Left > width)
			{
				num += Left - width;
			}
			if (Top > height)
			{
				num2 += Top - height;
			}
			if (Left < width)
			{
				num -= width - Left;
			}
			if (Top < height)
			{
				num2 -= height - Top;
			}
			if (num < width)
			{
				num = width;
			}
			if (num2 < height)
			{
				num2 = height;
			}
			byte r = TransparencyColor.R;
			T_Matrix_Binary t_Matrix_Binary = new T_Matrix_Binary(num, num2);
			byte* adr = t_Matrix_Binary.Adr;
			byte* ptr5 = adr;
			for (i = 0; i < height; i++)
			{
				ptr5 = adr + i * num;
				for (int j = 0; j < width; j++)
				{
					*ptr5 = *ptr3;
					ptr5++;
					ptr3++;
				}
			}
			for (i = 0; i < height2; i++)
			{
				ptr5 = adr + ((Top + i) * num + Left);
				for (int j = 0; j < width2; j++)
				{
					if (*ptr4 != r || !EnableTransprency)
					{
						*ptr5 = *ptr4;
					}
					ptr5++;
					ptr4++;
				}
			}
			return t_Matrix_Binary;
		}

		public unsafe static T_Matrix_RGB CopyAndFixImage(T_Matrix_RGB bitmap1, T_Matrix_RGB bitmap2, int Left, int Top, Color BackColor, Color TransparencyColor, bool EnableTransprency)
		{
			int width = bitmap1.Width;
			int width2 = bitmap2.Width;
			int height = bitmap1.Height;
			int height2 = bitmap2.Height;
			int i;
			byte* ptr = bitmap1.Adr;
			byte* ptr2 = bitmap2.Adr;
			byte* ptr3 = ptr;
			byte* ptr4 = ptr2;
			int num = width;
			if (num < width2 + Left)
			{
				num = width2 + Left;
			}
			int num2 = height;
			if (num2 < height2 + Top)
			{
				num2 = height2 + Top;
			}
			byte r = TransparencyColor.R;
			byte b = TransparencyColor.B;
			byte g = TransparencyColor.G;
			T_Matrix_RGB t_Matrix_RGB = new T_Matrix_RGB(num, num2, BackColor);
			byte* adr = t_Matrix_RGB.Adr;
			byte* ptr5 = adr;
			for (i = 0; i < height; i++)
			{
				ptr5 = adr + i * num * 4;
				for (int j = 0; j < width; j++)
				{
					*ptr5 = *ptr3;
					ptr5[1] = ptr3[1];
					ptr5[2] = ptr3[2];
					ptr5[3] = ptr3[3];
					ptr5 += 4;
					ptr3 += 4;
				}
			}
			for (i = 0; i < height2; i++)
			{
				ptr5 = adr + ((Top + i) * num + Left) * 4;
				for (int j = 0; j < width2; j++)
				{
					if (!(*ptr4 == b && ptr4[1] == g && ptr4[2] == r) || !EnableTransprency)
					{
						*ptr5 = *ptr4;
						ptr5[1] = ptr4[1];
						ptr5[2] = ptr4[2];
						ptr5[3] = ptr4[3];
					}
					ptr5 += 4;
					ptr4 += 4;
				}
			}
			return t_Matrix_RGB;
		}
	}
}
