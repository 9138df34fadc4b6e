/*
 * Geometric transforms of gray, binary and four-byte RGB matrices: rotation by any angle in
 * degrees, quarter turns of RGB images, and horizontal and vertical mirror flips. The any-angle
 * rotations walk one quarter of the output around its centre, map each output offset back to a
 * source offset through polar coordinates, and reuse that one result for four symmetric output
 * points. Rotate makes the output a square one pixel wider than the source diagonal, while Rotate2
 * keeps the source size. Each flip also has a copying form that clones the input and calls its
 * in-place Void form on the clone.
 */
using System;
namespace ImageLib.Classes.Editor
{
    public class T_Rotate
    {
        /// <summary>
        /// Same mapping as Rotate, but the output keeps the source width and height, so rotated
        /// content beyond those bounds is cut off; output pixels that no source pixel maps to are
        /// never written here.
        /// </summary>
        public static unsafe T_Matrix_Gray Rotate2(double angle,T_Matrix_Gray arr)
        {
            int[] x1= {0,0,0};
            int[] y1= {0,0,0};
            int[] x2= {0,0,0};
            int[] y2= {0,0,0};
            // Degrees to radians; 90 becomes PI/2.
            double ugol=angle*Math.PI/180;
            double fi1,r;
            int width1,height1;
            double radius=0;
            int i,j,half,stroka,kol,width0=arr.Width,height0=arr.Height;
            width1=arr.Width;
            height1=arr.Height;
            radius=Math.Sqrt(width1*width1+height1*height1);
            T_Matrix_Gray imag = new T_Matrix_Gray(width0, height0);
            byte* new_image = imag.Adr;
            byte* image_1 = arr.Adr;
            kol = imag.Width;
            stroka = imag.Height;
            x1[1] = width1/2;      //смещение центра исходного изображения по горизонтали
            y1[1] = height1/2;     //смещение центра исходного изображения по вертикали
            x1[2] = kol/2;          //смещение центра повернутого изображения по горизонтали
            y1[2] = stroka/2;       //смещение центра повернутого изображения по вертикали
            // Offsets 0..half reach from the centre to the farthest edge; for a 640 x 480 output
            // half is 320, and the four symmetric copies of each offset cover all pixels, while
            // those outside either image fail the bounds test.
            half=Math.Max(kol,stroka);
            half=half/2;     
            for ( i=0; i<=half; i++)            
            {
                x2[2]=i;                                                                      
                for (j=0; j<=half; j++)
                {                 
                    y2[2]=j;                                                         
                    // With a zero x offset the angle is set to PI/2, which matches Atan2 for
                    // positive y; when y is also 0, r is 0 and the angle has no effect.
                    if (x2[2]==0) {fi1 = Math.PI/2;} else {fi1 = Math.Atan2(y2[2], x2[2]);} //определение полярного угла в новой СК
                    r =Math.Sqrt(x2[2] * x2[2] + y2[2] * y2[2]);                                 //определение полярного расстояния в новой СК
                    // (x2[1], y2[1]) is the output offset turned by the angle. Example: offset
                    // (10, 0) at 90 degrees gives fi1 = 0, r = 10 and (0, 10), so the pixel 10
                    // right of the output centre takes the pixel 10 below the source centre.
                    x2[1] = (int)Math.Round(r * Math.Cos(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота
                    y2[1] = (int)Math.Round(r * Math.Sin(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота       
                    // Case 0 uses the offset as is, case 1 negates it (half turn), and cases 2 and
                    // 3 turn it a quarter either way. The same turn is applied to the output
                    // offset and the source offset, so one trigonometric evaluation fills four
                    // pixels.
                    for (int v=0; v<4;v++)
                    {
                        switch (v)
                        {
                           case 0: x1[0] = x1[1]+x2[1]; y1[0] = y1[1]+y2[1]; x2[0] = x1[2]+x2[2]; y2[0] = y1[2]+y2[2]; break;
                           case 1: x1[0] = x1[1]-x2[1]; y1[0] = y1[1]-y2[1]; x2[0] = x1[2]-x2[2]; y2[0] = y1[2]-y2[2]; break;
                           case 2: x1[0] = x1[1]+y2[1]; y1[0] = y1[1]-x2[1]; x2[0] = x1[2]+y2[2]; y2[0] = y1[2]-x2[2]; break;
                           case 3: x1[0] = x1[1]-y2[1]; y1[0] = y1[1]+x2[1]; x2[0] = x1[2]-y2[2]; y2[0] = y1[2]+x2[2]; break;
                        }                              
                        // A pixel is copied only when both source and output coordinates fall
                        // inside their matrices, so neither buffer is read or written outside its
                        // bounds.
                        if ((x1[0]>=0)&& (y1[0]>=0)&&(x1[0]<width1)&&(y1[0]<height1)&&
                            (x2[0]>=0)&& (y2[0]>=0)&&(x2[0]<kol)&&(y2[0]<stroka)&&
                            (y2[0]<height0)&&(x2[0]<width0))
                        {                                                
                            *(new_image+y2[0]*kol+x2[0])=*(image_1+y1[0]*width1+x1[0]);
                        }
                    }                    
                }
            }
            return imag;
        }

        /// <summary>
        /// Output side is floor(diagonal) + 1. Example: 300 x 400 gives 501 x 501 with its centre
        /// at (250, 250), so the source fits at any angle.
        /// </summary>
        public static unsafe T_Matrix_Gray Rotate(double angle,T_Matrix_Gray arr)
        {
            int[] x1= {0,0,0};
            int[] y1= {0,0,0};
            int[] x2= {0,0,0};
            int[] y2= {0,0,0};
            double ugol=angle*Math.PI/180;
            double fi1,r;
            int half,stroka,kol;
            int width1=arr.Width;
            int height1=arr.Height;
            int width0,height0;
            width0=(int)Math.Sqrt(width1*width1+height1*height1)+1;
            height0=(int)Math.Sqrt(width1*width1+height1*height1)+1;
            T_Matrix_Gray new_mat=new T_Matrix_Gray(width0,height0);
            byte* new_image = new_mat.Adr;
            byte* image_1 = arr.Adr;
            kol = new_mat.Width;
            stroka = new_mat.Height;
            x1[1] = width1/2;      //смещение центра исходного изображения по горизонтали
            y1[1] = height1/2;     //смещение центра исходного изображения по вертикали
            x1[2] = kol/2;          //смещение центра повернутого изображения по горизонтали
            y1[2] = stroka/2;       //смещение центра повернутого изображения по вертикали
            half=Math.Max(kol,stroka);
            half=half/2;
            // The loop counters are the array slots themselves, so x2[2] and y2[2] hold the
            // current output offset directly.
            for (x2[2]=0; x2[2]<=half; x2[2]++)
            {
                for (y2[2]=0; y2[2]<=half; y2[2]++)
                {
                    if (x2[2]==0) 
                    {
                        fi1 = Math.PI/2;
                    } else {
                        fi1 = Math.Atan2(y2[2], x2[2]);
                    } //определение полярного угла в новой СК
                    r =Math.Sqrt(x2[2] * x2[2] + y2[2] * y2[2]);                                 //определение полярного расстояния в новой СК
                    x2[1] = (int)Math.Round(r * Math.Cos(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота
                    y2[1] = (int)Math.Round(r * Math.Sin(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота       
                                      
                    for (int v=0; v<4;v++)
                    {
                        switch (v)
                        {
                            case 0: x1[0] = x1[1]+x2[1]; y1[0] = y1[1]+y2[1]; x2[0] = x1[2]+x2[2]; y2[0] = y1[2]+y2[2]; break;
                            case 1: x1[0] = x1[1]-x2[1]; y1[0] = y1[1]-y2[1]; x2[0] = x1[2]-x2[2]; y2[0] = y1[2]-y2[2]; break;
                            case 2: x1[0] = x1[1]+y2[1]; y1[0] = y1[1]-x2[1]; x2[0] = x1[2]+y2[2]; y2[0] = y1[2]-x2[2]; break;
                            case 3: x1[0] = x1[1]-y2[1]; y1[0] = y1[1]+x2[1]; x2[0] = x1[2]-y2[2]; y2[0] = y1[2]+x2[2]; break;
                        }
                        // Index y * width + x assumes one byte per pixel and rows with no padding.
                        if ((x1[0]>=0)&& (y1[0]>=0)&&(x1[0]<width1)&&(y1[0]<height1)&&
                            (x2[0]>=0)&& (y2[0]>=0)&&(x2[0]<kol)&&(y2[0]<stroka))
                        {

                            *(new_image+y2[0]*kol+x2[0])=*(image_1+y1[0]*width1+x1[0]);
                        }
                    }
                }
            }
            return new_mat;
        }

        /// <summary>
        /// Same as the gray version, copying one byte per pixel between binary matrices.
        /// </summary>
        public static unsafe T_Matrix_Binary Rotate(double angle,T_Matrix_Binary arr)
        {
            int[] x1= {0,0,0};
            int[] y1= {0,0,0};
            int[] x2= {0,0,0};
            int[] y2= {0,0,0};
            double ugol=angle*Math.PI/180;
            double fi1,r;
            int half,stroka,kol;
            int width1=arr.Width;
            int height1=arr.Height;
            int width0,height0;
            width0=(int)Math.Sqrt(width1*width1+height1*height1)+1;
            height0=(int)Math.Sqrt(width1*width1+height1*height1)+1;
            T_Matrix_Binary new_mat=new T_Matrix_Binary(width0,height0);
            byte* new_image = new_mat.Adr;
            byte* image_1 = arr.Adr;
            kol = new_mat.Width;
            stroka = new_mat.Height;
            x1[1] = width1/2;      //смещение центра исходного изображения по горизонтали
            y1[1] = height1/2;     //смещение центра исходного изображения по вертикали
            x1[2] = kol/2;          //смещение центра повернутого изображения по горизонтали
            y1[2] = stroka/2;       //смещение центра повернутого изображения по вертикали
            half=Math.Max(kol,stroka);
            half=half/2;
            for (x2[2]=0; x2[2]<=half; x2[2]++)
            {
                for (y2[2]=0; y2[2]<=half; y2[2]++)
                {
                    if (x2[2]==0) 
                    {
                        fi1 = Math.PI/2;
                    } else {
                        fi1 = Math.Atan2(y2[2], x2[2]);
                    } //определение полярного угла в новой СК
                    r =Math.Sqrt(x2[2] * x2[2] + y2[2] * y2[2]);                                 //определение полярного расстояния в новой СК
                    x2[1] = (int)Math.Round(r * Math.Cos(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота
                    y2[1] = (int)Math.Round(r * Math.Sin(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота       
                                      
                    for (int v=0; v<4;v++)
                    {
                        switch (v)
                        {
                            case 0: x1[0] = x1[1]+x2[1]; y1[0] = y1[1]+y2[1]; x2[0] = x1[2]+x2[2]; y2[0] = y1[2]+y2[2]; break;
                            case 1: x1[0] = x1[1]-x2[1]; y1[0] = y1[1]-y2[1]; x2[0] = x1[2]-x2[2]; y2[0] = y1[2]-y2[2]; break;
                            case 2: x1[0] = x1[1]+y2[1]; y1[0] = y1[1]-x2[1]; x2[0] = x1[2]+y2[2]; y2[0] = y1[2]-x2[2]; break;
                            case 3: x1[0] = x1[1]-y2[1]; y1[0] = y1[1]+x2[1]; x2[0] = x1[2]-y2[2]; y2[0] = y1[2]+x2[2]; break;
                        }
                        if ((x1[0]>=0)&& (y1[0]>=0)&&(x1[0]<width1)&&(y1[0]<height1)&&
                            (x2[0]>=0)&& (y2[0]>=0)&&(x2[0]<kol)&&(y2[0]<stroka))
                        {

                            *(new_image+y2[0]*kol+x2[0])=*(image_1+y1[0]*width1+x1[0]);
                        }
                    }
                }
            }
            return new_mat;
        }

        /// <summary>
        /// Same as the gray version, but each pixel is four bytes.
        /// </summary>
        public static unsafe T_Matrix_RGB Rotate(double angle,T_Matrix_RGB arr)
        {
            int[] x1= {0,0,0};
            int[] y1= {0,0,0};
            int[] x2= {0,0,0};
            int[] y2= {0,0,0};
            double ugol=angle*Math.PI/180;
            double fi1,r;
            int half,stroka,kol;
            int width1=arr.Width;
            int height1=arr.Height;
            int width0,height0;
            width0=(int)Math.Sqrt(width1*width1+height1*height1)+1;
            height0=(int)Math.Sqrt(width1*width1+height1*height1)+1;
            T_Matrix_RGB new_mat=new T_Matrix_RGB(width0,height0);
            byte* new_image = new_mat.Adr;
            byte* image_1 = arr.Adr;
            kol = new_mat.Width;
            stroka = new_mat.Height;
            x1[1] = width1/2;      //смещение центра исходного изображения по горизонтали
            y1[1] = height1/2;     //смещение центра исходного изображения по вертикали
            x1[2] = kol/2;          //смещение центра повернутого изображения по горизонтали
            y1[2] = stroka/2;       //смещение центра повернутого изображения по вертикали
            half=Math.Max(kol,stroka);
            half=half/2;
            for (x2[2]=0; x2[2]<=half; x2[2]++)
            {
                for (y2[2]=0; y2[2]<=half; y2[2]++)
                {
                    if (x2[2]==0) 
                    {
                        fi1 = Math.PI/2;
                    } else {
                        fi1 = Math.Atan2(y2[2], x2[2]);
                    } //определение полярного угла в новой СК
                    r =Math.Sqrt(x2[2] * x2[2] + y2[2] * y2[2]);                                 //определение полярного расстояния в новой СК
                    x2[1] = (int)Math.Round(r * Math.Cos(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота
                    y2[1] = (int)Math.Round(r * Math.Sin(fi1 +ugol));                              //определение координат пикселов исходного изображения по полярным координатам и углу поворота       
                             
                    for (int v=0; v<4;v++)
                    {
                        switch (v)
                        {
                            case 0: x1[0] = x1[1]+x2[1]; y1[0] = y1[1]+y2[1]; x2[0] = x1[2]+x2[2]; y2[0] = y1[2]+y2[2]; break;
                            case 1: x1[0] = x1[1]-x2[1]; y1[0] = y1[1]-y2[1]; x2[0] = x1[2]-x2[2]; y2[0] = y1[2]-y2[2]; break;
                            case 2: x1[0] = x1[1]+y2[1]; y1[0] = y1[1]-x2[1]; x2[0] = x1[2]+y2[2]; y2[0] = y1[2]-x2[2]; break;
                            case 3: x1[0] = x1[1]-y2[1]; y1[0] = y1[1]+x2[1]; x2[0] = x1[2]-y2[2]; y2[0] = y1[2]+x2[2]; break;
                        }
                        // The copy treats both buffers as int arrays, so one four-byte pixel moves
                        // in a single assignment and y * width + x counts pixels, not bytes.
                        if ((x1[0]>=0)&& (y1[0]>=0)&&(x1[0]<width1)&&(y1[0]<height1)&&
                            (x2[0]>=0)&& (y2[0]>=0)&&(x2[0]<kol)&&(y2[0]<stroka))
                        {
                            
                            *(((int*)new_image)+(y2[0]*kol+x2[0]))=*(((int*)image_1)+(y1[0]*width1+x1[0]));  
                        }
                    }
                }
            }
            return new_mat;
        }

        /// <summary>
        /// Quarter turn in which source row I, column I1 lands at output row I1, column height - 1
        /// - I, so the output width equals the source height. Example: in a 3 x 2 source, pixel (0,
        /// 0) goes to output index 1, row 0, column 1.
        /// </summary>
        public static unsafe T_Matrix_RGB Rotate_90(T_Matrix_RGB rgb)
        {
            T_Matrix_RGB	dis=new T_Matrix_RGB(rgb.Height,rgb.Width);
            byte* adr = rgb.Adr;
            byte* _new = dis.Adr;
            byte* new2;
            int width=rgb.Width;
            int height=rgb.Height;
            int i,j,I,I1;
            int k=height/2;
            int l=width/2;
            if(height%2!=0){k++;}
            if(width%2!=0)	{l++;}
            // The source is read strictly in order, adr moving four bytes per pixel, while output
            // positions are computed.
            for(I=0;I<height;I++)
            {
                for(I1=0;I1<width;I1++)
                {
                    i=height-I-1;
                    j=I1;
                    // Shifting left by 2 turns the pixel index into a byte offset; an output row
                    // holds height pixels.
                    new2=_new+((j*height+i) << 2);
                    *(new2)=*(adr);
                    *(new2+1)=*(adr+1);
                    *(new2+2)=*(adr+2);
                    *(new2+3)=*(adr+3);
                    adr=adr+4;
                }
            }
            return dis;
        }

        /// <summary>
        /// Quarter turn the other way: source row I, column I1 lands at output row width - 1 - I1,
        /// column I. Example: in a 3 x 2 source, pixel (0, 0) goes to output index 4, row 2, column
        /// 0.
        /// </summary>
        public static unsafe T_Matrix_RGB Rotate90(T_Matrix_RGB rgb)
        {
            T_Matrix_RGB	dis=new T_Matrix_RGB(rgb.Height,rgb.Width);
            byte* adr = rgb.Adr;
            byte* _new = dis.Adr;
            byte* new2;
            int width=rgb.Width;
            int height=rgb.Height;
            int i,j,I,I1;
            int k=height/2;
            int l=width/2;
            if(height%2!=0){k++;}
            if(width%2!=0)	{l++;}
            for(I=0;I<height;I++)
            {
                for(I1=0;I1<width;I1++)
                {
                    i=I;
                    j=width-I1-1;
                    new2=_new+((j*height+i) << 2);
                    *(new2)=*(adr);
                    *(new2+1)=*(adr+1);
                    *(new2+2)=*(adr+2);
                    *(new2+3)=*(adr+3);
                    adr=adr+4;
                }
            }
            return dis;
        }

        /// <summary>
        /// Returns a mirrored copy; the input is not changed.
        /// </summary>
        public static T_Matrix_Gray FlipHorizontal(T_Matrix_Gray arr)
        {
            T_Matrix_Gray matrix=new T_Matrix_Gray(arr);
            FlipHorizontalVoid(matrix);
            return matrix;
        }

        /// <summary>
        /// Mirrors each row in place by swapping from both ends inward until the pointers meet;
        /// with width 5 it swaps columns 0/4 and 1/3 and leaves column 2.
        /// </summary>
        public static unsafe void FlipHorizontalVoid(T_Matrix_Gray arr)
        {
            int width = arr.Width;
            int height = arr.Height;
            byte* or = arr.Adr;
            byte* i_or = or;
            byte* j_or = or + width - 1;
            byte zn = 0;
            int i = 0, j = width - 1;
            for (int k = 0; k < height; k++) //в цикле перебираем строки
            {
                i = 0;
                j = width - 1;
                // Both pointers are recomputed from the base at each row, so row k always starts
                // at k * width.
                i_or = or + k * width;
                j_or = or + k * width + width - 1;
                for (; j > i; i++, j--)
                {
                    zn = *i_or;
                    *i_or = *j_or;
                    *j_or = zn;
                    i_or = i_or + 1;
                    j_or = j_or - 1;
                }
            }
        }

        /// <summary>
        /// Returns a mirrored copy; the input is not changed.
        /// </summary>
        public static T_Matrix_Binary FlipHorizontal(T_Matrix_Binary arr)
        {
            T_Matrix_Binary matrix=new T_Matrix_Binary(arr);
            FlipHorizontalVoid(matrix);
            return matrix;
        }

        /// <summary>
        /// Same row swap as the gray version, one byte per pixel.
        /// </summary>
        public static unsafe void FlipHorizontalVoid(T_Matrix_Binary arr)
        {
            int width = arr.Width;
            int height = arr.Height;
            byte* or = arr.Adr;
            byte* i_or = or;
            byte* j_or = or + width - 1;
            byte zn = 0;
            int i = 0, j = width - 1;
            for (int k = 0; k < height; k++) //в цикле перебираем строки
            {
                i = 0;
                j = width - 1;
                i_or = or + k * width;
                j_or = or + k * width + width - 1;
                for (; j > i; i++, j--)
                {
                    zn = *i_or;
                    *i_or = *j_or;
                    *j_or = zn;
                    i_or = i_or + 1;
                    j_or = j_or - 1;
                }
            }
        }

        /// <summary>
        /// Returns a mirrored copy; the input is not changed.
        /// </summary>
        public static T_Matrix_RGB FlipHorizontal(T_Matrix_RGB arr)
        {
            T_Matrix_RGB matrix=new T_Matrix_RGB(arr);
            FlipHorizontalVoid(matrix);
            return matrix;
        }

        /// <summary>
        /// Offsets are counted through int pointers, so one step is one four-byte pixel; only the
        /// first three bytes of each pixel are exchanged and the fourth stays in place.
        /// </summary>
        public static unsafe void FlipHorizontalVoid(T_Matrix_RGB arr)
        {
            int width = arr.Width;
            int height = arr.Height;
            byte* or = arr.Adr;
            byte* i_or = or;
            byte* j_or = (byte*)((int*)or + width - 1);
            byte zn = 0;
            int i = 0, j = width - 1;
            for (int k = 0; k < height; k++) //в цикле перебираем строки
            {
                i = 0;
                j = width - 1;
                i_or = (byte*)((int*)or + k*width);
                j_or = (byte*)((int*)or + k*width + width - 1);
                for (; j > i; i++, j--)
                {
                    zn = *i_or;
                    *i_or =*j_or;
                    *j_or = zn;

                    zn = *(i_or+1);
                    *(i_or+1) = *(j_or+1);
                    *(j_or+1) = zn;

                    zn = *(i_or+2);
                    *(i_or+2) = *(j_or+2);
                    *(j_or+2) = zn;

                    // Moves one pixel inward from each end.
                    i_or=i_or+4;
                    j_or=j_or-4;
                }
            }
        }

        /// <summary>
        /// Returns a mirrored copy; the input is not changed.
        /// </summary>
        public static T_Matrix_Gray FlipVertical(T_Matrix_Gray arr)
        {
            T_Matrix_Gray matrix=new T_Matrix_Gray(arr);
            FlipVerticalVoid(matrix);
            return matrix;
        }

        /// <summary>
        /// Mirrors each column in place: a top and a bottom pointer step one row, width bytes,
        /// toward each other; with height 4 it swaps rows 0/3 and 1/2.
        /// </summary>
        public static unsafe void FlipVerticalVoid(T_Matrix_Gray arr)
        {
            int width=arr.Width;
            int height=arr.Height;
            byte* or=arr.Adr;
            byte* i_or=or;
            byte* j_or=or+width*(height-1);
            byte zn=0;
            int i=0,j=height-1;
            for(int k=0; k<width;k++) //в цикле перебираем столбцы
            {
                i=0;
                j=height-1;
                i_or=or+k;
                j_or=or+(height-1)*width+k;
                for(; j>i;i++,j--)
                {
                    zn=*i_or;
                    *i_or=*j_or;
                    *j_or=zn;
                    i_or=i_or+width;
                    j_or=j_or-width;
                }
            }
        }

        /// <summary>
        /// Returns a mirrored copy; the input is not changed.
        /// </summary>
        public static T_Matrix_Binary FlipVertical(T_Matrix_Binary arr)
        {
            T_Matrix_Binary matrix=new T_Matrix_Binary(arr);
            FlipVerticalVoid(matrix);
            return matrix;
        }

        /// <summary>
        /// Same column swap as the gray version, one byte per pixel.
        /// </summary>
        public static unsafe void FlipVerticalVoid(T_Matrix_Binary arr)
        {
            int width=arr.Width;
            int height=arr.Height;
            byte* or=arr.Adr;
            byte* i_or=or;
            byte* j_or=or+width*(height-1);
            byte zn=0;
            int i=0,j=height-1;
            for(int k=0; k<width;k++) //в цикле перебираем столбцы
            {
                i=0;
                j=height-1;
                i_or=or+k;
                j_or=or+(height-1)*width+k;
                for(; j>i;i++,j--)
                {
                    zn=*i_or;
                    *i_or=*j_or;
                    *j_or=zn;
                    i_or=i_or+width;
                    j_or=j_or-width;
                }
            }
        }

        /// <summary>
        /// Returns a mirrored copy; the input is not changed.
        /// </summary>
        public static T_Matrix_RGB FlipVertical(T_Matrix_RGB arr)
        {
            T_Matrix_RGB matrix=new T_Matrix_RGB(arr);
            FlipVerticalVoid(matrix);
            return matrix;
        }

        /// <summary>
        /// Same column swap for four-byte pixels, exchanging only the first three bytes of each
        /// pixel.
        /// </summary>
        public static unsafe void FlipVerticalVoid(T_Matrix_RGB arr)
        {
            int width=arr.Width;
            int height=arr.Height;
            byte* or=arr.Adr;
            byte* i_or=or;
            byte* j_or=(byte*)((int*)or+width*(height-1));
            byte zn=0;
            int i=0,j=height-1;
            for(int k=0; k<width;k++) //в цикле перебираем столбцы
            {
                i=0;
                j=height-1;
                i_or=(byte*)((int*)or+k);
                j_or=(byte*)((int*)or+((height-1)*width+k));
                for(; j>i;i++,j--)
                {
                    zn=*i_or;
                    *i_or=*j_or;
                    *j_or=zn;

                    zn=*(i_or+1);
                    *(i_or+1)=*(j_or+1);
                    *(j_or+1)=zn;

                    zn=*(i_or+2);
                    *(i_or+2)=*(j_or+2);
                    *(j_or+2)=zn;

                    // Stepping width ints moves exactly one row.
                    i_or=(byte*)((int*)i_or+width);
                    j_or=(byte*)((int*)j_or-width);
                }
            }

        }
    }
}
