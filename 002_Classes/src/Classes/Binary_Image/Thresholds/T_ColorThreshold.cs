/*
 * Builds a binary mask of pixels whose HSL colour falls inside given hue, saturation and lightness
 * ranges.
 */
namespace ImageLib.Classes.Binary_Image.Thresholds
{
    /// <summary>
    /// Progowatnie kolorowe
    /// </summary>
    public class T_ColorThreshold
    {
        /// <summary>
        /// Reads 4 bytes per source pixel with blue, green and red at offsets 0, 1 and 2. Hue is
        /// scaled by 360 and S and L by 100 before the inclusive range tests. Only matching pixels
        /// are set to 255, and the loop runs bin.Lenght times, so the source must hold that many
        /// 4-byte pixels.
        /// </summary>
        public static unsafe T_Matrix_Binary ColorThreshold(T_Matrix_RGB sourse, int H1, int H2, int S1, int S2, int L1, int L2)
        {
            int w = sourse.Width;
            int h = sourse.Height;

            byte Color = 255;
            byte* ByteArray = sourse.Adr;
            byte* temp = ByteArray;

            T_Matrix_Binary bin = new T_Matrix_Binary(w, h);
            byte* output = bin.Adr;
            byte* output_temp = output;
            int lenght = bin.Lenght;

            #region parametry

            double hue = 0;
            double S = 0;
            double L = 0;



            #endregion

            #region progowanie
            // H1 <= H2 is an ordinary range. Otherwise the hue range wraps through zero, e.g.
            // H1=330, H2=30 accepts hue >= 330 or <= 30.
            if (H1 <= H2)
            {
                for (int i = 0; i < lenght; i++)
                {
                    ImageLib.ColorImage.T_Color.RGB_to_HSL(*(temp + 2), *(temp + 1), *(temp), out hue, out S, out L);
                    hue *= 360;
                    S *= 100;
                    L *= 100;
                    if (hue >= H1 && hue <= H2 && S >= S1 && S <= S2 && L >= L1 && L <= L2)
                    {
                        *output_temp = Color;
                    }
                    output_temp++;
                    temp += 4;
                }
            }
            else
            {
                for (int i = 0; i < lenght; i++)
                {
                    ImageLib.ColorImage.T_Color.RGB_to_HSL(*(temp + 2), *(temp + 1), *(temp), out hue, out S, out L);
                    hue *= 360;
                    S *= 100;
                    L *= 100;
                    if (hue >= H1 || hue <= H2)
                    {
                        if (S >= S1 && S <= S2 && L >= L1 && L <= L2)
                        {
                            *output_temp = Color;
                        }
                    }
                    output_temp++;
                    temp += 4;
                }
            }

            #endregion

            return bin;
        }
    }
}
