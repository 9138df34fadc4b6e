using System.Windows.Forms;

namespace ImageLib.Classes.Gray_Image.SmootFilters
{
    public class T_Average
    {
    }
}
