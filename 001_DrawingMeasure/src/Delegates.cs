/*
 * Shared enums and delegate signatures for the viewer's events; the selection handler reports
 * object type, index and mouse button, and the mouse-move handler carries X/Y alongside
 * RealX/RealY.
 */
using System;
using System.Windows.Forms;
using CompLibViewer.Lib;

namespace CompLibViewer
{
    public enum BorderEfect
    {
        Top,
        Left,
        Buttom,
        Right
    }

    public enum ObjectType
    {
        Line, Circle, Image, Lable, Point
    }
    /// <summary>
    /// Metric units run from smallest to largest, followed by the two imperial units.
    /// </summary>
    public enum MesurmentScale
    {
        NanoMeter,
        MicroMeter,
        MiliMeter,
        CentiMeter,
        Meter,
        Inch,
        Foot
    }

    public delegate void ChangeBorderHandller();
    public delegate void ChangeMesurementHandller();
    public delegate void DeleteObjectHandller();
    public delegate void BorderChangeHandller();
    public delegate void SelectedObjectHandller(ObjectType type, int Index, MouseButtons Button);
    public delegate void BorderMoveHandller();
    public delegate void MovedEventHandler(int Left, int Top, int Right, int Bottom);
    public delegate void ChangeCalibrationHandler(double calibration,bool for_all);

    public delegate void RealMouseMoveEventHandler(int X, int Y, int RealX, int RealY, MouseButtons Button);
}
