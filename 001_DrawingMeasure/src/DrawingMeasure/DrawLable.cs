/*
 * Places a text label on the viewer where the user clicks. A BaseDraw tool collects clicked
 * points, and its image layer is registered in the viewer's ContentLib. When a point is added and
 * exactly one is held, that point is taken and cleared, a Lable with the default text, color and
 * font is added there, and the viewer re-renders.
 */
using System.Drawing;
using System.Windows.Forms;
using CompLibViewer.Lib;

namespace CompLibViewer.DrawingMeasure
{
    public class DrawLable
    {
        Viewer m_viewer;  //نمایشگر تصاویر اصلی
        BaseDraw draw_b;  // ابزار طراحی
        public bool  Active
        {
            get { return draw_b.Active; }
            set { draw_b.Active = value; }
        }
        int image_index = -1;
        public Color color = Color.Blue;
        public DrawLable(Viewer _viewer)
        {
            m_viewer = _viewer;
            draw_b = new BaseDraw(m_viewer);
            draw_b.Active = true;
            m_viewer.Library.ImageLibs.Add(draw_b.GetImages);
            // Records the position of the image layer just added, so it is the last entry in
            // ImageLibs.
            image_index = m_viewer.Library.ImageLibs.Count - 1;
            draw_b.AddNewPoint += new AddNewPontHandler(draw_b_AddNewPoint);
        }
        void draw_b_AddNewPoint()
        {
            // Clearing the point right away lets each later click start a new label.
            if (draw_b.PointCount() == 1)
            {
                Point[] P = draw_b.GetPoints();
                draw_b.ClearPoint();
                Lable lable = new Lable();
                lable.Text = "New Lable";
                lable.TextColor = DefaultSettings.DefaultFontColor;
                lable.ChangeFont(DefaultSettings.DefaultFont);
                lable.Location = P[0];
                m_viewer.Library.Add(lable);
                m_viewer.Render();
            }
        }
    }
}
