/*
 * Picks a gray threshold by balanced histogram thresholding. The histogram range is trimmed from
 * whichever side currently weighs more until the two halves meet, and the balance point becomes
 * the threshold. BHT builds or takes a 256-bin histogram, computes the point with getBHThreshold,
 * and passes 0..threshold to T_GrayThreshold. The two getBHThreshold overloads differ only in
 * where the cutoff for ignoring sparse end bins comes from. The private helpers scan or sum bins.
 */
using ImageLib.Classes.Gray_Image;
using ImageLib.Classes.Binary_Image.Thresholds;

namespace ImageLib.Classes.Binary_Image.Thresholds.AutoTh
{
    public class BalancedHistogramThresholding
    {

        /// <summary>
        /// Number of bins. Every helper indexes 0..HMAX-1, so a histogram must have at least 256
        /// entries.
        /// </summary>
        private static int HMAX = 256;

        /// <summary>
        /// Largest bin count, or 0 for an all-zero histogram.
        /// </summary>
        private static long getTallestValue(long[] histogram)
        {
            long tallest = 0;
            for(int i = 0; i < HMAX; i++)
            {
                if(histogram[i] >= tallest)
                    tallest = histogram[i];
            }
            return tallest;
        }
        /// <summary>
        /// Lowest bin whose count reaches representativity, or -1 if none does.
        /// </summary>
        private static int get_first_intensity(long[] histogram, long representativity)
        {
            for(int i = 0; i < HMAX; i++)
            {
                if(histogram[i] >= representativity)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Highest bin whose count reaches representativity, or -1 if none does.
        /// </summary>
        private static int get_last_intensity(long[] histogram, long representativity)
        {
            for(int i = HMAX - 1; i >= 0; --i)
            {
                if(histogram[i] >= representativity)
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Sum of bins start through end-1; end is exclusive.
        /// </summary>
        private static long get_total(int start, int end, long[] histogram)
        {
            int i;
            long total = 0;
            for(i = start; i < end; i++)
            {
                total += histogram[i];
            }
            return total;
        }

        public static T_Matrix_Binary BHT(T_Matrix_Gray src)
        {
            long[] histogram = T_Hist.Hist(src);
            return BHT(src, histogram);
        }

        /// <summary>
        /// Pixels at or below the threshold are marked 255 and brighter ones are not.
        /// </summary>
        public static T_Matrix_Binary BHT(T_Matrix_Gray src, long[] histogram)
        {

            byte threshValue = (byte)getBHThreshold(histogram);
            return T_GrayThreshold.GrayThreshold(src, 0, threshValue);
        }
        /// <summary>
        /// The cutoff is 2% of the tallest bin, truncated. A peak of 5000 ignores end bins under
        /// 100, while a peak under 50 gives cutoff 0, so the range spans 0..255.
        /// </summary>
        public static int getBHThreshold(long[] histogram)
        {
            int threshValue = 0;
            long tallest;
            tallest = getTallestValue(histogram);

            if(tallest == 0)
                threshValue = 0;
            else
            {
                threshValue = getBHThreshold(histogram, (long)(0.02f * tallest));
            }
            return threshValue;
        }

        public static int getBHThreshold(long[] histogram, long r_min)
        {
            int breakPoint;
            int low_intensity = HMAX - 1;
            int high_intensity = 0;
            int mid_intensity;
            int i = 5;

            long weight_low_intensity;
            long weight_high_intensity;
            //Bias could accumulate due to asymmetry in processing.
            //This flags helps overcoming problem
            bool low_inverse_flag = false;
            bool high_inverse_flag = false;

            low_intensity = get_first_intensity(histogram, r_min);
            high_intensity = get_last_intensity(histogram, r_min);

            // Only one qualifying bin, or none, gives threshold 0.
            if((low_intensity == high_intensity) || (low_intensity == -1) || (high_intensity == -1))
                return 0;

            // The low half is low..mid and the high half is mid+1..high. With low 10 and high 201,
            // mid is 105.
            mid_intensity = (int)((float)(low_intensity + high_intensity) / 2);

            weight_low_intensity = get_total(low_intensity, mid_intensity + 1, histogram);
            weight_high_intensity = get_total(mid_intensity + 1, high_intensity + 1, histogram);

            // Each pass trims one bin from the heavier end, and ties trim the low end. The range
            // therefore shrinks by one bin per pass, and the loop ends once high - low drops below
            // 5.
            while(low_intensity <= high_intensity - i)
            {
                //Test Bias
                if(weight_high_intensity > weight_low_intensity)
                {
                    high_inverse_flag = true;
                    weight_high_intensity -= histogram[high_intensity--];
                    // If trimming moved the range centre left of mid, the bin at mid moves from
                    // the low sum to the high sum and mid steps left, so the halves stay split at
                    // the centre.
                    if((low_intensity + high_intensity) / 2 < mid_intensity)
                    {
                        weight_high_intensity += histogram[mid_intensity];
                        weight_low_intensity -= histogram[mid_intensity--];
                    }
                }
                else if(weight_low_intensity >= weight_high_intensity)
                {
                    low_inverse_flag = true;
                    weight_low_intensity -= histogram[low_intensity++];
                    // Mirror case: the bin just right of mid joins the low sum and mid steps
                    // right.
                    if((low_intensity + high_intensity) / 2 > mid_intensity)
                    {
                        weight_low_intensity += histogram[mid_intensity + 1];
                        weight_high_intensity -= histogram[mid_intensity + 1];
                        mid_intensity++;
                    }
                }
            }

            // When only one side was ever trimmed, the centre of the final range is used instead
            // of mid.
            if(!low_inverse_flag || !high_inverse_flag)
                breakPoint = (int)((double)(low_intensity + high_intensity) / 2);
            else breakPoint = mid_intensity;

            return breakPoint;
        }
    }
}
