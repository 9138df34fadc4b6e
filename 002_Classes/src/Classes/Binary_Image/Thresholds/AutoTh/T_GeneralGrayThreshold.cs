using System;
namespace ImageLib.Classes.Binary_Image.Thresholds.AutoTh
{
	public class T_GeneralGrayThreshold
	{
		public unsafe static T_Matrix_Binary GeneralGrayThreshold(T_Matrix_Gray matrix)
		{
			byte* adr = matrix.Adr;
			int num = matrix.Width * matrix.Height;
			byte b = 0;
			double num2 = 0.0;
			double num3 = 0.0;
			int num4 = 0;
			int num5 = 0;
			for (int i = 0; i < num; i++)
			{
				num2 += (double)adr[i];
			}
			byte b2 = (byte)(num2 / (double)num);
			do
			{
				adr = matrix.Adr;
				b = b2;
				num2 = 0.0;
				num3 = 0.0;
				for (int i = 0; i < num; i++)
				{
					if (*adr <= b)
					{
						num2 += (double)(*adr);
						num4++;
					}
					else
					{
						num3 += (double)(*adr);
						num5++;
					}
					adr += 1 / sizeof(byte);
				}
				num2 = (num4 == 0) ? b : num2 / (double)num4; // an empty class takes the threshold as its mean
				num3 = (num5 == 0) ? b : num3 / (double)num5;
				num4 = 0;
				num5 = 0;
				b2 = (byte)Math.Round((num2 + num3) / 2.0);
			} while (b2 != b);
			return T_GrayThreshold.GrayThreshold(matrix, 0, b2);
		}
	}
}
