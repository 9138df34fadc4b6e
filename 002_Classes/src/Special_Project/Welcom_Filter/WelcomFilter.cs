/*
 * Holds two bitmap filters. ChangeHsL converts each pixel to HSL, passes its hue and lightness
 * back with ss in place of the saturation, and writes the first three bytes back while the fourth
 * stays as loaded. ChangeSmooth converts the image to gray and applies T_Average when ss is
 * positive.
 */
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
			T_Matrix_RGB rgb = T_Image.LoadBitmapToRGB(Source);
			byte* adr = rgb.Adr;
			int width = rgb.Width;
			int height = rgb.Height;
			double h = 0.0;
			double s = 0.0;
			double l = 0.0;
			int b = 0;
			int g = 0;
			int r = 0;
			for (int i = 0; i < height; i++)
			{
				for (int j = 0; j < width; j++)
				{
					b = 0;
					g = 0;
					r = 0;
					h = 0.0;
					s = 0.0;
					l = 0.0;
					T_Color.RGB_to_HSL(*adr, adr[1], adr[2], out h, out s, out l);
					T_Color.HSL_to_RGB(h, ss, l, out b, out g, out r);
					*adr = (byte)b;
					adr[1] = (byte)g;
					adr[2] = (byte)r;
					adr += 4;
				}
			}
			Bitmap result = T_Image.GetImage(rgb);
			rgb.Dispose();
			return result;
		}

		public static Bitmap ChangeSmooth(Bitmap Source, double ss)
		{
			T_Matrix_Gray gray = T_Image.LoadBitmapToGray(Source);
			if (ss > 0.0)
			{
				// The cast happens before doubling, so ss 2.7 gives a size argument of 5 and ss
				// 0.5 gives 1.
				T_Matrix_Gray smooth = T_Average.Average(gray, (int)ss * 2 + 1);
				gray.Dispose();
				Bitmap result = T_Image.GetImage(smooth);
				smooth.Dispose();
				return result;
			}
			Bitmap result2 = T_Image.GetImage(gray);
			gray.Dispose();
			return result2;
		}
	}
}
