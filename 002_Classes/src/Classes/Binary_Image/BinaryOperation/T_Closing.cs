namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_Closing : T_BinaryOperationBase
    {
        #region binary Closing
        /// <summary>
        /// Performs closing operation on specified image using specified structuting element.
        /// </summary>
        /// <param name="matrix">Source image.</param>
        /// <param name="kernel">structure element</param>
        /// <returns>Returns closed image.</returns>
        ///
        public static T_Matrix_Binary Closing(T_Matrix_Binary matrix, T_StructureElement kernel)
        {
            // Calcute writes its result into the second matrix, so each step gets a copy of its
            // own input as the target.
            T_Matrix_Binary output1 = new T_Matrix_Binary(matrix);


            // Closing is dilation followed by erosion with the same element. Swapping the two
            // calls would give an opening.
            Calcute(matrix, output1, kernel, BinaryFillterType.Dilate);
            T_Matrix_Binary output2 = new T_Matrix_Binary(output1);
            Calcute(output1, output2, kernel, BinaryFillterType.Erode);
            // The dilated intermediate is released here. The caller owns the returned matrix.
            output1.Dispose();
            return output2;
        }
        #endregion
    }
}
