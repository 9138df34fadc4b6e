/*
 * Collects clicked points in real viewer coordinates, with a marker image at each, and turns them
 * into a measured polygon on double click. BaseDraw listens to the viewer's mouse down, records
 * left clicks (and right clicks when ActiveRightClick is set) into a point list and an image list,
 * renders, and raises an event. DrawPolygon owns a BaseDraw and adds its image list to the viewer
 * library so the markers are drawn. On double click it reads and clears the points, builds the
 * outline, measures perimeter and pixel area, and adds the outline and a label with the results to
 * the library.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CompLibViewer.Lib;
using CompLibViewer.Properties;
namespace CompLibViewer.DrawingMeasure
{
    #region basedaw
    public class BaseDraw
    {
                
        public event AddNewPontHandler AddNewPoint;
        public event AddNewPontByRightClickHandler AddNewPointRightClick;
        private Viewer m_viewr;
        private List<Point> list;
        public bool Active = true;
        private ImageLibS images;
        public bool ActiveRightClick;
        /// <summary>
        /// The handler is subscribed at construction and stays on the viewer until Dispose is
        /// called.
        /// </summary>
        public BaseDraw(Viewer _viewer)
        {
            m_viewr = _viewer;
            images = new ImageLibS();
            list = new List<Point>();
            m_viewr.RealMouseDown += new RealMouseMoveEventHandler(m_viewr_RealMouseDown);
        }
        public ImageLibS GetImages
        {
            get { return images; }
        }
        public void Dispose()
        {
            m_viewr.RealMouseDown -= new RealMouseMoveEventHandler(m_viewr_RealMouseDown);
        }
        public Point[] GetPoints()
        {
            return list.ToArray();
        }
        public int PointCount()
        {
            return list.Count;
        }
        /// <summary>
        /// Clears the coordinates and the markers together, then renders so the markers disappear
        /// from view.
        /// </summary>
        public void ClearPoint()
        {
            list.Clear();
            images.Clear();
            m_viewr.Render();
        }
        /// <summary>
        /// Both branches record the same point and marker; only the raised event differs. Right
        /// clicks are recorded only when both Active and ActiveRightClick are true, and clicks with
        /// other buttons are ignored.
        /// </summary>
        private void m_viewr_RealMouseDown(int X, int Y, int RealX, int RealY, MouseButtons Button)
        {
            if (Active && Button==MouseButtons.Left)
            {
                list.Add(new Point(RealX, RealY));
                ImageLibe img = new ImageLibe();
                img.image = Resources.Pointer;
                img.x = RealX;
                img.y = RealY;
                images.Add(img);
                m_viewr.Render();
                if (AddNewPoint != null)
                {
                    AddNewPoint();
                }
            }
            else if (Active && ActiveRightClick==true && Button==MouseButtons.Right)
            {
                list.Add(new Point(RealX, RealY));
                ImageLibe img = new ImageLibe();
                img.image = Resources.Pointer;
                img.x = RealX;
                img.y = RealY;
                images.Add(img);
                m_viewr.Render();
                if (AddNewPointRightClick != null)
                {
                    AddNewPointRightClick();
                }
            }
        }
    }
#endregion
    #region DrawPolygon
    public class DrawPolygon
    {
        private Viewer m_viewer;
        private BaseDraw draw_b;
        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        public static extern int PtInRegion(IntPtr hRgn, int x, int y);
        private int image_index = -1;
        public Color color = Color.Blue;
        public bool  Active
        {
            get { return draw_b.Active; }
            set { draw_b.Active = value; }
        }

        /// <summary>
        /// Adds the marker list to the viewer's image libraries before any click and stores its
        /// index there; right clicks are enabled as well as left clicks.
        /// </summary>
        public DrawPolygon(Viewer _viewer)
        {
            m_viewer = _viewer;
            draw_b = new BaseDraw(m_viewer);
            draw_b.Active = true;
            m_viewer.Library.ImageLibs.Add(this.draw_b.GetImages);
            image_index = m_viewer.Library.ImageLibs.Count - 1;
            draw_b.ActiveRightClick = true;
            _viewer.MouseDoubleClick +=new MouseEventHandler(_viewer_MouseDoubleClick);
        }
        private void _viewer_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (Active)
            {
                // The points are copied and then cleared before measuring, so the markers vanish
                // on the same render that adds the outline.
                Point[] points = draw_b.GetPoints();
                draw_b.ClearPoint();
                LineLib demo_line = new LineLib();
                demo_line.RefreshType = RefreshLinesType.RefreshPolygon;
                double len = 0;
                // Outline edges join consecutive points from index 0 to n-2, and the closing edge
                // joins point 0 to point n-2. Example: five points (upper bound 4) give edges 0–1,
                // 1–2 and 2–3 plus closing edge 0–3, and len sums their Euclidean lengths in real
                // pixels.
                for (int i = 1; i < points.GetUpperBound(0); i++)
                {
                    demo_line.Add(new Line(points[i - 1], points[i], color));
                    len += Math.Sqrt((double)((points[i - 1].X - points[i].X) * (points[i - 1].X - points[i].X) +
                        (points[i - 1].Y - points[i].Y) * (points[i - 1].Y - points[i].Y)));
                }
                // last
                len += Math.Sqrt((double)((points[0].X - points[points.GetUpperBound(0) - 1].X) * (points[0].X - points[points.GetUpperBound(0) - 1].X) +
                        (points[0].Y - points[points.GetUpperBound(0) - 1].Y) * (points[0].Y - points[points.GetUpperBound(0) - 1].Y)));
                demo_line.Add(new Line(points[0], points[points.GetUpperBound(0) - 1], color));
                // Area is a pixel count. The polygon from all points becomes a GDI region, and
                // every integer pixel in its bounding box is tested with PtInRegion, so the cost
                // grows with the box area.
                System.Drawing.Drawing2D.GraphicsPath newPath = new System.Drawing.Drawing2D.GraphicsPath();
                newPath.AddPolygon(points);

                Region rgn = new Region(newPath);
                Graphics rgn_g = m_viewer.CreateGraphics();
                IntPtr hrgn = rgn.GetHrgn(rgn_g);
                rgn_g.Dispose();
                
                // find polygon rect
                RectangleF rect =  newPath.GetBounds();
                long numOfPixelsInRect = 0;
                for (int i = (int)rect.Left; i < (int)rect.Right; i++)
                {
                    for (int j = (int)rect.Top; j < (int)rect.Bottom; j++)
                    {
                        if (PtInRegion(hrgn, i, j) != 0)
                        {
                            numOfPixelsInRect++;
                        }
                    }
                }
                // ReleaseHrgn frees the handle obtained from GetHrgn before the region and path
                // are disposed.
                rgn.ReleaseHrgn(hrgn);
                rgn.Dispose();
                newPath.Dispose();
                // Each pixel side measures Calibration × MesurFactor units, so area uses its
                // square and length its first power. Example: 400 pixels with a product of 0.5
                // give area 100, and a 60-pixel perimeter gives 30, both rounded to two decimals.
                double pixelArea = m_viewer.Calibration *
                                 m_viewer.MesurFactor*m_viewer.Calibration*
                                 m_viewer.MesurFactor;
                double area = Math.Round(numOfPixelsInRect * pixelArea, 2);
                double length = Math.Round(len * m_viewer.Calibration
                                * m_viewer.MesurFactor, 2);
                demo_line.Data.Tag = "Polygon";
                demo_line.Data.Scale1 = m_viewer.MesurmentAreaStrting();
                demo_line.Data.Scale2 = m_viewer.MesurmentPrimeterStrting();
                demo_line.Data.Number1 = area;
                demo_line.Data.Number2 = length;
                demo_line.ChangePen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);
                Lable t = new Lable();
                t.Text = "perimeter: "+length.ToString()+m_viewer.MesurmentPrimeterStrting()+"\r\nArea: "+area.ToString()+m_viewer.MesurmentAreaStrting();
                t.TextColor = DefaultSettings.DefaultFontColor;
                t.ChangeFont(DefaultSettings.DefaultFont);
                // The label sits at the midpoint of the first two points; integer division rounds
                // the sum down before the conversion to float.
                t.Location = new PointF((points[1].X + points[0].X) / 2, (points[1].Y + points[0].Y) / 2);
                m_viewer.Library.Add(demo_line);
                m_viewer.Library.Add(t);

                m_viewer.Render();
            }
        }
    }
#endregion
}
