/*
 * Declares T_NiblackThreshold, a class that has no members.
 */
using System.Security;
namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public class T_NiblackThreshold
    {
    }
}
