/*
 * Enums for the line refresh mode and for label text alignment on each axis.
 */
namespace CompLibViewer.Lib
{
    public enum RefreshLinesType
    {
        RefreshPolygon,
        RefreshNormal
    }

    public enum LablTexteAlingmentHorizontal
    {
        Left,
        Center,
        Right
    }

    public enum LablTexteAlingmentVertical
    {
        Top,
        Center,
        Bottom
    }
}
