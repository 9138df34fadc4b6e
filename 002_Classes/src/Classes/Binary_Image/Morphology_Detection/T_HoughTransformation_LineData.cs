/*
 * Two plain data holders with public fields: one keeps nine values set once by its constructor,
 * including two end points, and the other wraps a list of points that starts empty.
 */
using System.Collections.Generic;
using System.Drawing;
using ImageLib.Classes;

namespace ImageLib.Classes.Binary_Image.Morphology_Detection
{
    public class T_HoughTransformation_LineData
    {
        public int RO;
        public int Deta;
        public double a;
        public double b;
        public int density;
        public int x1;
        public int x2;
        public int y1;
        public int y2;
        /// <summary>
        /// Arguments arrive as x1, x2, y1, y2, not as coordinate pairs, so callers pass both x
        /// values first.
        /// </summary>
        public T_HoughTransformation_LineData(int RO, int Deta, double a, double b, int density, int x1, int x2, int y1, int y2)
        {
            this.RO = RO;
            this.Deta = Deta;
            this.a = a;
            this.b = b;
            this.density = density;
            this.x1 = x1;
            this.x2 = x2;
            this.y1 = y1;
            this.y2 = y2;
        }
    }
    public class PointStructure
    {
        public List<Point> list;
        public PointStructure()
        {
            this.list = new List<Point>();
        }
        /// <summary>
        /// Runs only when the garbage collector finalizes the object, at no fixed time; a null list
        /// is skipped.
        /// </summary>
        ~PointStructure()
        {
            if (list != null)
            {
                list.Clear();
                list = null;
            }
        }
    }
}
