/*
 * Measures the perpendicular distance from a point to a line. A BaseDraw collects clicked points,
 * and after the third the code finds the foot of the perpendicular from point 3 onto the line
 * through points 1 and 2. It then clears the collected points, adds the base line, the
 * perpendicular segment and a length label to the viewer library, and repaints.
 */
using System;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
   /// <summary>
   /// نمایش فاصله یک نقظه از یک خط به صورت عمود بر خط
   /// </summary>
    public class DrawVirticalLine
    {
        private Viewer m_viewer;
        private BaseDraw draw_b;

        public bool Active { get { return draw_b.Active; } set { draw_b.Active = value; } }
        private int image_index = -1;
        public System.Drawing.Color color = System.Drawing.Color.Blue;

        public DrawVirticalLine(Viewer _viewer)
        {
            m_viewer = _viewer;
            draw_b = new BaseDraw(m_viewer);
            draw_b.Active= true;
            // The BaseDraw's images join the viewer library so its points get drawn; image_index
            // keeps their position in ImageLibs.
            m_viewer.Library.ImageLibs.Add(draw_b.GetImages);
            image_index = m_viewer.Library.ImageLibs.Count - 1;

            draw_b.AddNewPoint+=new AddNewPontHandler(draw_b_AddNewPoint);
        }

        void draw_b_AddNewPoint()
        {
            // Runs after every added point but acts only at exactly three, after which ClearPoint
            // restarts the count.
            if (draw_b.PointCount() == 3)
            {
                System.Drawing.Point[] arr = draw_b.GetPoints();

                // یافتن نقطه عمودی بر خط و محاسبه ی فاصله تا این خط
                int x1 = arr[0].X;
                int y1 = arr[0].Y;
                int x2 = arr[1].X;
                int y2 = arr[1].Y;
                int x3 = arr[2].X;
                int y3 = arr[2].Y;
                double x_ = 0;
                double y_ = 0;
                // Vertical (x1 == x2) and horizontal (y1 == y2) base lines are handled apart,
                // giving the foot (x1, y3) or (x3, y1), since the general formula below divides by
                // m and by 1/m.
                double m = 0;
                // ---- x1 = x2
                if (x1 == x2)
                {
                    x_ = x1;
                    y_ = y3;
                }
                    // ---- y1 = y2
                else if (y1 == y2)
                {
                    x_ = x3;
                    y_ = y1;
                }
                else
                {
                     // Intersects the base line y = m(x - x1) + y1 with its perpendicular through
                     // point 3, y = -(x - x3)/m + y3. E.g. points (0,0), (2,2), (2,0): m = 1, x_ =
                     // (0 + 2 - 0 + 0)/2 = 1, y_ = -1 + 2 + 0 = 1, so the foot is (1,1).
                     m = ((double)(y2-y1))/((double)(x2-x1));
                     x_ = (m*x1 + (1/m)*x3 - y1 + y3) / (m + (1/m));
                     y_ = -1 / m * x_ + (1 / m)*x3 + y3;
                }

                x_ = System.Math.Round(x_);
                y_ = System.Math.Round(y_);
              
                  draw_b.ClearPoint();
                LineLib line = new LineLib();
                Lable lbl = new Lable();

                line.Add(new Line(arr[0], arr[1],color));
                line.Add(new Line(arr[2], new System.Drawing.Point((int)x_, (int)y_),color));

                line.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);

                // Length uses the rounded foot, is converted from pixels by Calibration and
                // MesurFactor and is rounded to two decimals; in the example it is about 1.414
                // pixels times those factors.
                double len = System.Math.Round(System.Math.Sqrt(((double)(arr[2].X - (int)x_)) * ((double)(arr[2].X - (int)x_)) +
                                                           ((double)(arr[2].Y - (int)y_)) * ((double)(arr[2].Y - (int)y_)))*m_viewer.Calibration*m_viewer.MesurFactor,2);
                // The numeric length and the unit string are kept in the LineLib's DataLib as well
                // as in the label text.
                line.Data.Tag = "Line";
                line.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
                line.Data.Number1 = len;
          
              
                lbl.TextColor = DefaultSettings.DefaultFontColor;
                lbl.Text = len.ToString() + m_viewer.MesurmentPrimeterStrting();
                
                lbl.TextVerticalAlingment = LablTexteAlingmentVertical.Bottom;

                lbl.Location = arr[2];
                 lbl.ChangeFont(DefaultSettings.DefaultFont);

               
                m_viewer.Library.Add(line);
                m_viewer.Library.Add(lbl);
                m_viewer.Render();
             
            }
        }
       
    }
}
