/*
 * Labels the 8-connected objects of a binary image (pixels of 255) and measures each one into a
 * T_ObjectsList. Each SearchObjects overload copies the matrix, points the shared pointer fields
 * at that working copy, the original and any gray or color image, and scans in raster order.
 * searchobj walks one object with a stack. Along the way testPoint pushes neighbours and flags
 * edge pixels, IsEdge tests edges against the original, and Calculate_MBB uses the sine and cosine
 * tables to find a rotated bounding box. A bit set picks the measures. Because these fields are
 * shared, calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
namespace ImageLib.Classes.Binary_Image
{
    public class T_SearchObj
    {
        Stack<Point> m_stack;
        /// <summary>
        /// calculate the MBB of objects
        /// </summary>
        bool bol_mbb;
        /// <summary>
        /// Edge pixel coordinates that testPoint gathers for Calculate_MBB while bol_mbb is set. An
        /// edge pixel is added once for each visited neighbour, so repeats occur, and they leave
        /// the extents unchanged.
        /// </summary>
        List<int> edge_x, edge_y;
        /// <summary>
        /// Tables of 360 entries indexed by whole degrees, rebuilt for each object that asks for a
        /// bounding box.
        /// </summary>
        double[] _sin;
        double[] _cos;
        int Lenght;
        int W, H;
        /// <summary>
        /// start points to the working copy, which searches clear as they go. Ostart points to the
        /// caller's matrix, which is read for edge tests. Gstart and RGBStart point to the gray and
        /// 4-byte-per-pixel color images, or are null when those are absent.
        /// </summary>
        unsafe byte* start = null;
        unsafe byte* Ostart = null;
        unsafe byte* Gstart = null;
        unsafe byte* RGBStart = null;
        /// <summary>
        /// Computes the 8-neighborhood SQR2 distance of binary objects
        /// </summary>
        double SQR2 = Math.Sqrt(2);
        unsafe public T_SearchObj()
        {
            m_stack = new Stack<Point>();
        }
        ~T_SearchObj()
        {
            m_stack.Clear();
            m_stack = null;
        }
        /// <summary>
        /// Fixed selection 47 = 1+2+4+8+32 gives area, perimeter, extents, centroid and average
        /// gray. RGBStart is not reset here, but none of these bits read it.
        /// </summary>
        unsafe public T_ObjectsList SearchObjects(T_Matrix_Binary matrix, T_Matrix_Gray orginmatrix)
        {
            T_ObjectsList objects = new T_ObjectsList();
            T_Matrix_Binary M1 = new T_Matrix_Binary(matrix);

            Gstart = orginmatrix.Adr;
            Lenght = matrix.Lenght;
            start = M1.Adr;
            Ostart = matrix.Adr;
            W = matrix.Width;
            H = matrix.Height;

            byte* matrixstart = start;

            int selectvar = 47;

            // Raster scan of the working copy. Each 255 still present starts a new object, and
            // searchobj clears all of that object's pixels, so every object is reported once, in
            // the order of its first pixel row by row. That first pixel lies in the object's
            // topmost row and is leftmost within it.
            for (int j = 0; j < H; j++)
            {
                for (int i = 0; i < W; i++)
                {
                    if (*matrixstart == 255)
                    {
                        objects.Add(searchobj(i, j, selectvar));
                    }
                    matrixstart++;
                }
            }
            M1.Dispose();
            M1 = null;
            return objects;
        }
        /// <summary>
        /// Same scan with a caller-chosen bit set; with RGBStart null, the color bits yield no
        /// lists.
        /// </summary>
        unsafe public T_ObjectsList SearchObjects(T_Matrix_Binary matrix, T_Matrix_Gray orginmatrix, int SelectVarible)
        {
            T_ObjectsList objects = new T_ObjectsList();
            T_Matrix_Binary M1 = new T_Matrix_Binary(matrix);

            Gstart = orginmatrix.Adr;
            RGBStart = null;
            Lenght = matrix.Lenght;
            start = M1.Adr;
            Ostart = matrix.Adr;
            W = matrix.Width;
            H = matrix.Height;

            byte* matrixstart = start;

            for (int j = 0; j < H; j++)
            {
                for (int i = 0; i < W; i++)
                {
                    if (*matrixstart == 255)
                    {
                        objects.Add(searchobj(i, j, SelectVarible));
                    }
                    matrixstart++;
                }
            }
            M1.Dispose();
            M1 = null;
            return objects;
        }
        /// <summary>
        /// Also reads color from rgb_matrix, which is indexed at 4 bytes per pixel with matrix's
        /// width, so it must match matrix in width and height.
        /// </summary>
        unsafe public T_ObjectsList SearchObjects(T_Matrix_Binary matrix, T_Matrix_Gray orginmatrix, T_Matrix_RGB rgb_matrix, int SelectVarible)
        {
            T_ObjectsList objects = new T_ObjectsList();
            T_Matrix_Binary M1 = new T_Matrix_Binary(matrix);

            Gstart = orginmatrix.Adr;
            RGBStart = rgb_matrix.Adr;
            Lenght = matrix.Lenght;
            start = M1.Adr;
            Ostart = matrix.Adr;
            W = matrix.Width;
            H = matrix.Height;

            byte* matrixstart = start;

            for (int j = 0; j < H; j++)
            {
                for (int i = 0; i < W; i++)
                {
                    if (*matrixstart == 255)
                    {
                        objects.Add(searchobj(i, j, SelectVarible));
                    }
                    matrixstart++;
                }
            }
            M1.Dispose();
            M1 = null;
            return objects;
        }

        /// <summary>
        /// Fixed selection 15 = 1+2+4+8 gives area, perimeter, extents and centroid, none of which
        /// need a gray image.
        /// </summary>
        unsafe public T_ObjectsList SearchObjects(T_Matrix_Binary matrix)
        {
            T_ObjectsList objects = new T_ObjectsList();
            T_Matrix_Binary M1 = new T_Matrix_Binary(matrix);

            Gstart = null;
            Lenght = matrix.Lenght;
            start = M1.Adr;
            Ostart = matrix.Adr;
            W = matrix.Width;
            H = matrix.Height;

            byte* matrixstart = start;
            int selectvar = 15;
            for (int j = 0; j < H; j++)
            {
                for (int i = 0; i < W; i++)
                {
                    if (*matrixstart == 255)
                    {
                        objects.Add(searchobj(i, j, selectvar));
                    }
                    matrixstart++;
                }
            }
            M1.Dispose();
            M1 = null;
            return objects;
        }
        /// <summary>
        /// Walks the 8-connected object containing (x, y), collects the measures chosen by
        /// SelectVarible, and returns them in a new T_Object.
        /// </summary>
        unsafe private T_Object searchobj(int x, int y, int SelectVarible)
        {
            #region  select variable section
            bool area = false;
            bool perimeter = false;
            bool center = false;
            bol_mbb = false;
            bool averagecolor = false;
            bool centroid = false;
            bool orientation = false;
            bool xarray = false;
            bool yarray = false;
            bool gray = false;
            bool red = false;
            bool green = false;
            bool blue = false;

            bool minor = false;
            bool major = false;
            // Bits: 1 area, 2 perimeter, 4 min/max extents, 8 centroid, 16 bounding box, 32
            // average gray, 64 gray list, 256 or 512 axes plus orientation and centroid, 1024
            // orientation and centroid, 2048/4096 x/y lists, 8192/16384/32768 red/green/blue
            // lists. Bit 128 is not read.
            if ((SelectVarible &     (1)) == 1)
            {
                area = true;
            }
            if ((SelectVarible &     (2)) == 2)
            {
                perimeter = true;
            }
            if ((SelectVarible &     (4)) == 4)
            {
                center = true;
            }
            if ((SelectVarible &    (16)) == 16)
            {
                bol_mbb = true;
            }

            if ((SelectVarible &   (256)) == 256 || (SelectVarible & 512) == 512)
            {
                minor = true;
                major = true;
                centroid = true;
                orientation = true;
            }
            if ((SelectVarible &    (32)) == 32)
            {
                averagecolor = true;
            }
            if ((SelectVarible &     (8)) == 8)
            {
                centroid = true;
            }
            if ((SelectVarible &  (1024)) == 1024)
            {
                orientation = true;
                centroid = true;
            }
            if ((SelectVarible &  (2048)) == 2048)
            {
                xarray = true;
            }
            if ((SelectVarible &  (4096)) == 4096)
            {
                yarray = true;
            }

            if ((SelectVarible &    (64)) == 64)
            {
                gray = true;
            }



            if ((SelectVarible &  (8192)) == 8192)
            {
                red = true;
            }
            if ((SelectVarible & (16384)) == 16384)
            {
                green = true;
            }
            if ((SelectVarible & (32768)) == 32768)
            {
                blue = true;
            }
            #endregion

            List<string> strx = null, stry = null, grayst = null, redst = null, greenst = null, bluest = null;

            // The tables and edge lists are rebuilt for each object, so edge points from one
            // object never enter another object's box.
            if (bol_mbb)
            {
                edge_x = new List<int>();
                edge_y = new List<int>();
                _cos = CosTable(360);
                _sin = SinTable(360);
            }

            if (xarray)
                strx = new List<string>();
            if (yarray)
                stry = new List<string>();


            if (gray)
                grayst = new List<string>();


            if (red)
                redst = new List<string>();
            if (green)
                greenst = new List<string>();
            if (blue)
                bluest = new List<string>();

            long sumx, sumy;
            double S = 0;
            double SXX = 0, SYY = 0, SXY = 0;

            // startpoint indexes the color image at 4 bytes per pixel; ArrayMatrix indexes the
            // 1-byte images.
            int selectedpointnumber, startpoint = (y * W + x) * 4, ArrayMatrix = y * W + x;
            int firstpoint = ArrayMatrix;
            int xmax, xmin, ymin, ymax;

            double sumofgray = 0;
            double perimeterLength = 0;
            int pixelCount = 0;
            System.Collections.Generic.List<int> xarr = new List<int>();
            System.Collections.Generic.List<int> yarr = new List<int>();

            sumx = 0;
            sumy = 0;
            pixelCount = 0;
            perimeterLength = 0d;

            selectedpointnumber = 0;

            ymin = 0;
            xmax = 0;
            xmin = 0;
            ymax = 0;

            T_Object objects = new T_Object();
            m_stack.Push(new Point(x, y));
            // The seed is cleared before the loop, just as testPoint clears pixels before pushing
            // them, so each pixel is pushed and counted once.
            start[firstpoint] = 0;


            if (center)
            {
                ymax = y;
                xmax = x;

                ymin = y;
                xmin = x;
            }
            while (m_stack.Count > 0)
            {
                selectedpointnumber = 0;
                // pixelCount counts pops and therefore pixels, and it is at least 1 once the loop
                // ends.
                ++pixelCount;
                Point P = m_stack.Pop();

                x = P.X;
                y = P.Y;
                ArrayMatrix = y * W + x;
                startpoint = (y * W + x) * 4;

                if (averagecolor && Gstart != (byte*)0)
                    sumofgray = sumofgray + Gstart[ArrayMatrix];
                if (xarray)
                    strx.Add(x.ToString());
                if (yarray)
                    stry.Add(y.ToString());

                if (gray && Gstart != (byte*)0)
                    grayst.Add(((Gstart)[ArrayMatrix]).ToString());

                // Color bytes sit in blue, green, red order at offsets 0, 1 and 2.
                if (red && RGBStart != (byte*)0)
                    redst.Add(((*(RGBStart + startpoint + 2))).ToString());
                if (green && RGBStart != (byte*)0)
                    greenst.Add(((*(RGBStart + startpoint + 1))).ToString());
                if (blue && RGBStart != (byte*)0)
                    bluest.Add(((*(RGBStart + startpoint))).ToString());

                if (center)
                {
                    if (xmin > x)
                        xmin = x;
                    if (ymin > y)
                        ymin = y;

                    if (xmax < x)
                        xmax = x;
                    if (ymax < y)
                        ymax = y;
                }

                if (centroid)
                {
                    sumx += x;
                    sumy += y;
                }
                #region  Array -> X , Array -> Y
                if (orientation)
                {
                    xarr.Add(x);
                    yarr.Add(y);
                }
                #endregion

                // Each neighbour test pushes unvisited object pixels and returns 1 if the
                // neighbour is an edge pixel of the original image. Diagonal hits weigh 10 and
                // side hits weigh 2, so the sum encodes both counts; for example, one diagonal and
                // two side edge neighbours give 14.
                if (x > 0 && y > 0)
                    selectedpointnumber += testPoint(x - 1, y - 1) * 10;

                if (x > 0)
                    selectedpointnumber += testPoint(x - 1, y) * 2;

                if (y > 0)
                    selectedpointnumber += testPoint(x, y - 1) * 2;

                if (x < W - 1)
                    selectedpointnumber += testPoint(x + 1, y) * 2;

                if (y < H - 1)
                    selectedpointnumber += testPoint(x, y + 1) * 2;

                if (x < W - 1 && y < H - 1)
                    selectedpointnumber += testPoint(x + 1, y + 1) * 10;

                if (x > 0 && y < H - 1)
                    selectedpointnumber += testPoint(x - 1, y + 1) * 10;

                if (x < W - 1 && y > 0)
                    selectedpointnumber += testPoint(x + 1, y - 1) * 10;

                if (perimeter)
                {
                    // A current pixel on the edge adds 1, so only edge pixels give odd sums. Every
                    // case below is odd, so interior pixels never add length.
                    if (IsEdge(x, y))
                        selectedpointnumber += 1;

                    // Pixels on the image border add 1, whatever their neighbours are.
                    if (x == 0 || x == W - 1 || y == 0 || y == H - 1)
                        perimeterLength++;
                    else
                    {
                        // The sum decodes as 10*diagonal + 2*side + 1. Values 5, 7, 15, 17, 25 and
                        // 27 (two or three side edge neighbours) add 1. Values 13 and 23 (one side
                        // plus one or two diagonals) add (1+√2)/2. Values 21 (two diagonals only)
                        // and 33 (three diagonals, one side) add √2. Any other value adds nothing.
                        switch (selectedpointnumber)
                        {
                            case (5):
                                perimeterLength++;
                                break;
                            case (7):
                                perimeterLength++;
                                break;
                            case (15):
                                perimeterLength++;
                                break;
                            case (17):
                                perimeterLength++;
                                break;
                            case (25):
                                perimeterLength++;
                                break;
                            case (27):
                                perimeterLength++;
                                break;
                            //-----------------------------
                            case (13):
                                perimeterLength = perimeterLength + (1 + SQR2) / 2;
                                break;
                            case (23):
                                perimeterLength = perimeterLength + (1 + SQR2) / 2;
                                break;
                            //-----------------------------
                            case (21):
                                perimeterLength = perimeterLength + SQR2;
                                break;
                            case (33):
                                perimeterLength = perimeterLength + SQR2;
                                break;


                        }
                    }
                }
            }
            if (averagecolor)
            {
                // Without a gray image the sum stays 0, so AverageColor becomes 0.
                sumofgray /= pixelCount;
                objects.AverageColor = (byte)Math.Round(sumofgray);
            }
            if (area)
            {
                objects.area = pixelCount;
            }
            if (centroid)
            {
                // Integer division truncates: x values 1 and 2 give sumx 3 and a centroid x of 1.
                if (pixelCount != 0)
                    objects.Center = new System.Drawing.Point((int)(sumx / pixelCount), (int)(sumy / pixelCount));
                else
                    objects.Center = new System.Drawing.Point((int)sumx, (int)sumy);
            }


            /// <--- Calculate Major axis Min axis and orintaton <--
            if (orientation || major || minor)
            {
                SYY = 0;
                SXX = 0;
                SXY = 0;
                double xi, yi;
                double Xmean, Ymean;
                int sum_selected_point, i;
                // This block is only reached with orientation set, so xarr and yarr hold every
                // pixel. y is negated so that angles are measured with y pointing up.
                Xmean = (double)sumx / pixelCount;
                Ymean = (double)sumy / pixelCount;
                sum_selected_point = xarr.Count;
                for (i = 0; i < sum_selected_point; i++)
                {

                    xi = xarr[i] - Xmean;
                    yi = -(yarr[i] - Ymean);

                    SXX += xi * xi;
                    SYY += yi * yi;
                    SXY += xi * yi;
                }
                xarr.Clear();
                yarr.Clear();
                // The 1/12 term is the second moment of a unit square about its center, so each
                // pixel counts as an area rather than a point. Example: a horizontal run of three
                // pixels gives SXX = 2/3 + 1/12 = 0.75, SYY ≈ 0.083 and SXY = 0.
                SXX = SXX / pixelCount + (1.0 / 12.0);
                SYY = SYY / pixelCount + (1.0 / 12.0);
                SXY /= pixelCount;
            }
            if (orientation)
            {
                double a = 0, b = 0;
                // Orientation is the major-axis angle in degrees, between -90 and 90. The run of
                // three gives a = 0 and b ≈ 1.33, so 0. A vertical run gives b = 0, so a/b is
                // infinite and atan yields 90. Equal SXX and SYY with SXY 0 make both a and b 0,
                // which gives orientation 0.
                if (SYY > SXX)
                {
                    a = SYY - SXX + Math.Sqrt(((SYY - SXX) * (SYY - SXX)) + ((2 * SXY) * (2 * SXY)));
                    b = 2 * SXY;
                }
                else
                {
                    a = 2 * SXY;
                    b = SXX - SYY + Math.Sqrt(((SXX - SYY) * (SXX - SYY)) + ((2 * SXY) * (2 * SXY)));
                }
                if (a == 0 && b == 0)
                    objects.Orientation = 0;
                else
                    objects.Orientation = (180 * Math.Atan(a / b) / Math.PI);
            }
            /// <--- MAJOR don MINOR <--
            if (major || minor)
            {
                // These are the axes of the ellipse with the same second moments. For the run of
                // three, S ≈ 0.667, so major = 2√2·√1.5 ≈ 3.46 and minor = 2√2·√0.167 ≈ 1.15.
                S = Math.Sqrt(((SXX - SYY) * (SXX - SYY)) + ((2 * SXY) * ((2 * SXY))));
                objects.MajorAxisLength = 2 * Math.Sqrt(2) * Math.Sqrt(SXX + SYY + S);
                objects.MinorAxisLength = 2 * Math.Sqrt(2) * Math.Sqrt(SXX + SYY - S);
            }
            if (perimeter)
            {
                // A lone interior pixel matches no case and keeps perimeterLength at 0, so it
                // falls back to pixelCount, which is 1.
                if (perimeterLength == 0)
                    perimeterLength = pixelCount;
                objects.perimeter = perimeterLength;
            }
            if (bol_mbb)
            {
                objects.MBB = Calculate_MBB();
            }

            // ArrMatrix points at the caller's matrix buffer itself, so it is only usable while
            // that matrix lives.
            objects.ArrMatrix = Ostart;
            objects.Matrix_Height = H;
            objects.Matrix_Width = W;


            objects.StartPoint = firstpoint;
            // Turns the seed index back into coordinates: W = 10 and index 23 give (3, 2).
            objects.StartPoint2 = new Point(firstpoint % W, firstpoint / W);
            if (gray)
                objects.Gray = grayst;
            if (red)
                objects.Red = redst;
            if (green)
                objects.Green = greenst;
            if (blue)
                objects.Blue = bluest;
            if (xarray)
                objects.X = strx;
            if (yarray)
                objects.Y = stry;

            if (center)
            {
                objects.max_y = ymax;
                objects.max_x = xmax;
                objects.min_y = ymin;
                objects.min_x = xmin;
            }
            return objects;

        }
        /// <summary>
        /// An object pixel is an edge if it lies on the image border or has a background side
        /// neighbour in Ostart. The border test comes first so that the ±1 and ±W reads stay in
        /// bounds.
        /// </summary>
        unsafe private bool IsEdge(int x, int y)
        {

            int ArrayMatrix = y * W + x;

            if (x == 0 || x == W - 1 || y == 0 || y == H - 1) return true;
            if (*(Ostart + ArrayMatrix + 1) == 0) return true;
            if (*(Ostart + ArrayMatrix - 1) == 0) return true;
            if (*(Ostart + ArrayMatrix + W) == 0) return true;
            if (*(Ostart + ArrayMatrix - W) == 0) return true;
            return false;
        }
        /// <summary>
        /// Callers check the x and y bounds before calling. The edge result reads Ostart, which
        /// searches never change, so it does not depend on the order in which pixels are visited.
        /// </summary>
        unsafe private int testPoint(int x, int y)
        {
            int ArrayMatrix = y * W + x;
            if (ArrayMatrix < Lenght && ArrayMatrix >= 0)
            {
                byte* p = start + ArrayMatrix;
                if (*(p) == 255)
                {
                    *(p) = 0;
                    m_stack.Push(new Point(x, y));
                }
                if ((Ostart[ArrayMatrix] == 255) && (IsEdge(x, y)))
                {
                    if (bol_mbb)
                    {
                        edge_x.Add(x);
                        edge_y.Add(y);
                    }
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Rotates the edge points by 0, 2, ..., 178 degrees and keeps the angle whose axis-aligned
        /// extents give the smallest area, then recomputes the extents at that angle. length is the
        /// longer side and width the shorter.
        /// </summary>
        private minimum_bounding_box Calculate_MBB()
        {

            double minx = 0, maxx = 0, miny = 0, maxy = 0;
            // With no edge points, as for a single-pixel object, every extent stays 0 and the box
            // is all zeros.
            int S1 = edge_x.Count;
            double px = 0, py = 0;
            //------------------------------
            int theta = 0;
            double minArea = 0;
            //------------------------------
            double area = 0;
            minArea = double.MaxValue;
            for (int i = 0; i < 180; i += 2)
            {
                for (int j = 0; j < S1; j++)
                {
                    px = edge_x[j] * _cos[i] - _sin[i] * edge_y[j];
                    py = edge_y[j] * _cos[i] + _sin[i] * edge_x[j];

                    if (j == 0)
                    {
                        minx = px;
                        miny = py;
                        maxx = px;
                        maxy = py;
                    }
                    else
                    {
                        if (minx > px)
                            minx = px;
                        if (maxx < px)
                            maxx = px;

                        if (miny > py)
                            miny = py;
                        if (maxy < py)
                            maxy = py;
                    }
                }
                area = Math.Abs(maxy - miny) * Math.Abs(maxx - minx);
                if (minArea > area)
                {
                    minArea = area;
                    theta = i;
                }
            }
            //----------------------------------------------
            int ii;
            for (ii = 0; ii < S1; ii++)
            {
                px = edge_x[ii] * _cos[theta] - _sin[theta] * edge_y[ii];
                py = edge_y[ii] * _cos[theta] + _sin[theta] * edge_x[ii];

                if (ii == 0)
                {
                    minx = px;
                    miny = py;
                    maxx = px;
                    maxy = py;
                }
                else
                {
                    if (minx > px)
                        minx = px;
                    if (maxx < px)
                        maxx = px;

                    if (miny > py)
                        miny = py;
                    if (maxy < py)
                        maxy = py;
                }
            }

            double length = Math.Max(Math.Abs(maxy - miny), Math.Abs(maxx - minx));
            double width = Math.Min(Math.Abs(maxy - miny), Math.Abs(maxx - minx));

            // The corners are the four extent combinations rotated with table index 180 - theta,
            // then rounded and made non-negative. theta 0 uses index 180, which is still inside
            // the 360-entry tables.
            theta = 180 - theta;

            int o_rx1 = (int)Math.Abs((Math.Round((minx * _cos[theta] - (_sin[theta] * miny)))));
            int o_ry1 = (int)Math.Abs((Math.Round((miny * _cos[theta] + (_sin[theta] * minx)))));

            int o_rx2 = (int)Math.Abs((Math.Round((minx * _cos[theta] - (_sin[theta] * maxy)))));
            int o_ry2 = (int)Math.Abs((Math.Round((maxy * _cos[theta] + (_sin[theta] * minx)))));

            int o_rx3 = (int)Math.Abs((Math.Round((maxx * _cos[theta] - (_sin[theta] * maxy)))));
            int o_ry3 = (int)Math.Abs((Math.Round((maxy * _cos[theta] + (_sin[theta] * maxx)))));

            int o_rx4 = (int)Math.Abs((Math.Round((maxx * _cos[theta] - (_sin[theta] * miny)))));
            int o_ry4 = (int)Math.Abs((Math.Round((miny * _cos[theta] + (_sin[theta] * maxx)))));
            //---------------------------

            minimum_bounding_box model = new minimum_bounding_box();

            model.x1 = o_rx1;
            model.x2 = o_rx2;
            model.x3 = o_rx3;
            model.x4 = o_rx4;

            model.y1 = o_ry1;
            model.y2 = o_ry2;
            model.y3 = o_ry3;
            model.y4 = o_ry4;
            model.Width = width;
            model.length = length;

            return model;
        }
        /// <summary>
        /// Entry i holds the sine of i degrees; the angle passes through float before the call.
        /// </summary>
        private double[] SinTable(int size)
        {
            double[] outvalue = new double[size];
            double alfa = Math.PI / 180.0;
            for (int i = 0; i < size; i++)
            {
                outvalue[i] = Math.Sin((((float)i) * alfa));
            }
            return outvalue;
        }
        /// <summary>
        /// Cosine counterpart of SinTable, with the same indexing.
        /// </summary>
        private double[] CosTable(int size)
        {
            double[] outvalue = new double[size];
            double alfa = Math.PI / 180.0;
            for (int i = 0; i < size; i++)
            {
                outvalue[i] = Math.Cos((((float)i) * alfa));
            }
            return outvalue;
        }
    }
}
