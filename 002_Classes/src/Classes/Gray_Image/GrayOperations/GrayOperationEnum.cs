/*
 * Enumerates six operation codes, Invers through Mean, explicitly numbered 0 to 5.
 */
namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public enum GrayOperationEnum
    {
        Invers = 0,
        Plus = 1,
        Mines = 2,
        Multiply = 3,
        Divide = 4,
        Mean = 5
    }
}
