using ImageLib.Classes;

namespace ImageLib.Classes.Gray_Image.T_HistogramFilters
{
    public class T_AdaptiveHistogramEqualization_AHE
    {
    }
}
