// CompLibViewer example: a window with a Viewer showing the image file named by the first argument,
// with the line tool active. Click twice to draw a line; its length is printed on the console.
// Usage: mono ViewerExample.exe in.png
using System;
using System.Drawing;
using System.Windows.Forms;
using CompLibViewer;

class Program
{
    [STAThread]
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: ViewerExample.exe in.png");
            return 1;
        }
        Bitmap bmp;
        try
        {
            bmp = new Bitmap(args[0]);
        }
        catch (Exception)
        {
            Console.WriteLine("cannot read image file: " + args[0]);
            return 1;
        }
        Form form = new Form();
        form.Text = "ViewerExample - click twice to measure a line";
        form.ClientSize = new Size(800, 600);
        Viewer viewer = new Viewer();
        viewer.Dock = DockStyle.Fill;
        form.Controls.Add(viewer);
        form.Shown += (s, e) => viewer.Picture = bmp;
        new CompLibViewer.DrawingMeasure.DrawLine(viewer);
        int printed = 0;
        viewer.Library.ChangeMesurement += () =>
        {
            DataDetail[] lines = viewer.Data.GetAllLine();
            for (; printed < lines.Length; printed++)
                Console.WriteLine("line " + (printed + 1) + ": " + lines[printed].Data + lines[printed].Scale);
        };
        Application.Run(form);
        return 0;
    }
}
