namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    /// <summary>
    /// Class containing dilation operation
    /// </summary>
    public class T_Dilate : T_BinaryOperationBase
    {
        #region Dilate
        /// <summary>
        ///Performs dilation operation on specified image using specified structuting element.
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="kernel"></param>
        /// <returns></returns>
        public static T_Matrix_Binary Dilate(T_Matrix_Binary matrix, T_StructureElement kernel)
        {
            T_Matrix_Binary output = new T_Matrix_Binary(matrix);
            Calcute(matrix, output, kernel, BinaryFillterType.Dilate);
            return output;

        }
        #endregion
    }
}
