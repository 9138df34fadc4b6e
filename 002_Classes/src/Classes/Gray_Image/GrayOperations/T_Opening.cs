/*
 * Performs grayscale opening: erosion followed by dilation with the same size, then disposes the
 * intermediate eroded image.
 */
namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_Opening : T_GrayOperationBase
    {
        public static T_Matrix_Gray Opening(T_Matrix_Gray matrix, int size)
        {
            T_Matrix_Gray matrix_erode = T_Erode.Erode(matrix, size);
            T_Matrix_Gray result_Opening = T_Dilate.Dilate(matrix_erode, size);
            matrix_erode.Dispose();
            return result_Opening;
        }
    }
}
