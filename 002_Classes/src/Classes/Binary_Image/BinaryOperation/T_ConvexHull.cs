/*
 * Computes convex hulls of the white (255) pixels of a binary matrix and draws the hull edges as
 * thick lines into a new matrix. It can make one hull per 8-connected object or one hull over all
 * white pixels. The point set sits in the points field. CalculateConvexHull splits it by the line
 * through the extreme-X points, and divid then recurses quickhull-style on each side, appending
 * hull edges to segments. Draw stamps those edges with T_DrawLine.DrawLineVoid. Per-object work
 * uses CalculatePoints, an explicit-stack flood fill that recolours visited pixels, so the fields
 * are shared scratch state between calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_ConvexHull
    {
        private const byte FALSE = 0;
        private const byte TRUE = 255;
        private int W, H;
        /// <summary>
        /// Base address of the matrix being flood-filled; set by CalculatePoints and read by
        /// testPoint.
        /// </summary>
        private unsafe byte* start;
        private int Lenght;
        /// <summary>
        /// Pixel value of the object being filled, taken from the seed pixel; testPoint pushes only
        /// neighbours still holding it.
        /// </summary>
        private byte objectValue;
        /// <summary>
        /// Reused work stack for the flood fill, cleared at the start of every fill.
        /// </summary>
        private Stack<Point> m_stack;

        /// <summary>
        /// Current point set; divid and MaxArea refer to points by index into this list, so it must
        /// not change during a hull calculation.
        /// </summary>
        List<Point> points;
        /// <summary>
        /// Hull edges produced by the last CalculateConvexHull call, consumed by Draw.
        /// </summary>
        List<Segment> segments;

        public unsafe T_ConvexHull()
        {
            this.m_stack = new Stack<Point>();
            this.start = null;
            this.Lenght = 0;
            this.objectValue = 0;

            this.points = new List<Point>();
            this.segments = new List<Segment>(); 
        }

        ~T_ConvexHull()
        {
            m_stack.Clear();
            m_stack = null;
        }


        /// <summary>
        /// Twice the signed area of triangle p1,p2,p3; the sign tells on which side of the line
        /// p1→p2 the point p3 lies, and zero means collinear. Example: (0,0),(4,0),(0,3) gives
        /// 0+0+12-0-0-0 = 12.
        /// </summary>
        private int Determinate(Point p1, Point p2, Point p3)
        {
            return p1.X * p2.Y + p3.X * p1.Y + p2.X * p3.Y - p3.X * p2.Y - p2.X * p1.Y - p1.X * p3.Y;
        }
        /// <summary>
        /// Returns the position within points_i (not the index into points) of the point farthest
        /// from line p1-p2, measured by |Determinate|. The first maximum wins on ties, and an empty
        /// list yields 0.
        /// </summary>
        private int MaxArea(Point p1, Point p2, List<int> points_i)
        {
            if (points_i.Count > 0)
            {
                int max = 0, imax = 0;
                int det = 0;
                for (int i = 0; i < points_i.Count; i++)
                {
                    det = Math.Abs(this.Determinate(p1, p2, points[points_i[i]]));
                    if (max < det)
                    {
                        max = det;
                        imax = i;
                    }
                }
                return imax;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Picks the index of the smallest X (ties: smaller Y) and the largest X (ties: larger Y);
        /// both are surely hull vertices. An empty list leaves both indices at 0.
        /// </summary>
        private PointInit calc2Point()
        {
            int minX = 0, maxX = 0;
            int imin = 0, imax = 0;
            for (int i = 0; i < points.Count; i++)
            {
                if (i == 0)
                {
                    minX = points[i].X;
                    imin = 0;
                    maxX = points[i].X;
                    imax = 0;
                }
                else
                {
                    if (minX > points[i].X || (minX == points[i].X && points[imin].Y > points[i].Y))
                    {
                        minX = points[i].X;
                        imin = i;
                    }
                    if (maxX < points[i].X || (maxX == points[i].X && points[imax].Y < points[i].Y))
                    {
                        maxX = points[i].X;
                        imax = i;
                    }
                }
            }

            PointInit p = new PointInit();
            p.MinIndex = imin;
            p.MaxIndex = imax;

            return p;
        }
        /// <summary>
        /// Quickhull step for chord p1→p2 with candidates ps lying on its positive side. The
        /// farthest point p splits the chord into p1→p and p→p2. Candidates inside triangle p1,p,p2
        /// fall into neither sublist and are dropped. A chord with no candidates left becomes a
        /// hull edge.
        /// </summary>
        private void divid(int p1, int p2, List<int> ps)
        {
            if (ps.Count > 0)
            {
                int p = ps[MaxArea(points[p1], points[p2], ps)];
                List<int> ps_s = new List<int>();
                List<int> ps_q = new List<int>();
                for (int i = 0; i < ps.Count; i++)
                {
                    // Only strictly positive determinants qualify, so p itself (determinant 0) and
                    // points on the new chords are not carried further.
                    if (Determinate(points[p1], points[p], points[ps[i]]) > 0)
                    {
                        ps_s.Add(ps[i]);
                    }
                    if (Determinate(points[p], points[p2], points[ps[i]]) > 0)
                    {
                        ps_q.Add(ps[i]);
                    }
                }

                Segment seg;
                if (ps_s.Count > 0)
                {
                    divid(p1, p, ps_s);
                }
                else
                {
                    seg = new Segment();
                    seg.p = points[p1];
                    seg.q = points[p];

                    segments.Add(seg);
                }
                if (ps_q.Count > 0)
                {
                    divid(p, p2, ps_q);
                }
                else
                {
                    seg = new Segment();
                    seg.q = points[p2];
                    seg.p = points[p];

                    segments.Add(seg);
                }


            }
            else
            {
                Segment seg = new Segment();
                seg.p = points[p1];
                seg.q = points[p2];
                segments.Add(seg);
            }
        }
        /// <summary>
        /// Fills segments with the hull of points; an empty point set leaves segments empty.
        /// </summary>
        private void CalculateConvexHull()
        {
            List<int> points_pos = new List<int>();
            List<int> points_neg = new List<int>();

            PointInit c = calc2Point();


            segments.Clear();
            if (points.Count == 0)
                return;

            // Points with determinant above 0 lie on one side of the min→max line; all others,
            // including collinear ones, go to the opposite list.
            for (int i = 0; i < points.Count; i++)
            {
                if (i != c.MaxIndex && i != c.MinIndex)
                {
                    if (this.Determinate(points[c.MinIndex], points[c.MaxIndex], points[i]) > 0)
                    {
                        points_pos.Add(i);
                    }
                    else
                    {
                        points_neg.Add(i);
                    }
                }
            }
            // The second call swaps the endpoints, so the "positive side" test in divid covers the
            // other half.
            divid(c.MinIndex, c.MaxIndex, points_pos);
            divid(c.MaxIndex, c.MinIndex, points_neg);
        }
        
        /// <summary>
        /// Length is the stroke width passed to DrawLineVoid, which throws ArgumentException unless
        /// it is odd.
        /// </summary>
        private void Draw(T_Matrix_Binary bin,int Length)
        {
            for (int i = 0; i < segments.Count; i++)
            {
                Editor.Drawing.T_DrawLine.DrawLineVoid(bin, segments[i].p, segments[i].q, TRUE, Length);
            }
        }


        /// <summary>
        /// Processes each 8-connected object separately and draws all their hulls into one fresh
        /// matrix of the same size.
        /// </summary>
        public unsafe T_Matrix_Binary ConvexHullObjects(T_Matrix_Binary matrix,int DrawLength)
        {
            // Works on a copy because CalculatePoints rewrites object pixels; the caller's matrix
            // stays unchanged.
            T_Matrix_Binary temp = new T_Matrix_Binary(matrix);

            byte* ByteArray = temp.Adr;
            int w = matrix.Width, h = matrix.Height;

            T_Matrix_Binary bin = new T_Matrix_Binary(w, h);

            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    // After an object is collected its pixels hold 255^127 = 128, so the scan
                    // meets only the first pixel of each object as TRUE.
                    if (*(ByteArray) == TRUE)
                    {
                        this.points = this.CalculatePoints(temp, i, j);
                        this.CalculateConvexHull();

                        this.Draw(bin, DrawLength);
                    }

                    ByteArray++;
                }
            }

            temp.Dispose();

            return bin;
        }
        /// <summary>
        /// Treats every white pixel as one point set and draws a single hull; the input matrix is
        /// only read.
        /// </summary>
        public unsafe T_Matrix_Binary ConvexHullImage(T_Matrix_Binary matrix, int DrawLength)
        {
            byte* ByteArray = matrix.Adr;
            int w = matrix.Width, h = matrix.Height;

            T_Matrix_Binary bin = new T_Matrix_Binary(w, h);

            points.Clear();
            for (int j = 0; j < h; j++)
            {
                for (int i = 0; i < w; i++)
                {
                    if (*ByteArray == TRUE)
                    {
                        points.Add(new Point(i, j));
                    }

                    ByteArray++;
                }
            }
            this.CalculateConvexHull();
            this.Draw(bin, DrawLength);

            return bin;
        }


        /// <summary>
        /// Collects the 8-connected object containing (x,y), assuming the buffer is W*H bytes in
        /// row-major order with no padding. A seed pixel of 0 returns null.
        /// </summary>
        private unsafe List<Point> CalculatePoints(T_Matrix_Binary matrix, int x, int y)
        {
            this.W = matrix.Width;
            this.H = matrix.Height;
            int pos = y * W + x;
            this.start = matrix.Adr;
            this.Lenght = matrix.Lenght;

            if (start[pos] == FALSE) return null;

            m_stack.Clear();

            m_stack.Push(new Point(x, y));

            Point p;
            List<Point> points = new List<Point>();

            objectValue = start[pos];
            // Pixels are recoloured when pushed, not when popped, so none is pushed twice.
            // Example: 255 becomes 128, which no longer matches objectValue.
            start[pos] = (byte)(objectValue ^ 127);
            while (m_stack.Count > 0)
            {
                p = m_stack.Pop();
                x = p.X; y = p.Y;

                points.Add(new Point(x, y));

                // The coordinate guards stop neighbours from wrapping across a row edge, which the
                // linear index check in testPoint alone would not catch.
                if (x > 0 && y > 0)
                    this.testPoint(x - 1, y - 1);
                if (x > 0)
                    this.testPoint(x - 1, y);
                if (y > 0)
                    this.testPoint(x, y - 1);
                if (x < W - 1)
                    this.testPoint(x + 1, y);
                if (y < H - 1)
                    this.testPoint(x, y + 1);
                if (x < W - 1 && y < H - 1)
                    this.testPoint(x + 1, y + 1);
                if (x > 0 && y < H - 1)
                    this.testPoint(x - 1, y + 1);
                if (x < W - 1 && y > 0)
                    this.testPoint(x + 1, y - 1);

            }

            return points;
        }

        /// <summary>
        /// Pushes (x,y) if it still holds objectValue, marking it first; the position check keeps
        /// the index inside the buffer.
        /// </summary>
        private unsafe void testPoint(int x, int y)
        {
            int pos = y * W + x;
            if (pos < Lenght && pos >= 0)
            {
                byte* p = start + pos;
                if (*p == objectValue)
                {
                    *p = (byte)(objectValue ^ 127);
                    m_stack.Push(new Point(x, y));
                }
            }
        }




        /// <summary>
        /// Index pair of the two starting extreme points for the hull.
        /// </summary>
        private struct PointInit
        { 
            public int MinIndex;
            public int MaxIndex;
        }
        /// <summary>
        /// One hull edge from p to q; p and q may coincide when the hull is a single point.
        /// </summary>
        private struct Segment
        {
            public Point p;
            public Point q;
        }

    }
}
