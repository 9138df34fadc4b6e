/*
 * Finds straight lines in a binary image with a Hough transform over 180 one-degree angles. Hough
 * votes every set pixel into an angle × distance accumulator and keeps, for each cell, the pixels
 * that voted for it. It scales the used distance range into a 0–255 gray image, thresholds that
 * image and groups its bright regions with T_SearchObj. For each region the brightest cell gives
 * the line's angle, distance, slope and intercept, and GetLineBound picks two end pixels from that
 * cell's voters. The records are appended to DataList, and the gray accumulator image is returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


using ImageLib.Classes.Binary_Image;
using ImageLib.Classes.Binary_Image.Thresholds;

namespace ImageLib.Classes.Binary_Image.Morphology_Detection
{
    public class T_HoughTransformation_LineDetecion
    {
        /// <summary>
        /// Holds the sine of each whole degree from 0 to size−1, converted to radians. CosTable
        /// does the same for cosine, so index theta is the angle in degrees.
        /// </summary>
        private static double[] SinTable(int size)
        {
            double[] sin = new double[size];
            const double rad = Math.PI / 180;
            for (int theta = 0; theta < size; theta++)
                sin[theta] = Math.Sin(theta * rad);
            return sin;
        }
        private static double[] CosTable(int size)
        {
            double[] cos = new double[size];
            const double rad = Math.PI / 180;
            for (int theta = 0; theta < size; theta++)
                cos[theta] = Math.Cos(theta * rad);
            return cos;
        }				
        public static T_Matrix_Gray Hough(T_Matrix_Binary bin, ref List<T_HoughTransformation_LineData> DataList, int Threshold)
        {
            int w = bin.Width;
            int h = bin.Height;
            int cx = w / 2;
            int cy = h / 2;
            int max = (Math.Max(w, h));
            // d bounds any pixel's distance from the image centre, since sqrt(2)·max(w, h) is at
            // least the diagonal. For a 100×50 image, max is 100 and d is 141, which gives 282
            // distance slots.
            int d = (int)((Math.Sqrt(2) * max));
            int res = 180;
            double rad = Math.PI / res;
            // For each (theta, r) cell, this holds the pixels that voted for it. An entry is
            // created on the first vote, so cells with no votes stay null.
            PointStructure[,] points = new PointStructure[res, d * 2];
            
            int[,] houghData = new int[res, d * 2];
            unsafe
            {
                byte* start = bin.Adr;
                byte* ptr = start;
                int end = bin.Lenght - 1;
                int houghMax = 0;
                int votes = 0;
                double[] sin = SinTable(res);
                double[] cos = CosTable(res);
                // minr starts at the top and maxr at 0, so the first vote sets both. Together they
                // bound the rows kept in the output image.
                int minr = d * 2;
                int maxr = 0;
                int r = 0;
                for (int y = 0; y < h; y++)
                {
                    for (int x = 0; x < w; x++)
                    {
                        if (*ptr != 0)
                        {
                            for (int theta = 0; theta < res; theta++)
                            {
                                // Uses the normal form r = x·cosθ + y·sinθ, with x and y measured
                                // from the image centre and rounded to the nearest slot. Adding d
                                // shifts the range −d..d to 0..2d.
                                r = (int)Math.Round((((x - cx) * cos[theta]) + ((y - cy) * sin[theta])));
                                r += d;

                                if ((r >= 0) && (r < 2 * d))
                                {
                                    votes = ++houghData[theta, r];
                                    if (points[theta, r] == null)
                                        points[theta, r] = new PointStructure();
                                    points[theta, r].list.Add(new Point(x, y));

                                    if (houghMax < votes)
                                        houghMax = votes;
                                    if (votes != 0)
                                    {
                                        if (r < minr)
                                            minr = r;
                                        if (r > maxr)
                                            maxr = r;
                                    }
                                }
                            }
                        }
                        ptr++;
                    }
                }
                if (houghMax == 0)
                    minr = maxr = d; // no set pixel: one blank row at r = 0

                // The image has one column per degree (180) and one row per distance from minr to
                // maxr. Image row i therefore stands for accumulator slot i + minr.
                T_Matrix_Gray hough = new T_Matrix_Gray(res, (maxr - minr) + 1, 0);
                byte* adrHough = hough.Adr;
                byte* adrHoughStart = adrHough;

                // This scales the strongest cell to 255; Max(…, 1) keeps the divisor non-zero when
                // nothing voted. With houghMax 40 the factor is 6.375, and a 20-vote cell becomes
                // 128 after rounding.
                double koHo = (((double)(255)) / ((double)(Math.Max(houghMax, 1))));
                for (int r1 = minr; r1 <= maxr; r1++)
                {
                    for (int theta = 0; theta < res; theta++)
                    {
                        *adrHough = (byte)(Math.Round((((double)houghData[theta, r1]) * koHo)));
                        adrHough++;
                    }
                }

                // Binarises the scaled accumulator at Threshold. SearchObjects then groups the set
                // cells into objects and takes their gray values from hough; the binary copy is
                // freed once the objects are found.
                T_Matrix_Binary houghBinary = T_GrayThreshold.GrayThreshold(hough, (byte)Threshold, 255);
                T_SearchObj so = new T_SearchObj();
                int selectvar = 0x1840;
                T_ObjectsList ol = so.SearchObjects(houghBinary, hough, selectvar);
                houghBinary.Dispose();


                 int maxGray = 0;
                 int maxX = 0;
                 int maxY = 0;
                 byte gray;
                 double m = 0;
                 double b = 0;


                 int x1 = 0;
                 int x2 = 0;
                 int y1 = 0;
                 int y2 = 0;

                for (int obj = 0; obj < ol.Count; obj++ )
                {
                    maxGray = 0;
                    maxX = 0;
                    maxY = 0;
                    // Object pixels come back as string lists, which are parsed here. The
                    // brightest pixel wins, and on ties the first one is kept. X is the angle
                    // column and Y the row within the cropped range.
                    for (int i = 0; i < ol[obj].X.Count; i++)
                    {
                        gray = byte.Parse(ol[obj].Gray[i]);
                        if (gray > maxGray)
                        {
                            maxGray = gray;
                            maxX = int.Parse(ol[obj].X[i]);
                            maxY = int.Parse(ol[obj].Y[i]);
                        }
                    }
                    // From x·cosθ + y·sinθ = r, the slope is −cosθ/sinθ and the intercept is
                    // r/sinθ, with r = maxY + minr − d, in centre-based coordinates. At θ = 0, sin
                    // is 0, so the double division gives infinity or NaN instead of throwing.
                    m = -cos[maxX] / sin[maxX];
                    b = (maxY + minr - d) / sin[maxX];
                    // points is indexed by the absolute slot, so the cropped row is shifted back
                    // by minr.
                    GetLineBound(points[maxX, maxY + minr], ref x1, ref x2, ref y1, ref y2);
                    DataList.Add(new T_HoughTransformation_LineData(maxY, maxX, m, b, maxGray, x1, x2, y1, y2));
                }

                return hough;
            }
        }

        /// <summary>
        /// Picks the two extreme voters of one Hough cell as the end points of a segment. If every
        /// point shares one X, the extremes are taken by Y; otherwise they are taken by X. On ties
        /// the earliest point is kept, and a single point gives the same pixel for both ends. A
        /// null cell leaves the four outputs untouched.
        /// </summary>
        private static void GetLineBound(PointStructure list, ref int x1, ref int x2, ref int y1, ref int y2)
        {
            if (list != null)
            {
                int minX = list.list[0].X;
                int maxX = list.list[0].X;
                int minY = list.list[0].Y;
                int maxY = list.list[0].Y;

                int takeMin = 0;
                int takeMax = 0;

                bool isVertical = true;
                for (int i = 0; i < list.list.Count - 1; i++)
                {
                    if (list.list[i].X != list.list[i + 1].X)
                    {
                        isVertical = false;
                        break;
                    }
                }

                if (!isVertical)
                {
                    for (int i = 1; i < list.list.Count; i++)
                    {
                        if (list.list[i].X < minX)
                        {
                            minX = list.list[i].X;
                            takeMin = i;
                        }
                        if (list.list[i].X > maxX)
                        {
                            maxX = list.list[i].X;
                            takeMax = i;
                        }
                    }
                }
                else
                {
                    for (int i = 1; i < list.list.Count; i++)
                    {
                        if (list.list[i].Y < minY)
                        {
                            minY = list.list[i].Y;
                            takeMin = i;
                        }
                        if (list.list[i].Y > maxY)
                        {
                            maxY = list.list[i].Y;
                            takeMax = i;
                        }
                    }

                }
                x1 = list.list[takeMin].X;
                y1 = list.list[takeMin].Y;
                x2 = list.list[takeMax].X;
                y2 = list.list[takeMax].Y;
            }

        }
    }

    
}
