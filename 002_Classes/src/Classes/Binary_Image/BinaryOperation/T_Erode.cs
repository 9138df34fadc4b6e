namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    /// <summary>
    /// Class containing erosion operation
    /// </summary>
    public class T_Erode : T_BinaryOperationBase
    {
        #region Erode
        /// <summary>
        ///Performs erosion operation on specified image using specified structuting element.
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="kernel"></param>
        /// <returns></returns>
        public static T_Matrix_Binary Erode(T_Matrix_Binary matrix, T_StructureElement kernel)
        {
            // The result goes into a copy, so the source image is left unchanged. The caller must
            // dispose the returned matrix.
            T_Matrix_Binary output = new T_Matrix_Binary(matrix);
            Calcute(matrix, output, kernel, BinaryFillterType.Erode);
            return output;

        }
        #endregion
    }
}
