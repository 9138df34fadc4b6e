namespace ImageLib.Classes.Editor
{
    /// <summary>
    /// ترکیب تصاویر
    /// <summary>
    public class T_MergeImage
    {
        /// <summary>
        /// Joins bit1 and bit2 side by side with Check_x overlapping columns. The output switches
        /// from bit1 to bit2 at the column where MergeImageMethods finds the two images most alike.
        /// </summary>
        public static T_Matrix_Gray MergeImage(T_Matrix_Gray bit1, T_Matrix_Gray bit2, int Check_x)
        {
            MergeImageMethods MergeImage1 = new MergeImageMethods(bit1, bit2, Check_x);
            int Width = 0;
            int Height = 0;

            // cut is that column in bit1's coordinates. For widths 100 and 80, Check_x 20 and best
            // column 5, cut is 85 and the result is 160 wide. Columns 0..85 come from bit1, and
            // columns 86..159 come from bit2's columns 6..79.
            int cut = bit1.Width - Check_x + MergeImage1.Calcute(EnumMergeImageType.MergeImage_Left);

            Height = bit1.Height;
            
            if (Height < bit2.Height)
                Height = bit2.Height;

            T_Matrix_Gray newbit = new T_Matrix_Gray(bit1.Width + bit2.Width - Check_x, Height);
            Width = newbit.Width;
            unsafe
            {
                // bit1 up to the cut column, bit2 after it
                for (int y = 0; y < Height; y++)
                {
                    for (int x = 0; x < Width; x++)
                    {
                        if (x <= cut && x < bit1.Width && y < bit1.Height)
                            newbit.Adr[y * Width + x] = bit1.Adr[y * bit1.Width + x];
                        else if (x >= bit1.Width - Check_x && y < bit2.Height)
                            newbit.Adr[y * Width + x] = bit2.Adr[y * bit2.Width + x - (bit1.Width - Check_x)];
                    }
                }
            }
            return newbit;
        }
    }
}
