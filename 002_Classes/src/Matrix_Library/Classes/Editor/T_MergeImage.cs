namespace ImageLib.Classes.Editor
{
    /// <summary>
    /// ترکیب تصاویر
    /// <summary>
    public class T_MergeImage
    {
        public static T_Matrix_Gray MergeImage(T_Matrix_Gray bit1, T_Matrix_Gray bit2, int Check_x)
        {
            MergeImageMethods MergeImage1 = new MergeImageMethods(bit1, bit2, Check_x);
            int Width = 0;
            int Height = 0;

            MergeImage1.Calcute(EnumMergeImageType.MergeImage_Left);

            Height = bit1.Height;
            
            if (Height < bit2.Height)
                Height = bit2.Height;

            T_Matrix_Gray newbit = new T_Matrix_Gray(bit1.Width + bit2.Width - Check_x, Height);



            return null;
        }
    }
}
