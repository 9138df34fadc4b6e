/*
 * Places a calibrated scale bar on the drawing. A BaseDraw collects one click, and a ScaleFrm
 * dialog then supplies the bar's pixel length, its real length and its unit. The result is added
 * to the library as three lines plus a label. The constructor must run first, since it registers
 * the BaseDraw image layer with the library and subscribes to its AddNewPoint event.
 */
using System;
using CompLibViewer.Lib;
using System.Drawing;
using CompLibViewer.DrawingMeasure.Forms;

namespace CompLibViewer.DrawingMeasure
{
    public class DrawScale
    {
        private Viewer m_viewer;
        private BaseDraw draw_b;
        public bool Active
        {
            get { return draw_b.Active; }
            set { draw_b.Active = value; }
        }
        int image_index = -1;
        public Color color = Color.Blue;
        public DrawScale(Viewer _viewer)
        {
            m_viewer = _viewer;
            draw_b = new BaseDraw(m_viewer);
            draw_b.Active = true;
            m_viewer.Library.ImageLibs.Add(draw_b.GetImages);
            image_index = m_viewer.Library.ImageLibs.Count - 1;
            draw_b.AddNewPoint += new AddNewPontHandler(draw_b_AddNewPoint);
        }

        void draw_b_AddNewPoint()
        {
            // Acts only once exactly one point is stored; the points are cleared before the dialog
            // opens, so the next click starts a new bar.
            if (draw_b.PointCount() == 1)
            {
                Point[] p = draw_b.GetPoints();
                draw_b.ClearPoint();
                ScaleFrm sc = new ScaleFrm();
                sc.m_viewer = m_viewer;

                if (sc.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    double lenght = sc.GetScaleInPixel;
                    string scal = sc.GetScale;
                    // The bar is centred horizontally on the click: for GetScaleInPixel 101,
                    // Math.Round(50.5) gives 50 (round half to even), so the ends sit 50 px either
                    // side.
                    Point p1 = new Point(p[0].X - (int)Math.Round(lenght / 2), p[0].Y);
                    Point p2 = new Point(p[0].X + (int)Math.Round(lenght / 2), p[0].Y);

                    // Two end ticks, each running from 5 px above to 5 px below the bar.
                    Point p3 = new Point(p1.X, p[0].Y - 5);
                    Point p4 = new Point(p1.X, p[0].Y + 5);
                    Point p5 = new Point(p2.X, p[0].Y - 5);
                    Point p6 = new Point(p2.X, p[0].Y + 5);
                    LineLib l = new LineLib();
                    Lable lbl = new Lable();
                    l.Add(new Line(p1, p2, color));
                    l.Add(new Line(p3, p4, color));
                    l.Add(new Line(p5, p6, color));
                    l.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);
                    lbl.TextColor = DefaultSettings.DefaultFontColor;
                    // lenght now changes meaning: the label shows the real length from the dialog,
                    // followed by the unit text built from the scale string.
                    lenght = sc.GetScaleLenght;
                    lbl.Text = lenght.ToString() + m_viewer.MesurmentPrimeterStrting(scal);
                    lbl.Location = p[0];
                    lbl.TextVerticalAlingment = LablTexteAlingmentVertical.Bottom;
                    lbl.ChangeFont(DefaultSettings.DefaultFont);

                    m_viewer.Library.Add(l);
                    m_viewer.Library.Add(lbl);
                    m_viewer.Render();
                }
                // The dialog is disposed whether it returned OK or not.
                sc.Dispose();
            }
        }
    }
}
