/*
 * A test fixture that shows a real Form filled by a Viewer, loads a generated image, and drives
 * the control by calling its protected input handlers through reflection. After each event it
 * pumps the message queue, so painting and tool reactions finish before the test checks anything.
 * Dialogs are answered by polling timers that find the open form by type name. An exception in
 * such a callback is kept in Fault and rethrown on Dispose. The assembly attribute runs tests one
 * at a time, since each host shows a window and Answer and Screen look at every open form and at
 * the screen itself.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CompLibViewer.Tests
{
    public sealed class ViewerHost : IDisposable
    {
        public readonly Form Form;
        public readonly Viewer Viewer;
        /// <summary>
        /// Holds the exception from an Answer callback, since that code runs from the message loop
        /// rather than from the test's own call.
        /// </summary>
        public Exception Fault;
        /// <summary>
        /// Every Answer timer, kept so Dispose can get rid of them.
        /// </summary>
        readonly ArrayList timers = new ArrayList();

        public ViewerHost(int imgW = 200, int imgH = 150, int formW = 400, int formH = 300)
        {
            Form = new Form { StartPosition = FormStartPosition.Manual, ClientSize = new Size(formW, formH) };
            Viewer = new Viewer { Dock = DockStyle.Fill };
            Form.Controls.Add(Viewer);
            Form.Show();
            // Lets the form show and lay out before the picture is set.
            Application.DoEvents();
            // A width of 0 leaves the viewer with no picture.
            if (imgW > 0)
                using (Bitmap b = MakeImage(imgW, imgH)) Viewer.Picture = b;
            Application.DoEvents();
        }

        // pixel (x,y) = RGB(x % 256, y % 256, 100)
        public static Bitmap MakeImage(int w, int h)
        {
            Bitmap b = new Bitmap(w, h);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++) b.SetPixel(x, y, Color.FromArgb(x % 256, y % 256, 100));
            return b;
        }

        // control coordinates of image pixel (ix,iy); exact for Zoom 1
        public Point Img(int ix, int iy)
        {
            Viewer v = Viewer;
            // Removes the scroll offset Rect, scales by Zoom and adds StartPoint, where the image
            // begins in the control. For example, at Zoom 2 with Rect at (0,0) and StartPoint
            // (51,51), pixel (11,21) maps to (73,93).
            return new Point((int)Math.Round((ix - v.Rect.Left) * v.Zoom) + v.StartPoint.X, (int)Math.Round((iy - v.Rect.Top) * v.Zoom) + v.StartPoint.Y);
        }

        // the colour shown on the screen at control point p
        public Color Screen(Point p)
        {
            using (Bitmap b = new Bitmap(1, 1))
            {
                // Reads real screen pixels, so the form must be visible and uncovered.
                using (Graphics g = Graphics.FromImage(b)) g.CopyFromScreen(Viewer.PointToScreen(p), Point.Empty, new Size(1, 1));
                return b.GetPixel(0, 0);
            }
        }

        void Raise(string name, EventArgs e)
        {
            // Looks the handler up on Control; invoking it on the Viewer runs the Viewer's
            // override, as a normal virtual call would.
            typeof(Control).GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Viewer, new object[] { e });
            // Lets everything the event queued, such as repaints, run now.
            Application.DoEvents();
        }

        static MouseEventArgs M(Point p, MouseButtons b, int clicks = 1) { return new MouseEventArgs(b, clicks, p.X, p.Y, 0); }
        public void Down(Point p, MouseButtons b = MouseButtons.Left) { Raise("OnMouseDown", M(p, b)); }
        /// <summary>
        /// A move carries a click count of 0.
        /// </summary>
        public void Move(Point p, MouseButtons b = MouseButtons.None) { Raise("OnMouseMove", M(p, b, 0)); }
        public void Up(Point p, MouseButtons b = MouseButtons.Left) { Raise("OnMouseUp", M(p, b)); }
        /// <summary>
        /// Only the down and up handlers are raised; no click event is sent.
        /// </summary>
        public void Click(Point p, MouseButtons b = MouseButtons.Left) { Down(p, b); Up(p, b); }
        // WinForms order: down, up, down, double-click, up
        public void DoubleClick(Point p)
        {
            Click(p);
            Raise("OnMouseDown", M(p, MouseButtons.Left, 2));
            Raise("OnMouseDoubleClick", M(p, MouseButtons.Left, 2));
            Up(p);
        }
        public void Key(Keys k) { Raise("OnKeyDown", new KeyEventArgs(k)); }

        // once a Form of type name formType shows, runs act on it (act closes it)
        public void Answer(string formType, Action<Form> act)
        {
            Timer t = new Timer { Interval = 50 };
            t.Tick += delegate
            {
                // The list is copied because act can close the form, which would change
                // Application.OpenForms during the loop.
                foreach (Form f in new ArrayList(Application.OpenForms))
                    if (f.GetType().Name == formType && f.Visible)
                    {
                        // The timer stops before act, so a form is handled once. With no matching
                        // form it keeps ticking until Dispose.
                        t.Stop();
                        // The form is closed on an exception so nothing stays waiting on an open
                        // dialog.
                        try { act(f); } catch (Exception ex) { Fault = ex; f.Close(); }
                        return;
                    }
            };
            timers.Add(t); t.Start();
        }

        public static Button FindButton(Control root, string text)
        {
            foreach (Control c in root.Controls)
            {
                // Searches depth first with '&' mnemonic markers removed and matches on
                // substrings, so "OK" finds "&OK".
                Button b = c is Button && c.Text.Replace("&", "").Contains(text) ? (Button)c : FindButton(c, text);
                if (b != null) return b;
            }
            return null;
        }

        public void Dispose()
        {
            // The timers go first, so none fires while the form is torn down.
            foreach (Timer t in timers) t.Dispose();
            Form.Dispose();
            Application.DoEvents();
            // A callback's exception surfaces here, wrapped, after cleanup.
            if (Fault != null)
                throw new Exception("dialog callback failed", Fault);
        }
    }
}
