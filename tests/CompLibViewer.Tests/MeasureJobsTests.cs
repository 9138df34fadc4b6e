/*
 * Tests of the measuring tools, each driven by simulated left clicks through a ViewerHost and
 * checked by reading back the shapes, numbers and labels it leaves in the viewer's library.
 * Creating a tool on the Viewer is all it takes for it to act on later clicks. Setting its Active
 * to false is how a test hands the clicks on to the next tool. Calibration and MesurFactor both
 * multiply pixel lengths, while MesurScale picks the unit suffix, which is nm when left unset. The
 * helpers flatten library entries into strings and arrays, so a whole result compares in one
 * assertion.
 */
using System;
using System.Drawing;
using System.Linq;
using CompLibViewer.DrawingMeasure;
using CompLibViewer.Lib;
using Xunit;

namespace CompLibViewer.Tests
{
    // measuring tools driven by clicks through the control (image 200x150 at Zoom 1)
    public class MeasureJobsTests
    {
        /// <summary>
        /// Takes flat x,y pairs in image pixels and turns each pair into a press and release at the
        /// matching control point, so a tool needing three points takes six numbers. An odd count
        /// makes the last index throw IndexOutOfRangeException.
        /// </summary>
        internal static void Clicks(ViewerHost h, params int[] xy)
        {
            for (int i = 0; i < xy.Length; i += 2)
                h.Click(h.Img(xy[i], xy[i + 1]));
        }

        /// <summary>
        /// Lists every stored point as "x,y", separated by spaces; segments that share an end list
        /// that point twice, as the rectangle strings show.
        /// </summary>
        internal static string Pts(LineLib ll)
        {
            return string.Join(" ", ll.GetLinesPoint().Select(p => p.X + "," + p.Y));
        }

        /// <summary>
        /// Number1 of every line entry in library order; angle and polygon entries are line entries
        /// too, so they appear here as well.
        /// </summary>
        static double[] Numbers(Viewer v)
        {
            return v.Library.Lines.Select(l => l.Data.Number1).ToArray();
        }

        /// <summary>
        /// Label texts in index order, one for each measurement that adds a label.
        /// </summary>
        static string[] Texts(Viewer v)
        {
            return Enumerable.Range(0, v.Library.Labels.Count()).Select(i => v.Library.Labels[i].Text).ToArray();
        }

