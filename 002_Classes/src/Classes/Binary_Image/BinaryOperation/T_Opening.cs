namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
	public class T_Opening : T_BinaryOperationBase
	{
		public static T_Matrix_Binary Opening(T_Matrix_Binary matrix, T_StructureElement kernel)
		{
			T_Matrix_Binary t_Matrix_Binary = new T_Matrix_Binary(matrix);
			T_BinaryOperationBase.Calcute(matrix, t_Matrix_Binary, kernel, BinaryFillterType.Erode);
			T_Matrix_Binary t_Matrix_Binary2 = new T_Matrix_Binary(t_Matrix_Binary);
			T_BinaryOperationBase.Calcute(t_Matrix_Binary, t_Matrix_Binary2, kernel, BinaryFillterType.Dilate);
			t_Matrix_Binary.Dispose();
			return t_Matrix_Binary2;
		}
	}
}
