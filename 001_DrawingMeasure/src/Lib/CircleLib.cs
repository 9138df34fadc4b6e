/*
 * Keeps an ordered list of Circle objects. It draws them all and saves or loads them as text, with
 * one "Circle:"-prefixed line per circle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CompLibViewer.Lib
{
	public class CircleLib
	{
		#region Fields
		public Color LineColor
		{
			get;set;
		}
		public float DrawWidth
		{
			get;
			set;
		}
		List<Circle> arr;
		public CircleLib()
		{
			arr = new List<Circle>();
			DrawWidth = 2.0F;
			LineColor = Color.Blue;
		}
		#endregion
	
		#region Dtors
		~CircleLib()
		{
			arr.Clear();
		}
		#endregion

		#region methods
		public void Add(Circle circle)
		{
			arr.Add(circle);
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
		/// An index at or past the end returns null instead of throwing; a negative index still
		/// reaches the list and throws.
		/// </summary>
		public Circle Remove(int Index)
		{
			if (Index < arr.Count)
			{
				Circle tmp = arr[Index];
				arr.RemoveAt(Index);
				return tmp;
			}
			return null;
		}
		public Circle this[int Index]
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
        /// <summary>
        /// Setting Visible pushes the value to every circle held at that moment. Circles added
        /// later keep their own flag.
        /// </summary>
        public bool Visible
        {
            get
            {
                return m_visible;
            }
            set
            {
                m_visible = value;
                for (int i = 0; i < arr.Count; i++)
                {
                    arr[i].Visible = value;
                }
            }
        }
        public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
		{
            for (int i = 0; i < arr.Count; i++)
            {
                arr[i].Refresh(G,rect,zoom,StartPoint);
            }
		}
		public string SaveToString()
		{
			string str="";
			for (int i = 0; i < arr.Count;i++ )
			{
				// Each circle's text already begins with "Circle:". The trailing "\r\n" is removed
				// by the Trim in Circle.LoadFromString.
				str += arr[i].SaveToString() + "\r\n";
			}
			return str;
		}
		public void LoadFromString(string Commands)
		{
			string temp = Commands.Trim();
			string[] TempStr;
			// Splitting on "Circle:" and dropping empty parts gives one chunk per saved circle.
			TempStr = temp.Split(new string[] {"Circle:"  }, StringSplitOptions.RemoveEmptyEntries);
			LoadFromString(TempStr);
		}
		public void LoadFromString(string[]Commands)
		{
			// Loading replaces the whole list. A chunk that fails to parse throws partway through,
			// leaving only the circles loaded before it.
			arr.Clear();
			for(int i=0;i<Commands.Length;i++)
			{
				Circle l = new Circle();
				l.LoadFromString(Commands[i]);
				arr.Add(l);
			}
		}
		public void ChangePenColor(Color color)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				arr[i].color = color;
			}
		}
		public void ChangePenDrawWidth(float drawwidth)
		{
			for (int i = 0; i < arr.Count; i++)
			{
				arr[i].DrawWidth = drawwidth;
			}
		}
		#endregion
	}
}
