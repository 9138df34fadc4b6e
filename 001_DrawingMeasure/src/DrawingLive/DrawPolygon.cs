/*
 * Lets the user draw a polygon on a Viewer with the mouse, storing each edge as a Line in its own
 * LineLib that is registered in the viewer's library for rendering. Start hooks the viewer's mouse
 * events. Each press opens a new zero-length segment, and mouse moves stretch its free end; in
 * Hand mode, dragging with the left button held chains short freehand segments instead. A
 * right-button release closes the shape back to the first vertex, unhooks the events and raises
 * EndOfDrawPolygon, after which GetPolygonPoints turns the edges into a vertex list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingLive
{
        public class DrawPolygon
        {
                double x_down , y_down;
                /// <summary>
                /// Set by every mouse press and cleared when the polygon is closed or cleared;
                /// MouseMove only edits the current segment while it is set.
                /// </summary>
                Boolean start_drawing;
                /// <summary>
                /// The segment currently being stretched; null before the first press and after the
                /// polygon is closed or cleared.
                /// </summary>
                Line line;
                private LineLib m_LineLib;
                private PolygonType m_PolyType;
                public event EndOfDrawPolygonHandler EndOfDrawPolygon;
                private Color m_LineColor = Color.Blue;

                public Color LineColor
                {
                        get { return m_LineColor; }
                        set { m_LineColor = value; }
                }
                private Viewer m_viewer;

                public Viewer ViewerControl
                {
                        get { return m_viewer; }
                        set { m_viewer = value; }
                }

                public Boolean Visible { get; set; }
                public PolygonType PolyType
                {
                        get { return m_PolyType; }
                        set { m_PolyType = value; }
                }
                public LineLib GetLineLib
                {
                        get
                        {
                                return m_LineLib;
                        }
                }

                public String Key { get; set; }

                public Boolean Enabled { get; set; }
                

                /// <summary>
                /// The generated Key is copied into the LineLib so that ClearLineLib can later find
                /// and remove this polygon's lines from the viewer library by the same key. Drawing
                /// starts in straight-edged Line mode.
                /// </summary>
                public DrawPolygon(Viewer _Viewer)
                {
                        m_LineLib = new LineLib();
                        Key = LineLib.CreateKey();
                        m_LineLib.key = Key;
                        m_LineLib.RefreshType = RefreshLinesType.RefreshPolygon;
                        Visible = true;
                        Enabled = true;
                        PolyType = PolygonType.Line;

                        ViewerControl = _Viewer;
                }
                /// <summary>
                /// Removes this polygon's LineLib from the viewer library and redraws; the edges
                /// themselves stay in m_LineLib.
                /// </summary>
                public void ClearLineLib()
                {
                        m_viewer.Library.RemoveLineLib_byKey(Key);
                        m_viewer.Render();
                }
                /// <summary>
                /// Empties the edges and resets the drawing state without touching the viewer
                /// library, so a LineLib registered by Start stays registered, now empty.
                /// </summary>
                public void ClearLines()
                {
                        m_LineLib.Clear();
                        line = null;
                        start_drawing = false;
                }

                public void Start()
                {
                        ViewerControl.MouseDown += new MouseEventHandler(ViewerControl_MouseDown);
                        ViewerControl.MouseMove += new MouseEventHandler(ViewerControl_MouseMove);
                        ViewerControl.MouseUp += new MouseEventHandler(ViewerControl_MouseUp);
                        // The Contains check keeps repeated Start calls from adding the same
                        // LineLib to the viewer twice.
                        if (!ViewerControl.Library.Lines.Contains(m_LineLib))
                            ViewerControl.Library.Lines.Add(m_LineLib);
                }

                /// <summary>
                /// Unhooks the mouse handlers but keeps the drawn edges; removing newly created
                /// delegates works because delegates with the same target and method compare equal.
                /// </summary>
                public void Puase()
                {
                        ViewerControl.MouseDown -= new MouseEventHandler(ViewerControl_MouseDown);
                        ViewerControl.MouseMove -= new MouseEventHandler(ViewerControl_MouseMove);
                        ViewerControl.MouseUp -= new MouseEventHandler(ViewerControl_MouseUp);
                }

                /// <summary>
                /// Builds count + 1 vertices: the start of every edge followed by the end of the
                /// last edge. A closed triangle of 3 edges gives 4 points, the last equal to the
                /// first; with no edges the result is an empty array.
                /// </summary>
                public Point[] GetPolygonPoints()
                {
                        int count = m_LineLib.Count();
                        if (count == 0)
                                return new Point[0];
                        Point[] p = new Point[count + 1];
                        for (int i = 0; i < count; i++)
                        {
                                p[i].X = m_LineLib[i].x1;
                                p[i].Y = m_LineLib[i].y1;
                        }
                        p[count].X = m_LineLib[count - 1].x2;
                        p[count].Y = m_LineLib[count - 1].y2;

                        return p;
                }

                ~DrawPolygon()
                {
                        m_LineLib = null;
                }


                private void ViewerControl_MouseUp(object sender, MouseEventArgs e)
                {
                        if (!Enabled) return;
                        // MouseDown does not filter buttons, so the right press has already
                        // appended a zero-length segment at the click. The closing edge therefore
                        // runs from that point back to the first edge's start, making the
                        // right-click point the final vertex.
                        if (e.Button == MouseButtons.Right && line != null)
                        {
                                int x = line.x2;
                                int y = line.y2;
                                line = new Line(new Point(x, y), new Point(m_LineLib[0].x1, m_LineLib[0].y1), m_LineColor);
                                m_LineLib.Add(line);
                                line = null;
                                start_drawing = false;
                                // Detaching here ends the drawing session; Start must be called
                                // again before more edges can be drawn.
                                ViewerControl.MouseDown -= new MouseEventHandler(ViewerControl_MouseDown);
                                ViewerControl.MouseMove -= new MouseEventHandler(ViewerControl_MouseMove);
                                ViewerControl.MouseUp -= new MouseEventHandler(ViewerControl_MouseUp);

                                if (EndOfDrawPolygon != null) EndOfDrawPolygon();

                        }
                }

                private void ViewerControl_MouseMove(object sender, MouseEventArgs e)
                {
                        if (!Enabled) return;
                        if (line != null && start_drawing)
                        {
                                
                                // Screen-to-image conversion, the inverse of the one Lable.Refresh
                                // uses. With e.X = 250, StartPoint.X = 50, Zoom = 2 and Rect.Left
                                // = 100, x = 100 + 100 = 200; the cast truncates toward zero.
                                int x = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left;
                                int y = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;
                                // In Line mode, and in Hand mode with no button held, only the
                                // free end of the current segment follows the cursor.
                                if (PolyType == PolygonType.Line || (PolyType == PolygonType.Hand && e.Button == MouseButtons.None))
                                {
                                       
                                        if (line != null)
                                        {
                                                line.x2 = x;
                                                line.y2 = y;
                                                m_viewer.Render();
                                        }

                                }
                                else if (PolyType == PolygonType.Hand && e.Button == MouseButtons.Left)
                                {
                                        if (line != null)
                                        {
                                                // A left-drag in Hand mode pins the current
                                                // segment's end at the cursor and starts a new
                                                // zero-length segment there, so the drag leaves a
                                                // chain of short edges.
                                                line.x2 = x;
                                                line.y2 = y;

                                                line = new Line(new Point(x, y), new Point(x, y), m_LineColor);
                                                x_down = x;
                                                y_down = y;
                                                m_LineLib.Add(line);
                                                m_viewer.RenderLinesOnly();

                                        }
                                }
                        }


                }

                private void ViewerControl_MouseDown(object sender, MouseEventArgs e)
                {
                        if (!Enabled) return;
                        if (m_viewer == null) return;
                        // Visible only gates new presses; a segment that is already started still
                        // follows the mouse.
                        if (!Visible) return;

                        int x = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left;
                        int y = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;

                       
                        x_down = x;
                        y_down = y;
                        if (line != null)
                        {
                                // Resets the previous segment to the current LineColor before
                                // drawing moves on from it.
                                line.color = m_LineColor;
                        }
                        // Each press starts a new edge at the click point. In Line mode the
                        // previous edge's end has been following the cursor, so consecutive edges
                        // normally share this vertex.
                        line = new Line(new Point(x, y), new Point(x, y), m_LineColor);
                        
                        m_LineLib.Add(line);
                        start_drawing = true;

                }

        }



}
