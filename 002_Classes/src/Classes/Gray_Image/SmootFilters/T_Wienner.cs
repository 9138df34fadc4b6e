/*
 * Adaptive Wiener-form smoothing of a gray matrix. T_Conv.GetMatrix_Min_Var fills two per-pixel
 * buffers over a window of the given size. The squares of the second buffer's values, averaged
 * over the whole image, form a global noise level. Each output pixel starts from its first-buffer
 * value and is moved back toward the original pixel by the share of its own squared value that
 * exceeds that noise level.
 */
using System;
using ImageLib.Classes;
namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public partial class T_Wienner
    {
        /// <summary>
        /// Returns a new matrix; the input is only read, and the two double buffers are released
        /// before returning.
        /// </summary>
        public static unsafe T_Matrix_Gray Wienner(T_Matrix_Gray matrix,int size)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            double[] arr_sigma = new double[width * height];
            double[] arr_mu = new double[width * height];





            double* sigma = GetPtrdouble(arr_sigma);
            double* mu = GetPtrdouble(arr_mu);
            double summa = 0;
            double new_pixel;
            double old_pixel;
            double variance;

            double* mu_ptr=mu;
            double* sigma_ptr=null;
            double* var=sigma;
            double* var_ptr=null;

            byte* adr = matrix.Adr;
            T_Matrix_Gray gray = new T_Matrix_Gray(width, height);
            gray.Tag = "new_matrix";
            byte* ngr = gray.Adr;


            // Both buffers must be filled before the two loops below read them.
            T_Conv.GetMatrix_Min_Var(matrix, size, mu_ptr,var);
            var_ptr=var;
            // Noise level is the mean of the squared second-buffer values over all pixels.
            for (int i = 0; i < width * height; i++)
            {
                summa+=(*var_ptr)*(*var_ptr);
                var_ptr=var_ptr+1;
            }
            var_ptr=var;
            sigma_ptr=mu_ptr;
            summa/=width*height;

            for (int j = 0; j < width * height;j++ )
            {
                old_pixel = Convert.ToDouble(*adr);
                new_pixel=*mu_ptr;
                variance=*var_ptr;
                variance*=variance;
                
                // Because summa is never negative, this test also guarantees variance > 0 before
                // the division; otherwise the pixel keeps the first-buffer value unchanged.
                if(variance>summa)
                {
                    // Example: first-buffer value 100, buffer value 20 (squared 400), noise 100,
                    // original 140: 100 + 300 / 400 * 40 = 130.
                    new_pixel=new_pixel+(variance-summa)/variance*(old_pixel-new_pixel);
                }

                // After clamping, Convert.ToByte rounds to the nearest integer, with ties going to
                // the even value.
                if(new_pixel>255)
                {
                    new_pixel=255;
                }
                if(new_pixel<0)
                {
                    new_pixel=0;
                }
                *ngr = Convert.ToByte(new_pixel);
                adr = adr + 1;
                ngr = ngr + 1;
                mu_ptr=mu_ptr+1;
                var_ptr++;
            }
            // Buffers are released only after the last read through mu_ptr and var_ptr.
            T_Conv.FreePtr(arr_mu);
            T_Conv.FreePtr(arr_sigma);
            arr_mu = null;
            arr_sigma = null;

            return gray; 
        }
    }
}
