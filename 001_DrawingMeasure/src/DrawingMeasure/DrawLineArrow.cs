/*
 * Turns each pair of clicks collected by a BaseDraw helper into an arrowed line with a distance
 * label on the viewer. The constructor registers the helper's image source with the viewer library
 * and subscribes to its new-point event. The handler waits until two points are held, then builds
 * the line and label and asks the viewer to render.
 */
using System;
using System.Drawing;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
	public class DrawLineArrow
	{
		private Viewer m_viewer;
		private BaseDraw draw_b;
		public bool Active
		{
			get
			{
				return draw_b.Active;
			}
			set
			{
				draw_b.Active = value;
			}
		}
		private int image_index = -1;
		public Color color = Color.Blue;
		public DrawLineArrow(Viewer _viewer)
		{
			m_viewer = _viewer;
			draw_b = new BaseDraw(m_viewer);			
			draw_b.Active = true;
			m_viewer.Library.ImageLibs.Add(draw_b.GetImages);
			image_index = m_viewer.Library.ImageLibs.Count - 1;
			draw_b.AddNewPoint += new AddNewPontHandler(draw_b_AddNewPoint);
		}

		void draw_b_AddNewPoint()
		{
			// Acts only on the second point. The points are cleared right after being read, so the
			// next click starts a new pair.
			if (draw_b.PointCount() == 2)
			{
				Point[] p = draw_b.GetPoints();
				draw_b.ClearPoint();
				CompLibViewer.Lib.LineLib line = new CompLibViewer.Lib.LineLib();
				Lable lable = new Lable();
				System.Drawing.Pen pen = new System.Drawing.Pen(DefaultSettings.DefaultLineColor, DefaultSettings.DefaultLineWidth);
				 System.Drawing.Drawing2D.AdjustableArrowCap cap = new  System.Drawing.Drawing2D.AdjustableArrowCap(7, 7);
				cap.Filled = true;
				pen.CustomEndCap = cap;
				cap.Dispose();
				line.Add(new Line(p[0], p[1], pen));
				// The pixel length is multiplied by calibration and measure factor, then rounded
				// to two places. For example, (0,0) and (3,4) are 5 pixels apart, so with both
				// factors at 1 the label reads 5.
				double distance = Math.Round(Math.Sqrt((p[0].X - p[1].X) * (p[0].X - p[1].X) + (p[0].Y - p[1].Y) * (p[0].Y - p[1].Y)) * m_viewer.Calibration * m_viewer.MesurFactor, 2);
				lable.TextColor = DefaultSettings.DefaultFontColor;
				lable.ChangeFont(DefaultSettings.DefaultFont);
				lable.Text = distance.ToString() + m_viewer.MesurmentPrimeterStrting();
				line.Data.Scale1 = m_viewer.MesurmentPrimeterStrting();
				line.Data.Tag = "Line";
				line.Data.Number1 = distance;
				// The label is anchored at the arrow's end point.
				lable.Location =p[1];
				lable.TextVerticalAlingment =CompLibViewer.Lib.LablTexteAlingmentVertical.Bottom;
				m_viewer.Library.Add(line);
				m_viewer.Library.Add(lable);
				m_viewer.Render();
			}
		
		}

	}
}
