/*
 * Blurs a gray image by building a discrete integer Gaussian kernel from Sigma and Size and
 * passing it to T_Filter.Filter.
 */
namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public class T_Gaussian
    {
        public static T_Matrix_Gray Gaussian(T_Matrix_Gray gray, double Sigma, int Size)
        {
            int[,] kernel;
            GaussianMath gaussian = new GaussianMath(Sigma);
            kernel = gaussian.KernelDiscret2D(Size);
            return T_Filter.Filter(gray, kernel, Size, true, false, false, 0);
        }
    }
}
