/*
 * Draws lines into image matrices. Horizontal spans are written directly into one-byte or
 * four-byte-per-pixel buffers. Arbitrary segments follow Bresenham's algorithm, stamping a
 * circular T_StructureElement mask at every step to give the line a width.
 */
using System;
using System.Drawing;

namespace ImageLib.Classes.Editor.Drawing
{
    public class T_DrawLine
    {
        /// <summary>
        /// Rysowanie poziomej linii o danym kolorze
        /// </summary>
        public static unsafe void DrawHorizontalLineVoid(T_Matrix_Binary dis, int top, int left1, int left2, Color color)
        {
            byte* output = dis.Adr;
            byte* outputEcho;
            outputEcho = output;

            int pt1 = Math.Min(left1, left2);
            int pt2 = Math.Max(left1, left2);

            outputEcho = output + dis.Width * top + pt1;
            for (int i = pt1; i <= pt2; i++)
            {
                *outputEcho = color.R;
                outputEcho++;
            }
        }
        /// <summary>
        /// Same span fill as the binary overload, one byte per pixel, using color.R as the gray
        /// value.
        /// </summary>
        public static unsafe void DrawHorizontalLineVoid(T_Matrix_Gray dis, int top, int left1, int left2, Color color)
        {
            byte* output = dis.Adr;
            byte* outputEcho;
            outputEcho = output;

            int pt1 = Math.Min(left1, left2);
            int pt2 = Math.Max(left1, left2);

            outputEcho = output + dis.Width * top + pt1;
            for (int i = pt1; i <= pt2; i++)
            {
                *outputEcho = color.R;
                outputEcho++;
            }
        }
        /// <summary>
        /// Pixels are 4 bytes wide, so the row offset is 4*Width*top; B, G and R go to offsets 0, 1
        /// and 2 and the fourth byte is left as is.
        /// </summary>
        public static unsafe void DrawHorizontalLineVoid(T_Matrix_RGB dis, int top, int left1, int left2, Color color)
        {
            byte* output = dis.Adr;
            byte* outputEcho;
            outputEcho = output;

            int pt1 = Math.Min(left1, left2);
            int pt2 = Math.Max(left1, left2);

            outputEcho = output + 4 * dis.Width * top + 4 * pt1;
            for (int i = pt1; i <= pt2; i++)
            {
                *outputEcho = color.B;
                *(outputEcho + 1) = color.G;
                *(outputEcho + 2) = color.R;
                outputEcho += 4;
            }
        }



        /// <summary>
        /// Rysowanie linii
        /// </summary>
        /// <param name="dis">Obraz wyjściowy</param>
        /// <param name="p1">Pierwszy punkt początkowy</param>
        /// <param name="p2">Punkt końcowy</param>
        public static unsafe void DrawLineVoid(T_Matrix_Binary dis, Point p1, Point p2,byte color, int lenght)
        {
            byte* ByteArray = dis.Adr;
            byte* output=ByteArray;
            int height = dis.Height;
            int width = dis.Width;

            int x1 = p1.X;
            int y1 = p1.Y;
            int x2 = p2.X;
            int y2 = p2.Y;

            int x, y, posX, posY;

            // An odd width gives the stamp a centre pixel; len is its radius, e.g. lenght 5 gives
            // len 2 and a stamp spanning x1-2..x1+2.
            if (lenght % 2 != 1)
            {
                throw new System.ArgumentException();
            }
            int len=lenght/2;


            T_StructureElement gr = new T_StructureElement(EnumStructureElementType.Circle, lenght);
            byte[,] element = gr.Export_2DMatrix();
            byte elementValue = gr.Value;

            // Bresenham setup with Dy negative. Example (0,0)→(3,1): Dx=3, Dy=-1, err=2. The
            // visited points are (0,0), (1,0), (2,1) and (3,1).
            int Dx = Math.Abs(x2 - x1);

            int tx = x1 < x2 ? 1 : -1;
            int Dy = -Math.Abs(y2 - y1);

            int ty = y1 < y2 ? 1 : -1;
            int err = Dx + Dy;

            while (true)
            {
                for (x = x1-len, posX = 0; x <= x1 + len; x++, posX++)
                {
                    for (y = y1-len, posY = 0; y <= y1 + len; y++, posY++)
                    {
                        if (x >= 0 && y >= 0 && x < width && y < height)
                        {
                            if (element[posX, posY] == elementValue)
                            {
                                output = ByteArray + width * y + x;
                                *output = color;
                            }
                        }
                    }
                }
                // Checked after stamping so the end point is drawn too; the loop always reaches p2
                // exactly.
                if (x1 == x2 && y1 == y2) break;

                // err2 >= Dy steps in x, and err2 <= Dx steps in y; both can fire in the same
                // iteration for a diagonal step.
                int err2 = 2 * err;

                if (err2 >= Dy)
                {
                    err += Dy;
                    x1 += tx;
                }
                if (err2 <= Dx)
                {
                    err += Dx;
                    y1 += ty;
                }
            }

        }

        /// <summary>
        /// Copies src and draws on the copy, leaving src untouched.
        /// </summary>
        public static T_Matrix_Binary DrawLine(T_Matrix_Binary src, Point p1, Point p2, byte color, int lenght)
        {
            T_Matrix_Binary dis = new T_Matrix_Binary(src);

            DrawLineVoid(dis, p1, p2, color, lenght);

            return dis;
        }

        /// <summary>
        /// Draws an open polyline p[0]→p[1]→…; fewer than two points draw nothing, and the last
        /// point is not joined back to the first.
        /// </summary>
        public static void DrawLines(T_Matrix_Binary src, Point[] p, byte color, int lenght)
        {
            for (int i = 0; i < p.Length - 1; i++)
            {
                DrawLineVoid(src, p[i], p[i + 1], color, lenght);
            }
        }
    }
}
