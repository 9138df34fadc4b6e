namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public partial class T_GrayMultiMean
    {
        /// <summary>
        /// Each pixel: sum of weight[v]*v over the images divided by sum of weight[v]; 0 where the weights sum to 0.
        /// </summary>
        public static unsafe T_Matrix_Gray Merge(T_Matrix_Gray[] gray, double[] weight)
        {
            // The result takes its size from the first image, and every image is read at the same
            // index, so all images must have at least as many pixels. An empty array fails here.
            T_Matrix_Gray result = new T_Matrix_Gray(gray[0].Width, gray[0].Height);
            byte* adr = result.Adr;
            int length = result.Lenght;
            for (int i = 0; i < length; i++)
            {
                double sum = 0;
                double sumWeight = 0;
                for (int k = 0; k < gray.Length; k++)
                {
                    byte v = gray[k].Adr[i];
                    // The weight is chosen by the sample's own grey value, so each sample counts
                    // according to its brightness.
                    sum += weight[v] * v;
                    sumWeight += weight[v];
                }
                if (sumWeight != 0)
                {
                    *adr = (byte)System.Math.Round(sum / sumWeight);
                }
                adr++;
            }
            return result;
        }
    }
}
