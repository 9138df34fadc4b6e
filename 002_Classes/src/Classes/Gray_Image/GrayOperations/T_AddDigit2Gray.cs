/*
 * Applies one arithmetic operation with a constant to every pixel of a gray matrix and returns a
 * new matrix, leaving the input unchanged. A keyword chooses the operation, and every branch
 * rounds with Math.Round and clamps to 0..255 before storing a byte.
 */
using System;
using ImageLib.Classes;
namespace ImageLib.Classes.Gray_Image.GrayOperations
{
    public class T_AddDigit2Gray
    {
        /// <summary>
        /// A null operation throws when ToLower is called. A word other than the four keywords runs
        /// no loop, so the returned matrix stays as its constructor made it.
        /// </summary>
        public static unsafe T_Matrix_Gray AddDigit2Gray(T_Matrix_Gray gray,string operation,double Digit)
        {
            byte* adr = gray.Adr;
            int lenght=gray.Lenght;
            T_Matrix_Gray new_gray=new T_Matrix_Gray(gray.Width,gray.Height);
            byte* ngr1 = new_gray.Adr;
            // Matching ignores case and surrounding spaces, so " Plus " selects addition.
            operation=operation.ToLower().Trim();
            if(operation=="plus")
            {
                for(int i=0;i<lenght;i++)
                {
                    double pixel=(double)(*adr);
                    pixel+=Digit;
                    // Math.Round rounds ties to even, so 2.5 becomes 2 and 3.5 becomes 4. Example:
                    // 200 plus 70.4 is 270.4, rounded to 270 and clamped to 255.
                    pixel=Math.Round(pixel);
                    if(pixel<0)
                    {
                        pixel=0;

                    }
                    else if(pixel>255)
                    {
                        pixel=255;
                    }
                    *ngr1=(byte)pixel;
                    adr=adr+1;
                    ngr1=ngr1+1;
                }
            }
            else if(operation=="mines")
            {
                // Subtraction; 10 minus 20 gives -10, clamped to 0.
                for(int i=0;i<lenght;i++)
                {
                    double pixel=(double)(*adr);
                    pixel-=Digit;
                    pixel=Math.Round(pixel);
                    if(pixel<0)
                    {
                        pixel=0;

                    }
                    else if(pixel>255)
                    {
                        pixel=255;
                    }
                    *ngr1=(byte)pixel;
                    adr=adr+1;
                    ngr1=ngr1+1;
                }
            }
            else if(operation=="divide")
            {
                // A Digit of 0 turns any positive pixel into positive infinity, which the clamp
                // sets to 255.
                for(int i=0;i<lenght;i++)
                {
                    double pixel=(double)(*adr);
                    pixel/=Digit;
                    pixel=Math.Round(pixel);
                    if(pixel<0)
                    {
                        pixel=0;

                    }
                    else if(pixel>255)
                    {
                        pixel=255;
                    }
                    *ngr1=(byte)pixel;
                    adr=adr+1;
                    ngr1=ngr1+1;
                }
            }
            else if(operation=="multiply")
            {
                // A negative factor makes every positive pixel negative, so it becomes 0; 100
                // times 1.5 gives 150.
                for(int i=0;i<lenght;i++)
                {
                    double pixel=(double)(*adr);
                    pixel*=Digit;
                    pixel=Math.Round(pixel);
                    if(pixel<0)
                    {
                        pixel=0;

                    }
                    else if(pixel>255)
                    {
                        pixel=255;
                    }
                    *ngr1=(byte)pixel;
                    adr=adr+1;
                    ngr1=ngr1+1;
                }
            }
            return new_gray;
        }
    }
}
