namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_Close : T_GrayOperationBase
    {
        #region Closing
        /// <summary>
        ///Performs closing operation on specified image.
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static T_Matrix_Gray Close(T_Matrix_Gray matrix, int size)
        {
            T_Matrix_Gray temp;
            // Dilation then erosion with the same size gives a gray closing, which removes dark
            // details smaller than the window.
            temp = T_Dilate.Dilate(matrix, size);
            T_Matrix_Gray temp2 = T_Erode.Erode(temp, size);
            temp.Dispose();
            return temp2;

        }
        #endregion
    }
}
