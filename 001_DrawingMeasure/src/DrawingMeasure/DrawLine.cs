/*
 * Measures the distance between two points clicked on a Viewer. BaseDraw reports each point, and
 * on the second the pair becomes a one-segment LineLib and a label showing the calibrated length;
 * both are added to the viewer library before a redraw.
 */
using System;
using System.Drawing;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
        public class DrawLine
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

                public DrawLine(Viewer _viewer)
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
                        // Clearing the points as soon as two are read makes each pair of clicks an
                        // independent measurement.
                        if (draw_b.PointCount() == 2)
                        {
                                
                                Point[] p = draw_b.GetPoints();
                                draw_b.ClearPoint();
                                LineLib ll = new LineLib ();
                                Lable l = new Lable();
                                ll.Add(new Line(p[0], p[1] , color));
                                ll.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);

                                // The pixel distance is multiplied by Calibration and MesurFactor
                                // and rounded to 2 places, so (0,0) to (3,4) with a combined
                                // factor of 0.1 gives 0.5.
                                double d = Math.Round(Math.Sqrt((p[0].X - p[1].X) * (p[0].X - p[1].X) + (p[0].Y - p[1].Y) * (p[0].Y - p[1].Y)) * m_viewer.Calibration * m_viewer.MesurFactor,2);


                                ll.Data.Tag = "Line";
                                ll.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
                                ll.Data.Number1 =  d;

                                l.TextColor = DefaultSettings.DefaultFontColor;
                                l.ChangeFont(DefaultSettings.DefaultFont);
                                l.Text = d.ToString() + m_viewer.MesurmentPrimeterStrting();
                                // Bottom alignment puts the label's top edge at the second point,
                                // so the text sits centred just below the end of the line.
                                l.Location = p[1];
                                l.TextVerticalAlingment = LablTexteAlingmentVertical.Bottom;
                               
                                
                                m_viewer.Library.Add(ll);
                                m_viewer.Library.Add(l);

                               m_viewer.Render();
                        }

                }
        }
}
