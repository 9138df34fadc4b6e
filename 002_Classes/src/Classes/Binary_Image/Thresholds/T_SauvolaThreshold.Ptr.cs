namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public partial class T_SauvolaThreshold
    {
        // pinned until ImageLib.Classes.Gray_Image.T_Conv.FreePtr(arr), so the pointer stays valid while the caller uses it
        private static unsafe double* GetPtrdouble(double[] arr)
        {
            // Sauvola pairs each call with T_Conv.FreePtr on the same array.
            return (double*)ImageLib.Classes.Gray_Image.T_Conv.Pin(arr);
        }
    }
}
