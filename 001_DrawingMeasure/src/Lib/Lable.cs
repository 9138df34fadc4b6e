/*
 * Defines a text label placed in image coordinates, and a list of such labels. A label sits
 * relative to Location according to its horizontal and vertical alignment. Refresh measures the
 * text at the unzoomed font size, caches that size and draws the text scaled by zoom; GetRect,
 * Move and IsPointOnLable all work from the cached size in image coordinates. Labels are saved to
 * and parsed from single-line key=value text, and LableLib applies these operations across all of
 * its labels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CompLibViewer.Lib
{        
public class Lable
    {
        public string Key { get; set; }

        public string Text = "Lable";
        public string FontName = "Arial";
        public float FontSize = 12;
        public Color TextColor = Color.Black;

        public LablTexteAlingmentHorizontal TextHorizontalAlingment = LablTexteAlingmentHorizontal.Center;
        public LablTexteAlingmentVertical TextVerticalAlingment = LablTexteAlingmentVertical.Center;
        public PointF Location;
        /// <summary>
        /// Text size in image units from the latest Refresh; until one has run it is empty, so
        /// GetRect yields a zero-size box at Location.
        /// </summary>
        private SizeF Size;
        public Boolean Visible;

       public Lable()
        {
               
                Key = "";
        } 

        /// <summary>
        /// The alignment offset is added in image units before the position is scaled, so text
        /// moves and grows with the image. Left puts the text's right edge at Location and Right
        /// puts its left edge there; Top puts the text above Location, Bottom below it. For
        /// Location.X = 120, rect.Left = 100, a centred width of 40, zoom 2 and StartPoint.X = 10:
        /// x = (120 − 100 − 20)·2 + 10 = 10.
        /// </summary>
        public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
                  Font F = new Font(FontName, FontSize);
                SizeF s = G.MeasureString(Text, F);
                Size = s;
                F.Dispose();
   
                F = new Font(FontName, FontSize * (float)zoom);

                float dx = 0;
                float dy = 0;


                switch (TextHorizontalAlingment)
                {
                        case LablTexteAlingmentHorizontal.Left: dx = -s.Width; break;
                        case LablTexteAlingmentHorizontal.Center: dx = -s.Width / 2; break;
                        case LablTexteAlingmentHorizontal.Right: dx = 0; break;
                }

                switch (TextVerticalAlingment)
                {
                        case LablTexteAlingmentVertical.Top: dy = -s.Height; break;
                        case LablTexteAlingmentVertical.Center: dy = -s.Height / 2; break;
                        case LablTexteAlingmentVertical.Bottom: dy = 0; break;
                }


                float x = (float)((Location.X - rect.Left + dx) * zoom) + StartPoint.X;
                float y = (float)((Location.Y - rect.Top + dy) * zoom) + StartPoint.Y;

                using (SolidBrush B = new SolidBrush(TextColor))
                        G.DrawString(this.Text, F, B, x, y);
                F.Dispose();
        }

        /// <summary>
        /// Returns the label box in image coordinates. The casts truncate, so a width of 25.6 gives
        /// a Center offset of −25 / 2 = −12 and a box width of 25.
        /// </summary>
        public Rectangle GetRect()
        {
                int dx = 0;
                int dy = 0;


                switch (TextHorizontalAlingment)
                {
                        case LablTexteAlingmentHorizontal.Left: dx = (int)-Size.Width; break;
                        case LablTexteAlingmentHorizontal.Center: dx = (int)(- Size.Width) / 2; break;
                        case LablTexteAlingmentHorizontal.Right: dx = 0; break;
                }

                switch (TextVerticalAlingment)
                {
                        case LablTexteAlingmentVertical.Top: dy = (int)-Size.Height; break;
                        case LablTexteAlingmentVertical.Center: dy = (int)(- Size.Height)/2; break;
                        case LablTexteAlingmentVertical.Bottom: dy = 0; break;
                }

                return new Rectangle((int)(Location.X + dx),(int)(Location.Y + dy),(int) Size.Width, (int)Size.Height );



        }

        /// <summary>
        /// Places the label so that its box's top-left corner lands at (x, y), undoing the
        /// alignment offset that GetRect applies.
        /// </summary>
        public void Move(int x, int y)
        {
                int dx = 0;
                int dy = 0;


                switch (TextHorizontalAlingment)
                {
                        case LablTexteAlingmentHorizontal.Left: dx = (int)-Size.Width; break;
                        case LablTexteAlingmentHorizontal.Center: dx = (int)(-Size.Width) / 2; break;
                        case LablTexteAlingmentHorizontal.Right: dx = 0; break;
                }

                switch (TextVerticalAlingment)
                {
                        case LablTexteAlingmentVertical.Top: dy = (int)-Size.Height; break;
                        case LablTexteAlingmentVertical.Center: dy = (int)(-Size.Height) / 2; break;
                        case LablTexteAlingmentVertical.Bottom: dy = 0; break;
                }

                Location.X = (float) x - dx;
                Location.Y = (float) y - dy;
        }

        /// <summary>
        /// Only the font name and size are copied; the style and the Font object itself are not
        /// kept.
        /// </summary>
        public void ChangeFont(Font font)
        {
                FontName = font.Name;
                FontSize = font.Size;
        }


        /// <summary>
        /// Points on the box's edges count as inside, since Right and Bottom are included in the
        /// test.
        /// </summary>
        public Boolean IsPointOnLable(Point p)
        {
                Rectangle r = GetRect();
                if (p.X >= r.Left && p.Y >= r.Top && p.X <= r.Right && p.Y <= r.Bottom) return true;
                return false;
        }

        /// <summary>
        /// Fields are joined with space-led markers that LoadFromString splits on; Text is written
        /// as it stands.
        /// </summary>
        public String SaveToString()
        {
        return "Lable"+
        ":"+"XC=" + this.Location.X.ToString() +
        " YC="+ this.Location.Y.ToString() +
        " Text="+this.Text +
        " FontName="+this.FontName +
        " FontSize="+this.FontSize.ToString() +
        " TextColor=" +TextColor.R.ToString() +"," +TextColor.G.ToString() +"," +TextColor.B.ToString() +
        " Visible=" +Visible.ToString() +
        " Key="+ Key +
        " HAlign="+ TextHorizontalAlingment.ToString() +
        " VAlign="+ TextVerticalAlingment.ToString();
        }
        
        public void LoadFromString(String str)
        {

                str = str.Trim();				
                // Splitting on the markers yields a leading part before XC= (empty, or the Lable:
                // prefix) and then one value per field. That is 9 parts without alignments and 11
                // with HAlign and VAlign. Any other count, such as from text that itself contains
                // a marker, leaves the label unchanged.
                String[] data = str.Split(
            new String[] { 
                   "XC="," YC=", " Text="," FontName=" ," FontSize=" ," TextColor=", " Visible=", " Key=", " HAlign=", " VAlign="} ,StringSplitOptions.None);
                 if (data.Length == 9 || data.Length == 11)
                {
                        this.Location = new PointF(Single.Parse(data[1]), Single.Parse(data[2]));
                        this.Text = data[3].Trim();
                        this.FontName = data[4].Trim();
                        this.FontSize = Single.Parse(data[5].Trim());
                        // TextColor is read as R,G,B; alpha is not stored, so FromArgb gives full
                        // opacity.
                        String[] colors = data[6].Split(new Char[] {','}, StringSplitOptions.RemoveEmptyEntries);
                        TextColor = Color.FromArgb(Int32.Parse(colors[0]), Int32.Parse(colors[1]), Int32.Parse(colors[2])) ;
                        this.Visible = Boolean.Parse(data[7]);

                        this.Key = data[8];
                        if (data.Length == 11)
                        {
                                TextHorizontalAlingment = (LablTexteAlingmentHorizontal)Enum.Parse(typeof(LablTexteAlingmentHorizontal), data[9]);
                                TextVerticalAlingment = (LablTexteAlingmentVertical)Enum.Parse(typeof(LablTexteAlingmentVertical), data[10]);
                        }
                }
        }
}

/// <summary>
/// Ordered list of labels with bulk operations. The Visible, font and colour setters push their
/// value into every current label, but not into labels added later.
/// </summary>
public class LableLib 
{
        private List<Lable> arr;

        private Boolean m_visible = true;

        public Color LineColor { get; set; }
        public float DrawWidth { get; set; }
        
        public LableLib()
        {
                arr = new List<Lable>();
                DrawWidth = 2;
                LineColor = Color.Blue;     
        }

        ~LableLib()
        {
                arr.Clear();
                arr = null;
        }

        public void Add(Lable lable)
        {
                arr.Add(lable);
        }

        public int Count()
        {

                return arr.Count;
        }

        public void Clear()
        {
                arr.Clear();
        }

        /// <summary>
        /// Out-of-range indexes return null instead of throwing, both here and in the indexer.
        /// </summary>
        public Lable Remove(int Index)
        {
                if (Index >= 0 && Index < arr.Count)
                {
                        Lable l = arr[Index];
                        arr.RemoveAt(Index);
                        return l;
                }
                return null;
        }

        public Lable this[int Index]
        {
                get
                {
                        if (Index >= 0 && Index < arr.Count) return arr[Index];
                        return null;
                }


        }

        public Boolean Visible
        {
                get { return m_visible; }
                set
                {
                        m_visible = value;
                        for (int i = 0; i < arr.Count; i++)
                        {
                                arr[i].Visible = value;
                        }
                }
        }

        public void ChangeFont(Font NewFont)
        {
                for (int i = 0; i < arr.Count; i++)
                {
                        arr[i].FontName = NewFont.Name;
                        arr[i].FontSize = NewFont.Size;
                }
                
        }

        public void ChangeColor(Color color)
        {
                for (int i = 0; i < arr.Count; i++)
                {
                        arr[i].TextColor = color;
                }

        }

        public void Refresh(Graphics G, Rectangle rect, double zoom,  Point StartPoint)
        {
                for (int i = 0; i < arr.Count; i++)
                {
                        arr[i].Refresh(G, rect, zoom, StartPoint);
                }
        }

        /// <summary>
        /// Each label's text ends with CRLF; its Lable: prefix is what LoadFromString later splits
        /// on.
        /// </summary>
        public String SaveToString()
        {
                String str = "";
                
                for (int i = 0; i < arr.Count; i++)
                {
                        str += arr[i].SaveToString() + "\r\n";
                        
                }
                return str;
        }

        public void LoadFromString(String Commands)
        {
                Commands = Commands.Trim();
                
                // Splitting on the prefix drops it and any empty pieces, leaving one field string
                // per label; trailing CRLFs are trimmed by Lable.LoadFromString.
                String[] com =Commands.Split(new  String[] { "Lable:" }, StringSplitOptions.RemoveEmptyEntries);
                LoadFromString(com);
        }
        /// <summary>
        /// Replaces the whole list. An entry that fails the part-count check still adds a default
        /// label whose text is "Lable".
        /// </summary>
        public void LoadFromString(String[] Commands)
        {
                arr.Clear();
                for (int i = 0; i < Commands.Length; i++)
                {
                     
                       Lable l = new Lable();
                       l.LoadFromString (Commands[i]);
                       arr.Add(l);
               }
        }
}

}
