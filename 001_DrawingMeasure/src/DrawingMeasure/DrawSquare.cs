/*
 * Draws an axis-aligned square on a Viewer from two clicked points. BaseDraw reports each point;
 * on the second, the square is built as four Lines in a LineLib, given the default pen and added
 * to the viewer library. No measurement label is made.
 */
using System;
using System.Drawing;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
        public class DrawSquare
        {
                Viewer m_viewer;
                public Boolean Active
                {
                        get { return draw_b.Active; }
                        set { draw_b.Active = value; }
                }
                private BaseDraw draw_b;
                private int image_index = -1;

                public Color color = Color.Blue;

                public DrawSquare(Viewer _viewer)
                {
                        m_viewer = _viewer;

                        draw_b = new BaseDraw(m_viewer);
                        draw_b.Active = true;
                        m_viewer.Library.ImageLibs.Add(draw_b.GetImages);

                        image_index = m_viewer.Library.ImageLibs.Count - 1;

                        draw_b.AddNewPoint += new AddNewPontHandler(draw_b_AddNewPoint);
                }

                private void draw_b_AddNewPoint()
                {
                        if (draw_b.PointCount() == 2)
                        {

                              
                                Point[] p = draw_b.GetPoints();
                                draw_b.ClearPoint();
                                LineLib ll = new LineLib();
                                // The click distance is used as the square's diagonal, so each
                                // side is r/√2, laid from the first point toward the second
                                // point's quadrant. For (0,0) and (10,0): r = 10, side 7, opposite
                                // corner (7,7), because an equal Y counts as the positive
                                // direction.
                                double r = Math.Sqrt((p[0].X - p[1].X) * (p[0].X - p[1].X) + (p[0].Y - p[1].Y) * (p[0].Y - p[1].Y));
                                int rr = (int)Math.Round(r / Math.Sqrt(2));
                                int dx = p[1].X < p[0].X ? -rr : rr;
                                int dy = p[1].Y < p[0].Y ? -rr : rr;
                                Point q = new Point(p[0].X + dx, p[0].Y + dy);
                                // The edges run around the square and end back at the first point,
                                // forming a closed loop.
                                ll.Add(new Line(p[0], new Point(q.X, p[0].Y), color));
                                ll.Add(new Line(new Point(q.X, p[0].Y), q, color));
                                ll.Add(new Line(q, new Point(p[0].X, q.Y), color));
                                ll.Add(new Line(new Point(p[0].X, q.Y), p[0], color));

                                ll.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);


                                m_viewer.Library.Add(ll);

                                m_viewer.Render();
                        }

                }
        }
}
