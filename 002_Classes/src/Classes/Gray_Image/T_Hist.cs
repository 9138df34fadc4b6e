/*
 * Counts how many pixels hold each gray value 0..255 in one pass over the image bytes. A null
 * image returns null rather than an empty histogram.
 */
namespace ImageLib.Classes.Gray_Image
{
    public class T_Hist
    {
        public unsafe static long[] Hist(T_Matrix_Gray image)
        {
            //if matrix = NULL
            if(image == null)
                return null;

            long[] hist = new long[256];
            byte* pImage = image.Adr;
            for(int i = 0; i < 256; i++)
                hist[i] = 0;

            for(int j = 0; j < image.Lenght; j++)
            {
                hist[(int)*pImage] += 1;
                pImage++;
            }

            return hist;
        }
    }
}
