/*
 * Declares T_Meadian, a class with no members and no behavior.
 */
using ImageLib.Classes.Editor;

namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public class T_Meadian
    {

    }
}
