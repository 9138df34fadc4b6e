/*
 * Parameterless callbacks raised when a measuring tool adds a point.
 */
namespace CompLibViewer.DrawingMeasure
{
    public delegate void AddNewPontHandler();
    public delegate void AddNewPontByRightClickHandler();
}
