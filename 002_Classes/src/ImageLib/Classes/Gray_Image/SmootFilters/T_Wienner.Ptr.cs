using System.Runtime.InteropServices;
namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public partial class T_Wienner
    {
        // the array stays pinned, so the pointer stays valid
        private static unsafe double* GetPtrdouble(double[] arr)
        {
            GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
            return (double*)handle.AddrOfPinnedObject();
        }
    }
}
