using System.Collections.Generic;
using System.Drawing;
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
	public class T_Edge : T_BinaryOperationBase
	{
		private Stack<Point> m_stack;

		private int W;

		private int H;

		private int Lenght;

		private unsafe byte* start;

		private unsafe byte* output;

		private unsafe byte* orgin;

		public static T_Matrix_Binary Edge(T_Matrix_Binary matrix, T_StructureElement kernel)
		{
			T_Matrix_Binary t_Matrix_Binary = new T_Matrix_Binary(matrix.Width, matrix.Height);
			T_BinaryOperationBase.Calcute(matrix, t_Matrix_Binary, kernel, BinaryFillterType.Edge);
			return t_Matrix_Binary;
		}

		public unsafe T_Matrix_Binary Edge2(T_Matrix_Binary matrix)
		{
			T_Matrix_Binary t_Matrix_Binary = new T_Matrix_Binary(matrix);
			T_Matrix_Binary t_Matrix_Binary2 = new T_Matrix_Binary(matrix.Width, matrix.Height);
			this.W = t_Matrix_Binary.Width;
			this.H = t_Matrix_Binary.Height;
			this.Lenght = t_Matrix_Binary.Lenght;
			this.start = t_Matrix_Binary.Adr;
			this.output = t_Matrix_Binary2.Adr;
			this.orgin = matrix.Adr;
			byte* ptr = t_Matrix_Binary.Adr;
			for (int i = 0; i < this.H; i++)
			{
				for (int j = 0; j < this.W; j++)
				{
					if (*ptr > 0)
					{
						this.searchobj(j, i);
					}
					ptr += 1 / sizeof(byte);
				}
			}
			t_Matrix_Binary.Dispose();
			return t_Matrix_Binary2;
		}

		private unsafe void searchobj(int x, int y)
		{
			this.m_stack = new Stack<Point>();
			this.m_stack.Push(new Point(x, y));
			int num = 0;
			int num2 = 0;
			while (this.m_stack.Count > 0)
			{
				Point point = this.m_stack.Pop();
				x = point.X;
				y = point.Y;
				num = y * this.W + x;
				this.start[num] = 0;
				num2 = 0;
				if (x > 0 && y > 0)
				{
					num2 += this.testPoint(x - 1, y - 1);
				}
				if (x > 0)
				{
					num2 += this.testPoint(x - 1, y);
				}
				if (y > 0)
				{
					num2 += this.testPoint(x, y - 1);
				}
				if (x < this.W - 1)
				{
					num2 += this.testPoint(x + 1, y);
				}
				if (y < this.H - 1)
				{
					num2 += this.testPoint(x, y + 1);
				}
				if (x < this.W - 1 && y < this.H - 1)
				{
					num2 += this.testPoint(x + 1, y + 1);
				}
				if (x > 0 && y < this.H - 1)
				{
					num2 += this.testPoint(x - 1, y + 1);
				}
				if (x < this.W - 1 && y > 0)
				{
					num2 += this.testPoint(x + 1, y - 1);
				}
				if (num2 < 8)
				{
					this.output[num] = byte.MaxValue;
				}
			}
		}

		private unsafe int testPoint(int x, int y)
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
				if (this.orgin[num] > 0)
				{
					return 1;
				}
			}
			return 0;
		}
	}
}
