/*
 * Builds a gray map from a binary matrix. Each pixel equal to 255 gets the radius of the first
 * square ring around it that holds a 0 pixel or would leave the image, multiplied by scale,
 * truncated and capped at 255. Every other pixel gets 0.
 */
namespace ImageLib.Classes.Gray_Image.Transforms
{
    public class T_DistanceTransform
    {
        private const byte TRUE = 255;
        private const byte FALSE = 0;


        public static unsafe T_Matrix_Gray DistanceTransform(T_Matrix_Binary bin, double scale)
        {
            byte* data_ptr = bin.Adr;
            byte* data_ptr_t = data_ptr;
            int width = bin.Width;
            int height = bin.Height;
            T_Matrix_Gray result = new T_Matrix_Gray(width, height);
            byte* res_ptr = result.Adr;
            byte* res_ptr_t = res_ptr;
            int m = 1;
            int i;
            int j;
            int t;
            bool grow = false;

            for (j = 0; j < height; j++)
                for (i = 0; i < width; i++)
                {
                    *res_ptr_t = 0;

                    // Only an exact 255 starts a search and only an exact 0 stops growth, so other
                    // byte values inside a ring do not end it.
                    if (*data_ptr_t == TRUE)
                    {
                        m = 0;
                        grow = true;

                        while (grow)
                        {
                            m++;

                            // A ring that would cross the image edge ends the search at that
                            // radius, so foreground pixels on the border get 1 before scaling.
                            if (i - m >= 0 && i + m < width && j - m >= 0 && j + m < height)
                            {
                                for (t = -m; t <= m && grow; t++)
                                {
                                    if (data_ptr[(j - m) * width + i + t] == FALSE)
                                        grow = false;

                                    if (data_ptr[(j + m) * width + i + t] == FALSE)
                                        grow = false;
                                }

                                for (t = -m; t <= m && grow; t++)
                                {
                                    if (data_ptr[(j + t) * width + i - m] == FALSE)
                                        grow = false;

                                    if (data_ptr[(j + t) * width + i + m] == FALSE)
                                        grow = false;
                                }
                            }
                            else
                            {
                                grow = false;
                            }
                        }
                        // An isolated foreground pixel stops at m = 1 and stores 2 when scale is
                        // 2. A radius of 200 at that scale is capped to 255.
                        m = (int)(m * scale);
                        *res_ptr_t = (byte)(m <= 255 ? m : 255);
                    }
                    data_ptr_t++;
                    res_ptr_t++;
                }
            return result;
        }
    }
}
