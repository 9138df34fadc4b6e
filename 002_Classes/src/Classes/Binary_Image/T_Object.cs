/*
 * Holds the measurements of one object found in a binary image, together with its bounding limits
 * min_x..max_y. The width, height and box-centre properties are computed from those limits on each
 * read.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ImageLib.Classes.Binary_Image
{
    public class T_Object
    {
        public int area;
        public double perimeter;
        public double Orientation;
        public double MajorAxisLength;
        public double MinorAxisLength;
        public Point Center;
        public Point StartPoint2;
        public byte AverageColor;
        public minimum_bounding_box MBB;
        public unsafe byte* ArrMatrix;
        public int Matrix_Width;
        public int Matrix_Height;
        public int StartPoint;
        public int min_x, max_x, min_y, max_y;
        public List<string> Gray, Red, Green, Blue, X, Y;

        public int ObjWidth
        {
            // A plain difference of the limits; for example, min_x 3 and max_x 7 give 4.
            get { return max_x - min_x; }
        }
        public int ObjHeight
        {
            get { return max_y - min_y; }
        }
        public Point CenterRectangel
        {
            // Integer division rounds down; for example, x limits 3 and 8 give a centre x of 5.
            get { return new Point((min_x + max_x) / 2, (min_y + max_y) / 2); }
        }
    }
}
