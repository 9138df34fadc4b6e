/*
 * Converts between 8-bit RGB and hue, saturation and brightness triples using the HSV hexcone
 * formulas. RGB_to_HSL and HSL_to_RGB undo each other up to rounding. For example, (255,128,0)
 * gives h ≈ 0.0837, s = 1 and l = 1, and those values map back to (255,128,0).
 */
using System;

namespace ImageLib.ColorImage
{
    /// <summary>
    /// h, s and l in 0..1; l is the brightness (value) of the HSV model
    /// </summary>
    public class T_Color
    {
        public static void RGB_to_HSL(byte r, byte g, byte b, out double h, out double s, out double l)
        {
            int max = Math.Max(r, Math.Max(g, b));
            int min = Math.Min(r, Math.Min(g, b));
            double delta = max - min;
            l = max / 255.0;
            s = (max == 0) ? 0 : delta / max;
            h = 0;
            // Grays have delta 0, so their hue is left at 0 and the division below never sees a
            // zero delta.
            if (delta == 0)
                return;
            // The hue sector comes from the largest channel. For (255,128,0), red is the maximum,
            // delta is 255 and h = 128/255 ≈ 0.502 before the division by 6.
            if (max == r)
                h = (g - b) / delta;
            else if (max == g)
                h = 2 + (b - r) / delta;
            else
                h = 4 + (r - g) / delta;
            h /= 6;
            // When red is the maximum and blue exceeds green, h is negative; adding 1 wraps it
            // into 0..1.
            if (h < 0)
                h += 1;
        }
        public static void HSL_to_RGB(double h, double s, double l, out int r, out int g, out int b)
        {
            double v = l * 255;
            // h - Floor(h) wraps any hue into 0..1, so 1.0 falls into sector 0. Times 6, it gives
            // sector 0..5 and the fraction f within it.
            double hh = (h - Math.Floor(h)) * 6;
            int sector = (int)hh;
            double f = hh - sector;
            double p = v * (1 - s);
            double q = v * (1 - s * f);
            double t = v * (1 - s * (1 - f));
            double R, G, B;
            switch (sector)
            {
                case 0: R = v; G = t; B = p; break;
                case 1: R = q; G = v; B = p; break;
                case 2: R = p; G = v; B = t; break;
                case 3: R = p; G = q; B = v; break;
                case 4: R = t; G = p; B = v; break;
                // Covers sector 5.
                default: R = v; G = p; B = q; break;
            }
            r = (int)Math.Round(R);
            g = (int)Math.Round(G);
            b = (int)Math.Round(B);
        }
    }
}
