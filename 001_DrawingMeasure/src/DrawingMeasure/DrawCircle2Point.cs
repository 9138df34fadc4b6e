/*
 * Turns each pair of points collected by a BaseDraw into a circle centered on the first point with
 * its radius reaching the second, then adds the circle and a label with its perimeter, area and
 * diameter to the viewer and renders. The constructor registers the BaseDraw's images with the
 * viewer and subscribes to its point event, and Active passes straight through to the BaseDraw.
 */
using System;
using System.Windows.Forms;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
    public class DrawCircle2Point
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

        public DrawCircle2Point(Viewer _viewer)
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
            if (draw_b.PointCount() == 2)
            {
                System.Drawing.Point[] p = draw_b.GetPoints();
                // Cleared right after reading, so the next click starts a new circle.
                draw_b.ClearPoint();
                Circle c = new Circle();
                c.O = p[0];
                // Radius is the rounded pixel distance between the two points; (0,0) and (3,4)
                // give 5.
                c.R = (int)Math.Round(Math.Sqrt(Math.Pow(p[0].X - p[1].X, 2) + Math.Pow(p[0].Y - p[1].Y, 2)));
                c.color = DefaultSettings.DefaultLineColor;
                c.DrawWidth = DefaultSettings.DefaultLineWidth;

                Lable lable = new Lable();
                int r = c.R;
                // Pixel measures are scaled by Calibration times MesurFactor, squared for area;
                // with r = 5 and both factors 1, perimeter is 31.42, area 78.54 and diameter 10.
                double area = Math.Round(Math.PI * r * r * m_viewer.Calibration * m_viewer.Calibration * m_viewer.MesurFactor * m_viewer.MesurFactor, 2);
                double perimeter = Math.Round(2 * Math.PI * r * m_viewer.Calibration * m_viewer.MesurFactor, 2);
                double diameter = Math.Round(r * 2 * m_viewer.Calibration * m_viewer.MesurFactor, 2);

                c.Data.Tag = "Circle";
                c.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
                // Number1 keeps the radius in scaled units, rounded to two decimals.
                c.Data.Number1 = Math.Round(r * m_viewer.Calibration * m_viewer.MesurFactor, 2);

                lable.Text = "perimeter: " + perimeter.ToString() + m_viewer.MesurmentPrimeterStrting() + "\r\nArea: " + area.ToString() + m_viewer.MesurmentAreaStrting() + "\r\nDiameter: " + diameter.ToString() + m_viewer.MesurmentPrimeterStrting();
                lable.TextColor = DefaultSettings.DefaultFontColor;
                lable.Location = c.O;
                lable.ChangeFont(DefaultSettings.DefaultFont);

                m_viewer.Library.Add(c);
                m_viewer.Library.Add(lable);

                m_viewer.Render();
            }

        }










    }
}
