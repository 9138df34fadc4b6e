using System;
using System.Collections.Generic;

using System.Drawing;
using System.IO;

namespace CompLibViewer.Lib
{
    /// <summary>
    /// دسته ای از خطوط
    /// </summary>
    public class LineLib
    {
        /// <summary>
        /// داده های همراه
        /// </summary>
        public DataLib Data { get; set; }

        /// <summary>
        /// Returns a random name from Path.GetRandomFileName for use as a key. Uniqueness is not
        /// checked.
        /// </summary>
        public static string CreateKey()
        {
            return Path.GetRandomFileName();
        }

        /// <summary>
        /// کلید
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// آرایه ی خطوط
        /// </summary>
        private List<Line> arr;

        private bool m_visible = true;

        /// <summary>
        /// نحوه ی رفرش
        /// </summary>
        public RefreshLinesType RefreshType { get; set; }

        /// <summary>
        /// رنگ خط
        /// </summary>
        public Color LineColor { get; set; }

        
       /// <summary>
       /// پهنای خطوط
       /// </summary>
        public float DrawWidth { get; set; }


        /// <summary>
        /// سازنده
        /// </summary>
        public LineLib()
        {
            key = "";
            arr = new List<Line>();
            RefreshType = RefreshLinesType.RefreshNormal;
            DrawWidth = 2;
            LineColor = Color.Blue;
            Data = new DataLib();
        }

        /// <summary>
        /// مخرب
        /// </summary>
        ~LineLib()
        {
            arr.Clear();
            arr = null;
        }

