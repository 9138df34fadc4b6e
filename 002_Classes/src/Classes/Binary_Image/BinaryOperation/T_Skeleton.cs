/*
 * Builds the morphological skeleton of a binary image with a 3x3 square element. It repeatedly
 * erodes a working copy, and at each step it adds to the skeleton the pixels of the current
 * erosion that its opening removes. It stops once the erosion holds no object pixels.
 */
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_Skeleton : T_BinaryOperationBase
    {
        public static T_Matrix_Binary Skeleton(T_Matrix_Binary matrix)
        {
            // union over k of erode^k(A) minus its opening
            T_StructureElement kernel = new T_StructureElement(EnumStructureElementType.Squre, 3);
            T_Matrix_Binary skeleton = new T_Matrix_Binary(matrix.Width, matrix.Height);
            T_Matrix_Binary eroded = new T_Matrix_Binary(matrix);
            while (T_Matrix_Binary.GetAllObjectPixelCount(eroded) > 0)
            {
                T_Matrix_Binary opened = T_Opening.Opening(eroded, kernel);
                // After this call, opened holds eroded minus its opening, and the next line ORs
                // that difference into skeleton.
                T_Matrix_Binary.BinaryOperationVoid(eroded, opened, EnumMatrixBinaryOperation.BinaryOperation_Exclude);
                T_Matrix_Binary.BinaryOperationVoid(opened, skeleton, EnumMatrixBinaryOperation.BinaryOperation_OR);
                opened.Dispose();
                T_Matrix_Binary next = new T_Matrix_Binary(eroded);
                Calcute(eroded, next, kernel, BinaryFillterType.Erode);
                eroded.Dispose();
                eroded = next;
            }
            eroded.Dispose();
            return skeleton;
        }

    }
}
