/*
 * Defines the enum that selects erosion or dilation for gray operations.
 */
namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_GrayOperationBase
    {
        public enum GrayFillterType
        {
            Erode = 0, Dilate = 1
        }
    }
}
