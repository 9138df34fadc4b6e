/*
 * Holds one line segment in image coordinates together with the pen, color, width, visibility and
 * tag used to draw it. It serialises itself to and from a single text line, maps its endpoints to
 * the screen by subtracting the visible rectangle's origin, scaling by zoom and adding a start
 * point, and draws only when visible and touching that rectangle. The rectangle test and the point
 * hit test work purely on the stored endpoints, with ghate as the side-of-line helper.
 */
using System;

using System.Drawing;

namespace CompLibViewer.Lib
{
    /// <summary>
    /// کلاس کارگردان خطوط
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Endpoints are in image coordinates, not screen pixels; drawing, the hit tests and
        /// SaveToString all read them directly.
        /// </summary>
        public int x1, y1, x2, y2;
        public BorderEfect efect_x1=BorderEfect.Left, efect_y1 ;
        public BorderEfect efect_x2 = BorderEfect.Right, efect_y2 = BorderEfect.Buttom;
        public Color color;
        /// <summary>
        /// pen is what Refresh draws with; color and DrawWidth are copied into it only by the
        /// constructors and LoadFromString, so setting them alone does not change the drawn line.
        /// </summary>
        public Pen pen;
        public int DrawWidth;
        public bool Visible = true;
        public string tag;
        public bool Moveble;

        /// <summary>
        /// Writes one line such as "Line:X1=1 Y1=2 X2=30 Y2=40 Tag=a Color=0,0,255 DrawWidth=2
        /// Visible=True"; the color's alpha, the efect fields and Moveble are not written.
        /// </summary>
        public string SaveToString()
        {
            string str = "Line:";
            str += "X1="+x1.ToString()+" Y1="+y1.ToString()+" X2="+x2.ToString()+" Y2="+y2.ToString()+" Tag="+tag;
            str += " Color="+color.R.ToString()+","+color.G.ToString()+","+color.B.ToString()+" DrawWidth="+DrawWidth.ToString()+" Visible="+Visible.ToString();
            return str;
        }

        public void LoadFromString(string str)
        {
            str = str.Trim();
            // Splitting on the eight keys gives nine pieces: data[0] is the text before "X1=" and
            // data[1..8] the values in order. Every key after X1= carries a leading space, so the
            // values parse without it.
            string[] data = str.Split(new string[] { "X1=", " Y1=", " X2=", " Y2=", " Tag=", " Color=", " DrawWidth=", " Visible=", }, StringSplitOptions.None);
            // Any other piece count, e.g. from a tag containing one of the keys, leaves the line
            // unchanged.
            if (data.Length == 9)
            {
                this.x1 = int.Parse(data[1]);
                this.y1 = int.Parse(data[2]);
                this.x2 = int.Parse(data[3]);
                this.y2 = int.Parse(data[4]);
                this.tag = data[5].Trim();
                string[] colors = data[6].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                // FromArgb with three values gives an opaque color.
                this.color = Color.FromArgb(int.Parse(colors[0]), int.Parse(colors[1]), int.Parse(colors[2]));
                this.DrawWidth = int.Parse(data[7]);
                this.Visible = bool.Parse(data[8]);
                // The old pen is disposed before a new one is built from the loaded color and
                // width.
                if (this.pen != null)
                    this.pen.Dispose();
                this.pen = new Pen(color, DrawWidth);
            }
        }

        /// <summary>
        /// سازنده
        /// </summary>
        public Line()
        {
            x1 = 0;
            y1 = 0;
            x2 = 0;
            y2 = 0;
            color = Color.Blue;
            DrawWidth = 2;
            tag = "";
            pen = new Pen(color, DrawWidth);
        }

        /// <summary>
        /// سازنده 
        /// </summary>
        /// <param name="p1">نقطه ابتدایی</param>
        /// <param name="p2">نقطه انتهایی</param>
        public Line(Point p1, Point p2)
        {
            x1 = p1.X;
            y1 = p1.Y;
            x2 = p2.X;
            y2 = p2.Y;
            color = Color.Blue;
            DrawWidth = 2;
            tag = "";
            pen = new Pen(color, DrawWidth);
        }

