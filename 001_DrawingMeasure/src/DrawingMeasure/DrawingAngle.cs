/*
 * Measures the angle at the middle of three points collected by a BaseDraw. Once three points
 * arrive it draws the two arms from the middle point, computes the angle in degrees with GetAngle
 * and stores it in the line set's Data. A label is placed at the center of the points' bounding
 * box, and both are added to the viewer before rendering.
 */
using System;
using System.Windows.Forms;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
    public class DrawAngle
    {


        Viewer m_viewer;
        BaseDraw draw_b;
        public bool Active
        {
            get { return draw_b.Active; }
            set { draw_b.Active = value; }
        }

        int image_index = -1;

        public System.Drawing.Color color = System.Drawing.Color.Blue;

        public DrawAngle(Viewer _viewer)
        {
            m_viewer = _viewer;
            draw_b = new BaseDraw(m_viewer);
            draw_b.Active = true;
            m_viewer.Library.ImageLibs.Add(draw_b.GetImages);
            image_index = (m_viewer.Library.ImageLibs.Count - 1);
            draw_b.AddNewPoint += new AddNewPontHandler(draw_b_AddNewPoint);
        }



        private void draw_b_AddNewPoint()
        {
            if (draw_b.PointCount() == 3)
            {
                System.Drawing.Point[] p = draw_b.GetPoints();
                draw_b.ClearPoint();
                LineLib lines = new LineLib();
                Lable lable = new Lable();
                lines.Add(new Line(p[0], p[1], this.color));
                lines.Add(new Line(p[1], p[2], this.color));
               

                double alpha = GetAngle(p);
                lines.Data.Number1 = alpha;
                lines.Data.Tag = "Angle";
                lable.Text = alpha.ToString()+'°';
                lable.TextColor = DefaultSettings.DefaultFontColor;
                lable.ChangeFont(DefaultSettings.DefaultFont);
               
                lines.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);
        

                int minx = Math.Min(Math.Min(p[0].X, p[1].X), p[2].X);
                int miny = Math.Min(Math.Min(p[0].Y, p[1].Y), p[2].Y);
                int maxx = Math.Max(Math.Max(p[0].X, p[1].X), p[2].X);
                int maxy = Math.Max(Math.Max(p[0].Y, p[1].Y), p[2].Y);
                // Integer division puts the label on a whole-pixel center of the bounding box.
                lable.Location = new System.Drawing.PointF((minx + maxx) / 2, (miny + maxy) / 2);

      
                m_viewer.Library.Add(lines);
                m_viewer.Library.Add(lable);
                m_viewer.Render();
            }

        }


        /// <summary>
        /// Takes p[1] as the vertex and p[0], p[2] as the arm ends, and returns 0 to 180 degrees
        /// rounded to one decimal.
        /// </summary>
        public double GetAngle(System.Drawing.Point[] p)
        {
            int x0 = p[0].X;
            int y0 = p[0].Y;

            int x1 = p[1].X;
            int y1 = p[1].Y;

            int x2 = p[2].X;
            int y2 = p[2].Y;

            double c = Math.Sqrt((x1 - x0) * (x1 - x0) + (y1 - y0) * (y1 - y0));
            double a = Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
            double b = Math.Sqrt((x0 - x2) * (x0 - x2) + (y0 - y2) * (y0 - y2));

            // Law of cosines, with c and a the arms and b the side opposite the vertex; for
            // (10,0), (0,0), (0,10) this is (100+100-200)/200 = 0, giving 90 degrees.
            double cos_alpha = (c * c + a * a - b * b) / (2 * c * a);
            // A zero-length arm would divide by zero, so such an angle is reported as 0 degrees.
            if (c == 0 || a == 0)
                cos_alpha = 1;
            // Clamping keeps rounding error from pushing the value outside the arccos domain.
            cos_alpha = Math.Max(-1, Math.Min(1, cos_alpha));
            // atan(-x/√(1-x²)) + π/2 equals arccos(x); at x = ±1 the division gives an infinity
            // whose atan is ∓π/2, so the results are 0 and 180.
            double alpha = 180d / Math.PI * (Math.Atan(-cos_alpha / Math.Sqrt(-cos_alpha * cos_alpha + 1)) + 2 * Math.Atan(1));
            alpha = Math.Round(alpha, 1);
            return alpha;

        }




    }
}
