/*
 * Measures a circle from three points clicked on a Viewer. A BaseDraw collects the points and
 * raises AddNewPoint after each one; on the third, the points are read and cleared and a circle
 * through them is solved with Cramer's rule. The circle, plus a label giving perimeter, area and
 * diameter in calibrated units, is then added to the viewer library before a redraw. The
 * constructor registers the BaseDraw's images in the viewer's ImageLibs.
 */
using System;
using System.Drawing;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
        public class DrawCircle3Point
        {
                private Viewer m_viewer;
                private BaseDraw draw_b;
                public Boolean Active
                {
                        get { return draw_b.Active; }
                        set { draw_b.Active = value; }
                }

                private int image_index = -1;

                /// <summary>
                /// Assigned to the circle in CreateCircle, then replaced by
                /// DefaultSettings.DefaultLineColor before the circle is added.
                /// </summary>
                public Color color = Color.Blue;


                public DrawCircle3Point(Viewer _viewer)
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
                        // Acts only once three points have accumulated; clearing them straight
                        // away lets the next click start a new circle.
                        if (draw_b.PointCount() == 3)
                        {
                                Point[] points = draw_b.GetPoints();
                                draw_b.ClearPoint();
     
                                Circle cc = CreateCircle(points);

                                cc.color = DefaultSettings.DefaultLineColor;
                                cc.DrawWidth = DefaultSettings.DefaultLineWidth;

                                Lable l = new Lable();

                                m_viewer.Library.Add(cc);

 
                                // The rounded integer radius is scaled by Calibration times
                                // MesurFactor, and the area by that factor squared. For r = 10 and
                                // a combined factor of 0.5, the perimeter is 31.42, the area 78.54
                                // and the diameter 10.
                                int r = cc.R;
                                double a = Math.Round(Math.PI * r * r * m_viewer.Calibration * m_viewer.Calibration * m_viewer.MesurFactor * m_viewer.MesurFactor, 2);

                                double p = Math.Round(2 * Math.PI * r * m_viewer.Calibration * m_viewer.MesurFactor, 2);
                                double d = Math.Round(r * 2 * m_viewer.Calibration * m_viewer.MesurFactor, 2);

                                l.Text = "perimeter: " + p.ToString() + m_viewer.MesurmentPrimeterStrting() +
                                                       "\r\nArea: " + a.ToString() + m_viewer.MesurmentAreaStrting() +
                                                       "\r\nDiameter: " + d.ToString() + m_viewer.MesurmentPrimeterStrting();


                                // Data records the shape kind and the radius in measurement units,
                                // with the perimeter unit string as its scale.
                                cc.Data.Tag = "Circle";
                                cc.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
                                cc.Data.Number1 = Math.Round(r * m_viewer.Calibration * m_viewer.MesurFactor, 2);

                                l.TextColor = DefaultSettings.DefaultFontColor;
                                l.ChangeFont(DefaultSettings.DefaultFont);

                                // With Lable's default Center alignments, the text is centred on
                                // the circle's centre.
                                l.Location = cc.O;
                                 m_viewer.Library.Add(l);

                                m_viewer.Render();
                        }
                }

                /// <summary>
                /// Determinant of a 3x3 matrix, found by cofactor expansion along the first column.
                /// </summary>
                private double determinal3(double [,]ar)
                {
                        return (ar[0, 0] * (ar[1, 1] * ar[2, 2] - ar[2, 1] * ar[1, 2]) -
                               ar[1, 0] * (ar[0, 1] * ar[2, 2] - ar[2, 1] * ar[0, 2]) +
                               ar[2, 0] * (ar[0, 1] * ar[1, 2] - ar[1, 1] * ar[0, 2]));
                }


                /// <summary>
                /// Fits x² + y² + A·x + B·y + C = 0 through the three points. Each point gives A·xi
                /// + B·yi + C = −(xi² + yi²), so each coefficient is det(MA with one row replaced
                /// by the right-hand sides) divided by D. The centre is (−A/2, −B/2) and the radius
                /// is √(A² + B² − 4C)/2. For (0,0), (2,0) and (0,2): C = 0, A = B = −2, centre
                /// (1,1), radius √2, which rounds to 1.
                /// </summary>
                private Circle CreateCircle(Point [] p)
                {

                        int x1 = p[0].X;
                        int y1 = p[0].Y;
                        int x2 = p[1].X;
                        int y2 = p[1].Y;
                        int x3 = p[2].X;
                        int y3 = p[2].Y;

         
                        double[,] A = new double[3, 3];
                        double[,] MA = new double[3, 3];
                
                        A[0, 0] = -x1 * x1 - y1 * y1;
                         A[0,1] = -x2 * x2 - y2 * y2;
                        A[0,2] = -x3 * x3 - y3 * y3;
                        A[1, 0] = y1;
                        A[1, 1] = y2;
                         A[1,2] = y3;
                        A[2, 0] = 1;
                         A[2,1] = 1;
                         A[2,2] = 1;

                         MA[0,0] = x1;
                        MA[0,1] = x2;
                        MA[0,2] = x3;
                        MA[1,0] = y1;
                        MA[1,1] = y2;
                         MA[1,2] = y3;
                        MA[2, 0] = 1;
                        MA[2, 1] = 1;
                        MA[2,2] = 1;
                        double D = determinal3(MA);
       

                        double d = determinal3(A);
                        double A0=0;
                        // Collinear or repeated points make D zero; all three coefficients then
                        // stay 0, and the result is a circle of radius 0 at (0,0).
                        if (D!=0)
                        A0= d/D;

                        A[0,0] = x1;
                        A[0,1] = x2;
                        A[0,2] = x3;
                        A[1, 0] = -x1 * x1 - y1 * y1;
                        A[1,1] = -x2 * x2 - y2 * y2;
                        A[1,2] = -x3 * x3 - y3 * y3;
                        A[2, 0] = 1;
                        A[2, 1] = 1;
                        A[2,2] = 1;

                         d = determinal3(A);
                        double B0 =0;
                        if (D != 0)
                             B0 = d / D;

                        A[0,0] = x1;
                        A[0,1] = x2;
                        A[0,2] = x3;
                        A[1, 0] = y1;
                        A[1, 1] = y2;
                        A[1,2] = y3;
                        A[2,0] = -x1 * x1 - y1 * y1;
                        A[2,1] = -x2 * x2 - y2 * y2;
                        A[2,2] = -x3 * x3 - y3 * y3;

                         d = determinal3(A);
                        double C0 = 0;
                        if (D != 0)
                            C0 = d / D;

                         // The centre and radius are rounded to whole pixels.
                         int r = (int)Math.Round(Math.Sqrt((A0 * A0 + B0 * B0 - C0*4)/4));
                         int xc = (int) Math.Round( -A0 / 2);
                         int yc = (int) Math.Round(-B0 / 2);

                         Circle c = new Circle();

                         c.O = new Point(xc, yc);
                         c.R = r;
                         c.color = this.color;
                         
                         return c;

                        
   
                }


        }
}
