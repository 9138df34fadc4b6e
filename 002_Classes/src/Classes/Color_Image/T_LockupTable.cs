/*
 * Builds 256-entry colour tables that map an index 0-255 to an RGB colour. Tables come from
 * per-channel sine curves, from two fixed schemes, or from the first 256 pixels of a bitmap
 * resource chosen by enum value or case-insensitive name; the string and enum lookups both end in
 * the bitmap reader. Shift rotates a table and GetScale renders it as a preview strip above a gray
 * ramp.
 */
using System;
using System.Drawing;
using ImageLib.ColorImage;
using ImageLib.Properties;
 
namespace ImageLib.Classes.Color_Image
{
    /// <summary>
    /// RGB triple used as a table entry; the second constructor copies the three channels, so
    /// entries of a shifted table are separate objects.
    /// </summary>
    public class Color
    {
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        public Color(byte R, byte G, byte B)
        {
            this.R = R;
            this.G = G;
            this.B = B;
        }
        public Color(Color C)
        {
            R = C.R;
            G = C.G;
            B = C.B;
        }
    }
    public class LockupTable
    {
        /// <summary>
        /// Indexed by input level 0-255; the parameterless constructor leaves all 256 entries null
        /// for the caller to fill.
        /// </summary>
        public Color[] Lut;
        public LockupTable()
        {
            Lut = new Color[256];
        }
        public LockupTable(double delta_r, double delta_g, double delta_b, double P_r, double P_g, double P_b)
        {
            Lut = new Color[256];
            for (int i = 0; i < 256; i++)
            {
                double fi = (double)i / 255;
                // Each channel is 255 times abs(sin(pi times (fi times P plus delta))), truncated
                // to a byte; P sets how many humps of the curve span the table and delta shifts
                // the phase. Example with P_r 1 and delta_r 0: i 0 and i 255 give 0, and i 128
                // gives about 254.995, stored as 254.
                byte R = (byte)(255 * Math.Abs(Math.Sin(fi * P_r * Math.PI + delta_r * Math.PI)));
                byte G = (byte)(255 * Math.Abs(Math.Sin(fi * P_g * Math.PI + delta_g * Math.PI)));
                byte B = (byte)(255 * Math.Abs(Math.Sin(fi * P_b * Math.PI + delta_b * Math.PI)));
                Lut[i] = new Color(R, G, B);
            }
        }
        public LockupTable(FamousLut plut)
        {
            Lut = new Color[256];
            // Values other than Hsl and Blue_Red leave every entry null.
            switch (plut)
            {
                case FamousLut.Hsl:
                    {
                        int R, G, B;
                        for (int i = 0; i < 256; i++)
                        {
                            R = 0; G = 0; B = 0;
                            // Hue is i/256 with the other two arguments fixed at 1; the int
                            // results are cast to bytes.
                            T_Color.HSL_to_RGB((i) / (double)256, 1, 1, out R, out G, out B);

                            Lut[i] = new Color((byte)R, (byte)G, (byte)B);
                        }
                    } break;
                case FamousLut.Blue_Red:
                    {
                        // Index 0 is pure blue and 255 pure red with green always 0; e.g. i 64
                        // gives R 64 and B 191.
                        for (int i = 0; i < 256; i++)
                            Lut[i] = new Color((byte)i, (byte)0, (byte)(255 - i));
                    } break;
            }
        }
        public static LockupTable FromBitmap(String svgName)
        {
            // Compares against each enum name lowercased, so case and surrounding spaces are
            // ignored and " svg3 " selects SVG3; a name matching none throws ArgumentException.
            svgName = svgName.ToLower().Trim();
            if (svgName == BitmapLut.SVG1.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG1);
            }
            else if (svgName == BitmapLut.SVG2.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG2);
            }
            else if (svgName == BitmapLut.SVG3.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG3);
            }
            else if (svgName == BitmapLut.SVG4.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG4);
            }
            else if (svgName == BitmapLut.SVG5.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG5);
            }
            else if (svgName == BitmapLut.SVG6.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG6);
            }
            else if (svgName == BitmapLut.SVG7.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.SVG7);
            }
            else if (svgName == BitmapLut.SVG8.ToString().ToLower())
            {
                return LockupTable.FromBitmap(Resources.svg8);
            }
            throw new ArgumentException("no lut bitmap named " + svgName, "svgName");
        }
        public static LockupTable FromBitmap(BitmapLut svg)
        {
            // Same name-to-resource mapping as the string overload, with the SVG8 value reading
            // the resource named svg8; any other value throws ArgumentException.
            switch (svg)
            {
                case BitmapLut.SVG1:
                    {
                        return LockupTable.FromBitmap(Resources.SVG1);
                    }
                case BitmapLut.SVG2:
                    {
                        return LockupTable.FromBitmap(Resources.SVG2);
                    }
                case BitmapLut.SVG3:
                    {
                        return LockupTable.FromBitmap(Resources.SVG3);
                    }
                case BitmapLut.SVG4:
                    {
                        return LockupTable.FromBitmap(Resources.SVG4);
                    }
                case BitmapLut.SVG5:
                    {
                        return LockupTable.FromBitmap(Resources.SVG5);
                    }
                case BitmapLut.SVG6:
                    {
                        return LockupTable.FromBitmap(Resources.SVG6);
                    }
                case BitmapLut.SVG7:
                    {
                        return LockupTable.FromBitmap(Resources.SVG7);
                    }
                case BitmapLut.SVG8:
                    {
                        return LockupTable.FromBitmap(Resources.svg8);
                    }
                default:
                    {
                        throw new ArgumentException("no lut bitmap " + svg, "svg");
                    }
            }
        }
        public static unsafe LockupTable FromBitmap(System.Drawing.Bitmap bmp)
        {
            // Loads a new Bitmap made from bmp into an RGB matrix and disposes that bitmap once
            // loaded, leaving the caller's bitmap open.
            System.Drawing.Bitmap copy = new System.Drawing.Bitmap(bmp);
            T_Matrix_RGB Sour = T_Image.LoadBitmapToRGB(copy);
            copy.Dispose();
            byte* res = Sour.Adr;
            Color clr;
            LockupTable lut = new LockupTable();

                // Takes the first 256 pixels in row order, 4 bytes each stored blue, green, red,
                // alpha, so a strip at least 256 pixels wide gives entry i from column i of its
                // top row; the image must hold at least 256 pixels and alpha is ignored.
                for (int i=0;i<256;i++)
                {
                    clr = new Color(*(res + 2), *(res + 1), *res);
                    lut.Lut[i] = clr;
                    res += 4;
                }
            Sour.Dispose();
            return lut;
        }
        public LockupTable Shift(int time)
        {
            LockupTable Res = new LockupTable();
            for (int i = 0; i < 256; i++)
            {
                // Entry i moves to (i + time) mod 256; e.g. with time 10 entry 250 lands at 4. A
                // negative time gives a negative index for small i and throws, since % keeps the
                // sign of i + time.
                Res.Lut[(i + time) % 256] = new Color(Lut[i]);

            }
            return Res;
        }
        public unsafe System.Drawing.Bitmap GetScale()
        {
            // Renders a 256 by 20 image: rows 0-9 show entry j in column j, rows 10-19 a gray ramp
            // with value j, all opaque, written in blue, green, red, alpha byte order.
            T_Matrix_RGB Res = new T_Matrix_RGB(256, 20);
            byte* ADR = Res.Adr;
            for (int i = 0; i < 10; i++)
                for (int j = 0; j < 256; j++)
                {
                    *ADR = Lut[j].B;
                    *(ADR + 1) = Lut[j].G;
                    *(ADR + 2) = Lut[j].R;
                    *(ADR + 3) = 255;
                    ADR += 4;
                }
            for (int i = 0; i < 10; i++)
                for (int j = 0; j < 256; j++)
                {
                    *ADR = (byte)j;
                    *(ADR + 1) = (byte)j;
                    *(ADR + 2) = (byte)j;
                    *(ADR + 3) = 255;
                    ADR += 4;
                }
            return T_Image.GetImage(Res);
        }
    }
}
