/*
 * Lets the user resize and move a rectangle made of four line segments on a Viewer by dragging
 * with the mouse. The RectLine's lines are indexed top (0), left (1), bottom (2) and right (3).
 * The vertical ones run from y1 at the top to y2 at the bottom, and the horizontal ones from x1 at
 * the left to x2 at the right. MouseDown records what was grabbed in Clicked, and MouseUp releases
 * it. In between, MouseMove sets the cursor from a fresh hit test and, while the left button is
 * held, moves the grabbed edge or the whole rectangle within LimitRectangle and raises ChangeSize.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CompLibViewer
{
    /// <summary>
    /// آرایه ی چهار تایی از پاره خط هایی که فحش نمایشگر شده را تشکیل می دهند
    /// Rectline
    /// </summary>
    public class Splitter
    {
        public  const string SpliterKey = "spliter";
        public event MovedEventHandler ChangeSize;
        private Viewer m_viewer;
        private RectLine m_rectline;
        private Rectangle m_limitRect;
        /// <summary>
        /// -1 when nothing is grabbed, 0 to 3 for an edge and 4 for the inside (a move); set by
        /// MouseDown and reset by MouseUp.
        /// </summary>
        private int Clicked ;
        /// <summary>
        /// Minimum width and height that edge drags keep; both 0 with the short constructor.
        /// </summary>
        private int m_minw;
        private int m_minh;
        /// <summary>
        /// Last accepted mouse position, in image pixels, of a move drag; -1 means none, and the
        /// next move then anchors at the mouse.
        /// </summary>
        private int move_old_x = -1;
        private int move_old_y = -1;

        public Rectangle LimitRectangle { get { return m_limitRect; } set { m_limitRect = value; } }
        public Viewer ViewerControl { get { return m_viewer; } set { m_viewer = value; } }
        public RectLine RectlineControl { get { return m_rectline; } set { m_rectline = value; } }


        /// <summary>
        /// Takes the rectangle's current bounds as the limit and sets no minimum size.
        /// </summary>
        public Splitter(Viewer viewer, RectLine rectline)
        {
                ViewerControl = viewer;
                RectlineControl = rectline;
                Clicked = -1;
                m_minw = 0;
                m_minh = 0;
                LimitRectangle = RectlineControl.GetRect;
            Initialize();
        }
        public Splitter(Viewer viewer, RectLine rectline, Rectangle Limit, int MinWidth, int MinHeight)
        {
            ViewerControl = viewer;
            RectlineControl = rectline;
            Clicked = -1;
            LimitRectangle = Limit;
            m_minh = MinHeight;
            m_minw = MinWidth;
            Initialize();
        }
        /// <summary>
        /// Unhooks the mouse events if Dispose has not already done so.
        /// </summary>
        ~Splitter()
        {
            Dispose();
        }
        /// <summary>
        /// Hooks four mouse events on the viewer; every handler returns early once Dispose has
        /// nulled the viewer or rectline, or while the rectangle is hidden.
        /// </summary>
        private void Initialize()
        {

            m_viewer.MouseMove += new MouseEventHandler(m_viewer_MouseMove);
            m_viewer.MouseDown += new MouseEventHandler(m_viewer_MouseDown);
            m_viewer.MouseUp += new MouseEventHandler(m_viewer_MouseUp);
            m_viewer.MouseLeave += new System.EventHandler(m_viewer_MouseLeave);
            RectlineControl.RectLib.key = SpliterKey;
           
        }

        

        /// <summary>
        ///Destroy The Spliter Object
        /// </summary>
        public void Dispose()
        {
            // Removing a new delegate for the same method and target detaches the one added in
            // Initialize; the fields are nulled so handlers that still run return early.
            if (m_viewer != null)
            {
                m_viewer.MouseMove -= new MouseEventHandler(m_viewer_MouseMove);
                m_viewer.MouseDown -= new MouseEventHandler(m_viewer_MouseDown);
                m_viewer.MouseUp -= new MouseEventHandler(m_viewer_MouseUp);
                m_viewer.MouseLeave -= new System.EventHandler(m_viewer_MouseLeave);
            }
            m_viewer = null;
            m_rectline = null;
        }
        /// <summary>
        /// رویداد ترک قلمرو موس
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_viewer_MouseLeave(object sender, System.EventArgs e)
        {
            if (m_viewer == null || m_rectline == null)
                return;
            if (!m_rectline.Visible)
                return;
            // Only the resize cursors are reset; the move cursor set over the inside stays when
            // the mouse leaves.
            if (m_viewer.Cursor == Cursors.SizeWE || m_viewer.Cursor == Cursors.SizeNS)
                m_viewer.Cursor = Cursors.Default;

        }
        /// <summary>
        /// رویداد بالا بردن دکمه ی موس
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_viewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_viewer == null || m_rectline == null)
                return;
            if (!m_rectline.Visible)
                return;
            // Ends any drag, so the next MouseMove only updates the cursor.
            Clicked = -1;
        }


        /// <summary>
        /// رویداد پایین رفتن دکمه ی موس
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_viewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_viewer == null || m_rectline == null)
                return;
            if (!m_rectline.Visible)
                return;
            // Maps the mouse from control to image pixels: e.g. e.Y 120, StartPoint.Y 20, Zoom 2,
            // Rect.Top 5 gives (120-20)/2+5 = 55.
            int mx = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left;
            int my = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;
            


            // Each edge's PointTopofLine is tried from 0 to 3 and the last hit wins, so where two
            // edges meet the higher index is grabbed; only when no edge is hit does a point
            // strictly inside the rectangle select 4.
            Clicked = -1;
            //بررسی اینکه کدام خط مورد انتخاب قرار گرفته است
            for (int i = 0; i < 4; i++)
                if (m_rectline.RectLib[i].PointTopofLine(mx, my))
                    Clicked = i;

            if (Clicked == -1)
            {
                // بررسی درون یک پارگون
                System.Drawing.Rectangle rct = m_rectline.GetRect;
                if (my > rct.Top && my < rct.Bottom && mx > rct.Left && mx < rct.Right)
                {
                    Clicked = 4;
                }
            }
            // A move drag measures its first shift from the press point.
            if (Clicked == 4)
            {
                move_old_x = mx;
                move_old_y = my;
            }
        }

        /// <summary>
        /// «رویداد حرکت موس
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_viewer_MouseMove(object sender, MouseEventArgs e)
        {
         
            if (m_viewer == null || m_rectline == null)
                return;
            if (!m_rectline.Visible)
                return;
         
            int mx = (int)((e.X - m_viewer.StartPoint.X) / m_viewer.Zoom) + m_viewer.Rect.Left;
            int my = (int)((e.Y - m_viewer.StartPoint.Y) / m_viewer.Zoom) + m_viewer.Rect.Top;
            
          
            // Same hit test as MouseDown but used only for the cursor, which shows what a press
            // here would grab while Clicked keeps what was actually grabbed.
            int mousemove = -1;

            //بررسی اینکه امکان تغییر اندازه در کدام قسمت امکانپذیر است
            for (int i = 0; i < 4; i++)
                if (m_rectline.RectLib[i].PointTopofLine(mx, my))
                    mousemove = i;

            if (mousemove == -1)
            {
                // بررسی درون یک پارگون
                System.Drawing.Rectangle rct = m_rectline.GetRect;
                if (my > rct.Top && my < rct.Bottom && mx > rct.Left && mx < rct.Right)
                {
                    mousemove = 4;
                }
            }


            // تغییر فرم مکان مکان نها
            switch (mousemove)
            {
                // Edges 0 and 2 show the vertical resize cursor, 1 and 3 the horizontal one, and
                // the inside shows the move cursor.
                case -1: // بدون تغییر
                    this.m_viewer.ChangeCursor(Cursors.Default);
                    break;
                case 0: //تغییر عمودی بالای مشبک
                    this.m_viewer.ChangeCursor(Cursors.SizeNS);
                    break;
                case 1: //تغییر افقی سمت چپ مشبک
                    this.m_viewer.ChangeCursor(Cursors.SizeWE);
                    break;
                case 2: //تغییر عمودی پایین مشبک
                    this.m_viewer.ChangeCursor(Cursors.SizeNS);
                    break;
                case 3: //تغییر افقی سمت راست مشبک
                    this.m_viewer.ChangeCursor(Cursors.SizeWE);
                    break;
                case 4:  //جاب جایی مشبک در داخل پارگون
                    this.m_viewer.ChangeCursor(Cursors.SizeAll);
                    break;
            }

            if (Clicked >= 0)
            {
                // Dragging happens only while the left button is held; Clicked stays set until
                // MouseUp.
                if (e.Button == MouseButtons.Left)
                {

                    switch (Clicked)
                    {
                        case 0:////تغییر عمودی بالای مشبک
                            // Refuses a drag that moves up (or holds) to above LimitRectangle.Top,
                            // or moves down to below LimitRectangle.Bottom; the break leaves the
                            // switch unchanged, but ChangeSize still fires below.
                            if (m_rectline.RectLib[Clicked].y1 >= my)
                            {
                                if (my < LimitRectangle.Top)
                                    break;
                            }
                            else
                            {
                                if (my > LimitRectangle.Bottom)
                                    break;
                            }
                            // Moves the top edge and the upper ends of the left and right edges to
                            // my. If the rectangle is then shorter than m_minh, it pushes my
                            // further up by the shortfall and retries; e.g. GetRect.Height 5 with
                            // m_minh 20 moves the top 15 more.
                            while (true)
                            {
                                m_rectline.RectLib[Clicked].y1 = my;
                                m_rectline.RectLib[Clicked].y2 = my;
                                m_rectline.RectLib[1].y1 = my;
                                m_rectline.RectLib[3].y1 = my;
                                if (m_rectline.GetRect.Height >= m_minh)
                                    break;
                                my = m_rectline.RectLib[Clicked].y1 - (m_minh - m_rectline.GetRect.Height);
                            }
                            m_viewer.Render();
                            break;
                        case 1://تغییر افقی سمت چپ مشبک
                            // Same limit test, done horizontally for the left edge against
                            // LimitRectangle.Left and Right.
                            if (m_rectline.RectLib[Clicked].x1 >= mx)
                            {
                                if (mx < LimitRectangle.Left)
                                    break;
                            }
                            else
                            {
                                if (mx > LimitRectangle.Right)
                                    break;
                            }
                            // Moves the left edge and the left ends of the top and bottom edges,
                            // pushing further left by any width shortfall below m_minw.
                            while (true)
                            {
                                m_rectline.RectLib[Clicked].x1 = mx;
                                m_rectline.RectLib[Clicked].x2 = mx;
                                m_rectline.RectLib[0].x1 = mx;
                                m_rectline.RectLib[2].x1 = mx;

                                if (m_rectline.GetRect.Width >= m_minw)
                                    break;
                                mx = m_rectline.RectLib[Clicked].x1 - (m_minw - m_rectline.GetRect.Width);
                            }
                            m_viewer.Render();
                            break;
                        case 2://تغییر عمودی پایین مشبک
                            if (m_rectline.RectLib[Clicked].y1 >= my)
                            {
                                if (my < LimitRectangle.Top)
                                    break;
                            }
                            else
                            {
                                if (my > LimitRectangle.Bottom)
                                    break;
                            }
                            // Moves the bottom edge and the lower ends of the side edges, pushing
                            // further down by any height shortfall below m_minh.
                            while (true)
                            {
                                m_rectline.RectLib[Clicked].y1 = my;
                                m_rectline.RectLib[Clicked].y2 = my;
                                m_rectline.RectLib[1].y2 = my;
                                m_rectline.RectLib[3].y2 = my;
                                if (m_rectline.GetRect.Height >= m_minh)
                                    break;
                                my = m_rectline.RectLib[Clicked].y1 + (m_minh - m_rectline.GetRect.Height);
                            }
                            m_viewer.Render();
                            break;
                        case 3://تغییر افقی سمت راست مشبک
                            if (m_rectline.RectLib[Clicked].x1 >= mx)
                            {
                                if (mx < LimitRectangle.Left)
                                    break;
                            }
                            else
                            {
                                if (mx > LimitRectangle.Right)
                                    break;
                            }
                            // Moves the right edge and the right ends of the top and bottom edges,
                            // pushing further right by any width shortfall below m_minw.
                            while (true)
                            {
                                m_rectline.RectLib[Clicked].x1 = mx;
                                m_rectline.RectLib[Clicked].x2 = mx;
                                m_rectline.RectLib[0].x2 = mx;
                                m_rectline.RectLib[2].x2 = mx;

                                if (m_rectline.GetRect.Width >= m_minw)
                                    break;
                                mx = m_rectline.RectLib[Clicked].x1 + (m_minw - m_rectline.GetRect.Width);

                              
                            }
                            
                            m_viewer.Render();
                            break;
                        case 4://موردی که در داخل پارگون است
                            // A move is applied only while the mouse itself lies inside
                            // LimitRectangle, edges included.
                            if (mx >= LimitRectangle.Left && mx <= LimitRectangle.Right && my >= LimitRectangle.Top && my <= LimitRectangle.Bottom)
                            {
                                // After a reset to -1 the drag re-anchors at the current mouse,
                                // which gives a zero shift for this event.
                                if (move_old_x == -1)
                                    move_old_x = mx;
                                if (move_old_y == -1)
                                    move_old_y = my;
                                //Start Limit Control
                                int new_1y1, new_1x1, new_2y1, new_3x1;
                                int base_x = move_old_x;
                                int base_y = move_old_y;
                                // Where the top, left, bottom and right edges would land if
                                // shifted by the mouse delta since the last accepted position.
                                new_1y1 = m_rectline.RectLib[0].y1 + my - move_old_y;
                                new_1x1 = m_rectline.RectLib[1].x1 + mx - move_old_x;
                                new_2y1 = m_rectline.RectLib[2].y1 + my - move_old_y;
                                new_3x1 = m_rectline.RectLib[3].x1 + mx - move_old_x;
                                // If every edge stays in bounds, the mouse becomes the new anchor;
                                // top and left must stay below Bottom and Right, while bottom and
                                // right may equal them. Otherwise the anchor is reset so the next
                                // move starts from wherever the mouse is.
                                if (new_1y1 >= LimitRectangle.Top && new_1y1 < LimitRectangle.Bottom && new_2y1 >= LimitRectangle.Top && new_2y1 < (LimitRectangle.Bottom + 1) &&
                                    new_1x1 >= LimitRectangle.Left && new_1x1 < LimitRectangle.Right && new_3x1 >= LimitRectangle.Left && new_3x1 < (LimitRectangle.Right + 1))
                                {
                                    move_old_x = mx;
                                    move_old_y = my;
                                }
                                else
                                {
                                    move_old_x = -1;
                                    move_old_y = -1;
                                }

                                // Clamps instead of refusing: this base_y makes the shift my -
                                // base_y equal LimitRectangle.Top - top, so the top lands exactly
                                // on the limit; e.g. top 12, limit 10, mouse 40 gives base_y 42
                                // and a shift of -2.
                                if (new_1y1 < LimitRectangle.Top)
                                {
                                    base_y = m_rectline.RectLib[0].y1 + my - LimitRectangle.Top;
                                }

                                if (new_1x1 < LimitRectangle.Left)
                                {
                                    base_x = m_rectline.RectLib[1].x1 + mx - LimitRectangle.Left;

                                }
                                // Likewise, the bottom and right edges are clamped to land on
                                // LimitRectangle.Bottom and Right.
                                if (new_2y1 > LimitRectangle.Bottom)
                                {
                                    base_y = m_rectline.RectLib[2].y1 + my - LimitRectangle.Bottom;
                                }
                                if (new_3x1 > LimitRectangle.Right)
                                {
                                    base_x = m_rectline.RectLib[3].x1 + mx - LimitRectangle.Right;
                                }
                                //End Control
                                m_rectline.RectLib[0].x1 += (mx - base_x);
                                // Every coordinate of all four edges shifts by the same dx and dy,
                                // so the rectangle keeps its size while moving.
                                m_rectline.RectLib[0].x2 += (mx - base_x);
                                m_rectline.RectLib[1].x1 += (mx - base_x);
                                m_rectline.RectLib[1].x2 += (mx - base_x);
                                m_rectline.RectLib[2].x1 += (mx - base_x);
                                m_rectline.RectLib[2].x2 += (mx - base_x);
                                m_rectline.RectLib[3].x1 += (mx - base_x);
                                m_rectline.RectLib[3].x2 += (mx - base_x);

                                m_rectline.RectLib[0].y1 += (my - base_y);
                                m_rectline.RectLib[0].y2 += (my - base_y);
                                m_rectline.RectLib[1].y1 += (my - base_y);
                                m_rectline.RectLib[1].y2 += (my - base_y);
                                m_rectline.RectLib[2].y1 += (my - base_y);
                                m_rectline.RectLib[2].y2 += (my - base_y);
                                m_rectline.RectLib[3].y1 += (my - base_y);
                                m_rectline.RectLib[3].y2 += (my - base_y);
                                m_viewer.Render();
                               
                                
                            }
                            break;
                    }
                     // Raised on every left-button move while something is grabbed, even when a
                     // limit check left the rectangle unchanged, and passes the current left, top,
                     // right and bottom.
                     if (ChangeSize != null)
                    ChangeSize(m_rectline.GetRect.Left, m_rectline.GetRect.Top,m_rectline.GetRect.Right,m_rectline.GetRect.Bottom);
                }
            }
        }


       
    }
}
