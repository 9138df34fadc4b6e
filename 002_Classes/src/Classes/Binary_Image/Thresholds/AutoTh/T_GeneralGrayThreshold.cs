/*
 * Picks a gray threshold step by step. It starts from the mean pixel value, splits the pixels at
 * the threshold, sets the new threshold to the rounded average of the two class means, and repeats
 * until the threshold stops changing, then thresholds with it.
 */
using System;
namespace ImageLib.Classes.Binary_Image.Thresholds.AutoTh
{
	public class T_GeneralGrayThreshold
	{
		public unsafe static T_Matrix_Binary GeneralGrayThreshold(T_Matrix_Gray matrix)
		{
			byte* adr = matrix.Adr;
			int lenght = matrix.Width * matrix.Height;
			byte threshold = 0;
			double low = 0.0;
			double high = 0.0;
			int countLow = 0;
			int countHigh = 0;
			for (int i = 0; i < lenght; i++)
			{
				low += adr[i];
			}
			byte newThreshold = (byte)(low / lenght);
			do
			{
				adr = matrix.Adr;
				threshold = newThreshold;
				low = 0.0;
				high = 0.0;
				for (int i = 0; i < lenght; i++)
				{
					if (*adr <= threshold)
					{
						low += *adr;
						countLow++;
					}
					else
					{
						high += *adr;
						countHigh++;
					}
					adr++;
				}
				low = (countLow == 0) ? threshold : low / countLow; // an empty class takes the threshold as its mean
				high = (countHigh == 0) ? threshold : high / countHigh;
				countLow = 0;
				countHigh = 0;
				// Example: pixels 10, 20, 200 and 210 start at 110; the class means 15 and 205
				// give 110 again, so the loop ends.
				newThreshold = (byte)Math.Round((low + high) / 2.0);
			} while (newThreshold != threshold);
			return T_GrayThreshold.GrayThreshold(matrix, 0, newThreshold);
		}
	}
}
