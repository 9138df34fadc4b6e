/*
 * Performs a morphological opening: the input is eroded with the kernel, that result is dilated
 * with the same kernel, and the intermediate matrix is then disposed.
 */
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
	public class T_Opening : T_BinaryOperationBase
	{
		public static T_Matrix_Binary Opening(T_Matrix_Binary matrix, T_StructureElement kernel)
		{
			T_Matrix_Binary eroded = new T_Matrix_Binary(matrix);
			T_BinaryOperationBase.Calcute(matrix, eroded, kernel, BinaryFillterType.Erode);
			T_Matrix_Binary output = new T_Matrix_Binary(eroded);
			T_BinaryOperationBase.Calcute(eroded, output, kernel, BinaryFillterType.Dilate);
			eroded.Dispose();
			return output;
		}
	}
}
