/*
 * Binarizes a gray matrix with a per-pixel threshold. T_Conv.GetMatrix_Min_Var fills the mu and
 * sigma buffers over a window of the given size, and the largest sigma value in the image scales
 * every sigma value. Each pixel's threshold then mixes its mu value with its scaled sigma value.
 * The two double buffers are reached through raw pointers and are released with T_Conv.FreePtr
 * after their last read.
 */
using System;
namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public partial class T_SauvolaThreshold
    {
        /// <summary>
        /// Threshold is mu * (1 + sigma * (s / max - 1)), where sigma is the caller's weight and s
        /// is the pixel's sigma-buffer value. Example: mu 100, s = max / 2, weight 0.5 gives 100 *
        /// (1 - 0.25) = 75, so pixel 70 becomes 255 and pixel 80 becomes 0.
        /// </summary>
        public static unsafe T_Matrix_Binary Sauvola(T_Matrix_Gray matrix, double sigma,int size)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            double max = 0;
            double T = 0;
            double[] arr_sigma= new double[width * height];  
            double[] arr_mu= new double[width * height];  
            double* sigma_ptr = GetPtrdouble(arr_sigma);
            double* mu_ptr = GetPtrdouble(arr_mu);

            double* mu_cur = null;
            double* sigma_cur = null;
            byte* adr = matrix.Adr;
            T_Matrix_Binary bin = new T_Matrix_Binary(width, height);
            byte* new_bin = bin.Adr;
            ImageLib.Classes.Gray_Image.T_Conv.GetMatrix_Min_Var(matrix,size,mu_ptr,sigma_ptr);
            sigma_cur = sigma_ptr;
                // First pass finds the largest sigma value, so s / max lies in 0..1 and the
                // bracket lies between 1 - weight and 1.
                for (int j = 0; j < width * height; j++)
                {
                    if (max < *sigma_cur)
                    {
                        max = *sigma_cur;
                    }
                    sigma_cur = sigma_cur + 1;
                }
                if (max == 0)
                    max = 1; // every deviation is 0 (a uniform image): std / max is 0, not 0 / 0
                sigma_cur=sigma_ptr;
                mu_cur=mu_ptr;
            for (int i = 0; i < width * height; i++)
            {
                T = *mu_cur * ( 1+ sigma*( *sigma_cur/max-1));
                *new_bin=Convert.ToByte((((int)T)>(*adr))?255:0);
                adr = adr + 1;
                new_bin = new_bin + 1;
                sigma_cur = sigma_cur + 1;
                mu_cur = mu_cur + 1;
            }
            // Both buffers are fully read by now; the pointers taken from them must not be used
            // after this point.
            ImageLib.Classes.Gray_Image.T_Conv.FreePtr(arr_sigma);
            ImageLib.Classes.Gray_Image.T_Conv.FreePtr(arr_mu);
            arr_sigma=null;
            arr_mu=null;
            return bin;
        }


        
    }
}
