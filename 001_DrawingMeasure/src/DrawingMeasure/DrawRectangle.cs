/*
 * Turns two clicks into a rectangle measurement. A BaseDraw collects points, and on the second
 * point this class builds a four-sided line group through the two corners, computes the calibrated
 * area and perimeter, and adds the shape and a text label to the viewer's ContentLib. The BaseDraw
 * images are registered among the library's image overlays so the drawing in progress is painted
 * with the other objects.
 */
using System;
using System.Drawing;
namespace CompLibViewer.DrawingMeasure
{
    public class DrawRectangle
    {
        private Viewer m_viewer;
        /// <summary>
        /// Forwards to the BaseDraw, which the constructor starts active.
        /// </summary>
        public bool Active
        {
            get { return draw_b.Active; }
            set { draw_b.Active = value; }
        }
        private BaseDraw draw_b;
        private int image_index = -1;
        public Color color = Color.Blue;
        public DrawRectangle(Viewer _viewer)
        {
            m_viewer = _viewer;
            draw_b = new BaseDraw(m_viewer);
            draw_b.Active = true;
            m_viewer.Library.ImageLibs.Add(draw_b.GetImages);
            image_index = m_viewer.Library.ImageLibs.Count - 1;
            draw_b.AddNewPoint += new AddNewPontHandler(draw_b_AddNewPoint);
        }

        /// <summary>
        /// Runs after every point BaseDraw adds, and only the second point builds a rectangle.
        /// ClearPoint then resets, so the next click starts a new one. The sides run corner0,
        /// (x1,y0), corner1, (x0,y1), corner0, so any two opposite corners work.
        /// </summary>
        void draw_b_AddNewPoint()
        {
            if (draw_b.PointCount() == 2)
            {
                Point[] points = draw_b.GetPoints();
                draw_b.ClearPoint();
                Lib.LineLib ll = new Lib.LineLib();
                Lib.Lable label = new Lib.Lable();
                ll.Add(new Lib.Line(points[0], new Point(points[1].X, points[0].Y), color));
                ll.Add(new Lib.Line(new Point(points[1].X, points[0].Y), points[1], color));
                ll.Add(new Lib.Line(points[1], new Point(points[0].X, points[1].Y), color));
                ll.Add(new Lib.Line(new Point(points[0].X, points[1].Y), points[0], color));
                ll.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);
                // Pixel side lengths are scaled by Calibration*MesurFactor, with that factor
                // squared for area. With both factors at 1, corners (10,20) and (40,60) give sides
                // 30 and 40, area 1200 and perimeter 140; both round to two decimals.
                double area = Math.Round(Math.Abs(points[1].X - points[0].X) * Math.Abs(points[1].Y - points[0].Y) * m_viewer.Calibration
                    * m_viewer.Calibration * m_viewer.MesurFactor * m_viewer.MesurFactor, 2);
                double prieter = Math.Round((Math.Abs(points[1].X - points[0].X) + Math.Abs(points[1].Y - points[0].Y)) * 2 * m_viewer.Calibration
                    * m_viewer.MesurFactor, 2);
                ll.Data.Tag = "Polygon";
                ll.Data.Scale1 = m_viewer.MesurmentAreaStrting();
                ll.Data.Scale2 = m_viewer.MesurmentPrimeterStrting();
                ll.Data.Number1 = area;
                ll.Data.Number2 = prieter;
                label.Text = "perimeter: "+prieter.ToString()+ m_viewer.MesurmentPrimeterStrting() 
                    + "\r\nArea: " + area.ToString()+ m_viewer.MesurmentAreaStrting() ;                
                label.TextColor = DefaultSettings.DefaultFontColor;
                label.ChangeFont(DefaultSettings.DefaultFont);
                // Places the label at the rectangle's center; integer division truncates, e.g.
                // (10+41)/2 = 25.
                label.Location=new PointF((points[1].X+points[0].X)/2,(points[1].Y+points[0].Y)/2);
                m_viewer.Library.Add(ll);
                m_viewer.Library.Add(label);
                m_viewer.Render();
            }
        }
    }
}
