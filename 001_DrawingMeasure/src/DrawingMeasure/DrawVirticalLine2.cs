/*
 * Measures the perpendicular distance from a third point to the line through the first two points
 * collected by a BaseDraw. When the third point arrives it finds the foot of the perpendicular,
 * draws a line from the third point to that foot and labels it at the third point with the scaled
 * distance. Both are added to the viewer before rendering, and the points are cleared for the next
 * measurement.
 */
using System;
using System.Windows.Forms;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
    public class DrawVirticalLine2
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

        public DrawVirticalLine2(Viewer _viewer)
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

                int x1 = p[0].X;
                int y1 = p[0].Y;
                int x2 = p[1].X;
                int y2 = p[1].Y;
                int pp_x = p[2].X;
                int pp_y = p[2].Y;

                double xob_v = 0;
                double yob_v = 0;
                double m1 = 0;
                // Vertical and horizontal reference lines are handled separately because the
                // general formula divides by the slope and by its inverse; two equal first points
                // fall into the vertical case.
                if (x1 == x2)
                {
                    xob_v = x1;
                    yob_v = pp_y;
                }
                else if (y1 == y2)
                {
                    xob_v = pp_x;
                    yob_v = y1;
                }
                else
                {
                    // Intersects y = m1(x - x1) + y1 with the perpendicular through the third
                    // point, y = -(x - pp_x)/m1 + pp_y; for (0,0), (2,2) and (0,2), m1 = 1 and the
                    // foot is (1,1).
                    m1 = (double)(y2 - y1) / (double)(x2 - x1);

                    xob_v = (m1 * x1 + (1 / m1) * pp_x - y1 + pp_y) / (m1 + 1 / m1);
                    yob_v = (-1 / m1) * xob_v + (1 / m1) * pp_x + pp_y;

                }
                // The foot is rounded to whole pixels before the distance is taken, so the drawn
                // segment and the reported length agree.
                xob_v = Math.Round(xob_v);
                yob_v = Math.Round(yob_v);
                
                draw_b.ClearPoint();
                LineLib linelib = new LineLib();
                Lable lable = new Lable();
                linelib.Add(new Line(p[2], new System.Drawing.Point((int)xob_v, (int)yob_v), this.color));
                linelib.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);

                // Pixel length times Calibration and MesurFactor, to two decimals; the example
                // above gives √2, about 1.41, with both factors 1.
                double disatance = Math.Round(Math.Sqrt((p[2].X - xob_v) * (p[2].X - xob_v) + (p[2].Y - yob_v) * (p[2].Y - yob_v)) * m_viewer.Calibration * m_viewer.MesurFactor, 2);

                linelib.Data.Tag = "Line";
                linelib.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
                linelib.Data.Number1 = disatance;

                lable.TextColor = DefaultSettings.DefaultFontColor;
                lable.Text = disatance.ToString() + m_viewer.MesurmentPrimeterStrting();
                lable.TextVerticalAlingment = LablTexteAlingmentVertical.Bottom;
                lable.Location = p[2];
                lable.ChangeFont(DefaultSettings.DefaultFont);

                m_viewer.Library.Add(linelib);
                m_viewer.Library.Add(lable);

                m_viewer.Render();
            }

        }










    }
}
