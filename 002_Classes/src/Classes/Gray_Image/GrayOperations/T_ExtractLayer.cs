namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    /// <summary>
    /// Klasa pozwalająca wyodrębnić plany bitowe
    /// </summary>
    public class T_ExtractLayer
    {
        /// <summary>
        /// Sets an output pixel to 255 when bit number layer of the gray value is 1. Example: 200 =
        /// 128+64+8, so layers 3, 6 and 7 are set and layer 0 is not. A layer outside 0..7 returns
        /// null.
        /// </summary>
        public static unsafe T_Matrix_Binary ExtractLayer(T_Matrix_Gray matrix, int layer)
        {
            byte* adr = matrix.Adr;
            int length = matrix.Lenght;

            int[] masks = new int[] { 1, 2, 4, 8, 16, 32, 64, 128 };

            if (layer >= 0 && layer <= 7)
            {
                int mask = masks[layer];

                T_Matrix_Binary temp = new T_Matrix_Binary(matrix.Width,matrix.Height);
                byte* adrw=temp.Adr;
                for (int i = 0; i < length; i++)
                {
                    if ((*adr & mask) == mask)
                    {
                        *adrw = 255;
                    }
                    adr++;
                    adrw++;
                }

                return temp;
            }
           return null;
        }
    }
}
