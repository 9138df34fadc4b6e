/*
 * Lets the user drag out a rectangle on a Viewer with the left mouse button and keeps it as four
 * Line objects in one LineLib, which Start adds to the viewer's library. A press converts the
 * cursor into image coordinates, rebuilds four zero-length lines at that point and sets
 * start_drawing. Each move with the left button down stretches the lines into the four edges and
 * re-renders. The release stops drawing, detaches all three mouse handlers and raises
 * EndOfDrawRectangle, so Start must be called again for another rectangle. GetRect, GetCenterRect
 * and GetRectanglePoints read the finished edges back.
 */
using System;
using System.Windows.Forms;
using CompLibViewer.Lib;
using System.Drawing;

namespace CompLibViewer.DrawingLive
{
    public class DrawingRectangle
    {

        Viewer m_viewer;
        int x0_down;
        int y0_down;
        int x1_down;
        int y1_down;
        /// <summary>
        /// True from a left press until the matching release; moves outside that span leave the
        /// lines alone.
        /// </summary>
        bool start_drawing;
        Color m_LineColor = Color.Blue;


        #region Properties

        /// <summary>
        /// Raised on the left-button release that ends a drag, after the mouse handlers have been
        /// detached.
        /// </summary>
        public event EndOfDrawRectangleHandler EndOfDrawRectangle;

        public Color LineColor
        {
            get 
            {
                return m_LineColor;
            }
            set 
            {
                m_LineColor = value;

            }
        }


        public Viewer ViewerControl
        {
            get { return m_viewer;}
            set { m_viewer = value; }
        }

        /// <summary>
        /// Checked only on mouse press: when false a press starts nothing, but a drag already
        /// underway keeps updating.
        /// </summary>
        public bool Visible
        {
            get;
            set;
        }

        public LineLib GetLineLib
        {
            get { return m_LineLib; }
        }
	
        public string Key
        {
            get;
            set;
        }

        /// <summary>
        /// When false, all three mouse handlers return at once, so neither a new drag nor a running
        /// one changes the lines.
        /// </summary>
        public bool Enabled
        {
            get;
            set;
        }

        #endregion



        /// <summary>
        /// Gives the LineLib a fresh key shared with Key so ClearLineLib can later find it in the
        /// viewer's library; the lines are not shown until Start adds the LineLib.
        /// </summary>
        public DrawingRectangle(Viewer _Viewer)
        {
            m_LineLib = new LineLib();
            Key = LineLib.CreateKey();
            m_LineLib.key = Key;
            m_LineLib.RefreshType = RefreshLinesType.RefreshPolygon;
            Visible = true;
            Enabled = true;
            this.ViewerControl = _Viewer;
        }

	/// <summary>
	/// Removes the whole LineLib from the viewer by Key, unlike ClearLines, which only empties it.
	/// </summary>
	public void ClearLineLib()
        {
            m_viewer.Library.RemoveLineLib_byKey(Key);
            m_viewer.Render();
        }

        /// <summary>
        /// Empties the edges and ends any drag without rendering, so the old rectangle stays on
        /// screen until the next Render.
        /// </summary>
        public void ClearLines()
        {
            m_LineLib.Clear();
            start_drawing = false;
        }

        public Point GetCenterRect()
        {
            return new Point(Math.Min(m_LineLib[0].x2, m_LineLib[0].x1) + Math.Abs(m_LineLib[0].x2 - m_LineLib[0].x1) / 2,
                             Math.Min(m_LineLib[1].y2, m_LineLib[1].y1) + Math.Abs(m_LineLib[1].y2 - m_LineLib[1].y1) / 2);
        }
        /// <summary>
        /// Reads the same edges as GetCenterRect, so that drag yields Rectangle(10,20,40,60)
        /// whichever direction it went.
        /// </summary>
        public Rectangle GetRect()
        {
            return new Rectangle(Math.Min(m_LineLib[0].x2, m_LineLib[0].x1), Math.Min(m_LineLib[1].y2, m_LineLib[1].y1), Math.Abs(m_LineLib[0].x2 - m_LineLib[0].x1), Math.Abs(m_LineLib[1].y2 - m_LineLib[1].y1));
        }

