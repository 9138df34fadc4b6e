using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public partial class T_Wienner
    {
        // the array stays pinned until FreePtrdouble(arr), so the pointer stays valid while the caller uses it
        [ThreadStatic]
        private static Dictionary<double[], GCHandle> pinned;
        private static unsafe double* GetPtrdouble(double[] arr)
        {
            GCHandle handle = GCHandle.Alloc(arr, GCHandleType.Pinned);
            if (pinned == null)
                pinned = new Dictionary<double[], GCHandle>();
            pinned.Add(arr, handle);
            return (double*)handle.AddrOfPinnedObject();
        }
        private static void FreePtrdouble(double[] arr)
        {
            pinned[arr].Free();
            pinned.Remove(arr);
        }
    }
}
