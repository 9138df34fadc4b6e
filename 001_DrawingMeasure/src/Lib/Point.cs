/*
 * Represents one marked point as a filled disc of radius R at Locate. Its Data is seeded from its
 * pixel coordinates and tagged as a point. Refresh draws it only when it is visible and its disc
 * overlaps the visible image rectangle.
 */
using System;
using System.Drawing;

namespace CompLibViewer.Lib
{
	public class PointLib
	{
		public DataLib Data
		{
			get;
			set;
		}
		public PointLib(Point point, Color c, int radiuse)
		{
			key = "";
			Locate = point;
			ColorPoint = c;
			BorderColor = Color.Black;
			R = radiuse;
			Visible = true;
			DrawWidth = 0;
			Data = new DataLib();
			// Data records the position at construction; later changes to Locate do not update
			// Number1 or Number2.
			Data.Number1 = point.X;
			Data.Number2 = point.Y;
			Data.Tag = "Point";
			Data.Scale1 = "Pixel";
			Data.Scale2 = "Pixel";
		}
        public string key
        {
            get;
            set;
        }
		private int r;
		public int R 
		{
			get
			{
				return r;
			}
			set
			{
				r=value;
			}
		}
		private String tag;
		public string Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
		private float drawwith;
		public float DrawWidth
		{
			get
			{
				return drawwith;
			}
			set
			{
				drawwith = value;
			}
		}
		private Color color;
		public Color ColorPoint
		{
			get
			{
				return color;
			}
			set
			{
				color = value;
			}
		}
		private Color border;
		public Color BorderColor
		{
			get
			{
				return border;
			}
			set
			{
				border =value;
			}
		}
		private Point locate;
		public Point Locate
		{
			get
			{
				return locate;
			}
			set
			{
				locate = value;
			}
		}
		private bool visible;
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}
		public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
		{
			
			// The overlap test is done in image coordinates with r unscaled, before mapping to the
			// screen.
			if(visible&&((locate.X+r)>=rect.Left)&&((locate.X-r)<=rect.Right)&&((locate.Y+r)>=rect.Top)&&((locate.Y-r)<=rect.Bottom))
			{
				int x = (int)((Locate.X - rect.Left) * zoom)+StartPoint.X;
				int y = (int)((Locate.Y - rect.Top) * zoom)+StartPoint.Y;
				// The disc keeps radius r in screen pixels and is not scaled by zoom, so points
				// stay the same size at every zoom level.
				Rectangle rectangle = new Rectangle(x-r,y-r,r*2,r*2);
				// Drawn as an outline, then a fill, then a border outline on top, each using
				// DrawWidth.
				using (Pen pen = new Pen(ColorPoint, drawwith))
					G.DrawEllipse(pen, rectangle);
				using (SolidBrush brush = new SolidBrush(ColorPoint))
					G.FillEllipse(brush, rectangle);
				using (Pen pen = new Pen(border, drawwith))
					G.DrawEllipse(pen, rectangle);
			}
		}
	}
}
