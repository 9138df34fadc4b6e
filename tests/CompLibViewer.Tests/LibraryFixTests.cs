/*
 * xUnit tests that drive a Viewer inside a ViewerHost with simulated mouse and key input. They
 * check the library's lines, points and circles, the rendered viewer image and the live drawing
 * tools. The helpers build a closed rectangle, snapshot the library's points and check pixels of
 * the viewer image. Each test that uses a host wraps it in using, so the host is disposed even
 * when an assertion fails.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CompLibViewer.DrawingLive;
using CompLibViewer.Lib;
using Xunit;

namespace CompLibViewer.Tests
{
    public class LibraryFixTests
    {
        /// <summary>
        /// Adds the lines in the order top, right, bottom, left, each ending where the next begins,
        /// so the shape is closed. Rect(20,20,80,60) has corners (20,20), (80,20), (80,60) and
        /// (20,60).
        /// </summary>
        static LineLib Rect(int l, int t, int r, int b)
        {
            LineLib ll = new LineLib();
            ll.Add(new Line(new Point(l, t), new Point(r, t)));
            ll.Add(new Line(new Point(r, t), new Point(r, b)));
            ll.Add(new Line(new Point(r, b), new Point(l, b)));
            ll.Add(new Line(new Point(l, b), new Point(l, t)));
            return ll;
        }

        static PointLib[] Points(Viewer v)
        {
            // Copies into an array so that later library changes can be compared with this
            // snapshot.
            return Enumerable.Range(0, v.Library.Points.Count()).Select(i => v.Library.Points[i]).ToArray();
        }

        static void AssertBlue(Viewer v, params Point[] at)
        {
            // Colours are compared through ToArgb because Color equality also compares whether a
            // colour is named, and Color.Blue is named while GetPixel results are not.
            using (Bitmap b = v.GetViewerImage())
                foreach (Point p in at)
                    Assert.Equal(Color.Blue.ToArgb(), b.GetPixel(p.X, p.Y).ToArgb());
        }

        [Fact]
        public void V1_PictureAutoDisposeShows24BitColours()
        {
            using (ViewerHost h = new ViewerHost())
            {
                // Red equals x and green equals y, so any mismatching pixel shows where it went
                // wrong.
                Bitmap jpegLike = new Bitmap(30, 20, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                for (int y = 0; y < 20; y++)
                    for (int x = 0; x < 30; x++)
                        jpegLike.SetPixel(x, y, Color.FromArgb(x, y, 100));
                h.Viewer.PictureAutoDispose = jpegLike;
                using (Bitmap b = h.Viewer.GetViewerImage())
                {
                    Assert.Equal(new Size(30, 20), b.Size);
                    for (int y = 0; y < 20; y++)
                        for (int x = 0; x < 30; x++)
                            Assert.Equal(Color.FromArgb(x, y, 100).ToArgb(), b.GetPixel(x, y).ToArgb());
                }
                Point middle = new Point(200, 150);
                // Screen point (200,150) is expected to show image pixel (15,10), the centre of
                // the 30x20 image.
                Assert.Equal(Color.FromArgb(15, 10, 100).ToArgb(), h.Screen(middle).ToArgb());
                h.Viewer.Picture = null;
                // Once the picture is removed, the same screen point must show the viewer's
                // BackColor.
                Assert.Equal(h.Viewer.BackColor.ToArgb(), h.Screen(middle).ToArgb());
            }
        }

        [Fact]
        public void V17_ScalebarMovesAndSurvivesASelection()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.MesurScale = MesurmentScale.MicroMeter;
                Scalebar sb = new Scalebar(v);
                sb.MoveBorder(100, 40);
                Assert.Equal(new Point(100, 40), sb.Location());
                Assert.Equal(2.0, sb.CalculateCalibration(102));

                LineLib line = new LineLib();
                line.Add(new Line(new Point(20, 120), new Point(80, 120)));
                v.Library.Add(line);
                v.Library.SelectedObject = true;
                LineLib[] lines = v.Library.Lines.ToArray();
                PointLib[] points = Points(v);
                // Clicking on the selected line is expected to add exactly one line. The later
                // click at (150,10) must leave the lines and points equal, element by element, to
                // the snapshots taken before the selection.
                h.Click(h.Img(50, 120));
                Assert.Equal(lines.Length + 1, v.Library.Lines.Count);
                h.Click(h.Img(150, 10));
                Assert.Equal(lines, v.Library.Lines);
                Assert.Equal(points, Points(v));
            }
        }

        [Fact]
        public void V20_SelectDragLeftHandleThenDelete()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                LineLib r = Rect(20, 20, 80, 60);
                v.Library.Add(r);
                v.Library.SelectedObject = true;
                int selected = 0;
                v.Library.SelectedObjectDrawon += (t, i, b) => selected++;
                // (50,20) lies on the rectangle's top edge, so this click selects it and raises
                // SelectedObjectDrawon once.
                h.Click(h.Img(50, 20));
                Assert.Equal(1, selected);
                // Pressing at (20,40) on the left edge and dragging to x 10 must move only that
                // side, giving Rect(10,20,80,60).
                h.Down(h.Img(20, 40));
                h.Move(h.Img(20, 40), MouseButtons.Left);
                h.Move(h.Img(10, 40), MouseButtons.Left);
                h.Up(h.Img(10, 40));
                Assert.Equal(Rect(10, 20, 80, 60).GetLinesPoint(), r.GetLinesPoint());
                // Delete must remove the selected rectangle's lines and all of its points.
                h.Key(Keys.Delete);
                Assert.Empty(v.Library.Lines);
                Assert.Equal(0, v.Library.Points.Count());
            }
        }

        [Fact]
        public void V20_ChangeRectFromOldPointsGoesToTheNewRectangle()
        {
            LineLib r = Rect(20, 20, 80, 60);
            // ChangeRect maps each point linearly from the old rectangle (20,20,60x40) to the new
            // one (50,70,120x80). So x' = 50 + (x-20)*2 and y' = 70 + (y-20)*2; corner (80,60)
            // goes to (170,150).
            r.ChangeRect(new Rectangle(50, 70, 120, 80), r.GetLinesPoint(), new Rectangle(20, 20, 60, 40));
            Assert.Equal(Rect(50, 70, 170, 150).GetLinesPoint(), r.GetLinesPoint());
        }

        [Fact]
        public void V23_SavedCircleAndRedLineLoadBack()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                Circle c = new Circle();
                c.O = new Point(50, 40);
                c.R = 10;
                c.color = Color.Red;
                c.Key = "C9";
                v.Library.Add(c);
                LineLib l = new LineLib();
                l.Add(new Line(new Point(10, 10), new Point(40, 10)));
                l.ChangePen(Color.Red, 3);
                v.Library.Add(l);
                // Round trip through a string after Clear. It checks the circle's colour, radius
                // and key lookup, which must return the loaded object itself, and the line's pen
                // colour, width and points.
                string saved = v.Library.SaveToString();
                v.Library.Clear();
                v.Library.LoadFromString(saved);
                Assert.Equal(1, v.Library.Circles.Count());
                Assert.Equal(Color.Red.ToArgb(), v.Library.Circles[0].color.ToArgb());
                Assert.Equal(10, v.Library.Circles[0].R);
                Assert.Same(v.Library.Circles[0], v.Library.GetCircleLibbyKey("C9"));
                // Assert.Single fails unless there is exactly one LineLib; [0] takes its first
                // Line.
                Line back = Assert.Single(v.Library.Lines)[0];
                Assert.Equal(Color.Red.ToArgb(), back.pen.Color.ToArgb());
                Assert.Equal(3, back.pen.Width);
                Assert.Equal(new[] { new Point(10, 10), new Point(40, 10) }, v.Library.Lines[0].GetLinesPoint());
            }
        }

        [Fact]
        public void V24_SelectBorderOnOffLeavesLinesAsBefore()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Library.Add(Rect(20, 20, 80, 60));
                LineLib[] before = v.Library.Lines.ToArray();
                // Turning on SelectBorder is expected to add one line to the library. Dragging
                // from x 10 to x 30 at y 70 must report the edges (30,10,190,140) through
                // ChangeSize.
                v.SelectBorder = true;
                int[] size = null;
                v.SpliterBorderAct.ChangeSize += (l, t, r, b) => size = new[] { l, t, r, b };
                h.Down(h.Img(10, 70));
                h.Move(h.Img(30, 70), MouseButtons.Left);
                h.Up(h.Img(30, 70));
                Assert.Equal(new[] { 30, 10, 190, 140 }, size);
                Assert.Equal(before.Length + 1, v.Library.Lines.Count);
                // Setting the flag on again and then off must remove the border line and clear
                // BorderAct, leaving exactly the original lines.
                v.SelectBorder = true;
                v.SelectBorder = false;
                Assert.Equal(before, v.Library.Lines);
                Assert.Null(v.BorderAct);
            }
        }

        [Fact]
        public void V24_SelectBorderBeforeAnImageMakesNoBorder()
        {
            using (ViewerHost h = new ViewerHost(0))
            {
                // With this host the flag is expected to stay false and no border object is
                // created.
                h.Viewer.SelectBorder = true;
                Assert.False(h.Viewer.SelectBorder);
                Assert.Null(h.Viewer.BorderAct);
            }
        }

        [Fact]
        public void V25_LiveLineStraightAndFreehandAreShown()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                DrawingLive.DrawLine d = new DrawingLive.DrawLine(v);
                int ends = 0;
                d.EndOfDrawLine += () => ends++;
                d.Start();
                // In straight mode a press, a move and a second press finish one line; ends counts
                // EndOfDrawLine events.
                h.Down(h.Img(20, 30));
                h.Move(h.Img(60, 30));
                h.Down(h.Img(60, 30));
                Assert.Equal(1, ends);
                Assert.Same(d.GetLineLib, Assert.Single(v.Library.Lines));
                Assert.Equal(new[] { new LinePoints(20, 30, 60, 30) }, d.GetLinesPoints());
                // (40,30) is the midpoint of the drawn segment, so it must be blue in the viewer
                // image.
                AssertBlue(v, new Point(40, 30));

                d.ClearLines();
                // In freehand mode each left-button move adds a segment from the previous point,
                // and releasing adds a zero-length segment at (40,100), which makes three
                // segments.
                d.Type = LineType.Hand;
                h.Down(h.Img(20, 100));
                h.Move(h.Img(30, 110), MouseButtons.Left);
                h.Move(h.Img(40, 100), MouseButtons.Left);
                h.Up(h.Img(40, 100));
                Assert.Equal(2, ends);
                Assert.Equal(new[] { new LinePoints(20, 100, 30, 110), new LinePoints(30, 110, 40, 100), new LinePoints(40, 100, 40, 100) }, d.GetLinesPoints());
                // Puase followed by Start must not add a second line set to the library.
                d.Puase();
                d.Start();
                Assert.Single(v.Library.Lines);
            }
        }

        [Fact]
        public void V26_LivePolygonIsClosedAndShown()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                DrawingLive.DrawPolygon d = new DrawingLive.DrawPolygon(v);
                int ends = 0;
                d.EndOfDrawPolygon += () => ends++;
                d.Start();
                h.Down(h.Img(20, 20));
                h.Move(h.Img(80, 20));
                h.Down(h.Img(80, 20));
                h.Move(h.Img(80, 70));
                h.Down(h.Img(80, 70));
                h.Move(h.Img(20, 70));
                // A right click closes the polygon: the point list repeats the last point (20,70)
                // and ends with the first point (20,20).
                h.Click(h.Img(20, 70), MouseButtons.Right);
                Assert.Equal(1, ends);
                Assert.Same(d.GetLineLib, Assert.Single(v.Library.Lines));
                Assert.Equal(new[] { new Point(20, 20), new Point(80, 20), new Point(80, 70), new Point(20, 70), new Point(20, 70), new Point(20, 20) }, d.GetPolygonPoints());
                // (50,20) lies on the top edge and (80,45) on the right edge.
                AssertBlue(v, new Point(50, 20), new Point(80, 45));
            }
        }

        [Fact]
        public void V27_LiveRectangleIsShown()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                DrawingRectangle d = new DrawingRectangle(v);
                int ends = 0;
                d.EndOfDrawRectangle += () => ends++;
                d.Start();
                h.Down(h.Img(20, 20));
                h.Move(h.Img(60, 50), MouseButtons.Left);
                h.Up(h.Img(60, 50));
                Assert.Equal(1, ends);
                Assert.Same(d.GetLineLib, Assert.Single(v.Library.Lines));
                // A drag from (20,20) to (60,50) gives width 40 and height 30, with centre
                // (20+40/2, 20+30/2) = (40,35).
                Assert.Equal(new Rectangle(20, 20, 40, 30), d.GetRect());
                Assert.Equal(new Point(40, 35), d.GetCenterRect());
                Assert.Equal(new[] { new Point(20, 20), new Point(60, 20), new Point(60, 50), new Point(20, 50) }, d.GetRectanglePoints());
                AssertBlue(v, new Point(40, 20), new Point(60, 35), new Point(20, 35));

                d.Start();
                // Dragging up and to the left must give the same positive-size rectangle, anchored
                // at the smaller corner (140,110), with four corner points.
                h.Down(h.Img(180, 140));
                h.Move(h.Img(140, 110), MouseButtons.Left);
                h.Up(h.Img(140, 110));
                Assert.Equal(new Rectangle(140, 110, 40, 30), d.GetRect());
                Assert.Equal(4, d.GetRectanglePoints().Length);
            }
        }
    }
}
