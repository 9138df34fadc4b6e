/*
 * Represents an editable rectangle as four Lines held in a LineLib, so it can be drawn and hidden
 * like any other set of lines. The edges are kept in a fixed order (top, left, bottom, right), and
 * Left, Top, Width and Height are read back from particular edge endpoints. Each setter reads the
 * current rectangle and rebuilds all four edges through ChangeRectLine. Tag is mirrored into the
 * LineLib's key.
 */
using CompLibViewer.Lib;
using System.Drawing;

namespace CompLibViewer
{
        public class RectLine
        {
               /// <summary>
               /// Copied into the edges only by Initialize, which the constructors run after
               /// setting it to blue; a later assignment does not recolour existing edges.
               /// </summary>
               public Color color;
                private int m_drw;
                public string Tag
                {
                        get { return m_tag; }
                        set
                        {
                                // Keeps the LineLib's key equal to the tag; when RectLib is null,
                                // only the local tag is stored.
                                if (RectLib != null) RectLib.key = value;
                                m_tag = value;
                        }
                }

                /// <summary>
                /// The constructors set this before Initialize, while lines is still null, so the
                /// loop is skipped and Initialize copies the width instead. After construction, the
                /// setter updates all four edges.
                /// </summary>
                public int DrawWith
                {
                        get { return m_drw; }
                        set
                        {
                                m_drw = value;
                                if (lines != null)
                                {
                                        for (int i = 0; i < 4; i++)
                                                lines[i].DrawWidth = m_drw;
                                }
                        }
                }

                /// <summary>
                /// Integer division rounds the half-width and half-height toward zero.
                /// </summary>
                public Point Center()
                {
                        return new Point(Left + Width / 2, Top + Height / 2);
                }

                /// <summary>
                /// Holds the same Line objects as lines, so edge changes appear when RectLib is
                /// drawn.
                /// </summary>
                public LineLib RectLib;
                /// <summary>
                /// Edge order is 0 top, 1 left, 2 bottom, 3 right; the getters below depend on it.
                /// </summary>
                Line[] lines;

                /// <summary>
                /// Each setter keeps the other three values, so setting Left to 5 on (10, 20, 30,
                /// 40) gives (5, 20, 30, 40): the rectangle moves rather than stretches.
                /// </summary>
                public int Left
                {
                        get { return lines[0].x1; }
                        set
                        {
                                Rectangle r = this.GetRect;

                                ChangeRectLine(value, r.Top, r.Width, r.Height);

                        }
                }
                public int Top
                {
                        get { return lines[1].y1; }
                        set
                        {
                                Rectangle r = this.GetRect;

                                ChangeRectLine(r.Left, value, r.Width, r.Height);
                        }
                }
                public int Width
                {
                        get { return lines[3].x1 - lines[1].x1; }
                        set
                        {
                                Rectangle r = this.GetRect;

                                ChangeRectLine(r.Left, r.Top, value, r.Height);
                        }
                }
                public int Height
                {
                        get { return lines[2].y1 - lines[0].y1; }
                        set
                        {
                                Rectangle r = this.GetRect;

                                ChangeRectLine(r.Left, r.Top, r.Width, value);
                        }
                }

                #region Data


                /// <summary>
                /// For edges built from (10, 20, 30, 40): x = 10, y = 20, w = 40 − 10 = 30 and h =
                /// 60 − 20 = 40.
                /// </summary>
                public Rectangle GetRect
                {
                        get
                        {
                                int x, y, w, h;
                                x = lines[0].x1;
                                y = lines[1].y1;
                                w = lines[3].x1 - lines[1].x1;
                                h = lines[2].y1 - lines[0].y1;


                                return new Rectangle(x, y, w, h);

                        }
                }

                #endregion

                public string m_tag = "";
                private bool m_Visible = true;

                /// <summary>
                /// Leaves the four edges as Line's own constructor creates them; ChangeRectLine or
                /// the setters give them a position.
                /// </summary>
                public RectLine()
                {
                        DrawWith = 2;
                        color = Color.Blue;
                        Initialize();

                }

                /// <summary>
                /// The geometry is applied after Initialize has created the edges; a width or
                /// height of 0 gives edges of zero length.
                /// </summary>
                public RectLine( int left, int top, int width, int height)
                {

                        Rectangle bord = new Rectangle(left, top, width, height);
 
                        DrawWith = 2;
                        color = Color.Blue;

                        Initialize();
                        lines[0].Change(bord.Left, bord.Top, bord.Right, bord.Top);
                        lines[1].Change(bord.Left, bord.Top, bord.Left, bord.Bottom);
                        lines[2].Change(bord.Left, bord.Bottom, bord.Right, bord.Bottom);
                        lines[3].Change(bord.Right, bord.Top, bord.Right, bord.Bottom);
                }

                /// <summary>
                /// Requires Initialize to have run. Right and Bottom come from
                /// System.Drawing.Rectangle as left + width and top + height.
                /// </summary>
                public void ChangeRectLine(int left, int top, int width, int height)
                {
                        Rectangle bord = new Rectangle(left, top, width, height);

                        lines[0].Change(bord.Left, bord.Top, bord.Right, bord.Top);
                        lines[1].Change(bord.Left, bord.Top, bord.Left, bord.Bottom);
                        lines[2].Change(bord.Left, bord.Bottom, bord.Right, bord.Bottom);
                        lines[3].Change(bord.Right, bord.Top, bord.Right, bord.Bottom);
                }

                ~RectLine()
                {
                        lines = null;
                }

                private void Initialize()
                {
                        RectLib = new LineLib();
                        
                        lines = new Line[4];
                        for (int i = 0; i < 4; i++)
                        {
                                lines[i] = new Line();
                                lines[i].color = this.color;
                                lines[i].DrawWidth = DrawWith;
                                RectLib.Add(lines[i]);
                        }
                        
                }

                public bool Visible
                {
                        get { return m_Visible; }
                        set
                        {
                                m_Visible = value;
                                RectLib.Visible = value;
                        }
                }


                /// <summary>
                /// Drawing is delegated entirely to RectLib.
                /// </summary>
                public void Refresh(Graphics G, Rectangle rect, double zoom,Point StartPoint)
                {
                        RectLib.Refresh(G, rect, zoom, StartPoint);

                }


        }
}