        /// <summary>
        /// تغییر قلم خطوط
        /// </summary>
        /// <param name="color">رنگ</param>
        /// <param name="drawwidth">پهنا</param>
        public void ChangePen(Color color, float drawwidth)
        {
            // Each line gets a new Pen of its own. The lib's LineColor and DrawWidth are not
            // updated, and each line's int DrawWidth holds a truncated drawwidth.
            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].pen = new Pen(color, drawwidth);
                arr[i].color = color; arr[i].DrawWidth = (int)drawwidth;
            }
        }

        /// <summary>
        /// محاسبه گستره ی مستطیلی از مجموعه خطوط
        /// </summary>
        /// <returns></returns>
        public Rectangle RectFromLinelib()
        {
            // With no lines the result is (0,0,1,1).
            int left = 0, top = 0, right = 0, bottom = 0;
            int xx, yy, xx1, yy1;
            for (int i = 0; i < arr.Count; i++)
            {
                // The first line seeds the bounds, and later lines only widen them.
                if (i == 0)
                {
                    left = arr[i].x1 < arr[i].x2 ? arr[i].x1 : arr[i].x2;
                    right= arr[i].x1 > arr[i].x2 ? arr[i].x1 : arr[i].x2;

                    top=arr[i].y1 < arr[i].y2 ? arr[i].y1 : arr[i].y2;
                    bottom = arr[i].y1 > arr[i].y2? arr[i].y1 : arr[i].y2;
                    continue;
                }

                xx = arr[i].x1 < arr[i].x2 ? arr[i].x1 : arr[i].x2;
                xx1 = arr[i].x1 > arr[i].x2 ? arr[i].x1 : arr[i].x2;

                yy = arr[i].y1 < arr[i].y2 ? arr[i].y1 : arr[i].y2;
                yy1 = arr[i].y1 > arr[i].y2 ? arr[i].y1 : arr[i].y2;

                if (left > xx) left = xx;
                if (top > yy) top = yy;
                if (right < xx1) right = xx1;
                if (bottom < yy1) bottom = yy1;
            }

            // The +1 makes the size include both extremes: x from 10 to 20 gives Width 11. Width
            // and Height are therefore never zero, so the first ChangeRect never divides by zero.
            return new Rectangle(left,top,right-left+1,bottom-top+1);
        }

        /// <summary>
        /// دریافت نقاط همه خطوط
        /// </summary>
        /// <returns></returns>
        public Point[] GetLinesPoint()
        {
            // Two points per line, the start at i*2 and the end at i*2+1. The second ChangeRect
            // overload reads OldPoints in this layout.
            Point[] pointarr = new Point[arr.Count * 2];
            for (int i = 0; i < arr.Count; i++)
            {
                pointarr[i * 2].X = arr[i].x1;
                pointarr[i * 2].Y = arr[i].y1;
                pointarr[i * 2 + 1].X = arr[i].x2;
                pointarr[i * 2 + 1].Y = arr[i].y2;
            }

            return pointarr;
        }

        /// <summary>
        /// حرکت بر مبنای محوریت گستره خطوط
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Move(int x, int y)
        {
            // Translates every line so the bounding rectangle's top-left corner lands on (x, y).
            // Example: with bounds at (10,20), Move(15,20) shifts every point by 5 on x.
            Rectangle rect = RectFromLinelib();
            int movex, movey;

            movex = x - rect.Left;
            movey = y - rect.Top;

            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].x1 += movex; arr[i].x2 += movex;
                arr[i].y1 += movey; arr[i].y2 += movey;
            }
        }

        /// <summary>
        /// تغییر گستره مستطیلی خط بندیها
        /// </summary>
        /// <param name="NewRect">گستره مستطیلی جدید</param>
        public void ChangeRect(Rectangle NewRect)
        {
            Rectangle rect = RectFromLinelib();
            int movex, movey;

            movex = NewRect.Left - rect.Left;
            movey = NewRect.Top - rect.Top;

            // Each point is first shifted to align the top-left corners, then scaled about
            // NewRect's top-left. Example: for bounds (0,0,11,11) and NewRect (100,100,22,22), x =
            // 10 moves to 110 and then becomes (110 - 100) * 2 + 100 = 120.
            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].x1 += movex; 
                arr[i].x2 += movex;

                arr[i].y1 += movey;
                arr[i].y2 += movey;

                arr[i].x1 = (int)System.Math.Round((double)(arr[i].x1-NewRect.Left) *((double)NewRect.Width/(double)rect.Width))+ NewRect.Left;
                arr[i].x2 = (int)System.Math.Round((double)(arr[i].x2 - NewRect.Left) * ((double)NewRect.Width / (double)rect.Width)) + NewRect.Left;

                arr[i].y1 = (int)System.Math.Round((double)(arr[i].y1 - NewRect.Top) * ((double)NewRect.Height / (double)rect.Height)) + NewRect.Top;
                arr[i].y2 = (int)System.Math.Round((double)(arr[i].y2 - NewRect.Top) * ((double)NewRect.Height / (double)rect.Height)) + NewRect.Top;
            }
        }

        /// <summary>
        /// تغییر گستره مستطیلی خط بندیها
        /// </summary>
        /// <param name="NewRect">گستره مستطیلی جدید</param>
        /// <param name="OldPoints">نقاط خطوط قبل</param>
        /// <param name="old_rect">گستره قبلی خطوط</param>
        public void ChangeRect(Rectangle NewRect, Point[] OldPoints,Rectangle old_rect)
        {
            // Scales from the OldPoints snapshot rather than the current coordinates, so repeated
            // calls with the same snapshot do not compound rounding. OldPoints must hold 2 * Count
            // points in GetLinesPoint order, and old_rect needs non-zero Width and Height.
            int movex, movey;

            movex = NewRect.Left - old_rect.Left;
            movey = NewRect.Top - old_rect.Top;

            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].x1 += movex;
                arr[i].x2 += movex;

                arr[i].y1 += movey;
                arr[i].y2 += movey;

                arr[i].x1 = (int)System.Math.Round((double)(OldPoints[i*2].X - old_rect.Left) * ((double)NewRect.Width / (double)old_rect.Width)) + NewRect.Left;
                arr[i].x2 = (int)System.Math.Round((double)(OldPoints[i * 2 + 1].X - old_rect.Left) * ((double)NewRect.Width / (double)old_rect.Width)) + NewRect.Left;

                arr[i].y1 = (int)System.Math.Round((double)(OldPoints[i * 2].Y- old_rect.Top) * ((double)NewRect.Height / (double)old_rect.Height)) + NewRect.Top;
                arr[i].y2 = (int)System.Math.Round((double)(OldPoints[i * 2 + 1].Y - old_rect.Top) * ((double)NewRect.Height / (double)old_rect.Height)) + NewRect.Top;
            }
        }

        /// <summary>
        /// افزودن یک خط جدید
        /// </summary>
        /// <param name="line">خط جدید</param>
        public void Add(Line line)
        {
            arr.Add(line);
        }

        /// <summary>
        /// تعداد خطوط
        /// </summary>
        /// <returns>تعداد خطوط</returns>
        public int Count()
        {
            return arr.Count;
        }



        /// <summary>
        /// بررسی اینکه آیا یک نقطه به یکی از خطوط اطلاق پیدا میکند
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public bool IsPointTopofLine(Point p)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                if (arr[i].PointTopofLine(p.X, p.Y) == true)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// حذف یک خط
        /// </summary>
        /// <param name="Index">شماره ی خط</param>
        /// <returns>آدرس خط حذف شده</returns>
        public Line Remove(int Index)
        {
            // An out-of-range index returns null instead of throwing. Otherwise the removed line
            // is returned.
            if (Index >= 0 && Index < arr.Count)
            {
                Line tmp = arr[Index];
                arr.RemoveAt(Index);
                return tmp;
            }
            return null;
        }

        /// <summary>
        /// حذف همه خطوط
        /// </summary>
        public void Clear()
        {
            arr.Clear();
        }

        /// <summary>
        /// خطی که با شماره مشخص شده است را بر می گرداند
        /// </summary>
        /// <param name="Index">شماره خط</param>
        /// <returns> خط مورد نظر</returns>
        public Line this[int Index]
        {
            get
            {
                // An out-of-range index gives null, not an exception.
                if (Index >= 0 && Index < arr.Count)
                {
                    return arr[Index];
                }
                return null;
            }
        }


        /// <summary>
        ///چگونگی نمایش خطوط
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                // Pushes the value to every current line. Lines added later keep their own
                // Visible.
                m_visible = value;
                for (int i = 0; i < arr.Count; i++)
                {
                    arr[i].Visible = value;
                }
            }
        }

        /// <summary>
        /// رفرش خطوط به صورت متصل
        /// </summary>
        /// <param name="G"></param>
        /// <param name="rect"></param>
        /// <param name="zoom"></param>
        /// <param name="StartPoint"></param>
        public void RefreshLines_joint(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            // DrawLines joins consecutive points, so the end of line i connects to the start of
            // line i+1. The color comes from the first line and the width from the lib's
            // DrawWidth. Per-line Visible and culling are ignored. Count > 0 guarantees the two
            // points DrawLines needs.
            if (arr.Count > 0)
            {
                Point[] lines = new Point[arr.Count * 2];

                for (int i = 0; i < arr.Count; i++)
                {
                    lines[i * 2] = arr[i].GetStartPoint(G, rect, zoom, StartPoint);
                    lines[i * 2 + 1] = arr[i].GetEndPoint(G, rect, zoom, StartPoint);
                }
                using (SolidBrush brush = new SolidBrush(arr[0].color))
                using (Pen pen = new Pen(brush, DrawWidth))
                    G.DrawLines(pen, lines);
            }
        }

        /// <summary>
        /// تازه سازی کل خطوط
        /// </summary>
        /// <param name="G">سطح نمایش</param>
        /// <param name="rect">گستره مستطیلی قابل نمایش</param>
        /// <param name="zoom">درشت نمایی</param>
        /// <param name="StartPoint">شروع روی محورهای مختصات</param>
        public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            switch (RefreshType)
            {
                case RefreshLinesType.RefreshNormal:
                    for (int i = 0; i < arr.Count; i++)
                    {
                        arr[i].Refresh(G, rect, zoom, StartPoint);
                    }
                    break;
                case RefreshLinesType.RefreshPolygon:
                    RefreshLines_joint(G, rect, zoom, StartPoint);
                    break;
                // Any other RefreshType draws nothing.
                default:
                    break;
            }
        }

        /// <summary>
        /// ذخیره خطوط به صورت رشته
        /// </summary>
        /// <returns></returns>
        public string SaveToString()
        {
            // Layout: the header fields, then " LibLines:" followed by one Line record per
            // CRLF-terminated row, then " Data=". LoadFromString splits on these markers, so a
            // key, tag or Data text containing one of them breaks the round trip. DrawWidth is
            // written and parsed with the current culture.
            string commands = "";
            commands +=" LibVisible="+ Visible.ToString();
            commands += " LibKey=" + key;
            commands += " LibDrawWidth=" + DrawWidth.ToString();
            commands += " LibColor=" + LineColor.R.ToString()+","+LineColor.G.ToString()+","+LineColor.B.ToString();
            commands += " LibLines:\r\n";
            int i;
            for (i = 0; i < arr.Count; i++)
            {
                commands += arr[i].SaveToString()+"\r\n";
            }

            commands += " Data=" + Data.ToString();

            return commands;
        }

        /// <summary>
        /// بارگذاری خطوط از روی رشته
        /// </summary>
        /// <param name="commands">رشته حاوی خطوط</param>
        public void LoadFromString(string commands)
        {
            commands = commands.Trim();
            // Text without "LibVisible=" is read as a bare list of "Line:" records.
            if (commands.IndexOf("LibVisible=") >= 0)
            {
                // Fields are positional after the split: 0 visible, 1 key, 2 width, 3 color, 4 the
                // lines block, 5 data. An empty key still leaves a space before the next marker,
                // so its entry is kept and the later indexes stay aligned.
                string[] cms = commands.Trim().Split(new string[] { "LibVisible=", "LibKey=", "LibDrawWidth=", "LibColor=", "LibLines:", "Data=" }, StringSplitOptions.RemoveEmptyEntries);

                if (cms.Length > 0)
                {
                    this.Visible = bool.Parse(cms[0].Trim());
                }
                if (cms.Length > 1)
                {
                    this.key = cms[1].Trim();
                }
                if (cms.Length > 2)
                {
                    this.DrawWidth = float.Parse(cms[2].Trim());
                }
                if (cms.Length > 3)
                {
                    string[] c = cms[3].Trim().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    this.LineColor = Color.FromArgb(int.Parse(c[0]), int.Parse(c[1]), int.Parse(c[2]));
                }
                if (cms.Length > 4)
                {
                    // The lines block contains no "LibVisible=", so this call takes the "Line:"
                    // branch. LibDrawWidth and LibColor are not applied to the loaded lines; each
                    // line keeps the color and width from its own record.
                    this.LoadFromString(cms[4].Trim(new char[] { ' ', '\n', '\r' }));
                }

                if (cms.Length > 5)
                {
                    this.Data.Load(cms[5]);
                }
            }
            else
            {
                string[] cms = commands.Split(new string[] { "Line:" }, StringSplitOptions.RemoveEmptyEntries);
                this.LoadFromString(cms);
            }
        }

        /// <summary>
        /// بارگذاری خطوط از روی مجموعه ای از رشته های دستوری
        /// </summary>
        /// <param name="Commands">آرایه ای از رشته های دستوری</param>
        public void LoadFromString(string[] Commands)
        {
            // Replaces the current lines. A record that does not split into nine fields still adds
            // a default zero-length blue line.
            arr.Clear();
            for (int i = 0; i < Commands.Length; i++)
            {
                Line line = new Line();
                line.LoadFromString(Commands[i]);
                arr.Add(line);
            }
        }
    }
}
