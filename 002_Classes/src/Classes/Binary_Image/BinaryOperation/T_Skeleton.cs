namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_Skeleton : T_BinaryOperationBase
    {
        public static T_Matrix_Binary Skeleton(T_Matrix_Binary matrix)
        {
            return new T_Matrix_Binary(matrix);
        }

    }
}
