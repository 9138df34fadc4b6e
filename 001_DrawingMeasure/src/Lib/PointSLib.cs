using System;
using System.Collections.Generic;
using System.Drawing;

namespace CompLibViewer.Lib
{
	/// <summary>
	/// Ordered points, each with a key used for lookup and removal by name.
	/// </summary>
	public class PointSLib
	{	
		#region Fields
        public string Key
        {
            get;
            set;
        }
		private List<PointLib> arr;
		#endregion

		#region Ctors
		public PointSLib()
		{
			arr = new List<PointLib>();
		}
		#endregion
	
		#region Dtors
		~PointSLib()
		{
			arr.Clear();
			arr = null;
		}
		#endregion

		#region methods
		/// <summary>
		/// add new point to point lib
		/// </summary>
		/// <param name="p">point</param>
		public void Add(PointLib p)
		{
			// Plain Add resets the key to empty, overwriting any key the point already had.
			arr.Add(p);
            p.key = "";
		}
		public void Add(PointLib p,string key)
		{
			arr.Add(p);
			p.key = key;
		}
		/// <summary>
		/// Count the point in the pointlib
		/// </summary>
		/// <returns>Numbers of point</returns>
		public int Count()
		{
			return arr.Count;
		}
		/// <summary>
		/// Remove the point
		/// </summary>
		/// <param name="item">point to remove</param>
		public void Remove(PointLib item)
		{
			arr.Remove(item);
		}
		/// <summary>
		///  Remove the point
		/// </summary>
		/// <param name="Index">index in the pointlib</param>
		/// <returns>return the point removed</returns>
		public PointLib Remove(int Index)
		{
			// An index past the end returns null instead of throwing.
			if (Index < arr.Count)
			{
				PointLib tmp = arr[Index];
				arr.RemoveAt(Index);
				return tmp;
			}
			return null;
		}
		/// <summary>
		/// Removes only the first point with a matching key; any duplicates stay. An empty key
		/// matches points added without one.
		/// </summary>
		public PointLib Remove(string key)
		{
			
			for (int i = 0; i < arr.Count;i++ )
			{
				if (arr[i].key == key)
				{
					PointLib temp = arr[i];
					arr.RemoveAt(i);
					return temp;
				}
			}
			return null;
		}
		/// <summary>
		/// Get the point from PointLib
		/// </summary>
		/// <param name="Index">Index</param>
		/// <returns>Return the point</returns>
		public PointLib this[int Index]
        {
            get
            {
                if (Index < arr.Count)
                {
                    return arr[Index];
                }
                return null;
            }
        }
        bool m_visible = true;
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                // Pushes the value to every point held now; points added later keep their own
                // flag.
                m_visible = value;
                for (int i = 0; i < arr.Count; i++)
                {
                    arr[i].Visible = value;
                }
            }
        }

        /// <summary>
		/// Clear the pointLib
		/// </summary>
		public void Clear()
		{
			// The finalizer sets arr to null, so Clear checks for that first.
			if (arr != null)
			{
				arr.Clear();
			}
		}
		/// <summary>
		/// refresh the pointlib
		/// </summary>
		/// <param name="G">Graphic</param>
		/// <param name="rect">rect that display on the panel</param>
		/// <param name="zoom">zoom rate of the viewer</param>
		/// <param name="StartPoint">Start point that display on the panel</param>
		public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            // Each point culls itself against rect, so off-screen points cost no drawing.
            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].Refresh(G,rect,zoom,StartPoint);
            }
		}
		#endregion
	}
}
