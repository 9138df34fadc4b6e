using System.Runtime.InteropServices;
namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public partial class T_SauvolaThreshold
    {
        // the array stays pinned, so the pointer stays valid
        private static unsafe double* GetPtrdouble(double[] arr)
        {
            GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
            return (double*)handle.AddrOfPinnedObject();
        }
    }
}
