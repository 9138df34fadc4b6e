/*
 * Draws a circle outline into a binary matrix with an integer stepping scheme that traces the rim
 * without trigonometry. At each step it stamps a circular structuring element, built by
 * T_StructureElement, at four symmetric rim points. DrawCircleVoid writes into the given matrix in
 * place, and DrawCircle clones the source first and draws on the copy.
 */
using System;
using System.Drawing;
using ImageLib.Classes;
namespace ImageLib.Classes.Editor.Drawing
{
    public class T_DrawCircle
    {
        /// <summary>
        /// R is the radius in pixels and lenght the structuring element size, which sets the stroke
        /// width; only element cells equal to element.Value are painted with color.
        /// </summary>
        public static unsafe void DrawCircleVoid(T_Matrix_Binary dis,Point center,int R,Byte color,int lenght)
        {
            byte* new_image=dis.Adr;
            int lenght_bin=dis.Lenght;
            int stroka=dis.Width;
            int R1=R;
            int rad=R1;
            int stru=0;
            int struka=0;
            int stolbec=0;
            int i1,i2,st,r;
            // The stamp spans offsets -lenght/2..+lenght/2 around each rim point; lenght 5 gives a
            // 5 x 5 window with offsets -2..2.
            int lenght_1=lenght/2;
            T_StructureElement element=new T_StructureElement(EnumStructureElementType.Circle,lenght);
            byte[,] structure=element.Export_2DMatrix();
            byte value=element.Value;
            {
                int y1;
                y1=-R;
                int x1=0;
                int p1=2-2*R;
                int x0=center.X;
                int y0=center.Y;
                do
                {
                    // The four cases mirror the current offset (x1, y1) into four quadrants; since
                    // x1 runs 0..R and y1 runs -R..0, the four copies cover the whole circle.
                    for (int i = 0; i < 4; i++)
                    {
                        if (i == 0)
                        {
                            struka = y0 + x1;
                            stolbec = x0 - y1;
                        }
                        if (i == 1)
                        {
                            struka = y0 - y1;
                            stolbec = x0 - x1;
                        }
                        if (i == 2)
                        {
                            struka = y0 - x1;
                            stolbec = x0 + y1;
                        }
                        if (i == 3)
                        {
                            struka = y0 + y1;
                            stolbec = x0 + x1;
                        }
                        st=0;
                        for (i2 = struka-lenght_1; i2 <= struka+lenght_1; i2++)
                        {
                            r=0;
                            for (i1 = stolbec-lenght_1; i1 <= stolbec+lenght_1; i1++)
                            {
                                // r counts columns and st counts rows within the element, so the
                                // matrix is indexed [column, row].
                                if (structure[r,st] == value)
                                {
                                    stru = i2 * stroka + i1;
                                    // The column test keeps a stamp near the left or right edge
                                    // from wrapping into the neighbouring row, which the linear
                                    // index test alone would allow.
                                    if ((stru >= 0) && (stru < lenght_bin) && (i1 < stroka) && (i1 >= 0))
                                    {
                                        new_image[stru] = color;
                                    }
                                }
                                r++;
                            }
                            st++;
                        }
                    }
                    // Steps y1, x1 or both depending on the error term. Example R = 1: p1 = 0; 0 >
                    // -1 so y1 = 0, p1 = 1; 0 <= 0 so x1 = 1, p1 = 4; y1 is no longer negative, so
                    // the loop ends after stamping the four points at distance 1.
                    rad = p1;
                    if (rad > y1)
                    {
                        y1 = y1 + 1;
                        p1 = p1 + (y1) * 2 + 1;
                    }
                    if (rad <= x1)
                    {
                        x1 = x1 + 1;
                        p1 = p1 + (x1) * 2 + 1;
                    }
                } while (y1<0);

            }
        }

        /// <summary>
        /// The source matrix is left unchanged.
        /// </summary>
        public static T_Matrix_Binary DrawCircle(T_Matrix_Binary src,Point center,int R,Byte color,int lenght)
        {
            T_Matrix_Binary dst=new T_Matrix_Binary(src);
            DrawCircleVoid(dst,center,R,color,lenght);
            return dst;
        }
    }
}
