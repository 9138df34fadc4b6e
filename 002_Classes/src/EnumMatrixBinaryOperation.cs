namespace ImageLib
{
    /// <summary>
    /// Typy dwuargumentowych operacji na macierzy binarnej
    /// </summary>
    public enum EnumMatrixBinaryOperation
    {
        /// <summary>
        /// Iloczyn logiczny
        /// </summary>
        BinaryOperation_AND = 1,
        /// <summary>
        /// Values are plain sequential codes starting at 1, not flags, so combining them with |
        /// gives no valid operation.
        /// </summary>
        BinaryOperation_OR = 2,
        BinaryOperation_XOR = 3,
        BinaryOperation_NOT = 4,
        BinaryOperation_NOR = 5,
        BinaryOperation_NAND = 6,
        BinaryOperation_XNOR = 7,
        BinaryOperation_Exclude = 8,
        BinaryOperation_NExclude = 9
    }
}
