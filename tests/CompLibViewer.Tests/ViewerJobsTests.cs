/*
 * Tests of the Viewer's own jobs. They cover zoom, scrolling and the mapping between control and
 * image coordinates, as well as resizing and exporting the image with its drawings. They also
 * cover the RealMouse events, units and calibration, the DataExtractor summary, and the content
 * library's keys, clearing, hiding and selection. Shapes are mostly put straight into v.Library
 * with RedLine rather than drawn with a tool. One test reads the Viewer's private "bitmap" field
 * by reflection to check rendered pixels without a screen capture; others use ViewerHost.Screen.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CompLibViewer.DrawingMeasure;
using CompLibViewer.Lib;
using Xunit;

namespace CompLibViewer.Tests
{
    public class ViewerJobsTests
    {
        /// <summary>
        /// One red segment in a LineLib. The default key "" counts as unkeyed when the library
        /// clears measurements.
        /// </summary>
        static LineLib RedLine(int x1, int y1, int x2, int y2, string key = "")
        {
            LineLib ll = new LineLib();
            ll.Add(new Line(new Point(x1, y1), new Point(x2, y2), Color.Red));
            ll.key = key;
            return ll;
        }

        /// <summary>
        /// Full ARGB with alpha 255, for comparing against GetPixel(...).ToArgb().
        /// </summary>
        static int Argb(int r, int g, int b) { return Color.FromArgb(r, g, b).ToArgb(); }

        [Fact]
        public void V2_Zoom_Scroll_MapAndDraw()
        {
            using (ViewerHost h = new ViewerHost(100, 150)) // in a 400x300 view
            {
                Viewer v = h.Viewer;
                int rx = 0, ry = 0;
                // Keeps the image coordinates of the last press.
                v.RealMouseDown += (x, y, a, b, btn) => { rx = a; ry = b; };
                Bitmap screen = (Bitmap)typeof(Viewer).GetField("bitmap", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(v);

                v.Zoom_StretchHieght(); // 300 / 150, image centred: 200 wide from x = 100
                Assert.Equal(2, v.Zoom);
                Assert.Equal(new Point(100, 0), v.StartPoint);
                // (160-100)/2 = 30 and 80/2 = 40.
                h.Down(new Point(160, 80));
                Assert.Equal(new[] { 30, 40 }, new[] { rx, ry });
                // At zoom 2 each image pixel covers 2x2 control pixels, so (161,81) still shows
                // pixel (30,40).
                Assert.Equal(Argb(30, 40, 100), screen.GetPixel(161, 81).ToArgb());
                // The area left of the image is background.
                Assert.Equal(v.BackColor.ToArgb(), screen.GetPixel(50, 50).ToArgb());

                v.Zoom_StretchWidth(50); // 400 / 50: 800x1200, both scroll bars (17 px)
                Assert.Equal(8, v.Zoom);
                Assert.Equal(new Rectangle(0, 0, 47, 35), v.Rect); // 383/8, 283/8
                // 80 control pixels at zoom 8 are 10 image pixels.
                v.ScrollHMove(80);
                Assert.Equal(10, v.Rect.X);
                // (10 + 16/8, 24/8) = (12,3).
                h.Down(new Point(16, 24));
                Assert.Equal(new[] { 12, 3 }, new[] { rx, ry });
                v.ScrollHMove(100000); // stops at the end: 800 - 383
                // 417/8 is 52 after integer division.
                Assert.Equal(417 / 8, v.Rect.X);
                v.ScrollHReset();
                Assert.Equal(0, v.Rect.X);
                v.ScrollHMove(0.5);
                // 0.5 lands halfway through the 417 px range: 208/8 = 26.
                Assert.Equal(208 / 8, v.Rect.X);
                v.Zoom = -1; // ignored
                Assert.Equal(8, v.Zoom);
                // ClearScreen paints the control in BackColor, which is checked on the screen
                // itself.
                v.ClearScreen();
                Assert.Equal(v.BackColor.ToArgb(), h.Screen(new Point(100, 100)).ToArgb());
                v.Render();
                // Control point (100,100) is image pixel (Rect.X + 100/8, 100/8) = (Rect.X + 12,
                // 12).
                Assert.Equal(Argb(v.Rect.X + 12, 12, 100), screen.GetPixel(100, 100).ToArgb());
            }
        }

        [Fact]
        public void V2_ResizeToZeroHeightAndBack()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                // Undocked so the size can be set directly.
                v.Dock = DockStyle.None;
                v.Size = new Size(400, 0); // e.g. a minimized host
                v.Size = new Size(400, 300);
                v.Render();
                // After the zero height, the picture draws and maps as before.
                Assert.Equal(Argb(30, 40, 100), h.Screen(h.Img(30, 40)).ToArgb());
            }
        }

        [Fact]
        public void V3_Export_AnnotatedImage_FileAndDialog()
        {
            // A directory of its own, deleted at the end.
            string dir = Path.Combine(Path.GetTempPath(), "h4_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.ImageQuelity = false;
                v.Zoom = 3; // the export is at image scale whatever the zoom
                v.Library.Add(RedLine(10, 20, 90, 20));
                using (Bitmap b = v.GetViewerImage())
                {
                    Assert.Equal(new Size(200, 150), b.Size);
                    // The red line covers row 20 in the export, while other pixels keep the image
                    // colour, such as (50,100,100) at (50,100).
                    Assert.Equal(Color.Red.ToArgb(), b.GetPixel(50, 20).ToArgb());
                    Assert.Equal(Argb(50, 100, 100), b.GetPixel(50, 100).ToArgb());
                }
                foreach (string ext in new[] { ".bmp", ".jpg", ".png" })
                    v.ExportImage(Path.Combine(dir, "a" + ext));
                // Image.FromFile keeps the file open until it is disposed; the using blocks close
                // all three so the directory can be deleted later.
                using (Image bmp = Image.FromFile(Path.Combine(dir, "a.bmp")))
                using (Image jpg = Image.FromFile(Path.Combine(dir, "a.jpg")))
                using (Bitmap png = new Bitmap(Path.Combine(dir, "a.png")))
                {
                    Assert.Equal(ImageFormat.Bmp, bmp.RawFormat);
                    Assert.Equal(ImageFormat.Jpeg, jpg.RawFormat);
                    Assert.Equal(ImageFormat.Png, png.RawFormat);
                    // Pixels are compared only in the PNG, since JPEG is lossy.
                    Assert.Equal(Color.Red.ToArgb(), png.GetPixel(50, 20).ToArgb());
                    Assert.Equal(Argb(50, 100, 100), png.GetPixel(50, 100).ToArgb());
                }

                bool told = false; // unwritable path: the error box, answered
                // Set up first, because ExportImage returns only after the message box is closed.
                h.Answer("MessageBoxForm", f => { told = true; ViewerHost.FindButton(f, "OK").PerformClick(); });
                v.ExportImage(Path.Combine(dir, "no/such/dir/x.png"));
                Assert.True(told);

                string chosen = Path.Combine(dir, "b.png");
                h.Answer("DialogForm", f =>
                {
                    // The dialog's empty combo box takes the file name.
                    f.Controls.OfType<ComboBox>().First(c => c.Text == "").Text = chosen;
                    ViewerHost.FindButton(f, "Save").PerformClick();
                });
                // Without a path, ExportImage asks for one in a save dialog.
                v.ExportImage();
                using (Bitmap png = new Bitmap(chosen))
                    Assert.Equal(Color.Red.ToArgb(), png.GetPixel(50, 20).ToArgb());

                v.Picture = null;
                // With no picture there is no image to export.
                Assert.Null(v.GetViewerImage());
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void V4_RealMouseEvents_GiveImagePixels()
        {
            using (ViewerHost h = new ViewerHost())
            {
                int[] got = new int[6];
                MouseButtons moved = MouseButtons.None;
                h.Viewer.RealMouseDown += (x, y, rx, ry, b) => { got[0] = rx; got[1] = ry; };
                h.Viewer.RealMouseMove += (x, y, rx, ry, b) => { got[2] = rx; got[3] = ry; moved = b; };
                h.Viewer.RealMouseUP += (x, y, rx, ry, b) => { got[4] = rx; got[5] = ry; };
                h.Down(new Point(130, 115)); // the 200x150 image starts at (100, 75)
                h.Move(h.Img(35, 45), MouseButtons.Left);
                h.Up(h.Img(-5, 160)); // outside the image: coordinates go on past its edges
                Assert.Equal(new[] { 30, 40, 35, 45, -5, 160 }, got);
                Assert.Equal(MouseButtons.Left, moved);

                using (Bitmap b = ViewerHost.MakeImage(149, 99)) h.Viewer.Picture = b;
                h.Viewer.Zoom = 2; // 298x198 from (51, 51)
                new DrawingMeasure.DrawLine(h.Viewer);
                // A line from (11,21) to (40,21) is 29 image pixels long, and it is measured in
                // image pixels even at zoom 2.
                MeasureJobsTests.Clicks(h, 11, 21, 40, 21);
                // RealMouseDown still fires while a tool uses the clicks; its last press was the
                // second point.
                Assert.Equal(new[] { 40, 21 }, new[] { got[0], got[1] });
                Assert.Equal(29, Assert.Single(h.Viewer.Library.Lines).Data.Number1);
            }
        }

        [Fact]
        public void V18_Units_And_SetCalibration()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                Assert.Equal(1, v.Calibration); Assert.Equal(1, v.MesurFactor);
                string per = "", area = "";
                // Enum order gives nm, µm, mm, cm, m, inch, foot.
                foreach (MesurmentScale s in Enum.GetValues(typeof(MesurmentScale)))
                {
                    v.MesurScale = s;
                    per += v.MesurmentPrimeterStrting() + "|";
                    area += v.MesurmentAreaStrting() + "|";
                }
                Assert.Equal(" nm| µm| mm| cm| m| inch| foot|", per);
                Assert.Equal(" nm²| µm²| mm²| cm²| m²| inch²| foot²|", area);
                // The string overload matches names regardless of case and accepts both
                // "MilliMeter" and "milimeter". "Pixel" gives " pixel", and unknown text comes
                // back as given.
                Assert.Equal(" pixel| mm| mm| inch| foot| furlong",
                    string.Join("|", new[] { "Pixel", "MilliMeter", "milimeter", "inch", "FOOT", " furlong" }.Select(v.MesurmentPrimeterStrting)));

                v.SetCalibration(5, true); // no listener: nothing happens
                double cal = 0; bool all = false;
                v.ChangeCalibration += (c, a) => { cal = c; all = a; };
                // With a listener, the values are passed on and nothing else changes.
                v.SetCalibration(0.75, true);
                Assert.Equal(0.75, cal); Assert.True(all);
                Assert.Equal(1, v.Calibration); // the host decides what to do with it

                v.MesurScale = MesurmentScale.Inch; v.Calibration = 0.5; v.MesurFactor = 0.1;
                new DrawLineArrow(v);
                // 100 px * 0.5 * 0.1 = 5 inch.
                MeasureJobsTests.Clicks(h, 10, 10, 10, 110);
                Assert.Equal("5 inch", v.Library.Labels[0].Text);
            }
        }

        [Fact]
        public void V19_Data_ReadsEveryMeasurement()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.MesurScale = MesurmentScale.MicroMeter;
                int changes = 0;
                // Counts every change event the library raises.
                v.Library.ChangeMesurement += () => changes++;
                DrawLineArrow a = new DrawLineArrow(v);
                // Two distances: (10,10)-(40,50) is 50 px and (10,100)-(10,120) is 20 px.
                MeasureJobsTests.Clicks(h, 10, 10, 40, 50, 10, 100, 10, 120);
                a.Active = false;
                DrawAngle g = new DrawAngle(v);
                MeasureJobsTests.Clicks(h, 90, 50, 50, 50, 90, 90);
                g.Active = false;
                DrawCircle3Point c = new DrawCircle3Point(v);
                MeasureJobsTests.Clicks(h, 50, 20, 80, 50, 50, 80);
                c.Active = false;
                new DrawRectangle(v);
                // The rectangles are 50x30 (area 1500, perimeter 160) and 10x20 (area 200,
                // perimeter 60).
                MeasureJobsTests.Clicks(h, 20, 30, 70, 60, 100, 100, 110, 120);

                DataExtractor d = v.Data;
                // The library's Lines also holds the angle and the rectangles, but GetAllLine
                // returns only the two distances.
                Assert.Equal(new[] { 50.0, 20 }, d.GetAllLine().Select(x => x.Data));
                Assert.Equal(" µm", d.GetAllLine()[0].Scale);
                Assert.Equal("Line Distance", d.GetAllLine()[0].Title);
                Assert.Equal(new[] { 45.0 }, d.GetAllAngle().Select(x => x.Data));
                Assert.Equal("Angle", d.GetAllAngle()[0].Title);
                Assert.Equal(new[] { 30.0 }, d.GetAllCircle().Select(x => x.Data));
                Assert.Equal("Circle Radius", d.GetAllCircle()[0].Title);
                Assert.Equal(new[] { 1500.0, 200 }, d.GetAreaPolygon().Select(x => x.Data));
                Assert.Equal(" µm²", d.GetAreaPolygon()[0].Scale);
                Assert.Equal(new[] { 160.0, 60 }, d.GetPremetrPolygon().Select(x => x.Data));
                Assert.Equal("perimeter", d.GetPremetrPolygon()[0].Title);
                // 2 lines, 1 angle, 1 circle and 2 rectangles make 6 shapes, and each comes with a
                // label: 6*2 = 12.
                Assert.Equal(12, changes); // each tool adds its shape and its label
            }
        }

        [Fact]
        public void V22_Library_Keys_Clear_Hide()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                ContentLib lib = v.Library;
                v.ImageQuelity = false;
                LineLib a = RedLine(10, 10, 60, 10, "a");
                Circle c = new Circle { Key = "c", O = new Point(100, 100), R = 10 };
                Lable l = new Lable { Key = "l" };
                lib.Add(RedLine(10, 40, 60, 40)); lib.Add(RedLine(10, 50, 60, 50)); lib.Add(a);
                lib.Add(c); lib.Add(new Circle { O = new Point(50, 100), R = 5 });
                lib.Add(l); lib.Add(new Lable());
                Assert.Same(a, lib.GetLinelibbyKey("a"));
                Assert.Same(c, lib.GetCircleLibbyKey("c"));
                Assert.Same(l, lib.GetLabellibbyKey("l"));
                // Lookups are per kind, and "c" is a circle.
                Assert.Null(lib.GetLinelibbyKey("c"));

                lib.VisibleObject = false;
                using (Bitmap b = v.GetViewerImage())
                    Assert.Equal(Argb(30, 10, 100), b.GetPixel(30, 10).ToArgb());
                lib.VisibleObject = true;
                using (Bitmap b = v.GetViewerImage())
                    Assert.Equal(Color.Red.ToArgb(), b.GetPixel(30, 10).ToArgb());

                lib.ClearMeasureOnly(); // only the unkeyed ones go
                Assert.Equal(new[] { a }, lib.Lines);
                Assert.Same(c, lib.Circles[0]); Assert.Equal(1, lib.Circles.Count());
                Assert.Same(l, lib.Labels[0]); Assert.Equal(1, lib.Labels.Count());

                lib.NoClearList.Add("x");
                lib.Add(RedLine(10, 60, 60, 60, "x"));
                Assert.True(lib.IsNoClearObject("x"));
                // Being on NoClearList does not stop removal by key.
                lib.RemoveOneObjectByKey("x");
                Assert.Equal(new[] { a }, lib.Lines);
                lib.RemoveOneObjectByKey("c"); lib.RemoveOneObjectByKey("l");
                Assert.Equal(0, lib.Circles.Count() + lib.Labels.Count());
                // Returns the removed entry, and null once it is gone.
                Assert.Same(a, lib.RemoveLineLib_byKey("a"));
                Assert.Null(lib.RemoveLineLib_byKey("a"));

                // One line keyed "scalebar", one with another key and one unkeyed.
                lib.Add(RedLine(1, 1, 5, 5, "scalebar")); lib.Add(RedLine(1, 1, 5, 5, "k")); lib.Add(RedLine(1, 1, 5, 5));
                lib.Add(c); lib.Add(l);
                lib.UserDrwingClearLib(); // keeps the scale bar, frames and splitters
                Assert.Equal(new[] { "scalebar" }, lib.Lines.Select(x => x.key));
                Assert.Equal(0, lib.Circles.Count() + lib.Labels.Count());
                // Clear removes even the scale bar.
                lib.Clear();
                Assert.Empty(lib.Lines);

                lib.Add(RedLine(10, 60, 60, 60, "x")); // no longer protected: the Delete key removes it
                lib.SelectedObject = true;
                // The click selects the line, and Delete removes the selection.
                h.Click(h.Img(30, 60));
                h.Key(Keys.Delete);
                Assert.Empty(lib.Lines);
            }
        }

        [Fact]
        public void V22_ClearOrRemoveByKeyDropsTheSelection()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                ContentLib lib = v.Library;
                lib.SelectedObject = true;
                lib.Add(RedLine(10, 60, 60, 60));
                h.Click(h.Img(30, 60)); // selected, with its border
                // Clear also drops the selection.
                lib.Clear();
                h.Down(h.Img(30, 60)); // drag where the border was
                h.Move(h.Img(30, 60), MouseButtons.Left);
                h.Move(h.Img(40, 70), MouseButtons.Left);
                h.Up(h.Img(40, 70));
                // The drag finds nothing, so no line comes back.
                Assert.Empty(lib.Lines);

                LineLib b = RedLine(10, 100, 60, 100, "b");
                lib.Add(RedLine(10, 60, 60, 60, "a")); lib.Add(b);
                h.Click(h.Img(30, 60));
                // Removing the selected entry by key also drops the selection.
                lib.RemoveOneObjectByKey("a");
                h.Key(Keys.Delete); // nothing is selected now
                Assert.Equal(new[] { b }, lib.Lines);
            }
        }
    }
}
