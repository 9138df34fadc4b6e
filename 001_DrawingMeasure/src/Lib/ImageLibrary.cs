/*
 * Holds marker images at real coordinates and draws them onto a graphics surface scaled by a zoom
 * factor. ImageLibS keeps a list of ImageLibe entries, draws each in turn, and can show or hide
 * all of them at once.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CompLibViewer.Lib
{
    public class ImageLibe
    {
        /// <summary>
        /// x axis
        /// </summary>
        public int x;
        /// <summary>
        /// Y axis
        /// </summary>
        public int y;
        public Image image;
        public bool Visible = true;
        /// <summary>
        /// Maps the real position to the screen as (x − rect.Left) × zoom + StartPoint and centres
        /// the image on it. Example: x 150, rect.Left 100, zoom 2, StartPoint.X 10 and width 16
        /// give x0 = 100 − 8 + 10 = 102.
        /// </summary>
        public void Refresh(Graphics G,Rectangle rect,double zoom,Point StartPoint)
        {
            if (Visible)
            {
                if (image != null)
                {
                    int x0 = (int)((this.x - rect.Left) * zoom) - image.Width / 2 + StartPoint.X;
                    int y0 = (int)((this.y - rect.Top) * zoom) - image.Height / 2 + StartPoint.Y;
                    G.DrawImage(image, new Point(x0, y0));
                }
            }
        }
    }
    //Image
    public class ImageLibS
    {
        private List<ImageLibe> arr ;
        private bool m_visible = true;
        public ImageLibS()
        {
            arr = new List<ImageLibe>();
        }
        ~ImageLibS()
        {
            arr.Clear();
        }
    
        public void Add(ImageLibe image)
        {
            arr.Add(image);
        }
        public int Count()
        {
            return arr.Count;
        }
        public void Remove(int Index)
        {
            if(Index<arr.Count && Index>=0)
                arr.RemoveAt(Index);
        }
        public void Clear()
        {
            arr.Clear();
        }
        /// <summary>
        /// An out-of-range index returns null instead of throwing, and Remove ignores such an index
        /// the same way.
        /// </summary>
        public ImageLibe this[int Index]
        {
            get
            {
                if (Index < arr.Count && Index >= 0)
                    return arr[Index];
                else
                    return null;
            }
        }
        /// <summary>
        /// Setting Visible copies the value to every current entry; entries added later keep their
        /// own flag, which defaults to true.
        /// </summary>
        public bool Visible
        {
            get { return m_visible; }
            set
            {
                m_visible = value;
                for (int i = 0; i < arr.Count; i++)
                    arr[i].Visible = value;
            }
        }
        public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].Refresh(G, rect, zoom, StartPoint);
            }
        }
    }
}
