/*
 * Copies one 8-connected object out of a binary image into a new matrix sized to the object's
 * bounding box. CopyObject stores the source size, the source buffer and the box origin in fields.
 * searchobj then fills outward from the object's start point and writes 255 at each pixel it
 * reaches, shifted by the box origin. testPoint follows only pixels equal to 255 and sets them to
 * 0 in the source, so the object is erased from the caller's matrix.
 */
using System.Collections.Generic;
using System.Drawing;
namespace ImageLib.Classes.Binary_Image
{
	public class T_BreakObjects
	{
		private Stack<Point> m_stack;

		private int Lenght;

		private unsafe byte* start;

		private int W;

		private int H;

		private int StartX;

		private int StartY;

		public unsafe T_Matrix_Binary CopyObject(T_Matrix_Binary MainSrc, T_Object obj)
		{
			int width = obj.max_x - obj.min_x + 1;
			int height = obj.max_y - obj.min_y + 1;
			T_Matrix_Binary result = new T_Matrix_Binary(width, height);
			this.W = MainSrc.Width;
			this.H = MainSrc.Height;
			this.Lenght = MainSrc.Lenght;
			this.start = MainSrc.Adr;
			this.StartX = obj.min_x;
			this.StartY = obj.min_y;
			this.searchobj(obj.StartPoint2.X, obj.StartPoint2.Y, result.Adr, result.Width, result.Height);
			return result;
		}

		private unsafe void searchobj(int x, int y, byte* output, int DisW, int DisH)
		{
			this.m_stack = new Stack<Point>();
			this.m_stack.Push(new Point(x, y));
			int pos = 0;
			while (this.m_stack.Count > 0)
			{
				Point point = this.m_stack.Pop();
				x = point.X;
				y = point.Y;
				// Example: with box origin (10,5) and DisW 5, pixel (12,7) lands at
				// (7-5)*5+(12-10) = 12.
				pos = (y - this.StartY) * DisW + (x - this.StartX);
				output[pos] = byte.MaxValue;
				if (x > 0 && y > 0)
				{
					this.testPoint(x - 1, y - 1);
				}
				if (x > 0)
				{
					this.testPoint(x - 1, y);
				}
				if (y > 0)
				{
					this.testPoint(x, y - 1);
				}
				if (x < this.W - 1)
				{
					this.testPoint(x + 1, y);
				}
				if (y < this.H - 1)
				{
					this.testPoint(x, y + 1);
				}
				if (x < this.W - 1 && y < this.H - 1)
				{
					this.testPoint(x + 1, y + 1);
				}
				if (x > 0 && y < this.H - 1)
				{
					this.testPoint(x - 1, y + 1);
				}
				if (x < this.W - 1 && y > 0)
				{
					this.testPoint(x + 1, y - 1);
				}
			}
		}

		private unsafe void testPoint(int x, int y)
		{
			int pos = y * this.W + x;
			if (pos < this.Lenght && pos >= 0)
			{
				byte* ptr = this.start + pos;
				if (*ptr == 255)
				{
					*ptr = 0;
					this.m_stack.Push(new Point(x, y));
				}
			}
		}
	}
}
