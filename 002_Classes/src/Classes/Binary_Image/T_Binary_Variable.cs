using System;

namespace ImageLib.Classes.Binary_Image
{
    /// <summary>
    /// Enumerator służący do określenia jakie dane mają zostać wykryte w obiektach
    /// </summary>
    [FlagsAttribute]
    public enum VaribleObject
    {
        /// <summary>
        /// Pole obiektu
        /// </summary>
        Area = 1,
        /// <summary>
        /// Obwód obiektu
        /// </summary>
        perimeter = 2,
        /// <summary>
        /// Prostokąt opisujący obiekt
        /// </summary>
        ObjRectangle = 4,
        /// <summary>
        /// Środek ciężkości obiektu
        /// </summary>
        CenterPoint = 8,
        /// <summary>
        /// Prostokąt opisujący obiekt zorientowany pod najmniejszym kątem
        /// </summary>
        M_bounding = 16,
        /// <summary>
        /// Uśredniony kolor (funkcja Mean)
        /// </summary>
        AverageColor = 32,
        /// <summary>
        /// Uśredniony kolor (przeliczony na skalę szarości)
        /// </summary>
        Obj_Gray = 64,
        /// <summary>
        /// Długości części przecięcia obiektu
        /// </summary>
        Intercept = 128,
        /// <summary>
        /// Every member is a distinct power of two so requests can be combined with | and tested
        /// bit by bit. A new member must take the next unused bit, 65536, or it will overlap an
        /// existing flag.
        /// </summary>
        MajorAxisLength = 256,
        MinorAxisLength = 512,
        Orientation = 1024,
        Obj_X = 2048,
        Obj_Y = 4096,
        /// <summary>
        /// Składowa Red uśrednionaego koloru obiektu
        /// </summary>
        Obj_Red = 8192,
        /// <summary>
        /// Składowa Green uśrednionaego koloru obiektu
        /// </summary>
        Obj_Green = 16384,
        /// <summary>
        /// Składowa Blue uśrednionaego koloru obiektu
        /// </summary>
        Obj_Blue = 32768
    }

}
