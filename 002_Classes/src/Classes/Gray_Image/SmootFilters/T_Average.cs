/*
 * Smooths a gray image by replacing each pixel with its local mean, taken from
 * T_Conv.GetMatrix_Min_Var.
 */
using System.Windows.Forms;

namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public class T_Average
    {
        /// <summary>
        /// size x size box mean, the window clipped at the image border
        /// </summary>
        public static unsafe T_Matrix_Gray Average(T_Matrix_Gray matrix, int size)
        {
            T_Matrix_Gray gray = new T_Matrix_Gray(matrix.Width, matrix.Height);
            double[] mean = new double[gray.Lenght];
            double[] std = new double[gray.Lenght];
            // The arrays are pinned only for the call. std is filled but not read afterwards.
            fixed (double* ptrmean = mean, ptrstd = std)
            {
                T_Conv.GetMatrix_Min_Var(matrix, size, ptrmean, ptrstd);
            }
            byte* ngr = gray.Adr;
            for (int i = 0; i < gray.Lenght; i++)
            {
                // Adding 0.5 before the byte cast rounds halves up: 12.5 becomes 13 and 12.49
                // becomes 12.
                ngr[i] = (byte)(mean[i] + 0.5);
            }
            return gray;
        }
    }
}
