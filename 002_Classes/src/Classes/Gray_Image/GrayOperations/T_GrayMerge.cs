/*
 * Combines two gray matrices pixel by pixel with the arithmetic operation chosen by
 * GrayOperationEnum, clamping each result into the byte range. Both inputs must be non-null and
 * have equal length, otherwise null is returned; the result takes its width and height from src1.
 */
using System;
using ImageLib.Classes;

namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_GrayMerge
    {
        public static unsafe T_Matrix_Gray GrayMerge(T_Matrix_Gray src1, T_Matrix_Gray src2, GrayOperationEnum operation)
        {
            if (src1 != null && src2 != null && src1.Lenght == src2.Lenght)
            {
                int i = 0, j = 0;
                T_Matrix_Gray res = new T_Matrix_Gray(src1.Width, src1.Height);
                byte* adrRES = res.Adr;
                byte* adr1 = src1.Adr;
                byte* adr2 = src2.Adr;

                int endit = src1.Lenght;
                // An operation with no case here returns res without writing any pixel.
                switch (operation)
                {
                    // Invers reads only src1, giving 255 minus the value; src2 must still pass the
                    // checks above.
                    case GrayOperationEnum.Invers:
                        for (int x = 0; x < endit; x++)
                        {
                            *adrRES = (byte)(255 - *adr1);
                            adr1++;
                            adrRES++;
                        }
                        break;
                    case GrayOperationEnum.Plus:
                        for (int x = 0; x < endit; x++)
                        {
                            // Sums above 255 saturate, e.g. 200 + 100 stores 255.
                            j = *adr1 + *adr2;
                            *adrRES = (j > 255) ? ((byte)255) : ((byte)j);
                            adr1++;
                            adr2++;
                            adrRES++;
                        }
                        break;
                    case GrayOperationEnum.Mines:
                        for (int x = 0; x < endit; x++)
                        {
                            // Negative differences clamp to 0, e.g. 50 - 80 stores 0.
                            j = *adr1 - *adr2;
                            *adrRES = (j < 0) ? ((byte)0) : ((byte)j);
                            adr1++;
                            adr2++;
                            adrRES++;
                        }
                        break;
                    case GrayOperationEnum.Multiply:
                        for (int x = 0; x < endit; x++)
                        {
                            // Products above 255 saturate: 10 times 20 stores 200, 20 times 20
                            // stores 255.
                            j = *adr1 * *adr2;
                            *adrRES = (j > 255) ? ((byte)255) : ((byte)j);
                            adr1++;
                            adr2++;
                            adrRES++;
                        }
                        break;
                    case GrayOperationEnum.Divide:
                        for (int x = 0; x < endit; x++)
                        {
                            // Integer division truncates, e.g. 200 / 3 stores 66; a zero divisor
                            // stores 0.
                            if (*adr2 > 0)
                                j = *adr1 / *adr2;
                            else
                                j = 0;
                            *adrRES = (j < 0) ? ((byte)0) : ((byte)j);
                            adr1++;
                            adr2++;
                            adrRES++;
                        }
                        break;
                    case GrayOperationEnum.Mean:
                        for (int x = 0; x < endit; x++)
                        {
                            i = *adr1;
                            j = *adr2;
                            j = i + j;
                            // Math.Round by default rounds halves to even, so 3 + 4 stores 4 but 2
                            // + 3 stores 2.
                            j =(int) Math.Round(j / 2d);
                            *adrRES = (j < 0) ? ((byte)0) : ((byte)j);

                            adr1++;
                            adr2++;
                            adrRES++;
                        }
                        break;
                }
                return res;
            }
            return null;
        }
    }
}