        /// <summary>
        /// The Contains check stops a repeated Start from adding the same LineLib to the library
        /// twice.
        /// </summary>
        public void Start()
        {
            ViewerControl.MouseDown += new MouseEventHandler(ViewerControl_MouseDown);
            ViewerControl.MouseMove += new MouseEventHandler(ViewerControl_MouseMove);
            ViewerControl.MouseUp += new MouseEventHandler(ViewerControl_MouseUp);		     
            if (!ViewerControl.Library.Lines.Contains(m_LineLib))
                ViewerControl.Library.Lines.Add(m_LineLib);
            return;
        }
        /// <summary>
        /// Detaches the mouse handlers without touching the lines; removal with a new delegate
        /// works because delegates with the same target and method compare equal.
        /// </summary>
        public void Puase()
        {
             ViewerControl.MouseDown -= new MouseEventHandler(ViewerControl_MouseDown);
            ViewerControl.MouseMove -= new MouseEventHandler(ViewerControl_MouseMove);
            ViewerControl.MouseUp -= new MouseEventHandler(ViewerControl_MouseUp);	
        }


        private void ViewerControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (!Enabled)
            {
                return;
            }
            if (e.Button == MouseButtons.Left && start_drawing)
            {


                start_drawing = false;
                ViewerControl.MouseDown -= new MouseEventHandler(ViewerControl_MouseDown);
                ViewerControl.MouseMove -= new MouseEventHandler(ViewerControl_MouseMove);
                ViewerControl.MouseUp -= new MouseEventHandler(ViewerControl_MouseUp);	

                if (EndOfDrawRectangle != null)
                {
                    EndOfDrawRectangle();
                }
            }
        }

        private void ViewerControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Enabled)
            {
                return;
            }
            if (e.Button == MouseButtons.Left && start_drawing)
            {    
                // Screen to image coordinates: subtract StartPoint, divide by Zoom, add Rect's
                // origin; e.X = 110, StartPoint.X = 10, Zoom = 2 and Rect.Left = 5 give 100/2 + 5
                // = 55.
                int m_x1 = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left;
                int m_y1 = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;
                x1_down = m_x1;
                y1_down = m_y1;
                m_LineLib[0].x2 = x1_down;
		
                m_LineLib[1].x1 = x1_down;
                m_LineLib[1].x2 = x1_down;
                m_LineLib[1].y2 = y1_down;
		
                m_LineLib[2].x1 = x1_down;
                m_LineLib[2].y1 = y1_down;
                m_LineLib[2].y2 = y1_down;

                m_LineLib[3].y1 = y1_down;
		 
                m_viewer.Render();
		
		
            }
        }

        private  void ViewerControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!Enabled)
            {
                return;
            }
            if (m_viewer == null)
            {
                return;
            }
            if (!Visible)
            {
                return;
            }
            if(e.Button == MouseButtons.Left)
            {
                // Drops the previous rectangle so that indices 0 to 3, used by the move handler,
                // are the four new lines.
                ClearLines();
                int m_x0 = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left;
                int m_y0 = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;
                x0_down = m_x0;
                y0_down = m_y0;
		
                // All four start as zero-length lines at the press point; the move handler then
                // pulls their free ends apart.
                Line l1 = new Line(new Point(m_x0,m_y0),new Point(m_x0,m_y0),m_LineColor);
                Line l2 = new Line(new Point(m_x0,m_y0), new Point(m_x0,m_y0),m_LineColor);
                Line l3 = new Line(new Point(m_x0,m_y0), new Point(m_x0,m_y0),m_LineColor);
                Line l4 = new Line(new Point(m_x0,m_y0), new Point(m_x0,m_y0),m_LineColor);
                
                l1.color = m_LineColor;
                l2.color = m_LineColor;
                l3.color = m_LineColor;
                l4.color = m_LineColor;

		
                m_LineLib.Add(l1);
                m_LineLib.Add(l2);
                m_LineLib.Add(l3);
                m_LineLib.Add(l4);
		     
                start_drawing = true;
		
            }		
        }

        private LineLib m_LineLib;

        ~DrawingRectangle()
        {
            m_LineLib = null;
        }

        /// <summary>
        /// Returns each line's start point, which after a drag are the corners in loop order
        /// (x0,y0), (x1,y0), (x1,y1), (x0,y1); the array length follows the line count.
        /// </summary>
        public Point[] GetRectanglePoints()
        {
            int n = m_LineLib.Count();
            Point[] m_points = new Point[n];

            for (int i = 0; i < n; i++)
            {
                m_points[i].X = m_LineLib[i].x1;
                m_points[i].Y = m_LineLib[i].y1;
            }

            return m_points;
        }








    }
}
