/*
 * Enumerates two values, Hsl and Blue_Red, numbered 0 and 1.
 */
namespace ImageLib.Classes.Color_Image
{
    public enum FamousLut
    {
        Hsl,
        Blue_Red
    }
}
