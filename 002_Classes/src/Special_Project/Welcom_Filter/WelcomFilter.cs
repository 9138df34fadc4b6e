using System.Drawing;
using ImageLib.Classes;
using ImageLib.ColorImage;
using ImageLib.Classes.Gray_Image.SmootFilters;
namespace ImageLib.Special_Project.Welcom_Filter
{
	public class WelcomFilter
	{
		public unsafe static Bitmap ChangeHsL(Bitmap Source, double ss)
		{
			T_Matrix_RGB t_Matrix_RGB = T_Image.LoadBitmapToRGB(Source);
			byte* adr = t_Matrix_RGB.Adr;
			int width = t_Matrix_RGB.Width;
			int height = t_Matrix_RGB.Height;
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			int num4 = 0;
			int num5 = 0;
			int num6 = 0;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					num4 = 0;
					num5 = 0;
					num6 = 0;
					num = 0.0;
					num2 = 0.0;
					num3 = 0.0;
					T_Color.RGB_to_HSL(*adr, adr[1], adr[2], out num, out num2, out num3);
					T_Color.HSL_to_RGB(num, ss, num3, out num4, out num5, out num6);
					*adr = (byte)num4;
					adr[1] = (byte)num5;
					adr[2] = (byte)num6;
					adr += 4;
				}
			}
			Bitmap result = T_Image.GetImage(t_Matrix_RGB);
			t_Matrix_RGB.Dispose();
			return result;
		}

		public static Bitmap ChangeSmooth(Bitmap Source, double ss)
		{
			T_Matrix_Gray t_Matrix_Gray = T_Image.LoadBitmapToGray(Source);
			if (ss > 0.0)
			{
				T_Matrix_Gray t_Matrix_Gray2 = T_Average.Average(t_Matrix_Gray, (int)ss * 2 + 1);
				t_Matrix_Gray.Dispose();
				Bitmap result = T_Image.GetImage(t_Matrix_Gray2);
				t_Matrix_Gray2.Dispose();
				return result;
			}
			Bitmap result2 = T_Image.GetImage(t_Matrix_Gray);
			t_Matrix_Gray.Dispose();
			return result2;
		}
	}
}
