/*
 * Compares two gray images over a strip of overlapping columns and returns the column where they
 * match best. The constructor stores both images and clamps the strip width X. Calcute compares
 * the strip column by column, and MinArr picks the column with the smallest mean difference.
 */
namespace ImageLib.Classes.Editor
{
    class MergeImageMethods
    {
        private int w1;
        private int w2;
        private int h1;
        private int h2;
        private int X;
        private int NumPart;
        private int domain;
        private unsafe byte* Start1 = null;
        private unsafe byte* Start2 = null;
        private unsafe byte* ptr1 = null;
        private unsafe byte* ptr2 = null;
        private T_Matrix_Gray matrix1;
        private T_Matrix_Gray matrix2;
        private float[] columnDiff;
        private float[] arr4;
        public unsafe MergeImageMethods(T_Matrix_Gray bit1, T_Matrix_Gray bit2, int Check_x)
        {
            matrix1 = bit1;
            matrix2 = bit2;
            w1 = matrix1.Width;
            w2 = matrix2.Width;
            h1 = matrix1.Height;
            h2 = matrix2.Height;
            Start1 = matrix1.Adr;
            Start2 = matrix2.Adr;
            ptr1 = Start1;
            ptr2 = Start2;
            NumPart = 2;
            domain = 2;
            // The strip width is kept between 2 and w2 − 2. With w2 = 100, a request of 1 becomes
            // 2 and a request of 150 becomes 98.
            X = Check_x;
            if (X < domain)
                X = domain;
            if (X > w2 - domain)
                X = w2 - domain;
        }

        ~MergeImageMethods()
        {
        }

        /// <summary>
        /// The column of the X overlapping columns (the last X of the left image over the first X of the right one)
        /// where the two images differ least (columnDiff: mean difference of each column).
        /// </summary>
        public unsafe int Calcute(EnumMergeImageType type)
        {
            byte* left = Start1;
            byte* right = Start2;
            int wl = w1;
            int wr = w2;
            if (type == EnumMergeImageType.MergeImage_Right)
            {
                left = Start2;
                right = Start1;
                wl = w2;
                wr = w1;
            }
            // Only rows that both images have are compared. Each pointer moves down one row by
            // adding its own image's width.
            int h = System.Math.Min(h1, h2);
            columnDiff = new float[X];
            for (int j = 0; j < X; j++)
            {
                ptr1 = left + wl - X + j;
                ptr2 = right + j;
                for (int y = 0; y < h; y++)
                {
                    columnDiff[j] += System.Math.Abs(*ptr1 - *ptr2);
                    ptr1 += wl;
                    ptr2 += wr;
                }
                // Dividing by the row count gives a mean absolute gray difference of 0 to 255 for
                // each column.
                columnDiff[j] /= h;
            }
            return MinArr(columnDiff);
        }

        /// <summary>
        /// Returns the index of the smallest value; the strict comparison keeps the first one on
        /// ties, so {5, 3, 3} gives 1. Because min starts at 255, an array of all 255s gives 0.
        /// </summary>
        private int MinArr(float[] arr)
        {
            float min = 255;
            int returnvalue = 0;
            for (int i = 0; i <= arr.GetUpperBound(0); i++)
            {
                if (min > arr[i])
                {
                    min = arr[i];
                    returnvalue = i;
                }
            }
            return returnvalue;
        }
    }
}
