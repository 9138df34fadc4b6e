/*
 * Enumerates eight values, SVG1 to SVG8, numbered 0 to 7.
 */
namespace ImageLib.Classes.Color_Image
{
    public enum BitmapLut
    {
        SVG1,
        SVG2,
        SVG3,
        SVG4,
        SVG5,
        SVG6,
        SVG7,
        SVG8
    }


   
}
