/*
 * Tests of the remaining tools and of label editing, each driven by ViewerHost clicks on a 200x150
 * image at zoom 1. Tools that open a dialog are answered with ViewerHost.Answer. It has to be set
 * up before the click or double-click that shows the form, because the test checks the result as
 * soon as that call returns. Find reaches a dialog's controls by their Name, so these tests depend
 * on those names.
 */
using System.Drawing;
using System.Windows.Forms;
using CompLibViewer.DrawingMeasure;
using CompLibViewer.DrawingMeasure.Forms;
using CompLibViewer.Lib;
using Xunit;

namespace CompLibViewer.Tests
{
    public class MeasureToolTests
    {
        /// <summary>
        /// Searches every nested control for the name and takes the first hit. No match throws
        /// IndexOutOfRangeException, and a control of another type throws InvalidCastException.
        /// </summary>
        static T Find<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        [Fact]
        public void V5_TwoClicksMeasureALine()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 2;
                v.MesurFactor = 1.5;
                new DrawingMeasure.DrawLine(v);
                h.Click(h.Img(20, 30));
                // (20,30)-(50,70) is 50 px, and 50*2*1.5 = 150.
                h.Click(h.Img(50, 70));
                LineLib l = Assert.Single(v.Library.Lines);
                Assert.Equal("Line", l.Data.Tag);
                Assert.Equal(150, l.Data.Number1);
                Assert.Equal(new[] { new Point(20, 30), new Point(50, 70) }, l.GetLinesPoint());
                Assert.Equal(1, v.Library.Labels.Count());
                Assert.Equal("150 nm", v.Library.Labels[0].Text);
            }
        }

        [Fact]
        public void V10_CircleFromCentreAndRadiusPoint()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 2;
                // The first click is the centre, the second a point on the circle.
                new DrawCircle2Point(v);
                h.Click(h.Img(50, 50));
                h.Click(h.Img(60, 50));
                Assert.Equal(1, v.Library.Circles.Count());
                Circle c = v.Library.Circles[0];
                Assert.Equal(new Point(50, 50), c.O);
                // R stays in pixels (10) while Number1 is scaled: 10*2 = 20.
                Assert.Equal(10, c.R);
                Assert.Equal(20, c.Data.Number1);
                // From radius 20: diameter 40, perimeter 2π·20 = 125.66, area π·400 = 1256.64.
                Assert.Equal("perimeter: 125.66 nm\r\nArea: 1256.64 nm²\r\nDiameter: 40 nm", v.Library.Labels[0].Text);
            }
        }

        [Fact]
        public void V13_PolygonAreaAndPerimeter()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 0.5;
                v.MesurScale = MesurmentScale.MiliMeter;
                new DrawingMeasure.DrawPolygon(v);
                // The four corners of a 40 px square.
                h.Click(h.Img(20, 20));
                h.Click(h.Img(60, 20));
                h.Click(h.Img(60, 60));
                h.Click(h.Img(20, 60));
                // The double-click at the last corner ends the polygon; ViewerHost sends a plain
                // click there before the double-click event.
                h.DoubleClick(h.Img(20, 60));
                LineLib l = Assert.Single(v.Library.Lines);
                Assert.Equal("Polygon", l.Data.Tag);
                // Each side is 40*0.5 = 20 mm, so the area is 400 and the perimeter 80.
                Assert.Equal(400, l.Data.Number1);
                Assert.Equal(80, l.Data.Number2);
                Assert.Equal("perimeter: 80 mm\r\nArea: 400 mm²", v.Library.Labels[0].Text);
            }
        }

        [Fact]
        public void V15_EachClickPlacesALabel()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                new DrawLable(v);
                h.Click(h.Img(30, 40));
                h.Click(h.Img(120, 90));
                Assert.Equal(2, v.Library.Labels.Count());
                // New labels start with this text.
                Assert.Equal("New Lable", v.Library.Labels[1].Text);
                Assert.Equal(new PointF(30, 40), v.Library.Labels[0].Location);
                Assert.Equal(new PointF(120, 90), v.Library.Labels[1].Location);
            }
        }

        [Fact]
        public void V16_ScaleBarTypedInTheDialog_CancelDrawsNothing()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                v.Calibration = 0.5;
                v.MesurScale = MesurmentScale.MicroMeter;
                new DrawScale(v);
                double inPixel = 0;
                // The callback runs while the dialog is open. 0.03 mm is 30 µm, and at a
                // Calibration of 0.5 per pixel that makes 60 px.
                h.Answer("ScaleFrm", f =>
                {
                    Find<NumericUpDown>(f, "numLenght").Value = 0.03m;
                    Find<ComboBox>(f, "cmbScale").SelectedItem = "millimeter";
                    inPixel = ((ScaleFrm)f).GetScaleInPixel;
                    Find<Button>(f, "btnOK").PerformClick();
                });
                h.Click(h.Img(100, 80));
                Assert.Equal(60, inPixel);
                LineLib bar = Assert.Single(v.Library.Lines);
                // The bar is 60 px long and centred on the click at (100,80), running from 70 to
                // 130 on the same row.
                Assert.Equal(new[] { new Point(70, 80), new Point(130, 80) }, new[] { bar.GetLinesPoint()[0], bar.GetLinesPoint()[1] });
                // The label uses the unit chosen in the dialog, not the viewer's µm.
                Assert.Equal("0.03 mm", v.Library.Labels[0].Text);

                // Cancelling adds neither a bar nor a label.
                h.Answer("ScaleFrm", f => Find<Button>(f, "btnCancel").PerformClick());
                h.Click(h.Img(100, 40));
                Assert.Single(v.Library.Lines);
                Assert.Equal(1, v.Library.Labels.Count());
            }
        }

        [Fact]
        public void V21_DoubleClickedLabelIsEdited_CancelKeepsIt()
        {
            using (ViewerHost h = new ViewerHost())
            {
                Viewer v = h.Viewer;
                Lable l = new Lable();
                l.Text = "Old";
                l.Location = new PointF(100, 80);
                v.Library.Add(l);
                // Selection is enabled so the click can pick the label up, and Render draws it
                // before that click.
                v.Library.SelectedObject = true;
                v.Render();
                Point p = h.Img(100, 80);
                // The click selects the label; the double-click then opens its settings dialog.
                h.Click(p);
                h.Answer("LableChnageSittingFrm", f =>
                {
                    Assert.Equal("Old", Find<TextBox>(f, "txtText").Text);
                    Find<TextBox>(f, "txtText").Text = "Edited";
                    Find<Button>(f, "btnOK").PerformClick();
                });
                h.DoubleClick(p);
                Assert.Equal("Edited", l.Text);
                Assert.Equal(12, l.FontSize);

                h.Answer("LableChnageSittingFrm", f =>
                {
                    Find<TextBox>(f, "txtText").Text = "Dropped";
                    Find<Button>(f, "btnCancel").PerformClick();
                });
                // Cancel leaves the text as it was.
                h.DoubleClick(p);
                Assert.Equal("Edited", l.Text);
            }
        }
    }
}
