/*
 * Turns a gray image into a binary image of the same size by writing 255 where the gray value lies
 * in start..end, both inclusive. With 0..120, value 120 is set and 121 is not written.
 */
namespace ImageLib.Classes.Binary_Image.Thresholds
{
    public class T_GrayThreshold
    {
        public unsafe static T_Matrix_Binary GrayThreshold(T_Matrix_Gray matrix, byte start, byte end)
        {
            T_Matrix_Binary bin = new T_Matrix_Binary(matrix.Width, matrix.Height);

            byte* bufer = matrix.Adr;
            byte* currBin = bin.Adr;

            int lenght = matrix.Width * matrix.Height;
            for(int i = 0; i < lenght; i++)
            {
                if(*bufer >= start && *bufer <= end)
                {
                    *currBin = 255;
                }
                bufer++;
                currBin++;
            }

            return bin;
        }
    }
}
