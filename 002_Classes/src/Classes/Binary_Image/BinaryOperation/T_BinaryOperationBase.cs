namespace ImageLib.Classes.Binary_Image.BinaryOperation
{
    public class T_BinaryOperationBase
    {
        public enum BinaryFillterType
        {
            Erode, Dilate,Edge
        }
        public T_BinaryOperationBase()
        {
        }
        /// <summary>
        /// Erode / Dilate / Edge of src into dst with the structure element centred on each pixel.
        /// In elements that hold 2 (hit-and-miss and thinning, T_StructureElement.cs): Value must be object,
        /// 2 must be background, 0 is don't care (so they are the textbook thinning elements B1..B8).
        /// Pixels outside the image are background.
        /// </summary>
        public static unsafe void Calcute(T_Matrix_Binary src, T_Matrix_Binary dst, T_StructureElement kernel, BinaryFillterType type)
        {
            int w = src.Width;
            int h = src.Height;
            int size = kernel.Size;
            byte[] bufer = kernel.GetBufer;
            // When Value is itself 2, cells holding 2 are plain object cells, so the hit-and-miss
            // reading is off.
            bool hitAndMiss = kernel.Value != 2 && System.Array.IndexOf(bufer, (byte)2) >= 0;
            int[] dx = new int[bufer.Length];
            int[] dy = new int[bufer.Length];
            bool[] must = new bool[bufer.Length];
            int n = 0;
            for (int i = 0; i < bufer.Length; i++)
            {
                if (bufer[i] == kernel.Value || (hitAndMiss && bufer[i] == 2))
                {
                    // Offsets are taken from the centre; with size 3, cell 5 gives dx 1, dy 0.
                    dx[n] = i % size - size / 2;
                    dy[n] = i / size - size / 2;
                    must[n] = bufer[i] == kernel.Value;
                    n++;
                }
            }
            byte* s = src.Adr;
            byte* d = dst.Adr;
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    bool fit = true;
                    bool hit = false;
                    for (int k = 0; k < n; k++)
                    {
                        int xx = x + dx[k];
                        int yy = y + dy[k];
                        // Cells past the border read as background, so a must-be-object cell there
                        // spoils the fit.
                        bool obj = xx >= 0 && xx < w && yy >= 0 && yy < h && s[yy * w + xx] > 0;
                        if (obj != must[k])
                            fit = false;
                        else if (obj)
                            hit = true;
                    }
                    // Both buffers are read as packed rows of width w; dst must be separate from
                    // src, or later pixels read results already written.
                    if (type == BinaryFillterType.Erode)
                        d[y * w + x] = fit ? (byte)255 : (byte)0;
                    else if (type == BinaryFillterType.Dilate)
                        d[y * w + x] = hit ? (byte)255 : (byte)0;
                    else if (s[y * w + x] > 0 && !fit)
                        d[y * w + x] = 255;
                }
            }
        }
    }

}
