/*
 * Mirrors a rectangular region of a Matrix in place, left-right or top-bottom. Each pixel is four
 * bytes in rows of Width pixels, so casting to int* counts offsets in pixels. Only the first three
 * bytes of each pixel are exchanged, and the fourth stays where it was. Region bounds are
 * inclusive and must lie inside the matrix.
 */
namespace CompLibViewer.ImageStore
{
    public class Rotate
    {
        /// <summary>
        /// In each row one pointer starts at Left and one at Right, and they step toward each other
        /// swapping pixels until they meet. For example, Left 2 and Right 5 swap columns 2↔5 and
        /// 3↔4, and with an odd span the middle column stays put.
        /// </summary>
        public unsafe static void FlipHorizontalVoid(Matrix arr, int _Left, int _Top, int _Right, int _Bottom)
        {
            
            int _Width = arr.Width;
            int _Height = arr.Height;
            byte* src1 = arr.Adr, src = src1, dis = (byte*)((int*)src1 + (_Width - 1));
            byte buffer = 0;
            int i=0;
            int j=_Width-1;
            for (int y = _Top; y <= _Bottom; y++)
            {
                i = _Left;
                j = _Right;
                src = (byte*)((int*)src1 + (y*_Width+_Left));
                dis = (byte*)((int*)src1 + (y * _Width + _Right));
                for (; j > i; i++, j--)
                {
                    buffer = *src;
                    *src = *dis; *dis = buffer;

                    buffer = *(src + 1);
                    *(src + 1) = *(dis + 1); *(dis + 1) = buffer;

                    buffer = *(src + 2);
                    *(src + 2) = *(dis + 2); *(dis + 2) = buffer;
                    src += 4;
                    dis -= 4;
                }
            }          
        }
        /// <summary>
        /// Works like the horizontal flip but per column: pointers start at Top and Bottom and move
        /// toward each other by Width pixels, one row per step.
        /// </summary>
        public unsafe static void FlipVerticalVoid(Matrix arr, int _Left, int _Top, int _Right, int _Bottom)
        {
            int _Width = arr.Width;
            int _Height = arr.Height;
            byte* src1 = arr.Adr, src = src1, dis = (byte*)((int*)src1 + (_Width * (_Height - 1)));
            byte buffer = 0;
            int i=_Top;
            int j=_Bottom;
            
            for(int x=_Left;x<=_Right;x++)
            {
                i = _Top;
                j = _Bottom;
                src = (byte*)((int*)src1 + (_Top * _Width + x));
                dis = (byte*)((int*)src1 + (_Bottom * _Width + x));
                for (; j > i; i++, j--)
                {
                    buffer = *src;
                    *src = *dis; *dis = buffer;

                    buffer = *(src + 1);
                    *(src + 1) = *(dis + 1); *(dis + 1) = buffer;

                    buffer = *(src + 2);
                    *(src + 2) = *(dis + 2); *(dis + 2) = buffer;
                    src = (byte*)((int*)src + _Width);
                    dis = (byte*)((int*)dis - _Width);
                }
            }
        }
    }
}
