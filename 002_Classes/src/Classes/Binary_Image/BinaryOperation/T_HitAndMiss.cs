/*
 * Runs the input through four 3×3 hit-and-miss structure elements (steps 1 to 4) and returns the
 * union of their matches. Each element gets its own erosion by T_Erode.Erode, and the four results
 * are ORed in pairs and then together. All six intermediate matrices are disposed, and the input
 * is left unchanged; the caller owns and must dispose the returned matrix.
 */
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_HitAndMiss
    {
        public static T_Matrix_Binary HitAndMiss(T_Matrix_Binary matrix)
        {
            T_StructureElement SX11 = new T_StructureElement(EnumStructureElementType.HitAndMissStep1,3);
            T_StructureElement SX12 = new T_StructureElement(EnumStructureElementType.HitAndMissStep2,3);
            T_StructureElement SX13 = new T_StructureElement(EnumStructureElementType.HitAndMissStep3,3);
            T_StructureElement SX14 = new T_StructureElement(EnumStructureElementType.HitAndMissStep4,3);
            

            T_Matrix_Binary XArr1 = T_Erode.Erode(matrix, SX11);
            T_Matrix_Binary XArr2 = T_Erode.Erode(matrix, SX12);
            T_Matrix_Binary XArr3 = T_Erode.Erode(matrix, SX13);
            T_Matrix_Binary XArr4 = T_Erode.Erode(matrix, SX14);

            // OR counts a pixel as set only when it equals exactly 255 in either operand.
            T_Matrix_Binary HitArr1 = T_Matrix_Binary.BinaryOperation(XArr1, XArr2, EnumMatrixBinaryOperation.BinaryOperation_OR);

            T_Matrix_Binary HitArr2 = T_Matrix_Binary.BinaryOperation(XArr3, XArr4, EnumMatrixBinaryOperation.BinaryOperation_OR);

            T_Matrix_Binary HitAndMissArr = T_Matrix_Binary.BinaryOperation(HitArr1, HitArr2, EnumMatrixBinaryOperation.BinaryOperation_OR);

            XArr1.Dispose();
            XArr2.Dispose();
            XArr3.Dispose();
            XArr4.Dispose();

            HitArr1.Dispose();
            HitArr2.Dispose();

            return HitAndMissArr;

        }
    }
}
