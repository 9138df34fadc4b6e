using System.Windows.Forms;

namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public class T_Average
    {
        /// <summary>
        /// size x size box mean, the window clipped at the image border
        /// </summary>
        public static unsafe T_Matrix_Gray Average(T_Matrix_Gray matrix, int size)
        {
            int width = matrix.Width;
            int height = matrix.Height;
            byte* adr = matrix.Adr;
            T_Matrix_Gray gray = new T_Matrix_Gray(width, height);
            byte* ngr = gray.Adr;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int sum = 0;
                    int count = 0;
                    for (int yy = System.Math.Max(0, y - size / 2); yy <= System.Math.Min(height - 1, y + size / 2); yy++)
                    {
                        for (int xx = System.Math.Max(0, x - size / 2); xx <= System.Math.Min(width - 1, x + size / 2); xx++)
                        {
                            sum += adr[yy * width + xx];
                            count++;
                        }
                    }
                    *ngr = (byte)((sum + count / 2) / count);
                    ngr++;
                }
            }
            return gray;
        }
    }
}
