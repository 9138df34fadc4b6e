/*
 * Draws a dotted selection rectangle with eight handle points around a shape's bounds, and lets
 * the user drag the whole rectangle or resize it by a handle with the mouse. Each constructor
 * takes the bounds from a line set, circle or label. It builds the rectangle and handles, adds
 * them to the viewer's library so they are drawn, and subscribes to the viewer's real-coordinate
 * mouse events. Mouse down records which handle or the body was hit. Mouse move applies the drag
 * and keeps the handles on the rectangle's corners and edge midpoints, and mouse up ends the drag.
 * Listeners learn of moves and resizes through BorderMove and BorderChange, and Dispose takes
 * everything back out of the viewer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CompLibViewer.Lib;
namespace CompLibViewer
{
    public class Border
    {
        public event BorderChangeHandller BorderChange;
        public event BorderMoveHandller BorderMove;
        public event DeleteObjectHandller DeleteObject;
        /// <summary>
        /// Key assigned to the rectangle's line set before it is added to the viewer library.
        /// </summary>
        public static string BorederKey = "border_lines";
        /// <summary>
        /// Handle points in a fixed order: 0 left-top, 1 left-middle, 2 left-bottom, 3 middle-top,
        /// 4 middle-bottom, 5 right-top, 6 right-middle, 7 right-bottom. The *_Button properties
        /// and change_borderRect rely on these indexes.
        /// </summary>
        public List<PointLib> points ;
        private Viewer m_viewer;
        public RectLine border_lines;
        /// <summary>
        /// Set to 5 in intit and passed to every handle when it is created; the hit tests read each
        /// point's own R instead.
        /// </summary>
        public int radiuse { get; set; }
        /// <summary>
        /// Real coordinates of the last drag anchor. They are -1 until the first drag starts, then
        /// move to the pointer after every applied step.
        /// </summary>
        private int border_mouse_down_x=-1;
        private int border_mouse_down_y = -1;
        /// <summary>
        /// What the last mouse down hit: a handle key, "move" for the body, or empty when nothing
        /// was hit. It chooses the branch taken in m_viewer_RealMouseMove.
        /// </summary>
        private String point_type = "";
        /// <summary>
        /// Frames the bounding rectangle of a line set; all handles stay visible, so the shape can
        /// be moved and resized.
        /// </summary>
        public Border(Viewer viewer,LineLib SourceLib)
        {
            m_viewer = viewer;
            Rectangle r = SourceLib.RectFromLinelib();
            intit(r);
            InitializeEvents();
          
        }
        public Border(Viewer viewer, Circle SourceLib)
        {
            m_viewer = viewer;
            Rectangle r = SourceLib.GetRect();
            intit(r);
            InitializeEvents();
        }
        /// <summary>
        /// Frames a label with all eight handles hidden. This disables every resize case and resize
        /// cursor, leaving only dragging of the body, since Movable stays true.
        /// </summary>
        public Border(Viewer viewer, Lable SourceLib)
        {
            m_viewer = viewer;
            Rectangle r = SourceLib.GetRect();
            intit(r);
            InitializeEvents();
            LB_Button = false;
            LT_Button = false;
            LM_Button = false;
            RB_Button = false;
            RT_Button = false;
            RM_Button = false;
            MT_Button = false;
            MB_Button = false;
        }
      
        /// <summary>
        /// Builds the dotted rectangle and the eight handles from rect and registers them with the
        /// viewer library. It must run before InitializeEvents or any property, since those read
        /// border_lines and points. Example: rect (10,20,100,40) puts left-middle at (10,40) and
        /// middle-top at (60,20).
        /// </summary>
        private void intit(Rectangle rect)
        {
            radiuse = 5;
            Movable = true;
            border_lines = new RectLine(rect.Left, rect.Top, rect.Width, rect.Height);
            border_lines.DrawWith = 1;
            border_lines.RectLib[0].pen.DashStyle = DashStyle.Dot;
            border_lines.RectLib[1].pen.DashStyle = DashStyle.Dot;
            border_lines.RectLib[2].pen.DashStyle = DashStyle.Dot;
            border_lines.RectLib[3].pen.DashStyle = DashStyle.Dot;
            border_lines.RectLib.key = BorederKey;
            points = new List<PointLib>();

            // left points
            points.Add(new PointLib(new Point(rect.Left, rect.Top), Color.Red, radiuse));
            points.Add(new PointLib(new Point(rect.Left, rect.Top + rect.Height / 2), Color.Red, radiuse));
            points.Add(new PointLib(new Point(rect.Left, rect.Bottom), Color.Red, radiuse));

            // mid points
            points.Add(new PointLib(new Point(rect.Left + rect.Width / 2, rect.Top), Color.Red, radiuse));
            points.Add(new PointLib(new Point(rect.Left + rect.Width / 2, rect.Bottom), Color.Red, radiuse));

            // Right points
            points.Add(new PointLib(new Point(rect.Right, rect.Top), Color.Red, radiuse));
            points.Add(new PointLib(new Point(rect.Right, rect.Top + rect.Height / 2), Color.Red, radiuse));
            points.Add(new PointLib(new Point(rect.Right, rect.Bottom), Color.Red, radiuse));

            m_viewer.Library.Lines.Add(border_lines.RectLib);
            m_viewer.Library.Points.Add(points[0], "border_lt");
            m_viewer.Library.Points.Add(points[1], "border_lm");
            m_viewer.Library.Points.Add(points[2], "border_lb");
            m_viewer.Library.Points.Add(points[3], "border_mt");
            m_viewer.Library.Points.Add(points[4], "border_mb");
            m_viewer.Library.Points.Add(points[5], "border_rt");
            m_viewer.Library.Points.Add(points[6], "border_rm");
            m_viewer.Library.Points.Add(points[7], "border_rb");
        }

        /// <summary>
        /// Re-places the eight handles on the current rectangle's corners and edge midpoints, in
        /// the index order of points, so they follow the rectangle after each drag step and after
        /// MoveBorder. Integer division puts odd-size midpoints on the lower pixel, for example
        /// width 101 gives Left + 50.
        /// </summary>
        private void change_borderRect()
        {
            Rectangle r = border_lines.GetRect;
            points[0].Locate = new Point(r.Left,r.Top);
            points[1].Locate = new Point(r.Left, r.Top+ r.Height /2);
            points[2].Locate = new Point(r.Left, r.Bottom );
            points[3].Locate = new Point(r.Left +r.Width/2,r.Top);
            points[4].Locate = new Point(r.Left + r.Width/2, r.Bottom);
            points[5].Locate = new Point(r.Right, r.Top);
            points[6].Locate = new Point(r.Right, r.Top+ r.Height /2);
            points[7].Locate = new Point(r.Right, r.Bottom);
        }

        /// <summary>
        /// Each *_Button property shows or hides one handle by index. A hidden handle is ignored by
        /// check_cursor_border and by the resize cases in m_viewer_RealMouseMove, but it still
        /// counts as a hit in check_point_in_border_rect and check_point_in_border_recttype.
        /// </summary>
        public bool LT_Button
        {
            get
            {
                return points[0].Visible;
            }
            set
            {
                points[0].Visible = value;
            }
        }
        public bool LM_Button
        {
            get
            {
                return points[1].Visible;
            }
            set
            {
                points[1].Visible = value;
            }
        }
        public bool LB_Button
        {
            get
            {
                return points[2].Visible;
            }
            set
            {
                points[2].Visible = value;
            }
        }
        public bool MT_Button
        {
            get
            {
                return points[3].Visible;
            }
            set
            {
                points[3].Visible = value;
            }
        }
        public bool MB_Button
        {
            get
            {
                return points[4].Visible;
            }
            set
            {
                points[4].Visible = value;
            }
        }
        public bool RT_Button
        {
            get
            {
                return points[5].Visible;
            }
            set
            {
                points[5].Visible = value;
            }
        }
        public bool RM_Button
        {
            get
            {
                return points[6].Visible;
            }
            set
            {
                points[6].Visible = value;
            }
        }
        public bool RB_Button
        {
            get
            {
                return points[7].Visible;
            }
            set
            {
                points[7].Visible = value;
            }
        }
        public bool VisibleBorderLines
        {
            get
            {
                return border_lines.Visible;
            }
            set
            {
                 border_lines.Visible = value;
            }
        }
        /// <summary>
        /// When false, the "move" drag case does nothing, while resizing by visible handles still
        /// works.
        /// </summary>
        public bool Movable {get;set;}
        /// <summary>
        /// Setting this replaces only the reference used by later calls such as Render and Dispose;
        /// the subscriptions made by InitializeEvents stay on the viewer they were made on.
        /// </summary>
        public Viewer ViewerControl
        {
            get { return m_viewer; }
            set {  m_viewer = value; }

        }
        /// <summary>
        /// Dispose removes these same three handlers, because a new delegate for the same instance
        /// method compares equal to the one added here.
        /// </summary>
        private void InitializeEvents()
        {
            m_viewer.RealMouseDown += new RealMouseMoveEventHandler(m_viewer_RealMouseDown);
            m_viewer.RealMouseMove += new RealMouseMoveEventHandler(m_viewer_RealMouseMove);
            m_viewer.RealMouseUP += new RealMouseMoveEventHandler(m_viewer_RealMouseUP);
        }
        /// <summary>
        /// True from the first left-button move inside the border until mouse up. While it is true,
        /// moves keep being applied even after the pointer leaves the rectangle.
        /// </summary>
        private bool is_moving = false;
        private void m_viewer_RealMouseUP(int X,int Y,int RealX,int RealY,MouseButtons Button)
        {
             is_moving = false;
        }
        /// <summary>
        /// Hit test in real coordinates: true inside the rectangle (edges included) or within R of
        /// any handle centre on both axes, so points just outside an edge near a handle also count.
        /// Returns false once Dispose has cleared border_lines.
        /// </summary>
        public bool check_point_in_border_rect(int x,int y)
        {
            if (border_lines != null)
            {
                Rectangle rect = border_lines.GetRect;
                if (x >= rect.Left && y >= rect.Top && x <= rect.Right && y <= rect.Bottom)
                {
                    return true;
                }
                for (int i = 0; i < points.Count; i++)
                {
                    if (x >= points[i].Locate.X - points[i].R && x <= points[i].Locate.X + points[i].R)
                    {
                        if (y >= points[i].Locate.Y - points[i].R && y <= points[i].Locate.Y + points[i].R)
                        {
                            return true;
                        }
                    }
                }
            }
            return false; 
        }
        /// <summary>
        /// Handles are tested before the body, so a click on a handle lying over the rectangle's
        /// edge reports the point's key rather than "move". Returns empty when nothing is hit or
        /// after Dispose.
        /// </summary>
        public String check_point_in_border_recttype(int x, int y)
        {
            if (border_lines != null)
            {
                for (int i = 0; i < points.Count; i++)
                {
                    if (x >= points[i].Locate.X - points[i].R && x <= points[i].Locate.X + points[i].R)
                    {
                        if (y >= points[i].Locate.Y - points[i].R && y <= points[i].Locate.Y + points[i].R)
                        {
                            return points[i].key;
                        }
                    }
                }
                Rectangle rect = border_lines.GetRect;
                if (x >= rect.Left && y >= rect.Top && x <= rect.Right && y <= rect.Bottom)
                {
                    return "move";
                }
            }
            return String.Empty;
        }
        /// <summary>
        /// Starts from the default cursor and switches to SizeAll inside the rectangle. Any hit
        /// visible handle then overrides it with a resize cursor matching its direction, while a
        /// hit on a hidden handle keeps the result of the rectangle test.
        /// </summary>
        public Cursor check_cursor_border(int x,int y)
        {
            Cursor cr = Cursors.Default;
   
                Rectangle rect = border_lines.GetRect;
                if (x >= rect.Left && y >= rect.Top && x <= rect.Right && y <= rect.Bottom)
                {
                    cr = Cursors.SizeAll;
                }
                for (int i = 0; i < points.Count; i++)
                {
                    if (x >= points[i].Locate.X - points[i].R && x <= points[i].Locate.X + points[i].R)
                    {
                        if (y >= points[i].Locate.Y - points[i].R && y <= points[i].Locate.Y + points[i].R)
                        {
                    
                            switch (points[i].key){
                                case "border_lt":
                                    if (LT_Button)
                                    {
                                        cr = Cursors.SizeNWSE;
                                    }
                                    break;
                                case "border_lm":
                                     if (LM_Button)
                                    {cr = Cursors.SizeWE; }
                                    break;
                                case "border_lb":
                                     if (LB_Button)
                                    { cr = Cursors.SizeNESW;}
                                    break;
                                case "border_mt":
                                    if (MT_Button)
                                    {cr = Cursors.SizeNS; }
                                    break;
                                case "border_mb":
                                     if (MB_Button)
                                    {cr = Cursors.SizeNS;}
                                    break;

                                case "border_rt":
                                     if (RT_Button)
                                    { cr = Cursors.SizeNESW; }
                                    break;
                                case "border_rm":
                                    if (RM_Button)
                                    { cr = Cursors.SizeWE;}
                                    break;
                                case "border_rb":
                                     if (RB_Button)
                                    { cr = Cursors.SizeNWSE; }
                                    break;

                        }
                            
                        }
                    }
              }

            return cr;
        }
        /// <summary>
        /// Runs on every mouse move. It updates the cursor, starts a drag when the left button is
        /// held inside the border, and while dragging applies the pointer's offset since the last
        /// step to the part chosen at mouse down.
        /// </summary>
        private void m_viewer_RealMouseMove(int X,int Y,int RealX,int RealY,MouseButtons Button)
        {
            Point p = new Point(RealX, RealY);
            this.m_viewer.Cursor = check_cursor_border(p.X,p.Y);
            // A drag starts here, not on mouse down, so its first step has zero offset because the
            // anchor has just been set to the pointer.
            if (check_point_in_border_rect(p.X, p.Y) == true )
            {
                if (Button == MouseButtons.Left && is_moving == false)
                {
                    border_mouse_down_x = RealX;
                    border_mouse_down_y = RealY;
                    is_moving = true;
                }
                
            }
            // Left or top handles shift Left/Top and shrink Width/Height by the same offset so the
            // opposite edge stays put. Example: a "border_lm" step from x=100 to x=110 with Left
            // 100 and Width 80 gives Left 110, Width 70.
            if (is_moving == true && Button == MouseButtons.Left)
            {
                switch (point_type)
                {
                    case "move":
                        if (Movable)
                        {
                            border_lines.Left = border_lines.Left + (p.X - border_mouse_down_x);
                            border_lines.Top = border_lines.Top + (p.Y - border_mouse_down_y);
                        }
                        break;
                    case "border_mt":
                        if (MT_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left, border_lines.Top + (p.Y - border_mouse_down_y),
                               border_lines.Width, border_lines.Height - (p.Y - border_mouse_down_y));
                        }
                        break;
                    case "border_mb":
                        if (MB_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left, border_lines.Top, border_lines.Width, border_lines.Height + (p.Y - border_mouse_down_y));
                        }
                        break;
                    case "border_lm":
                        if (LM_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left + (p.X - border_mouse_down_x), border_lines.Top,
                                border_lines.Width - (p.X - border_mouse_down_x), border_lines.Height);
                        }
                        break;
                    case "border_rm":
                        if (RM_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left, border_lines.Top, border_lines.Width + (p.X - border_mouse_down_x), border_lines.Height);
                        }
                        break;
                    case "border_lt":
                        if (LT_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left + (p.X - border_mouse_down_x), border_lines.Top + (p.Y - border_mouse_down_y),
                                border_lines.Width - (p.X - border_mouse_down_x), border_lines.Height - (p.Y - border_mouse_down_y));
                        }
                        break;
                    case "border_lb":
                        if (LB_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left + (p.X - border_mouse_down_x), border_lines.Top,
                                border_lines.Width - (p.X - border_mouse_down_x), border_lines.Height + (p.Y - border_mouse_down_y));
                        }
                        break;
                    case "border_rt":
                        if (RT_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left, border_lines.Top + (p.Y - border_mouse_down_y),
                                border_lines.Width + (p.X - border_mouse_down_x), border_lines.Height - (p.Y - border_mouse_down_y));
                        }
                        break;
                    case "border_rb":
                        if (RB_Button)
                        {
                            border_lines.ChangeRectLine(border_lines.Left, border_lines.Top, border_lines.Width + (p.X - border_mouse_down_x), border_lines.Height + (p.Y - border_mouse_down_y));
                        }
                        break;
                }
                // Resetting the anchor to the pointer makes each offset incremental per move
                // event. Width and Height are then held at a minimum of 20 without changing Left
                // or Top.
                if (point_type != String.Empty)
                {
                    border_mouse_down_x = p.X;
                    border_mouse_down_y = p.Y;
                    if (border_lines.Width < 20)
                    {
                        border_lines.Width = 20;
                    }
                    if (border_lines.Height < 20)
                    {
                        border_lines.Height = 20;
                    }
                    // The handles are re-placed before the event is raised and the viewer renders,
                    // so listeners and the drawing both see the final rectangle.
                    change_borderRect();
                    // Raise your event
                    if (point_type == "move")
                    {
                        if (BorderMove != null)
                            BorderMove();
                    }
                    else
                    {
                        if (BorderChange != null)
                            BorderChange();
                    }
                        
                    m_viewer.Render();
                }
            }
         

                    
        }
        /// <summary>
        /// The hit type is fixed at press time and used by every move until the next press. A press
        /// outside the border gives empty, so the later move steps change nothing.
        /// </summary>
        private void m_viewer_RealMouseDown(int X, int Y, int RealX, int RealY, MouseButtons Button)
        {
            point_type = check_point_in_border_recttype(RealX,RealY);
        }


        /// <summary>
        /// Moves the rectangle to an absolute top-left without changing its size, re-places the
        /// handles and raises BorderMove; it does not call Render.
        /// </summary>
        public void MoveBorder(int left,int top)
        {
            border_lines.Left = left;
            border_lines.Top = top;
            change_borderRect();
            if (BorderMove != null)
                    BorderMove();
        }
        /// <summary>
        /// Removes the rectangle and handles from the viewer library, resets the cursor and
        /// unsubscribes the mouse handlers. Afterwards points is null, so the handle properties and
        /// check_cursor_border cannot be used again.
        /// </summary>
        public void Dispose()
        {
            if (m_viewer != null)
            {
                m_viewer.Cursor = Cursors.Default;
                m_viewer.Library.Lines.Remove(border_lines.RectLib);
                for (int i = 0; i < points.Count; i++)
                    m_viewer.Library.Points.Remove(points[i]);

                m_viewer.RealMouseMove -= new RealMouseMoveEventHandler(m_viewer_RealMouseMove);
                m_viewer.RealMouseDown -= new RealMouseMoveEventHandler(m_viewer_RealMouseDown);
                m_viewer.RealMouseUP -= new RealMouseMoveEventHandler(m_viewer_RealMouseUP);
                
            }
            m_viewer = null;
            border_lines = null;
            points.Clear();
            points = null;
            
            
        }
    }
}
