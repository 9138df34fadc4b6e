/*
 * Builds a new matrix of the same size in which each zero pixel becomes 255 and every nonzero
 * pixel becomes 0, leaving the input unchanged.
 */
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
	public class T_Invers
	{
		public unsafe static T_Matrix_Binary Invers(T_Matrix_Binary matrix)
		{
			int lenght = matrix.Lenght;
			byte* adr = matrix.Adr;
			T_Matrix_Binary result = new T_Matrix_Binary(matrix.Width, matrix.Height);
			byte* ptr = result.Adr;
			for (int i = 0; i < lenght; i++)
			{
				if (*adr == 0)
				{
					*ptr = byte.MaxValue;
				}
				else
				{
					*ptr = 0;
				}
				adr++;
				ptr++;
			}
			return result;
		}
	}
}
