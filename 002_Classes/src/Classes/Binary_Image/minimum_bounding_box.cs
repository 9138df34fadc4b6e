/*
 * Four corner coordinates (x1,y1)..(x4,y4) and two side lengths.
 */
namespace ImageLib.Classes.Binary_Image
{
    public class minimum_bounding_box
    {
        public int x1, x2, x3, x4;
        public int y1, y2, y3, y4;
        public double Width;
        public double length;
    }
}
