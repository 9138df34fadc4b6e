/*
 * Counterpart of T_Dilate using T_Conv.GetMatrix_Min. The per-pixel result for the window size
 * goes into a temporary mask, which is then copied into a new matrix constructed from the input.
 */
namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_Erode : T_GrayOperationBase
    {
        #region Erode
        public unsafe static T_Matrix_Gray Erode(T_Matrix_Gray matrix, int size)
        {

            // Whatever this matrix starts with is overwritten, because the copy loop spans all
            // width·height bytes.
            T_Matrix_Gray matrixRes = new T_Matrix_Gray(matrix);

            int width = matrix.Width;
            int height = matrix.Height;

            byte[] Mask = new byte[width * height];
            byte* PointerMask = T_Conv.GetPtr(Mask);
            byte* CurrentPointerMask = PointerMask;

            byte* PointerMatrix = matrix.Adr;
            byte* CurrentPointerMatrix = matrixRes.Adr;

            T_Conv.GetMatrix_Min(matrix, size, CurrentPointerMask);

            int lenght = width * height;
            for (int i = 0; i < lenght; i++)
            {
                *CurrentPointerMatrix = *CurrentPointerMask;

                CurrentPointerMatrix++;
                CurrentPointerMask++;
            }
            // GetPtr and FreePtr are paired, and the mask pointer must not be used after this
            // call.
            T_Conv.FreePtr(Mask);

            return matrixRes;
        }
        #endregion
    }
}
