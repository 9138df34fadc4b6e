/*
 * Builds integer Gaussian kernels for one fixed sigma. KernelDiscret2D divides each weight by the
 * corner weight, so the corners round to 1 and the weights nearer the centre become larger
 * integers.
 */
using System;

namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public class GaussianMath
    {
        private double sigma;
        public GaussianMath(double sigma)
        {
            this.sigma = sigma;
        }
        /// <summary>
        /// size x size kernel of exp(-(x*x+y*y)/(2*sigma*sigma)), its smallest weight 1
        /// </summary>
        public int[,] KernelDiscret2D(int size)
        {
            int[,] kernel = new int[size, size];
            int half = size / 2;
            // min is the weight where both x and y equal ±half. For size 3 and sigma 1, min is
            // e^-1, the centre becomes e^1 ≈ 2.72 → 3 and an edge cell becomes e^0.5 ≈ 1.65 → 2.
            double min = Math.Exp(-(2.0 * half * half) / (2 * sigma * sigma));
            for (int j = 0; j < size; j++)
            {
                for (int i = 0; i < size; i++)
                {
                    int x = i - half, y = j - half;
                    kernel[j, i] = (int)Math.Round(Math.Exp(-(double)(x * x + y * y) / (2 * sigma * sigma)) / min);
                }
            }
            return kernel;
        }
    }
}
