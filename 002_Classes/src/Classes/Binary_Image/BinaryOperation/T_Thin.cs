/*
 * Thins binary objects by repeated hit-and-miss removal. Each pass applies eight 3x3 structure
 * elements in turn: for each one it erodes the working image, inverts the result and ANDs it back
 * into M1, clearing the pixels the erosion marked. Passes repeat until one of them leaves the
 * object pixel count unchanged, and then M1 is returned.
 */
namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_Thin
    {
        /// <summary>
        /// tain
        /// </summary>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public static T_Matrix_Binary Thin(T_Matrix_Binary matrix)
        {
            //thining structure element
            T_StructureElement[] thining =
               {
                   new T_StructureElement(EnumStructureElementType.HitAndMissStep1, 3),
                   new T_StructureElement(EnumStructureElementType.HitAndMissStep2, 3) ,
                   new T_StructureElement(EnumStructureElementType.HitAndMissStep3, 3),
                   new T_StructureElement(EnumStructureElementType.HitAndMissStep4, 3),
                   new T_StructureElement(EnumStructureElementType.ThiningStep1,3),
                   new T_StructureElement(EnumStructureElementType.ThiningStep2,3),
                   new T_StructureElement(EnumStructureElementType.ThiningStep3,3),
                   new T_StructureElement(EnumStructureElementType.ThiningStep4,3),

               };
            T_Matrix_Binary temp = null, temp1 = null;
            int LastObjectPixelCount = 0;
            int currentObjectPixelCount = 0;
            T_Matrix_Binary M1 = new T_Matrix_Binary(matrix);

            LastObjectPixelCount = T_Matrix_Binary.GetAllObjectPixelCount(M1);
            bool go = true;
            while (go)
            {
                // The elements run in array order, hit-and-miss steps first, and each one sees the
                // result of the element before it.
                for (int i = 0; i < 8 && go != false; i++)
                {
                    temp = T_Erode.Erode(M1, thining[i]);
                    temp1 = T_Invers.Invers(temp);
                    // AND can only clear pixels, so M1 shrinks or stays the same; that is why an
                    // equal count means a whole pass changed nothing.
                    T_Matrix_Binary.BinaryOperationVoid(temp1, M1, EnumMatrixBinaryOperation.BinaryOperation_AND);
                    temp.Dispose();

                    temp1.Dispose();
                }
                currentObjectPixelCount = T_Matrix_Binary.GetAllObjectPixelCount(M1);
                if (currentObjectPixelCount == LastObjectPixelCount)
                {
                    go = false;
                }

                LastObjectPixelCount = currentObjectPixelCount;
            }

            return M1;

        }

    }
}
