/*
 * Rearranges pixel data in a Matrix that holds several images side by side, with four-byte pixels
 * addressed through int* offsets counted in pixels. swap_EqualImages exchanges two same-sized
 * blocks in place. swap builds a new matrix in which two images have traded places in the
 * left-to-right order.
 */
using System.Drawing;

namespace CompLibViewer.ImageStore
{
    public class Swap
    {
        /// <summary>
        /// Exchanges the Width x Height block at (_SrcLeft,_SrcTop) with the one at
        /// (_DisLeft,_DisTop), three bytes per pixel through the RGB buffer. The fourth byte of
        /// each pixel is not touched, and both blocks must fit in the matrix.
        /// </summary>
        public static unsafe void swap_EqualImages(Matrix arr, int Width, int Height, int _SrcLeft, int _SrcTop, int _DisLeft, int _DisTop)
        {
            byte* src1 = arr.Adr;
            int SrcWidth = arr.Width;
            byte* src = null, dis = null;
            byte[] RGB = new byte[3];
            for (int y = 0; y < Height; y++)
            {
                src = (byte*)((int*)src1 + ((y + _SrcTop) * SrcWidth + _SrcLeft));
                dis = (byte*)((int*)src1 + ((y + _DisTop) * SrcWidth + _DisLeft));
                for (int x = 0; x < Width; x++)
                {
                    RGB[0] = *dis; RGB[1] = *(dis + 1); RGB[2] = *(dis + 2);
                    *dis = *src; *(dis + 1) = *(src + 1); *(dis + 2) = *(src + 2);
                    *src = RGB[0]; *(src + 1) = RGB[1]; *(src + 2) = RGB[2];
                    src += 4;
                    dis += 4;
                }
            }
        }
        /// <summary>
        /// Images are taken to start at x 0 and sit next to each other, each offset being the sum
        /// of the widths before it. arr is only read, and the result has the same size.
        /// </summary>
        public static unsafe Matrix swap(Matrix arr, Size[] ImagesSize, int ImageIndex1, int ImageIndex2)
        {
            int[] indexs = new int[ImagesSize.Length];
            Point[] ImagesLocation = new Point[ImagesSize.Length];
            Matrix newmx = new Matrix(arr.Width, arr.Height);
            for (int i = 0; i < indexs.Length; i++)
            {
                indexs[i] = i;
                if (i > 0)
                {
                    ImagesLocation[i]=new Point(ImagesLocation[i - 1].X + ImagesSize[i - 1].Width, 0);
                }
                else
                {
                    ImagesLocation[0]=new Point(0, 0);
                }
            }
            // Example: widths 100, 50 and 80 give offsets 0, 100 and 150. Swapping 0 and 2 makes
            // the order 2, 1, 0, so output columns 0-79 come from image 2, 80-129 from image 1 and
            // 130-229 from image 0.
            indexs[ImageIndex1] = ImageIndex2; indexs[ImageIndex2] = ImageIndex1;
            byte* newsrc1 = newmx.Adr, newsrc = arr.Adr ;
            byte* src1 = arr.Adr, src = src1;

            int MatrixWidth = arr.Width,MatrixHeight=arr.Height;
            int NextWidth = 0, TheWidth=0;
            for (int index = 0; index < indexs.Length; index++)
            {
                // Each image is copied over the full matrix height whatever its own Size.Height,
                // and the fourth byte of each output pixel is set to 255.
                for (int y = 0; y < MatrixHeight; y++)
                {
                    newsrc = (byte*)((int*)newsrc1 + (y * MatrixWidth + NextWidth));
                    src = (byte*)((int*)src1 + (y * MatrixWidth + ImagesLocation[indexs[index]].X));
                    TheWidth = ImagesSize[indexs[index]].Width;
                    for (int x = 0; x < TheWidth; x++)
                    {
                        *newsrc = *src;
                        *(newsrc + 1) = *(src + 1);
                        *(newsrc + 2) = *(src + 2);
                        *(newsrc + 3) = 255;
                        src += 4;
                        newsrc += 4;
                    }
                }
                NextWidth += ImagesSize[indexs[index]].Width;
            }
            return newmx;
        }
    }
}
