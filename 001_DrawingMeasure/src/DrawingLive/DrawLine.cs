/*
 * Lets the user draw straight or freehand lines on a Viewer with the mouse. The lines are stored
 * as Line objects in one LineLib, which the viewer's library renders. Start hooks the viewer's
 * mouse events and registers the LineLib; Puase unhooks the events. The three mouse handlers share
 * the current line, start_drawing and start_end_line. In Line mode two clicks set the endpoints,
 * while in Hand mode a left-button drag chains short segments, and EndOfDrawLine fires when a line
 * or stroke is finished.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CompLibViewer.Lib;
using System.Drawing;

namespace CompLibViewer.DrawingLive
{
    /// <summary>
    /// Value copy of one segment's endpoints in image coordinates, as filled by GetLinesPoints.
    /// </summary>
    public struct LinePoints
    {
        public int x1;
        public int y1;
        public int x2;
        public int y2;
        public LinePoints(int x1,int y1,int x2,int y2)
        {
            this.x1=x1;
            this.y1=y1;
            this.x2=x2;
            this.y2=y2;
           
        }
    }
    public class DrawLine
    {

        private Viewer m_viewer;
        private double x_down;
        private double y_down;
        /// <summary>
        /// True while a line or stroke is in progress; MouseMove does nothing otherwise.
        /// </summary>
        private bool start_drawing;
        private CompLibViewer.Lib.Line line;
        private CompLibViewer.Lib.LineLib m_LineLib;
        private LineType m_LineType;
        private Color m_LineColor = Color.Blue;

        public Color LineColor { get { return m_LineColor; } set { m_LineColor=value; } }
        public Viewer ViewerControl { get { return m_viewer; } set { m_viewer = value; } }
        public bool Visible { get; set; }
        public LineType Type { get { return m_LineType; } set { m_LineType = value; } }
        public CompLibViewer.Lib.LineLib GetLineLib { get { return m_LineLib; } }
        /// <summary>
        /// کلید مربوط به خطهای رسم شده
        /// </summary>
        public string Key { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Set by the first click of a line and cleared by the second, so MouseDown can tell a
        /// finishing click in Line mode from a starting one.
        /// </summary>
        private bool start_end_line;
        public event EndOfDrawLineHandler EndOfDrawLine;
        /// <summary>
        /// Key is copied into the LineLib's key so ClearLineLib can later find and remove this same
        /// LineLib from the viewer library. New instances start visible, enabled and in Line mode.
        /// </summary>
        public DrawLine(Viewer _Viewer)
        {
            m_LineLib = new CompLibViewer.Lib.LineLib();
            Key = CompLibViewer.Lib.LineLib.CreateKey();
            m_LineLib.key = Key;
            m_LineLib.RefreshType = CompLibViewer.Lib.RefreshLinesType.RefreshNormal;
            Visible = true;
            this.Enabled = true;
            Type = LineType.Line;
            this.ViewerControl = _Viewer;
        }

        /// <summary>
        /// Removes the LineLib from the viewer library by Key and repaints; the segments stay in
        /// m_LineLib, and Start adds the same LineLib back.
        /// </summary>
        public void ClearLineLib()
        {
            m_viewer.Library.RemoveLineLib_byKey(Key);
            m_viewer.Render();
        }
        /// <summary>
        /// پاک کردن خطهای رسم شده
        /// </summary>
        public void ClearLines()
        {

            // Drops the drawn segments and any line in progress without repainting, so the change
            // shows on the next render.
            m_LineLib.Clear();
            line = null;
            start_drawing = false;
        }
        /// <summary>
        /// Each call adds one more subscription of each handler, and each Puase removes one; the
        /// Contains check keeps the LineLib from being listed twice.
        /// </summary>
        public void Start()
        {
            ViewerControl.MouseDown += new MouseEventHandler(ViewerControl_MouseDown);
            ViewerControl.MouseMove += new MouseEventHandler(ViewerControl_MouseMove);
            ViewerControl.MouseUp += new MouseEventHandler(ViewerControl_MouseUp);
            if (!ViewerControl.Library.Lines.Contains(m_LineLib))
                ViewerControl.Library.Lines.Add(m_LineLib);
        }
        public void Puase()
        {
            ViewerControl.MouseDown -= new MouseEventHandler(ViewerControl_MouseDown);
            ViewerControl.MouseMove -= new MouseEventHandler(ViewerControl_MouseMove);
            ViewerControl.MouseUp -= new MouseEventHandler(ViewerControl_MouseUp);
        }

        public LinePoints[] GetLinesPoints()
        {
            // Count() comes from LINQ over the LineLib; the endpoints are copied into structs in
            // list order.
            int size =m_LineLib.Count();
            LinePoints[] p=new LinePoints[size];
            for (int i = 0; i < size; i++)
            {
                p[i] = new LinePoints(m_LineLib[i].x1, m_LineLib[i].y1, m_LineLib[i].x2, m_LineLib[i].y2);
            }
            return p;
        }

        ~DrawLine()
        {
            m_LineLib = null;
        }

        void ViewerControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (!Enabled)
                return;
            // Only Hand mode ends on release; in Line mode the line ends on the second click in
            // MouseDown.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && line != null && Type == LineType.Hand)
            {
                start_drawing = false;
                line = null;
                if (EndOfDrawLine != null)
                    EndOfDrawLine();
            }
        }

        void ViewerControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Enabled)
                return;
            if (line != null && start_drawing)
            {
                // Maps the mouse from control to image pixels: e.g. e.X 150, StartPoint.X 50, Zoom
                // 2, Rect.Left 10 gives (150-50)/2+10 = 60; the int cast truncates toward zero.
                int x = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left; ;
                int y = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;
                #region LineType.Line
                if (Type == LineType.Line)
                {

                    // Rubber-band preview: only the free end follows the mouse until the second
                    // click sets it.
                    if (line != null && start_end_line)
                    {
                        line.x2 = x;
                        line.y2 = y;
                        m_viewer.Render();
                        return;
                    }
                }
                #endregion
                #region LineType.Hand
                else if (Type == LineType.Hand)
                {


                    // Closes the current segment at the mouse and starts a new zero-length one
                    // there, so a freehand stroke is a chain of short segments joined end to end;
                    // the newest one stays zero length until the mouse moves again.
                    if (e.Button == MouseButtons.Left && line != null)
                    {
                        line.x2 = x;
                        line.y2 = y;
                        line = new CompLibViewer.Lib.Line(new Point(x, y), new Point(x, y), m_LineColor);

                        x_down = (double)x;
                        y_down = (double)y;
                        m_LineLib.Add(line);
                        m_viewer.RenderLinesOnly();
                       
                    }
                }
                #endregion
            }
        }
        void ViewerControl_MouseDown(object sender, MouseEventArgs e)
        {
            if (!Enabled)
                return;
            
            if (m_viewer == null)
                return;
            // Visible is checked only here, so a hidden tool starts or ends no line, but MouseMove
            // still updates one already in progress.
            if (!Visible)
                return;
            int x = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left; ;
            int y = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;

            x_down = x;
            y_down = y;
            // A second click in Line mode sets the end point and finishes; any other click,
            // including every click in Hand mode, starts a new line at the point.
            if (line != null && Type == LineType.Line && start_end_line)
            {
                start_end_line = false;
                line.x2 = x;
                line.y2 = y;

                #region LineType.Line
                if (Type == LineType.Line)
                {
                    start_drawing = false;
                    line = null;
                    if (EndOfDrawLine != null)
                        EndOfDrawLine();
                    return;
                }
                #endregion
            }
            else
            {
                #region New Start
                this.start_end_line = true;
                // Both ends start at the click, so the segment has zero length until MouseMove or
                // the next click moves its end.
                line = new CompLibViewer.Lib.Line(new Point(x, y), new Point(x, y), m_LineColor);
                line.color = m_LineColor;
                m_LineLib.Add(line);
                start_drawing = true;
                #endregion
            }
        }

    }
}
