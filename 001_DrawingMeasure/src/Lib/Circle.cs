/*
 * Holds one circle, given by center O and radius R in image coordinates. It can draw itself into a
 * zoomed view, test whether a point lies near its outline, and save and reload itself as a text
 * line that carries a Data payload.
 */
using System;
using System.Drawing;

namespace CompLibViewer.Lib
{
	public class Circle
	{
        public string Key
        {
            get;set;
        }
		public Point O;
		public int R;
		public DataLib Data
		{
			get;
			set;
		}
		public bool Visible = true;
		public Color color = Color.Blue;
		public float DrawWidth = 2.0F;
		public Circle()
		{
            Key = "";
            Data = new DataLib();
		}
		public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
		{
			// Maps image to screen coordinates: offset from the visible rect's corner, scaled by
			// zoom, then shifted by StartPoint. For example, O.X = 150, rect.Left = 100, zoom 2
			// and StartPoint.X = 10 give x = 110.
			int x=(int)((O.X-rect.Left)*zoom)+StartPoint.X;
			int y=(int)((O.Y-rect.Top)*zoom)+StartPoint.Y;
			int r =(int)(R*zoom);
			using (Pen pen = new Pen(color,DrawWidth))
				G.DrawEllipse(pen,x-r,y-r,r*2,r*2);
		}
		public Rectangle GetRect()
		{
			return new Rectangle(O.X-R,O.Y-R,R+R,R+R);
		}
		public void ChangeRect(Rectangle rect)
		{
			int r;
			// Uses half the smaller side, so the circle fits inside rect and is centered on it.
			if(rect.Width<rect.Height)
				r = rect.Width/2;
			else
				r = rect.Height/2;
			int x = rect.Left+rect.Width/2;
			int y = rect.Top + rect.Height/2;
			R = r;
			O = new Point(x,y);
		}
		public void Move(Point Center)
		{
			O = Center;
		}
		public bool IsPointTopofCircle(int x, int y)
		{
			// Compares the squared distance minus R squared against ±500, so the band is thinner
			// for larger circles. For R = 100 it accepts distances of about 97.5 to 102.5.
			int tolerance = 500;
			Rectangle rect = GetRect();
			x = x - O.X;
			y = y - O.Y;
			int distance = x * x + y * y-R*R;
			if (distance <= tolerance && distance >= -tolerance)
			{
				return true;
			}
			return false;

		}
		public string SaveToString()
		{
			return "Circle:" +
			       "XC=" + O.X.ToString() + 
			       " YC="+O.Y.ToString()+
			       " R="+R.ToString()+
			       " Color="+color.R.ToString()+","+color.G.ToString()+","+color.B.ToString()+
			       " DrawWidth="+DrawWidth.ToString()+
			       " Visible="+Visible.ToString()+
                   " Key="+Key+
			       " Data="+Data.ToString();
		}
		public void LoadFromString(string str)
		{
			str = str.Trim();

			string[] c;
			string[] colors;
			// Splitting on the field markers leaves the part before "XC=" in c[0] and the values
			// in c[1] to c[8]. Missing trailing fields keep their current values, but a malformed
			// number makes Parse throw.
			c = str.Split(new string[] { "XC=", " YC=", " R=", " Color=", " DrawWidth=", " Visible=", " Key="," Data=" }, StringSplitOptions.None);
			if (c.Length > 2)
			{
				O = new Point(int.Parse(c[1]), int.Parse(c[2]));
			}
			if (c.Length > 3)
			{
				R = int.Parse(c[3]);
			}
			if (c.Length > 4)
			{
				colors = c[4].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				color = Color.FromArgb(int.Parse(colors[0]), int.Parse(colors[1]), int.Parse(colors[2]));
			}
			if (c.Length > 5)
			{
				DrawWidth = float.Parse(c[5]);
			}
			if (c.Length > 6)
			{
				Visible = bool.Parse(c[6]);
			}
            if(c.Length>7)
            {
                this.Key = c[7];
            }
			if (c.Length > 8)
			{
				Data.Load(c[8]);
			}

		}

	}
}
