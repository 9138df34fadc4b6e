/*
 * Colors a gray image by bands. The 0..255 range is split into Contour bands of about 256/Contour
 * values each, and each band gets one hue through T_Color.HSL_to_RGB. Every pixel is then written
 * from lookup tables as blue, green, red and 255.
 */
using System;
using ImageLib.ColorImage;

namespace ImageLib.Classes.Gray_Image.GrayOperations.Coloring
{
    public class T_ContourPlanColor
    {
        public unsafe static T_Matrix_RGB ContourPlan(T_Matrix_Gray src, int Contour)
        {
            if(src == null)
                return null;

            byte[] Rgray = new Byte[256];
            byte[] Ggray = new Byte[256];
            byte[] Bgray = new Byte[256];

            double[] Hgray = new Double[256];
            int Cur = 1;
            int contourCount = Contour;
            // From here on, Contour holds the band width and contourCount keeps the band count.
            Contour = (int)Math.Round(256.0 / Contour);

            double H = 0;
            for(int i = 0; i < 256; i++)
            {
                // Hue steps by 1/contourCount per band. With Contour 8 the width is 32, so grays
                // 0..31 get 0.125 and 224..255 get 1.0.
                H = 1.0 / contourCount * Cur;
                Hgray[i] = H;
                int R = 0;
                int G = 0;
                int B = 0;
                T_Color.HSL_to_RGB(H, 1.0, 1, out R, out G, out B);
                Rgray[i] = (byte)R;
                Ggray[i] = (byte)G;
                Bgray[i] = (byte)B;
                if((i + 1) % Contour == 0)
                    Cur++;
            }

            T_Matrix_RGB res = new T_Matrix_RGB(src.Width, src.Height);
            byte* buferSRC = src.Adr;
            byte* buferCurrent = res.Adr;

            int lenght = src.Lenght;
            for(int i = 0; i < lenght; i++)
            {
                *buferCurrent = Bgray[*buferSRC];
                *(buferCurrent + 1) = Ggray[*buferSRC];
                *(buferCurrent + 2) = Rgray[*buferSRC];
                *(buferCurrent + 3) = 255;

                buferSRC++;
                buferCurrent += 4;
            }

            return res;
        }
    }
}