        /// <summary>
        /// سازنده 
        /// </summary>
        /// <param name="p1">نقطه ابتدایی</param>
        /// <param name="p2">نقطه انتهایی</param>
        /// <param name="c">رنگ</param>
        public Line(Point p1, Point p2, Color c)
        {
            x1 = p1.X;
            y1 = p1.Y;
            x2 = p2.X;
            y2 = p2.Y;
            color = c;
            DrawWidth = 2;
            tag = "";
            pen = new Pen(color, DrawWidth);
        }

        /// <summary>
        /// سازنده 
        /// </summary>
        /// <param name="p1">نقطه ابتدایی</param>
        /// <param name="p2">نقطه انتهایی</param>
        /// <param name="c">رنگ</param>
        /// <param name="pen">قلم</param>
        public Line(Point p1, Point p2,Color c, Pen pen)
        {
            x1 = p1.X;
            y1 = p1.Y;
            x2 = p2.X;
            y2 = p2.Y;
            color = c;
            DrawWidth = 2;
            tag = "";
            // The caller's pen object itself is set to color c and width 2 and then kept, not
            // copied.
            pen.Color = color;
            pen.Width = DrawWidth;
            this.pen = pen;
        }

        /// <summary>
        /// سازنده 
        /// </summary>
        /// <param name="p1">نقطه ابتدایی</param>
        /// <param name="p2">نقطه انتهایی</param>
        /// <param name="pen">قلم</param>
        public Line(Point p1, Point p2, Pen pen)
        {
            x1 = p1.X;
            y1 = p1.Y;
            x2 = p2.X;
            y2 = p2.Y;
            color = pen.Color;
            // The pen width is truncated to int, e.g. 2.7 becomes 2.
            DrawWidth = (int)pen.Width;
            tag = "";
            this.pen = pen;
        }

        /// <summary>
        /// تغییر نقاط سر و ته خط
        /// </summary>
        /// <param name="m_x1">نقطه شروع در مختصات X</param>
        /// <param name="m_y1">نقطه شروع در مختصات Y</param>
        /// <param name="m_x2">نقطه پایان در مختصات X</param>
        /// <param name="m_y2">نقطه پایان در مختصات Y</param>
        public void Change(int m_x1,int m_y1,int m_x2,int m_y2)
        {
            // Only the endpoints change; pen, color and width stay as they were.
            x1 = m_x1;
            x2 = m_x2;
            y1 = m_y1;
            y2 = m_y2;
        }

        public Point GetStartPoint(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            int px1, py1;
            // Subtract the visible rect's origin, scale by zoom, add StartPoint; e.g. x1 150,
            // rect.Left 100, zoom 2, StartPoint.X 10 gives 110. The cast truncates toward zero.
            px1 = (int)((x1 - rect.Left) * zoom) + StartPoint.X;
            py1 = (int)((y1 - rect.Top) * zoom) + StartPoint.Y;
            return new Point(px1, py1);
        }

        public Point GetEndPoint(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            int px1, py1;
            px1 = (int)((x2 - rect.Left) * zoom) + StartPoint.X;
            py1 = (int)((y2 - rect.Top) * zoom) + StartPoint.Y;
            return new Point(px1, py1);
        }

