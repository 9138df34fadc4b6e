namespace ImageLib
{
    /// <summary>
    /// Typy elementów strukturalnych
    /// </summary>
    public enum EnumStructureElementType
    {
        /// <summary>
        /// Okrąg
        /// </summary>
        Circle = 1,
        /// <summary>
        /// Kwadrat o wymiarze N
        /// </summary>
        Squre = 2,
        /// <summary>
        /// Poziomy prostokąt o wymiarze N
        /// </summary>
        HorizontalRectangle = 3,
        /// <summary>
        /// Pionowy prostokąt o wymiarze N
        /// </summary>
        VerticalRectangle = 4,
        /// <summary>
        /// Element adaptacyjny numer  1
        /// </summary>
        HitAndMissStep1 = 5,
        /// <summary>
        /// Element adaptacyjny numer  2
        /// </summary>
        HitAndMissStep2 = 6,
        /// <summary>
        /// Element adaptacyjny numer  3
        /// </summary>
        HitAndMissStep3 = 7,
        /// <summary>
        /// Element adaptacyjny numer  4
        /// </summary>
        HitAndMissStep4 = 8,
        /// <summary>
        /// Element adaptacyjny numer  1
        /// </summary>
        ThiningStep1 = 9,
        /// <summary>
        /// Element adaptacyjny numer  2
        /// </summary>
        ThiningStep2 = 10,
        /// <summary>
        /// Element adaptacyjny numer  3
        /// </summary>
        ThiningStep3 = 11,
        /// <summary>
        /// Element adaptacyjny numer  4
        /// </summary>
        ThiningStep4 = 12,
    }
}
