/*
 * Draws text onto a gray or RGB image matrix by converting it to a Bitmap, drawing with GDI+ and
 * loading the result back as a new matrix. The old matrix is disposed and the ref argument is
 * replaced, so any other reference to the old matrix now points at a disposed object. Overloads
 * take one string at an int position or arrays of strings with double positions; with Is_Center
 * the position is the centre of the measured text rather than its top-left corner.
 */
using System;
using System.Drawing;

namespace ImageLib.Classes.Editor.Drawing
{

    public class T_DrawString
    {
        public static void DrawString(ref T_Matrix_Gray gray, Font font, Color textcolor, String text, int left, int top, bool Is_Center)
        {
            Bitmap b = T_Image.GetImage(gray);
            Graphics g = Graphics.FromImage(b);
            if (Is_Center)
            {
                SizeF leng = g.MeasureString(text, font);
                // Shifts by half the measured size, rounded with halves to even; e.g. a 41 by 15
                // box centred on (100, 50) starts at (80, 42).
                left = left - (int)Math.Round(leng.Width / 2);
                top = top - (int)Math.Round(leng.Height / 2);
            }

            // Gray images get the integer mean of the text colour's channels, e.g. pure red (255,
            // 0, 0) draws as gray 85.
            int color = (textcolor.R + textcolor.G + textcolor.B) / 3;
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(color, color, color)))
                g.DrawString(text, font, brush,
                    new PointF(left, top));
            g.Dispose();
            gray.Dispose();

            gray = T_Image.LoadBitmapToGray(b);
            b.Dispose();
        }
        public static void DrawString(ref T_Matrix_Gray gray, Font font, Color textcolor, String[] text, double[] left, double[] top, bool Is_Center)
        {
            Bitmap b = T_Image.GetImage(gray);
            Graphics g = Graphics.FromImage(b);
            int color = (textcolor.R + textcolor.G + textcolor.B) / 3;
            // text, left and top must each hold at least text.Length entries; with Is_Center the
            // caller's left and top arrays are overwritten with the shifted top-left corners.
            for (int x = 0; x < text.Length; x++)
            {
                if (Is_Center)
                {
                    SizeF leng = g.MeasureString(text[x], font);
                    left[x] = left[x] - leng.Width / 2;
                    top[x] = top[x] - leng.Height / 2;
                }

                using (SolidBrush brush = new SolidBrush(Color.FromArgb(color, color, color)))
                    g.DrawString(text[x], font, brush,
                        new PointF((float)left[x], (float)top[x]));
            }
            g.Dispose();
            gray.Dispose();

            gray = T_Image.LoadBitmapToGray(b);
            b.Dispose();
        }
        public static void DrawString(ref T_Matrix_RGB RGB, Font font, Color textcolor, String text, int left, int top, bool Is_Center)
        {
            Bitmap b = T_Image.GetImage(RGB);
            Graphics g = Graphics.FromImage(b);
            if (Is_Center)
            {
                SizeF leng = g.MeasureString(text, font);
                left = left - (int)Math.Round(leng.Width / 2);
                top = top - (int)Math.Round(leng.Height / 2);
            }
            // The RGB overloads draw in the given colour unchanged, including its alpha.
            using (SolidBrush brush = new SolidBrush(textcolor))
                g.DrawString(text, font, brush,
                    new PointF(left, top));
            g.Dispose();
            RGB.Dispose();

            RGB = T_Image.LoadBitmapToRGB(b);
            b.Dispose();
        }
        public static void DrawString(ref T_Matrix_RGB RGB, Font font, Color textcolor, String[] text, double[] left, double[] top, bool Is_Center)
        {
            Bitmap b = T_Image.GetImage(RGB);
            Graphics g = Graphics.FromImage(b);
            for (int x = 0; x < text.Length; x++)
            {
                if (Is_Center)
                {
                    SizeF leng = g.MeasureString(text[x], font);
                    left[x] = left[x] - leng.Width / 2;
                    top[x] = top[x] - leng.Height / 2;
                }
                using (SolidBrush brush = new SolidBrush(textcolor))
                    g.DrawString(text[x], font, brush,
                        new PointF((float)left[x], (float)top[x]));
            }
            g.Dispose();
            RGB.Dispose();
            RGB = null;
            RGB = T_Image.LoadBitmapToRGB(b);
            b.Dispose();
        }
    }
}
