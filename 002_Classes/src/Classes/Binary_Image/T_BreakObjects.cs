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
			int num = obj.max_x - obj.min_x + 1;
			int num2 = obj.max_y - obj.min_y + 1;
			T_Matrix_Binary t_Matrix_Binary = new T_Matrix_Binary(num, num2);
			this.W = MainSrc.Width;
			this.H = MainSrc.Height;
			this.Lenght = MainSrc.Lenght;
			this.start = MainSrc.Adr;
			this.StartX = obj.min_x;
			this.StartY = obj.min_y;
			this.searchobj(obj.StartPoint2.X, obj.StartPoint2.Y, t_Matrix_Binary.Adr, t_Matrix_Binary.Width, t_Matrix_Binary.Height);
			return t_Matrix_Binary;
		}

		private unsafe void searchobj(int x, int y, byte* output, int DisW, int DisH)
		{
			this.m_stack = new Stack<Point>();
			this.m_stack.Push(new Point(x, y));
			int num = 0;
			while (this.m_stack.Count > 0)
			{
				Point point = this.m_stack.Pop();
				x = point.X;
				y = point.Y;
				num = (y - this.StartY) * DisW + (x - this.StartX);
				output[num] = byte.MaxValue;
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
			int num = y * this.W + x;
			if (num < this.Lenght && num >= 0)
			{
				byte* ptr = this.start + num * (1 / sizeof(byte));
				if (*ptr == 255)
				{
					*ptr = 0;
					this.m_stack.Push(new Point(x, y));
				}
			}
		}
	}
}
