/*
 * Marks the outline pixels of binary objects. Edge hands the work to the shared base filter. Edge2
 * scans a copy of the image and flood-fills each 8-connected object it meets, clearing the copy as
 * it goes. For every pixel it visits, it counts the set pixels around it in the unchanged input,
 * and writes 255 to the result when that count is below 8. Edge2 sets the fields that searchobj
 * and testPoint read, so those two only work inside it.
 */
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

		private unsafe byte* original;

		public static T_Matrix_Binary Edge(T_Matrix_Binary matrix, T_StructureElement kernel)
		{
			T_Matrix_Binary result = new T_Matrix_Binary(matrix.Width, matrix.Height);
			T_BinaryOperationBase.Calcute(matrix, result, kernel, BinaryFillterType.Edge);
			return result;
		}

		public unsafe T_Matrix_Binary Edge2(T_Matrix_Binary matrix)
		{
			// The fill clears pixels in this copy, so the caller's matrix keeps its values and
			// still serves for neighbour counts.
			T_Matrix_Binary copy = new T_Matrix_Binary(matrix);
			T_Matrix_Binary result = new T_Matrix_Binary(matrix.Width, matrix.Height);
			this.W = copy.Width;
			this.H = copy.Height;
			this.Lenght = copy.Lenght;
			this.start = copy.Adr;
			this.output = result.Adr;
			this.original = matrix.Adr;
			byte* ptr = copy.Adr;
			for (int i = 0; i < this.H; i++)
			{
				for (int j = 0; j < this.W; j++)
				{
					if (*ptr > 0)
					{
						this.searchobj(j, i);
					}
					ptr++;
				}
			}
			copy.Dispose();
			return result;
		}

		private unsafe void searchobj(int x, int y)
		{
			this.m_stack = new Stack<Point>();
			this.m_stack.Push(new Point(x, y));
			int pos = 0;
			int neighbours = 0;
			while (this.m_stack.Count > 0)
			{
				Point point = this.m_stack.Pop();
				x = point.X;
				y = point.Y;
				pos = y * this.W + x;
				this.start[pos] = 0;
				neighbours = 0;
				if (x > 0 && y > 0)
				{
					neighbours += this.testPoint(x - 1, y - 1);
				}
				if (x > 0)
				{
					neighbours += this.testPoint(x - 1, y);
				}
				if (y > 0)
				{
					neighbours += this.testPoint(x, y - 1);
				}
				if (x < this.W - 1)
				{
					neighbours += this.testPoint(x + 1, y);
				}
				if (y < this.H - 1)
				{
					neighbours += this.testPoint(x, y + 1);
				}
				if (x < this.W - 1 && y < this.H - 1)
				{
					neighbours += this.testPoint(x + 1, y + 1);
				}
				if (x > 0 && y < this.H - 1)
				{
					neighbours += this.testPoint(x - 1, y + 1);
				}
				if (x < this.W - 1 && y > 0)
				{
					neighbours += this.testPoint(x + 1, y - 1);
				}
				// Only in-range neighbours are tested, so a pixel on the image border reaches at
				// most 5 and is always marked, while an inner pixel of a solid block counts 8 and
				// stays unmarked.
				if (neighbours < 8)
				{
					this.output[pos] = byte.MaxValue;
				}
			}
		}

		private unsafe int testPoint(int x, int y)
		{
			int pos = y * this.W + x;
			if (pos < this.Lenght && pos >= 0)
			{
				byte* ptr = this.start + pos;
				// The pixel is cleared before it is pushed, so it is never pushed twice, and only
				// pixels exactly 255 are followed.
				if (*ptr == 255)
				{
					*ptr = 0;
					this.m_stack.Push(new Point(x, y));
				}
				// The count reads the original image, because the copy may already be cleared at
				// this position.
				if (this.original[pos] > 0)
				{
					return 1;
				}
			}
			return 0;
		}
	}
}
