using System.Windows.Forms;

namespace ImageLib.Classes.Binary_Image.Thresholds
{
    /// <summary>
    /// Typ pracy
    /// </summary>
    public enum LocalThreshold_SegmentationType
            {
                /// <summary>
                /// Wyszukiwanie ciemnych obiektów na jasnym tle
                /// </summary>
                White = 0,
                /// <summary>
                /// Wyszukiwanie jasnych obiektów w ciemnym tle
                /// </summary>
                Black = 1,
            }
}