        /// <summary>
        /// رسم خط
        /// </summary>
        /// <param name="G">سطح خط رسم</param>
        /// <param name="rect">گستره نمایش</param>
        /// <param name="zoom">درشت نمایی</param>
        /// <param name="StartPoint">شروع از</param>
        public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            // Draws only when Visible and the segment touches rect, mapping both endpoints the
            // same way GetStartPoint and GetEndPoint do.
            if (Visible == true && IsVisibleInRectangle(rect) == true)
            {
                int px1, py1, px2, py2;
                px1 = (int)((x1 - rect.Left) * zoom) + StartPoint.X;
                px2 = (int)((x2 - rect.Left) * zoom) + StartPoint.X;
                py1 = (int)((y1 - rect.Top) * zoom) + StartPoint.Y;
                py2 = (int)((y2 - rect.Top) * zoom) + StartPoint.Y;
                // Any exception from DrawLine is caught and ignored, so the call returns normally.
                try
                {
                    G.DrawLine(pen, px1, py1, px2, py2);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// بررسی قرار گرفتن خط در گستره مستطیلی
        /// </summary>
        /// <param name="rect">گستره مستطیلی</param>
        public bool IsVisibleInRectangle(Rectangle rect)
        {

            // True if either endpoint lies in rect with inclusive bounds, else if the segment
            // properly crosses one of rect's four edges. A crossing needs ghate true both ways,
            // each segment's endpoints on strictly opposite sides of the other's line, so touching
            // or collinear overlap does not count.
            if (x1 >= rect.Left && x1 <= rect.Right && y1 >= rect.Top && y1 <= rect.Bottom)
                return true;
            if (x2 >= rect.Left && x2 <= rect.Right && y2 >= rect.Top && y2 <= rect.Bottom)
                return true;

            if (ghate(x1, y1, x2, y2, rect.Left, rect.Top, rect.Right, rect.Top) == true &&
                ghate(rect.Left, rect.Top, rect.Right, rect.Top, x1, y1, x2, y2) == true)
                return true;

            if (ghate(x1, y1, x2, y2, rect.Left, rect.Top, rect.Left, rect.Bottom) == true &&
                ghate(rect.Left, rect.Top, rect.Left, rect.Bottom, x1, y1, x2, y2) == true)
                return true;

            if (ghate(x1, y1, x2, y2, rect.Left, rect.Bottom, rect.Right, rect.Bottom) == true &&
                ghate(rect.Left, rect.Bottom, rect.Right, rect.Bottom, x1, y1, x2, y2) == true)
                return true;

            if (ghate(x1, y1, x2, y2, rect.Right, rect.Top, rect.Right, rect.Bottom) == true &&
                ghate(rect.Right, rect.Top, rect.Right, rect.Bottom, x1, y1, x2, y2) == true)
                return true;

            return false;
        }

        /// <summary>
        /// بررسی اینکه یک نقطه روی خط است یا خیر
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public bool PointTopofLine(int x, int y)
        {
            // Hit test with a tolerance of 8 units; vertical and horizontal lines are handled
            // first, which also keeps x2 == x1 from reaching the slope division.
            double lm;
            int sense = 8;

            if (x2 == x1)
            {
                if (x <= x1 + sense && x >= x1 - sense && y <= Math.Max(y1, y2) && y >= Math.Min(y1, y2))
                    return true;

                return false;
            }

            if (y2 == y1)
            {
                if (y <= y1 + sense && y >= y1 - sense && x <= Math.Max(x1, x2) && x >= Math.Min(x1, x2))
                    return true;

                return false;
            }

            // For other lines the line's y at x is computed, and the point hits if y is within 8
            // of it and x lies between the endpoints; e.g. (0,0)-(10,20) and point (5,14): slope
            // 2, y3 10, and 14 is in 2..18, so true.
            lm = (double)(y2 - y1) / (double)(x2- x1);

            int y3 = (int)((lm * (double)(x - x1)) + y1);
            if (y <= y3 + sense && y >= y3 - sense && x <= Math.Max(x1, x2) && x >= Math.Min(x1, x2))
                return true;

            return false;
        }

        private bool ghate(int ax, int ay, int bx, int by, int cx, int cy, int dx, int dy)
        {
            // Returns true when (ax,ay) and (bx,by) lie strictly on opposite sides of the infinite
            // line through (cx,cy)-(dx,dy). a1 - a2 and b1 - b2 are the cross products of B - C
            // and A - C with D - C; their product is negative only when the signs differ and zero
            // when a point is on the line. E.g. A(0,-1), B(0,1), C(-1,0), D(1,0) gives 2 and -2,
            // so true.
            double a1;

            a1 = by - cy;
            // The multiplication is done in double, so large coordinate differences do not
            // overflow int.
            a1 *= dx - cx;

            double a2;

            a2 = bx - cx;
            a2 *= dy - cy;

            double b1;

            b1 = ay - cy;
            b1 *= dx - cx;

            double b2;

            b2 = ax - cx;
            b2 *= dy - cy;

            if ((a1 - a2) * (b1 - b2) < 0)
                return true;
            return false;
        }
    }
}
