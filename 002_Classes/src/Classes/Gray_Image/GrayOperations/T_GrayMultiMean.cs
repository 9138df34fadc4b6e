using System;

namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    /// <summary>
    /// Klasa obsługująca uśrednianie obrazów
    /// </summary>
    public partial class T_GrayMultiMean
    {

        /// <summary>
        /// "mean" (any case) gives equal weights. A string containing "gaussian" is parsed between
        /// the first '(' and ')' as three invariant-culture numbers A,B,sigma, e.g.
        /// "gaussian(1,128,20)". Anything else returns null.
        /// </summary>
        public static T_Matrix_Gray MultiMerge(T_Matrix_Gray[] gray, string operation)
        {
            if (operation.ToLower() == "mean")
            {
                return Mean_Merge(gray);
            }
            //Else jeżeli jest gaussian
            if (operation.ToLower().IndexOf("gaussian") >= 0)
            {
                int pos1 = operation.IndexOf('(');
                int pos2 = operation.IndexOf(')');

                string parameters = operation.Substring(pos1 + 1, pos2 - pos1 - 1);
                string[] values = parameters.Split(',');

                return gaussian_Merge(gray, System.Convert.ToDouble(values[0], System.Globalization.CultureInfo.InvariantCulture), System.Convert.ToDouble(values[1], System.Globalization.CultureInfo.InvariantCulture), System.Convert.ToDouble(values[2], System.Globalization.CultureInfo.InvariantCulture));
            }
            return null;
        }

        private static T_Matrix_Gray Mean_Merge(T_Matrix_Gray[] gray)
        {
            // One weight per gray level 0..255, all 1, handed to Merge with the images.
            double[] weight = new double[256];
            for (int i = 0; i < 256; i++)
            {
                weight[i] = 1;
            }
            return Merge(gray, weight);
        }
        /// <summary>
        /// Weight of level i is A*exp(-(i-B)^2/(2*sigma^2)). Example: A=1, B=128, sigma=20 gives
        /// level 148 the weight e^-0.5 ≈ 0.61.
        /// </summary>
        private static T_Matrix_Gray gaussian_Merge(T_Matrix_Gray[] gray, double A, double B, double sigma)
        { 

            double[] weight = new double[256];
            for (int i = 0; i < 256; i++)
            {
                weight[i] = A * System.Math.Exp(-1.0 * ((i - B) * (i - B)) / (2 * sigma * sigma));
            }
            return Merge(gray, weight);
        }

    }
}
