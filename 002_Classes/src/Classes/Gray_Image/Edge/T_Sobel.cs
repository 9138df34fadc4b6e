/*
 * Computes a Sobel edge image: the source is filtered with horizontal and vertical 3x3 Sobel
 * kernels through T_Filter.Filter, and the two byte results are added per pixel and clamped to
 * 255.
 */
namespace ImageLib.Classes.Gray_Image.Edge
{
    public class T_Sobel
    {
        unsafe public static T_Matrix_Gray Sobel(T_Matrix_Gray src)
        {

            T_Matrix_Gray Gx, Gy, Result;
            //means right - left

            int[,] SobelFilterX = new int[3, 3]{
                {-1,0,1},
                {-2,0,2},
                {-1,0,1}};
            //means up - down

            int[,] SobelFilterY = new int[3, 3]{
                { 1, 2, 1},
                { 0, 0, 0},
                {-1,-2,-1}};

            Gx = T_Filter.Filter(src, SobelFilterX, 3, false, true, true, 0);
            Gy = T_Filter.Filter(src, SobelFilterY, 3, false, true, true, 0);
            Result = new T_Matrix_Gray(src.Width, src.Height);
            int len = src.Lenght;
            byte* _xstart = Gx.Adr;
            byte* _ystart = Gy.Adr;
            byte* start = Result.Adr;
            int sum = 0;
            for (int i = 0; i < len; i++)
            {
                // The responses are added rather than combined through a square root; for example,
                // 200 + 100 = 300 is stored as 255.
                sum = (*_xstart) + (*_ystart);
                if (sum > 255)
                {
                    sum = 255;
                }
                *start = (byte)sum;
                _xstart++;
                _ystart++;
                start++;
            }
            Gx.Dispose();
            Gy.Dispose();
            return Result;
        }



    }
}
