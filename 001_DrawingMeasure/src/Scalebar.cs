/*
 * Draws a movable scale bar as a three-line LineLib under the key "scalebar" and uses its length
 * in pixels to derive a calibration. A Border wrapped around the lines carries user edits: a move
 * shifts the lines to the border's top-left, and a resize fits them to the border's rectangle and
 * raises ChangeBorder. SetVisible shows or hides the lines and creates or disposes the border
 * along with them.
 */
using System;
using CompLibViewer.Lib;
using System.Drawing;

namespace CompLibViewer
{
    public delegate void ChangeCalibrationHandller();
   

    public class Scalebar
    {
        public const string ScalebarKey = "scalebar";
        public event ChangeBorderHandller ChangeBorder;
        LineLib lines;
        Viewer m_viewer;
        Border m_border;

        public Scalebar(Viewer viewer)
        {
            m_viewer = viewer;
            lines = new LineLib();
            // Two end ticks at x = 10 and 60 running from y 10 to 40, joined by a bar at y = 25;
            // CalculateCalibration measures the bar, lines[2].
            lines.Add(new Line(new Point(10, 10), new Point(10, 40)));
            lines.Add(new Line(new Point(60, 10), new Point(60, 40)));
            lines.Add(new Line(new Point(10, 25), new Point(60, 25)));
            lines.key = ScalebarKey;
            Set_Border();
            viewer.Library.Lines.Add(lines);
            viewer.Render();
        }

        /// <summary>
        /// Start of the left tick, which is the bar's top-left corner, (10,10) at first.
        /// </summary>
        public Point Location()
        {
            return new Point(lines[0].x1, lines[0].y1);
        }

        public void MoveBorder(int left, int top)
        {
            m_border.MoveBorder(left, top);
            m_viewer.Render();
        }
        public void SetVisible(bool visible)
        {
            for (int i = 0; i < lines.Count(); i++)
            {
                lines[i].Visible = visible;
            }
            if (visible)
            {
                if (m_border == null)
                {
                    Set_Border();

                }
            }
            else
            {
                kill_border();
            }
            m_viewer.Render();
        }
        private void Set_Border()
        {
            m_border = new Border(m_viewer, lines);
            m_border.BorderMove += new BorderMoveHandller(m_border_BorderMove);
            m_border.BorderChange += new BorderChangeHandller(m_border_BorderChange);
            // All corner and middle resize handles and the border outline are switched off.
            m_border.LB_Button = false;
            m_border.LT_Button = false;
            m_border.RB_Button = false;
            m_border.RT_Button = false;
            m_border.MT_Button = false;
            m_border.MB_Button = false;
            m_border.VisibleBorderLines = false;
        }

        /// <summary>
        /// Unhooks the handlers before disposing, and does nothing when no border exists.
        /// </summary>
        private void kill_border()
        {
            if (m_border != null)
            {
                m_border.BorderMove -= new BorderMoveHandller(m_border_BorderMove);
                m_border.BorderChange -= new BorderChangeHandller(m_border_BorderChange);
                m_border.Dispose();
                m_border = null;
                m_viewer.Render();
            }
        }
        /// <summary>
        /// Returns micrometers per pixel: scale holds micrometers per unit of MesurScale, and
        /// length counts the bar's pixels inclusively. With the initial bar, 60 - 10 + 1 = 51
        /// pixels, a real length of 1 in millimeters gives 1000 / 51, about 19.6. A scale not
        /// listed leaves scale at 0, so the result is 0.
        /// </summary>
        public double CalculateCalibration(double RealLength)
        {
            double calibration = 0;

            double scale = 0;
            switch (m_viewer.MesurScale)
            { 
            case MesurmentScale.CentiMeter:
                    scale=10000;
                    break;
             case MesurmentScale.Meter:
                    scale=1000000;
                    break;
             case MesurmentScale.MicroMeter:
                    scale=1;
                    break;
             case MesurmentScale.MiliMeter:
                    scale=1000;
                    break;
             case MesurmentScale.Inch:
                    scale=25400;
                    break;
             case MesurmentScale.Foot:
                 scale=25400*12;
                    break;
             case MesurmentScale.NanoMeter:
                 scale=0.001;
                    break;
            }
            double length = lines[2].x2 - lines[2].x1 + 1;

            calibration = RealLength * scale / length;
            return calibration;

        }


        void m_border_BorderChange()
        {
            // Refits the lines to the border's rectangle before rendering and notifying listeners.
            lines.ChangeRect(m_border.border_lines.GetRect);
            m_viewer.Render();
            if (ChangeBorder != null)
            {
                ChangeBorder();
            }
        }

        void m_border_BorderMove()
        {
            // Moves the lines so their top-left matches the border's.
            lines.Move(m_border.border_lines.Left, m_border.border_lines.Top);
            m_viewer.Render();
        }


    }
}
