/*
 * Rasterizes a polygon into a binary matrix by asking GDI, for each pixel of the polygon's
 * bounding box, whether it lies inside a region built from the points. PaintPolygon writes a given
 * byte into a new or existing matrix and clips to the image. PaintPolygon_LimitRectangle shifts
 * the points so their minimum corner sits at (0,0), allocates a matrix as large as their extent
 * and writes 255. Both build a GraphicsPath, a Region and its HRGN, test pixels with PtInRegion,
 * then release the handle and dispose the GDI+ objects.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ImageLib.Classes.Binary_Image.PaintingBinary
{
    public class Polygon
    {
        /// <summary>
        /// Byte written for inside pixels by PaintPolygon_LimitRectangle.
        /// </summary>
        private const byte TRUE = 255;


        /// <summary>
        /// Win32 PtInRegion returns nonzero when point (x, y) lies inside the region whose handle
        /// is hRgn.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "PtInRegion")]
        public static extern int PtInRegion(IntPtr hRgn, int x, int y);


        /// <summary>
        /// Pixels outside the polygon keep whatever the new matrix's constructor put there.
        /// </summary>
        public static T_Matrix_Binary PaintPolygon(Point[] p, int width, int height, byte Color)
        {
            T_Matrix_Binary matrix = new T_Matrix_Binary(width, height);
            PaintPolygon(p, matrix, Color);

            return matrix;

        }
        public unsafe static void PaintPolygon(Point[] points, T_Matrix_Binary matrix, byte Color)
        {
            byte* bufer = matrix.Adr;

            byte* current = bufer;
            int Width = matrix.Width;
            int Height = matrix.Height;


            // 그리고자 하는 region(사각형, 다각형, 원등등)을 만든다.
            GraphicsPath gp = new GraphicsPath();
            gp.AddPolygon(points);

            Region rg = new Region(gp);

            // The Bitmap and Graphics exist only because Region.GetHrgn needs a Graphics; nothing
            // is drawn on them.
            Bitmap bm = new Bitmap(Width, Height);
            Graphics gr = Graphics.FromImage(bm);

            // region의 핸들을 얻고,
            IntPtr hRgn = rg.GetHrgn(gr);

            // region의 사각형 영역을 얻는다.
            RectangleF rLimit = gp.GetBounds();

            int y, x;
            // Bounds are truncated to int and Bottom and Right are exclusive, so a box from 2.0 to
            // 5.0 tests rows 2, 3 and 4.
            for(y = (int)rLimit.Top /*점찍힌 곳의 시작*/; y < (int)rLimit.Bottom /*점찍힌 곳의 끝*/; y++)
            {
                if(y >= 0 && y < Height)
                {
                    // The row pointer starts at the box's left column even when that column is
                    // negative. It is dereferenced only when x is inside the image, and advancing
                    // it for every x keeps it on column x.
                    current = bufer + y * Width + (int)rLimit.Left;

                    for(x = (int)rLimit.Left; x < (int)rLimit.Right; x++)
                    {
                        if(x >= 0 && x < Width) // 이미지 안에 있는 점
                        {
                            if(PtInRegion(hRgn, x, y) != 0)
                            {
                                *current = Color;
                            }
                        }
                        current++;
                    }
                }
            }
            // GetHrgn creates a GDI region handle that the caller must hand back with ReleaseHrgn;
            // disposing the Region alone does not free it.
            rg.ReleaseHrgn(hRgn);
            rg.Dispose();
            gp.Dispose();
            gr.Dispose();
            bm.Dispose();
        }
        /// <summary>
        /// p must hold at least one point, because p[0] is read before any check and outside the
        /// try.
        /// </summary>
        public unsafe static T_Matrix_Binary PaintPolygon_LimitRectangle(Point[] p)
        {
            int minX, minY, maxX, maxY, dx, dy, sizeH, sizeW;
            minX = p[0].X;
            minY = p[0].Y;
            maxX = p[0].X;
            maxY = p[0].Y;
            for(int i = 0; i < p.Length; i++)
            {
                if(minX > p[i].X)
                    minX = p[i].X;
                if(minY > p[i].Y)
                    minY = p[i].Y;

                if(maxX < p[i].X)
                    maxX = p[i].X;
                if(maxY < p[i].Y)
                    maxY = p[i].Y;
            }

            // Example: x from 10 to 20 and y from 5 to 8 shift to 0..10 and 0..3, giving a 10×3
            // matrix. Points on the maximum edges fall on the excluded last column and row.
            dx = -minX;
            dy = -minY;
            Point[] p2 = new Point[p.Length];

            for(int i = 0; i < p.Length; i++)
            {
                p2[i] = new Point(p[i].X + dx, p[i].Y + dy);
            }

            sizeW = maxX - minX;
            sizeH = maxY - minY;

            // A polygon that is flat in either direction returns null.
            if(sizeH < 1 || sizeW < 1)
                return null;

            try
            {
                T_Matrix_Binary matrix = new T_Matrix_Binary(sizeW, sizeH);
                byte* bufer = matrix.Adr;

                byte* current = bufer;
                int Width = matrix.Width;
                int Height = matrix.Height;


                // 그리고자 하는 region(사각형, 다각형, 원등등)을 만든다.
                GraphicsPath gp = new GraphicsPath();
                gp.AddPolygon(p2);

                Region rg = new Region(gp);

                Bitmap bm = new Bitmap(sizeW, sizeH);
                Graphics gr = Graphics.FromImage(bm);

                //// region의 핸들을 얻고,
                IntPtr hRgn = rg.GetHrgn(gr);

                //// region의 사각형 영역을 얻는다.
                RectangleF rLimit = gp.GetBounds();

                int y, x;
                for(y = (int)rLimit.Top /*점찍힌 곳의 시작*/; y < (int)rLimit.Bottom /*점찍힌 곳의 끝*/; y++)
                {
                    if(y >= 0 && y < Height)
                    {
                        current = bufer + y * Width + (int)rLimit.Left;

                        for(x = (int)rLimit.Left; x < (int)rLimit.Right; x++)
                        {
                            if(x >= 0 && x < Width) // 이미지 안에 있는 점
                            {
                                if(PtInRegion(hRgn, x, y) != 0)
                                {
                                    *current = TRUE;
                                }
                            }
                            current++;
                        }

                    }
                }
                rg.ReleaseHrgn(hRgn);
                rg.Dispose();
                gp.Dispose();
                gr.Dispose();
                bm.Dispose();

                return matrix;
            }
            catch
            {
                // Any failure while allocating or painting yields null instead of an exception.
                return null;
            }
        }
    }
}
