/*
 * Enums and parameterless end-of-drawing callbacks for live polygon, line and rectangle drawing.
 */
namespace CompLibViewer.DrawingLive
{
    public enum PolygonType
    {
        Line,Hand
    }
    public enum LineType
    {
        Line,Hand
    }
    public delegate void EndOfDrawPolygonHandler();
    public delegate void EndOfDrawLineHandler();
    public delegate void EndOfDrawRectangleHandler();
}
