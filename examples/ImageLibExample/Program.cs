// ImageLib example: loads an image, turns it gray, thresholds it (balanced histogram; the dark parts
// become the objects), finds the objects, prints each one's area and bounding box, and saves the binary image.
// Usage: mono ImageLibExample.exe in.png out.png
using System;
using System.Drawing;
using ImageLib;
using ImageLib.Classes.Binary_Image;
using ImageLib.Classes.Binary_Image.Thresholds.AutoTh;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: ImageLibExample.exe in.png out.png");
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
        T_Matrix_Gray gray = T_Image.LoadBitmapToGray(bmp);
        T_Matrix_Binary bin = BalancedHistogramThresholding.BHT(gray);
        T_ObjectsList objects = new T_SearchObj().SearchObjects(bin);
        Console.WriteLine(objects.Count + " objects");
        for (int i = 0; i < objects.Count; i++)
        {
            T_Object o = objects[i];
            Console.WriteLine("object " + (i + 1) + ": area " + o.area + ", box x " + o.min_x + "-" + o.max_x + ", y " + o.min_y + "-" + o.max_y);
        }
        T_Image.GetImage(bin).Save(args[1], System.Drawing.Imaging.ImageFormat.Png);
        Console.WriteLine("binary image saved to " + args[1]);
        return 0;
    }
}
