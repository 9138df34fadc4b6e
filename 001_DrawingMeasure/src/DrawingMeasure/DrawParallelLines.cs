/*
 * Builds two parallel lines across the image, and the perpendicular between them, from three
 * clicks. The first two points set the direction and the third sets where the second line passes.
 * Once the BaseDraw helper holds three points, the handler does four things in order. It finds the
 * slope, clips both lines to the image bounds taken from the viewer matrix, finds the foot of the
 * perpendicular from the third point onto the first line, and adds the three segments and a
 * distance label to the viewer library before rendering.
 */
using System;
using System.Drawing;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
    public class DrawparallelLines
    {
        private Viewer m_viewer;
        private BaseDraw draw_b;
        public bool Active
        {
            get
            {
                return draw_b.Active;
            }
            set
            {
                draw_b.Active = value;
            }
        }
        private int image_index = -1;
        public Color color = Color.Blue;
        public DrawparallelLines(Viewer _viewer)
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
            if (draw_b.PointCount() == 3)
            {
                Point[] p = draw_b.GetPoints();
                int height = m_viewer.matrix.Height;
                int width = m_viewer.matrix.Width;
                double k1, k2;
                int x1 = p[0].X, y1 = p[0].Y, x2 = p[1].X, y2 = p[1].Y, x3 = p[2].X, y3 = p[2].Y;
                double line1_x1 = 0, line1_y1 = 0, line1_x2 = 0, line1_y2 = 0, line2_x3 = 0, line2_y3 = 0, line2_x4 = 0, line2_y4 = 0, crossLine_x1 = 0, crossLine_y1 = 0;
                // A slope is computed only for slanted lines. Horizontal and vertical input both
                // leave k1 at 0, so the blocks below tell those two cases apart by the raw
                // coordinate differences.
                if (y2 - y1 != 0 && x2 - x1 != 0)
                {
                    k1 = (double)(y2 - y1) / (x2 - x1);
                }
                else
                {
                    k1 = 0;
                }
                if (k1 == 0)
                {
                    k2 = 0;
                }
                else
                {
                    // k2 is the negative reciprocal, the slope of the perpendicular; for example
                    // k1 = 2 gives k2 = -0.5.
                    k2 = -(1 / k1);
                }
                // Horizontal case: both lines span the full width at y1 and y3, and the
                // perpendicular meets the first line at (x3, y1).
                if (y2 - y1 == 0)
                {
                    line1_x1 = 0; line1_y1 = y1; line1_x2 = width; line1_y2 = y1;
                    line2_x3 = 0; line2_y3 = y3; line2_x4 = width; line2_y4 = y3;
                    crossLine_x1 = x3; crossLine_y1 = y1;
                }
                // Vertical case: both lines span the full height at x1 and x3, with the foot at
                // (x1, y3). If the first two clicks coincide, both blocks run and the values from
                // this one remain.
                if (x2 - x1 == 0)
                {
                    line1_x1 = x1; line1_y1 = 0; line1_x2 = x1; line1_y2 = height;
                    line2_x3 = x3; line2_y3 = 0; line2_x4 = x3; line2_y4 = height;
                    crossLine_x1 = x1; crossLine_y1 = y3;
                }
                if (k1 != 0)
                {
                    // The start is where the line meets y = 0, at x = x1 - y1/k1. If that falls
                    // past the left or right edge, x is set to 0 or width and y is recomputed from
                    // y = k1(x - x1) + y1. Example: width and height 100, k1 = 1 through (10,20).
                    // The start x is -10, so it becomes (0,10).
                    line1_x1 = (k1 * x1 - y1) / k1;
                    line1_y1 = 0;
                    if (line1_x1 < 0)
                    {
                        line1_x1 = 0;
                        line1_y1 = -k1 * x1 + y1;
                    }
                    if (line1_x1 > width)
                    {
                        line1_x1 = width;
                        line1_y1 = k1 * line1_x1 - k1 * x1 + y1;
                    }
                    // The end is taken on the left edge for a negative slope and on the right edge
                    // for a positive one, then pulled back to y = height if it overshoots.
                    // Continuing the example, (100,110) becomes (90,100).
                    if (k1 < 0)
                    {
                        line1_y2 = -k1 * x1 + y1;
                        line1_x2 = 0;
                    }
                    else
                    {
                        line1_x2 = width;
                        line1_y2 = k1 * line1_x2 - k1 * x1 + y1;
                    }
                    if (line1_y2 > height)
                    {
                        line1_y2 = height;
                        line1_x2 = (k1 * x1 - y1 + line1_y2) / k1;
                    }

                    // The same clipping is applied to the second line through the third point.
                    line2_x3 = (k1 * x3 - y3) / k1;
                    line2_y3 = 0;
                    if (line2_x3 < 0)
                    {
                        line2_x3 = 0;
                        line2_y3 = -k1 * x3 + y3;
                    }
                    if (line2_x3 > width)
                    {
                        line2_x3 = width;
                        line2_y3 = k1 * line2_x3 - k1 * x3 + y3;
                    }
                    if (k1 < 0)
                    {
                        line2_y4 = -k1 * x3 + y3;
                        line2_x4 = 0;
                    }
                    else
                    {
                        line2_x4 = width;
                        line2_y4 = k1 * line2_x4 - k1 * x3 + y3;
                    }
                    if (line2_y4 > height)
                    {
                        line2_y4 = height;
                        line2_x4 = (k1 * x3 - y3 + line2_y4) / k1;
                    }

                    // Solves k1(x - x1) + y1 = k2(x - x3) + y3 for x. Example: first line y = x,
                    // third point (4,0), k2 = -1. This gives x = 4/2 = 2 and y = 2, so the foot is
                    // (2,2).
                    crossLine_x1 = (k1 * x1 - k2 * x3 - y1 + y3) / (k1 - k2);
                    crossLine_y1 = k2 * crossLine_x1 - k2 * x3 + y3;
                }

                // Points are cleared before the segments are built, so the next three clicks start
                // a new measurement. Segment coordinates are truncated to int.
                draw_b.ClearPoint();
                CompLibViewer.Lib.LineLib line = new CompLibViewer.Lib.LineLib();
                line.Add(new Line(new Point(x3, y3), new Point((int)crossLine_x1, (int)crossLine_y1), color));
                line.Add(new Line(new Point((int)line1_x1, (int)line1_y1), new Point((int)line1_x2, (int)line1_y2), color));
                line.Add(new Line(new Point((int)line2_x3, (int)line2_y3), new Point((int)line2_x4, (int)line2_y4), color));
                line.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);
               
                // The measured value is the length of the perpendicular from the third point to
                // its foot, scaled and rounded like the arrow's length. In the example above, the
                // unscaled length is about 2.83. The label is placed at the segment's midpoint.
                double vertical = Math.Round(Math.Sqrt((x3 - crossLine_x1) * (x3 - crossLine_x1) + (y3 - crossLine_y1) * (y3 - crossLine_y1)) * m_viewer.Calibration*m_viewer.MesurFactor, 2);
                line.Data.Tag = "Line";
                line.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
                line.Data.Number1 = vertical;
                CompLibViewer.Lib.Lable lable = new CompLibViewer.Lib.Lable();
                lable.Text = vertical.ToString() + m_viewer.MesurmentPrimeterStrting();
                lable.TextColor = DefaultSettings.DefaultFontColor;
                lable.TextVerticalAlingment = CompLibViewer.Lib.LablTexteAlingmentVertical.Bottom;
                lable.TextHorizontalAlingment = CompLibViewer.Lib.LablTexteAlingmentHorizontal.Left;
                lable.Location = new PointF((float)((x3 + crossLine_x1) / 2), (float)((y3 + crossLine_y1) / 2));
                lable.ChangeFont(DefaultSettings.DefaultFont);
                m_viewer.Library.Add(line);
                m_viewer.Library.Add(lable);
                m_viewer.Render();

            }
        }
    }
}
