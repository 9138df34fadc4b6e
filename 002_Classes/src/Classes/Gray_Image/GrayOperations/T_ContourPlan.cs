/*
 * Posterizes a gray image: values are grouped into Contour bands, and each pixel is replaced
 * through a 256-entry lookup table by the centre of its band.
 */
using System;

namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_ContourPlan
    {
        public unsafe static T_Matrix_Gray ContourPlan(T_Matrix_Gray src, int Contour)
        {
            if(src == null)
                return null;

            byte[] gray = new Byte[256];
            int band = 0;
            // From here on, Contour is the band width, not the count.
            Contour = (int)Math.Round(256.0 / Contour);
            int grayValue = 0;
            for(int i = 0; i < 256; i++)
            {
                // The band centre is w·(2·band+1)/2. With Contour 4 the width is 64, so 0..63 map
                // to 32, 64..127 to 96 and 192..255 to 224. Values above 255 are clamped.
                grayValue = (int)Math.Round((double)(Contour * band + Contour * (band + 1)) / 2);
                if(grayValue > 255)
                    grayValue = 255;
                gray[i] = (byte)grayValue;
                if((i + 1) % Contour == 0)
                    band++;
            }

            T_Matrix_Gray res = new T_Matrix_Gray(src.Width, src.Height);
            byte* buferSRC = src.Adr;
            byte* buferCurrent = res.Adr;

            int lenght = src.Lenght;
            for(int i = 0; i < lenght; i++)
            {
                *buferCurrent = gray[*buferSRC];

                buferSRC++;
                buferCurrent++;
            }

            return res;
        }
    }
}
