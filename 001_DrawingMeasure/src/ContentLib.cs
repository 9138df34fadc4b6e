/*
 * Holds a Viewer's overlay objects (line groups, image overlays, circles, points and labels) and
 * handles selecting, moving, deleting, drawing and saving them. The viewer's mouse-down,
 * double-click and key events drive selection. A hit test picks one object and wraps it in a
 * Border, and the border's move and change events are routed back to that object by its stored
 * index. The three selection indices and the border are shared state that kill_border resets, so
 * key-based and bulk removals call it before list positions shift. SaveToString and LoadFromString
 * round-trip lines, circles, labels and the no-clear key list as marker-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
namespace CompLibViewer
{
    public class ContentLib
    {
        /// <summary>
        /// Line groups in draw order. Entries keyed with the border, splitter or scalebar key are
        /// fixtures: hit tests skip them, SaveToString leaves them out and UserDrwingClearLib keeps
        /// them.
        /// </summary>
        public List<Lib.LineLib> Lines;
        /// <summary>
        /// Image overlays painted by Refresh; DrawRectangle appends its BaseDraw images here.
        /// </summary>
        public List<Lib.ImageLibS> ImageLibs;
        public Lib.CircleLib Circles;
        public Lib.PointSLib Points;
        public Lib.LableLib Labels;
        /// <summary>
        /// Keys the Delete key will not remove, saved and loaded as a ';'-joined list.
        /// RemoveOneObjectByKey drops a key from it, and Clear ignores it.
        /// </summary>
        public List<string> NoClearList;
        /// <summary>
        /// Raised with the object type, its index in its own collection and the mouse button when a
        /// hit test selects a different object.
        /// </summary>
        public event SelectedObjectHandller SelectedObjectDrawon;

        public event ChangeMesurementHandller ChangeMesurement;

        public Viewer ParentViewer { get; set; }
        /// <summary>
        /// When false, Refresh draws nothing.
        /// </summary>
        public bool VisibleObject { get; set; }
         
        /// <summary>
        /// Each Add overload appends and then raises ChangeMesurement. Direct list access, as in
        /// LoadLines, does not raise it.
        /// </summary>
        public void Add(Lib.LineLib linelib)
        {
            this.Lines.Add(linelib);
            if (ChangeMesurement != null)
            {
                ChangeMesurement();
            }
        }

        public void Add(Lib.Circle circle)
        {
            this.Circles.Add(circle);
            if (ChangeMesurement != null)
            {
                ChangeMesurement();
            }
        }

        public void Add(Lib.Lable label)
        {
            this.Labels.Add(label);
            if (ChangeMesurement != null)
            {
                ChangeMesurement();
            }
        }


        private bool m_SelectedObject = false;
        /// <summary>
        /// Enables hit-testing on mouse down; setting it to false drops any current border and
        /// selection.
        /// </summary>
        public bool SelectedObject
        {
            get { return m_SelectedObject; }
            set
            {
                m_SelectedObject = value;
                if (!m_SelectedObject && border != null)
                {
                    kill_border();
                }
            }
        }
        /// <summary>
        /// Position of the selected object in its collection, or -1 for none. At most one of the
        /// three is non-negative, because each new selection sets the other two to -1.
        /// </summary>
        private int line_lib_index_selected = -1;
        private int circle_lib_index_selected = -1;
        private int label_lib_index_selected = -1;
        /// <summary>
        /// Linear search that returns the first entry with this key, or null, so a duplicate key
        /// hides later entries.
        /// </summary>
        public Lib.LineLib GetLinelibbyKey(string key)
        {
            for (int i = 0; i < Lines.Count;i++ )
            {
                if (Lines[i].key == key)
                {
                    return Lines[i];
                }
            }
            return null;
        }
        public Lib.Circle GetCircleLibbyKey(string key)
        {
            for (int i = 0; i < Circles.Count(); i++)
            {
                if (Circles[i].Key == key)
                {
                    return Circles[i];
                }
            }
            return null;
        }
        public Lib.Lable GetLabellibbyKey(string key)
        {
            for (int i = 0; i < Labels.Count();i++ )
            {
                if (Labels[i].Key == key)
                {
                    return  Labels[i];
                }
            }
            return null;
        }
        /// <summary>
        /// kill_border runs first so a stored selection index cannot point at an entry that
        /// RemoveAt has shifted. Returns the removed group, or null.
        /// </summary>
        public Lib.LineLib RemoveLineLib_byKey(string key)
        {
            kill_border();
            for (int i = 0; i < Lines.Count; i++)
            {
                if (Lines[i].key == key)
                {
                    Lib.LineLib r = Lines[i];
                    Lines.RemoveAt(i);
                    return r;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes every occurrence of key from NoClearList (i-- re-checks the slot that shifted
        /// down). It then removes only the first matching object, searching lines, circles, labels
        /// and points in that order.
        /// </summary>
        public void RemoveOneObjectByKey(string key)
        {
            kill_border();
            for(int i=0;i<NoClearList.Count;i++)
            {
                if (NoClearList[i] == key)
                {
                    NoClearList.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < Lines.Count; i++)
            {
                if (Lines[i].key == key)
                {
                    Lines.RemoveAt(i);
                    return;
                }
            }
            for(int i=0;i<Circles.Count();i++)
            {
                if (Circles[i].Key == key)
                {
                    Circles.Remove(i);
                    return;
                }
            }
            for (int i = 0; i < Labels.Count(); i++)
            {
                if (Labels[i].Key == key)
                {
                    Labels.Remove(i);
                    return;
                }
            }
            for (int i = 0; i < Points.Count(); i++)
            {
                if (Points[i].key == key)
                {
                    Points.Remove(i);
                    return;
                }
            }
        }
        public ContentLib(Viewer viewer)
        {
            Lines = new List<Lib.LineLib>();
            ImageLibs = new List<Lib.ImageLibS>();
            Circles = new Lib.CircleLib();
            Points = new Lib.PointSLib();
            Labels = new Lib.LableLib();
            NoClearList = new List<string>();
            ParentViewer = viewer;
            viewer.RealMouseDown += new RealMouseMoveEventHandler(viewer_RealMouseDown);
            viewer.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(viewer_MouseDoubleClick);
            viewer.KeyDown += new System.Windows.Forms.KeyEventHandler(viewer_KeyDown);
            this.VisibleObject = true;
        }
        /// <summary>
        /// Hit test in priority order lines, circles, labels, where the first object under (x, y)
        /// wins; returns whether anything was hit. Hitting the object that already has the border
        /// returns early, so the border is not rebuilt and no event fires.
        /// </summary>
        private bool test_object_select(int x, int y, System.Windows.Forms.MouseButtons button)
        {
            for (int i = 0; i < Lines.Count; i++)
            {
                if (Lines[i].IsPointTopofLine(new Point(x, y)) && Lines[i].key != Border.BorederKey &&
                    Lines[i].key != Splitter.SpliterKey&& Lines[i].key != Scalebar.ScalebarKey)
                {
                    if (border != null && line_lib_index_selected == i)
                    {
                        return true;
                    }
                    else
                    {
                        // Replaces any old border. The new Border wraps the hit object, and its
                        // move and change events feed back to border_BorderMove and
                        // border_BorderChange through the stored index.
                        kill_border();
                        border = new Border(ParentViewer, Lines[i]);
                        border.BorderMove += new BorderMoveHandller(border_BorderMove);
                        border.BorderChange += new BorderChangeHandller(border_BorderChange);
                        line_lib_index_selected = i;
                        circle_lib_index_selected = -1;
                        label_lib_index_selected = -1;
                        // Renders so the new border is shown before SelectedObjectDrawon is
                        // raised.
                        ParentViewer.Render();
                        if (SelectedObjectDrawon != null)
                        {
                            SelectedObjectDrawon(ObjectType.Line, line_lib_index_selected, button);
                        }
                        return true;
                    }
                }
            }

            for (int i = 0; i < Circles.Count(); i++)
            {
                if (Circles[i].IsPointTopofCircle(x, y))
                {
                    if (border != null && circle_lib_index_selected == i)
                    {
                        return true;
                    }
                    else
                    {
                        kill_border();
                        border = new Border(ParentViewer, Circles[i]);
                        border.BorderMove += new BorderMoveHandller(border_BorderMove);
                        border.BorderChange += new BorderChangeHandller(border_BorderChange);
                        line_lib_index_selected = -1;
                        label_lib_index_selected = -1;
                        circle_lib_index_selected = i;
                        ParentViewer.Render();
                        if (SelectedObjectDrawon != null)
                        {
                            SelectedObjectDrawon(ObjectType.Circle,circle_lib_index_selected, button);
                        }
                        return true;
                    }
                }
            }
            for (int i = 0; i < Labels.Count();i++ )
            {
                if (Labels[i].IsPointOnLable(new Point(x,y)))
                {
                    if (border != null && label_lib_index_selected == i)
                    {
                        return true;
                    }
                    else
                    {
                        kill_border();
                        border = new Border(ParentViewer, Labels[i]);
                        border.BorderMove += new BorderMoveHandller(border_BorderMove);
                        border.BorderChange += new BorderChangeHandller(border_BorderChange);
                        label_lib_index_selected = i;
                        line_lib_index_selected = -1;
                        circle_lib_index_selected = -1;
                        ParentViewer.Render();
                        if (SelectedObjectDrawon != null)
                        {
                            SelectedObjectDrawon(ObjectType.Lable, label_lib_index_selected, button);
                        }
                        return true;                    
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Exact, case-sensitive comparison against each protected key.
        /// </summary>
        public bool IsNoClearObject(string Key)
        {
            for(int i=0;i<NoClearList.Count;i++)
            {
                if (NoClearList[i] == Key)
                {
                    return true;
                }
            }
            return false;
        }
        #region border
        /// <summary>
        /// Resets all three indices, disposes the border and re-renders. With no border it does
        /// nothing, so callers may invoke it unconditionally.
        /// </summary>
        private void kill_border()
        {
            if (border != null)
            {
                line_lib_index_selected = -1;
                circle_lib_index_selected = -1;
                label_lib_index_selected = -1;
                this.border.BorderMove -= new BorderMoveHandller(border_BorderMove);
                this.border.Dispose();
                border = null;
                ParentViewer.Render();
            }
        }
        /// <summary>
        /// Moves the selected object to the border's new position (lines and labels by the border's
        /// left-top corner, circles by its center) and then raises ChangeMesurement.
        /// </summary>
        void border_BorderMove()
        {
            if (line_lib_index_selected >= 0)
            {
                Lines[line_lib_index_selected].Move(border.border_lines.Left,border.border_lines.Top);
                if (ChangeMesurement != null)
                {
                    ChangeMesurement();
                }
            }
            else if (circle_lib_index_selected >= 0)
            {
                Circles[circle_lib_index_selected].Move(border.border_lines.Center());
                if (ChangeMesurement != null)
                {
                    ChangeMesurement();
                }
            }
            else if (label_lib_index_selected >= 0)
            {
                Labels[label_lib_index_selected].Move(border.border_lines.Left,border.border_lines.Top);
                if (ChangeMesurement != null)
                {
                    ChangeMesurement();
                }
            }
        }
        /// <summary>
        /// Resizes the selected line group or circle to the border's rectangle. A selected label
        /// has no branch here and keeps its size, and no ChangeMesurement is raised.
        /// </summary>
        void border_BorderChange()
        {
            if (line_lib_index_selected >= 0)
            {
                Lines[line_lib_index_selected].ChangeRect(border.border_lines.GetRect);
            }
            else if (circle_lib_index_selected >= 0)
            {

                Circles[circle_lib_index_selected].ChangeRect(border.border_lines.GetRect);
            }
        }
        // handle the mouse down
        void viewer_RealMouseDown(int X, int Y, int RealX, int RealY, System.Windows.Forms.MouseButtons Button)
        {
            // Hit testing uses RealX and RealY; X and Y are not used.
            Point StartPoint = new Point(RealX, RealY);
            // A click outside the current border drops the selection first. A click inside keeps
            // it, so test_object_select recognises the same object and leaves the border in place.
            if(border!=null&&!border.check_point_in_border_rect(StartPoint.X, StartPoint.Y))
            {
                kill_border();
            }
            if (SelectedObject)
            {
                test_object_select(StartPoint.X, StartPoint.Y, Button);
            }
        }
        void viewer_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Delete removes the selected object unless its key is in NoClearList. Either way the
            // border is dropped and ChangeMesurement is raised, so a protected object just becomes
            // unselected.
            if (e.KeyData == System.Windows.Forms.Keys.Delete&&SelectedObject&&border!=null)
            {
                if (line_lib_index_selected != -1)
                {
                    if (!IsNoClearObject(Lines[line_lib_index_selected].key))
                    {
                        Lines.RemoveAt(line_lib_index_selected);
                    }
                }
                else if (circle_lib_index_selected != -1)
                {
                    if (!IsNoClearObject(Circles[circle_lib_index_selected].Key))
                    {
                        Circles.Remove(circle_lib_index_selected);
                    }
                }
                else if (label_lib_index_selected != -1)
                {
                    if (!IsNoClearObject(Labels[label_lib_index_selected].Key))
                    {
                        Labels.Remove(label_lib_index_selected);
                    }
                }
                kill_border();
                if (ChangeMesurement != null)
                {
                    ChangeMesurement();
                }
            }
        }
        void viewer_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Acts only on a selected label: shows the label settings dialog modally for that
            // label's index, disposes it, and raises ChangeMesurement whether or not anything was
            // edited.
            if (SelectedObject && border != null && label_lib_index_selected != -1)
            {
                DrawingMeasure.Forms.LableChnageSittingFrm frm = new DrawingMeasure.Forms.LableChnageSittingFrm();
                frm.m_viewer = ParentViewer;
                frm.LableIndex = label_lib_index_selected;
                frm.Init();
                frm.ShowDialog();
                frm.Dispose();
                if (ChangeMesurement != null)
                {
                    ChangeMesurement();
                }
            }
        }
        #endregion
        Border border = null;
        /// <summary>
        /// Finalizer empties the line, point, image overlay and circle collections.
        /// </summary>
        ~ContentLib()
        {
            Lines.Clear();
            Points.Clear();
            ImageLibs.Clear();
            Circles.Clear();
        }
        /// <summary>
        /// Removes all lines (fixtures included), circles, points and labels. Image overlays and
        /// NoClearList are kept.
        /// </summary>
        public void Clear()
        {
            kill_border();
            Lines.Clear();
            Circles.Clear();
            Points.Clear();
            Labels.Clear();
            if (ChangeMesurement != null)
            {
                ChangeMesurement();
            }
        }
        /// <summary>
        /// Removes only objects whose key is empty and keeps any with a non-empty key; image
        /// overlays are untouched. Each i-- re-checks the current index, since later entries shift
        /// down after a removal.
        /// </summary>
        public void ClearMeasureOnly()
        {
            kill_border();
            for (int i = 0; i < Lines.Count;i++ )
            {
                if (Lines[i].key == "")
                {
                    Lines.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < Points.Count(); i++)
            {
                if (Points[i].key == "")
                {
                    Points.Remove(i);
                    i--;
                }
            }
            for (int i = 0; i < Circles.Count();i++)
            {
                if (Circles[i].Key == "")
                {
                    Circles.Remove(i);
                    i--;
                }
            }
            for (int i = 0; i < Labels.Count();i++ )
            {
                if (Labels[i].Key == "")
                {
                    Labels.Remove(i);
                    i--;
                }
            }
            if (ChangeMesurement != null)
            {
                ChangeMesurement();
            }
        }
        /// <summary>
        /// Draws labels, lines, image overlays, circles and points in that order, so later groups
        /// paint over earlier ones.
        /// </summary>
        public void Refresh(Graphics G, Rectangle rect, double zoom, Point StartPoint)
        {
            if (VisibleObject)
            {
                Labels.Refresh(G, rect, zoom, StartPoint);
                for (int i = 0; i < Lines.Count; i++)
                {

                        Lines[i].Refresh(G, rect, zoom, StartPoint);
                } 
                for (int i = 0; i < ImageLibs.Count; i++)
                {
                    ImageLibs[i].Refresh(G, rect, zoom, StartPoint);
                }
                Circles.Refresh(G, rect, zoom, StartPoint);
                Points.Refresh(G, rect, zoom, StartPoint);
            }
        }

            /// <summary>
            /// Writes a LinesLibarary: header, one LineLib: block per non-fixture line, then the
            /// CircleLibarary:, LableLibarary: and NoClearList: sections, the last holding keys
            /// joined by ';'. LoadFromString splits on these same markers, so the marker text must
            /// not occur inside saved object data.
            /// </summary>
            public string SaveToString()
            {
                string r = "LinesLibarary:\r\n";
                for (int i = 0; i < Lines.Count;i++ )
                {
                    if (Lines[i].key != Scalebar.ScalebarKey && Lines[i].key != Splitter.SpliterKey && Lines[i].key != Border.BorederKey)
                    {
                        r += "LineLib:\r\n" + Lines[i].SaveToString();
                    }
                }
                r += "CircleLibarary:\r\n" + Circles.SaveToString();
                r += "LableLibarary:\r\n" + Labels.SaveToString();
                r += "NoClearList:\r\n";
                r += string.Join(";", NoClearList.ToArray());
                return r;
            }
            /// <summary>
            /// Splits on LineLib: and discards empty chunks. Each chunk becomes a new LineLib
            /// appended after the existing lines, without raising ChangeMesurement.
            /// </summary>
            public void LoadLines(string str)
            {
                str = str.Trim();
                string[] strs = str.Split(new string[] { "LineLib:" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < strs.Length; i++)
                {
                    Lib.LineLib linelib = new Lib.LineLib();
                    linelib.LoadFromString(strs[i]);
                    Lines.Add(linelib);
                }
            }
            /// <summary>
            /// Removes user-drawn content: every non-fixture line plus all circles and labels.
            /// Points, image overlays and NoClearList stay. count advances only past kept lines,
            /// because RemoveAt shifts the next line into the current slot.
            /// </summary>
            public void UserDrwingClearLib()
            {
                kill_border();
                int count = 0;
                while (Lines.Count > 0 && count < Lines.Count)
                {
                    if (Lines[count].key != Scalebar.ScalebarKey && Lines[count].key != Splitter.SpliterKey && Lines[count].key != Border.BorederKey)
                    {
                        Lines.RemoveAt(count);
                    }
                    else
                    {
                        count++;
                    }
                }
                Circles.Clear();
                Labels.Clear();
            }
            /// <summary>
            /// Null does nothing, and blank text clears user drawings. Otherwise index 0 is
            /// whatever precedes LinesLibarary:, then 1 is lines, 2 circles, 3 labels and 4 keys.
            /// With fewer than four parts nothing changes. Fixtures survive the reload, and if the
            /// NoClearList section is missing the old key list is kept.
            /// </summary>
            public void LoadFromString(string measure)
            {
                if (measure != null)
                {
                    if (measure.Trim() == "")
                    {
                        UserDrwingClearLib();
                        return;
                    }
                    string[] allstrs = measure.Split(new string[] { "LinesLibarary:", "CircleLibarary:" ,"LableLibarary:","NoClearList:"}, StringSplitOptions.None);
                    if (allstrs == null || allstrs.Length < 4)
                    {
                        return;
                    }
                    this.UserDrwingClearLib();
                    LoadLines(allstrs[1]);
                    Circles.LoadFromString(allstrs[2]);
                    Labels.LoadFromString(allstrs[3]);
                    if (allstrs.Length >= 5)
                    {
                        NoClearList.Clear();
                        // Example: "a;b\r\n" trims to "a;b", loses any CRLF and splits into a and
                        // b; empty entries such as those from ";;" are dropped.
                        NoClearList.AddRange(allstrs[4].Trim().Replace("\r\n", "").Split(new char[]{';'},StringSplitOptions.RemoveEmptyEntries));
                    }
                }
            }
 
    }
}