        [Fact]
        public void V6_ArrowLine_LengthTimesCalibrationAndFactor()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 0.25; v.MesurFactor = 2; v.MesurScale = MesurmentScale.MiliMeter;
                new DrawLineArrow(v);
                // Two lines, each from a pair of clicks: (10,10)-(40,50) is 50 px and
                // (100,20)-(100,120) is 100 px.
                Clicks(h, 10, 10, 40, 50, 100, 20, 100, 120);
                Assert.Equal(new[] { "10,10 40,50", "100,20 100,120" }, v.Library.Lines.Select(Pts));
                Assert.Equal(new[] { 25.0, 50.0 }, Numbers(v)); // 50 px and 100 px * 0.25 * 2
                Assert.Equal(new[] { "25 mm", "50 mm" }, Texts(v));
                // The label sits at the second click of the first line.
                Assert.Equal(new PointF(40, 50), v.Library.Labels[0].Location);
                Assert.Equal("Line", v.Library.Lines[0].Data.Tag);
                // Scale1 keeps the unit suffix with its leading space, ready to follow the number.
                Assert.Equal(" mm", v.Library.Lines[0].Data.Scale1);
                Assert.Equal(0, v.Library.ImageLibs[0].Count()); // click markers cleared
            }
        }

        [Fact]
        public void V7_Angle_ThreeClicks()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 3; // angles do not scale
                new DrawAngle(v);
                // Each angle takes an arm end, the vertex, then the other arm end. At vertex
                // (50,50), arms toward (90,50) and (90,90) give 45°, and arms toward (90,50) and
                // (10,10) give 135°. At (50,100) the arms point straight left and right, giving
                // 180°.
                Clicks(h, 90, 50, 50, 50, 90, 90, /**/ 90, 50, 50, 50, 10, 10, /**/ 10, 100, 50, 100, 90, 100);
                Assert.Equal(new[] { 45.0, 135.0, 180.0 }, Numbers(v));
                Assert.Equal(new[] { "45°", "135°", "180°" }, Texts(v));
                // Two segments are stored: first arm end to vertex, then vertex to the third
                // click.
                Assert.Equal("90,50 50,50 50,50 90,90", Pts(v.Library.Lines[0]));
                Assert.Equal("Angle", v.Library.Lines[0].Data.Tag);
                // Here the label is at the midpoint of the vertex (50,50) and the third click
                // (90,90).
                Assert.Equal(new PointF(70, 70), v.Library.Labels[0].Location);
            }
        }

        [Fact]
        public void V7_Angle_CollinearOrCoincidingPoints()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                new DrawAngle(v);
                Clicks(h, 51, 51, 50, 50, 54, 54, /**/ 60, 60, 60, 60, 90, 60); // rounding puts the cosine past 1; a zero-length arm
                // Both degenerate inputs must come out as a plain 0°.
                Assert.Equal(new[] { 0.0, 0.0 }, Numbers(v));
                Assert.Equal(new[] { "0°", "0°" }, Texts(v));
            }
        }

        [Fact]
        public void V8_PerpendicularDistance_BothTools()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 2;
                DrawVirticalLine d = new DrawVirticalLine(v);
                // Each measurement is a line's two ends, then a free point. In the first, the line
                // is y = x, the point (20,80) and its foot (50,50), so the distance is sqrt(1800)
                // = 42.43 px. In the second, the line is y = 30 and the point (40,70) drops to
                // (40,30).
                Clicks(h, 20, 20, 80, 80, 20, 80, /**/ 10, 30, 90, 30, 40, 70);
                // Deactivated so the next tool alone receives the following clicks.
                d.Active = false;
                new DrawVirticalLine2(v);
                Clicks(h, 60, 10, 60, 100, 20, 50, /**/ 10, 10, 50, 30, 20, 40);
                // The first tool stores the base line, the free point and its foot. The second
                // stores only the free point and its foot: for example, (20,40) projected onto the
                // line from (10,10) to (50,30) lands at (30,20).
                Assert.Equal(new[] { "20,20 80,80 20,80 50,50", "10,30 90,30 40,70 40,30", "20,50 60,50", "20,40 30,20" },
                    v.Library.Lines.Select(Pts));
                Assert.Equal(new[] { 84.85, 80, 80, 44.72 }, Numbers(v)); // sqrt(1800)*2, 40*2, 40*2, sqrt(500)*2
                // MesurScale is unset here, so the suffix is nm.
                Assert.Equal("84.85 nm", Texts(v)[0]);
                // The label sits at the free point (20,80).
                Assert.Equal(new PointF(20, 80), v.Library.Labels[0].Location);
            }
        }

        [Fact]
        public void V9_ParallelLines_Distance()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.MesurFactor = 0.5;
                new DrawparallelLines(v);
                // Each group of three clicks gives two points of a base line, then a point the
                // parallel passes through. Each entry stores the free point, its foot on the base
                // line, the base line clipped to the image, then the parallel clipped the same
                // way.
                Clicks(h, 20, 20, 80, 20, 50, 60, /**/ 20, 20, 60, 60, 20, 60, /**/ 30, 10, 30, 90, 70, 50, /**/ 20, 60, 60, 20, 60, 60);
                Assert.Equal(new[] { // lines run to the image's edges
                    "50,60 50,20 0,20 200,20 0,60 200,60",
                    "20,60 40,40 0,0 150,150 0,40 110,150",
                    "70,50 30,50 30,0 30,150 70,0 70,150",
                    "60,60 40,40 80,0 0,80 120,0 0,120" }, v.Library.Lines.Select(Pts));
                // Calibration stays 1, so each distance is the perpendicular in pixels times 0.5.
                // A 40 px gap gives 20. For base y = x and point (20,60), the foot is (40,40) and
                // sqrt(800) = 28.28 px gives 14.14.
                Assert.Equal(new[] { 20, 14.14, 20, 14.14 }, Numbers(v));
                Assert.Equal("14.14 nm", Texts(v)[1]);
                // The label is at the midpoint of the perpendicular from (50,60) to (50,20).
                Assert.Equal(new PointF(50, 40), v.Library.Labels[0].Location);
            }
        }

        [Fact]
        public void V11_CircleThroughThreePoints()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 0.1;
                new DrawCircle3Point(v);
                // The first three points lie on a circle of 30 px around (50,50); the second three
                // lie on a circle of 20 px around (120,40).
                Clicks(h, 50, 20, 80, 50, 50, 80, /**/ 100, 40, 120, 60, 140, 40);
                Circle c = v.Library.Circles[0], c2 = v.Library.Circles[1];
                Assert.Equal(new Point(50, 50), c.O); Assert.Equal(30, c.R);
                Assert.Equal(new Point(120, 40), c2.O); Assert.Equal(20, c2.R);
                // R stays in pixels while Number1 is the radius in units: 30*0.1 = 3 and 20*0.1 =
                // 2.
                Assert.Equal(3, c.Data.Number1); Assert.Equal(2, c2.Data.Number1);
                Assert.Equal("Circle", c.Data.Tag);
                // From radius 3: perimeter 2π·3 = 18.85, area π·9 = 28.27 and diameter 6, each
                // shown to at most two decimals.
                Assert.Equal("perimeter: 18.85 nm\r\nArea: 28.27 nm²\r\nDiameter: 6 nm", Texts(v)[0]);
                // The label is placed at the centre.
                Assert.Equal(new PointF(50, 50), v.Library.Labels[0].Location);
            }
        }

        [Fact]
        public void V12_Rectangle_AreaAndPerimeter()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 2; v.MesurScale = MesurmentScale.CentiMeter;
                new DrawRectangle(v);
                // Two opposite corners per rectangle; the second pair is given bottom-right first
                // and is still 30 by 20 px.
                Clicks(h, 20, 30, 70, 60, /**/ 90, 100, 60, 80);
                // Four segments going round from the first click, so each corner is listed twice.
                Assert.Equal("20,30 70,30 70,30 70,60 70,60 20,60 20,60 20,30", Pts(v.Library.Lines[0]));
                Assert.Equal(new[] { 6000.0, 2400 }, Numbers(v)); // 50*30*2², 30*20*2²
                // Number2 is the perimeter: (50+30)*2*2 = 320 and (30+20)*2*2 = 200.
                Assert.Equal(new[] { 320.0, 200 }, v.Library.Lines.Select(l => l.Data.Number2));
                Assert.Equal("perimeter: 320 cm\r\nArea: 6000 cm²", Texts(v)[0]);
                // The label is at the centre of the first rectangle.
                Assert.Equal(new PointF(45, 45), v.Library.Labels[0].Location);
                Assert.Equal("Polygon", v.Library.Lines[0].Data.Tag);
                Assert.Equal(" cm²", v.Library.Lines[0].Data.Scale1);
                Assert.Equal(" cm", v.Library.Lines[0].Data.Scale2);
            }
        }

        [Fact]
        public void V14_Square_FromOppositeCorners()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                new DrawSquare(v);
                // The first square has a side of 40. The second has a diagonal from (100,50) to
                // (130,65) of sqrt(1125) ≈ 33.54, giving a side of ≈ 23.72, which is stored as 24.
                // Each square grows from the first click toward the second.
                Clicks(h, 60, 60, 20, 20, /**/ 100, 50, 130, 65); // side: the diagonal / sqrt(2)
                Assert.Equal(new[] {
                    "60,60 20,60 20,60 20,20 20,20 60,20 60,20 60,60",
                    "100,50 124,50 124,50 124,74 124,74 100,74 100,74 100,50" }, v.Library.Lines.Select(Pts));
                // The square tool adds no label.
                Assert.Equal(0, v.Library.Labels.Count());
            }
        }

        [Fact]
        public void Tools_InactiveOrRightClick_AddNothing()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                DrawLineArrow a = new DrawLineArrow(v);
                // A right click is ignored and does not start a line.
                h.Click(h.Img(10, 10), System.Windows.Forms.MouseButtons.Right);
                a.Active = false;
                // Clicks made while the tool is inactive add nothing.
                Clicks(h, 20, 20, 40, 40);
                Assert.Empty(v.Library.Lines);
                a.Active = true; // points from before do not count
                Clicks(h, 30, 30, 60, 70);
                Assert.Equal(new[] { "30,30 60,70" }, v.Library.Lines.Select(Pts));
            }
        }
    }
}
