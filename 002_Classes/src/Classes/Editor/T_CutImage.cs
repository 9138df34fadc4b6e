/*
 * Extracts parts of gray, binary and RGB image matrices. Cut copies an inclusive rectangle given
 * by two corners; Cut_PixelMerge copies the pixels a binary mask marks with 255 and fills the rest
 * with a colour, either inside the bounding box of the first object T_SearchObj finds in a
 * full-size mask, or through a mask-sized window placed at a given left and top. Gray and binary
 * matrices use one byte per pixel and RGB ones four, stored blue, green, red, alpha in rows with
 * no gaps. Out-of-range input gives null for Cut and the search-based merges; the offset-based
 * merges check nothing.
 */
using System.Drawing;
using ImageLib;
using ImageLib.Classes.Binary_Image;
using ImageLib.Classes.Editor;

namespace ImageLib.Classes.Editor
{
    public class T_CutImage
    {
        /// <summary>
        /// Both corners are inclusive, so x1 2 and x2 5 give width 4; if any corner coordinate lies
        /// outside the image the result is null. Corners are expected with x1 no greater than x2
        /// and y1 no greater than y2.
        /// </summary>
        public static unsafe T_Matrix_Gray Cut(T_Matrix_Gray bitmap, int x1, int y1, int x2, int y2)
        {
            int W = x2 - x1 + 1;
            int H = y2 - y1 + 1;
            int wb = bitmap.Width;

            byte* Adr = bitmap.Adr;
            byte* Adr2 = Adr;

            if (y1 < bitmap.Height && y2 < bitmap.Height && y1 >= 0 && y2 >= 0 && x1 >= 0 && x2 >= 0 && x1 < bitmap.Width && x2 < bitmap.Width)
            {
                T_Matrix_Gray Result = new T_Matrix_Gray(W, H);
                byte* Res = Result.Adr;

                for (int y = y1; y <= y2; y += 1)
                {
                    // Row y of the rectangle starts at offset y times width plus x1 in the source;
                    // the result is written contiguously.
                    Adr2 = Adr + y * wb + x1;
                    for (int x = x1; x <= x2; x += 1)
                    {
                        *Res = *Adr2;
                        Res += 1;
                        Adr2 += 1;
                    }
                }
                return Result;
            }
            return null;
        }
        /// <summary>
        /// Same rectangle copy as the gray overload, one byte per pixel.
        /// </summary>
        public static unsafe T_Matrix_Binary Cut(T_Matrix_Binary bitmap, int x1, int y1, int x2, int y2)
        {
            int W = x2 - x1 + 1;
            int H = y2 - y1 + 1;
            int wb = bitmap.Width;

            byte* Adr = bitmap.Adr;
            byte* Adr2 = Adr;

            if (y1 < bitmap.Height && y2 < bitmap.Height && y1 >= 0 && y2 >= 0 && x1 >= 0 && x2 >= 0 && x1 < bitmap.Width && x2 < bitmap.Width)
            {
                T_Matrix_Binary Result = new T_Matrix_Binary(W, H);
                byte* Res = Result.Adr;

                for (int y = y1; y <= y2; y += 1)
                {
                    Adr2 = Adr + y * wb + x1;
                    for (int x = x1; x <= x2; x += 1)
                    {
                        *Res = *Adr2;
                        Res += 1;
                        Adr2 += 1;
                    }
                }
                return Result;
            }
            return null;
        }
        public static unsafe T_Matrix_RGB Cut(T_Matrix_RGB bitmap, int x1, int y1, int x2, int y2)
        {
            int W = x2 - x1 + 1;
            int H = y2 - y1 + 1;
            int wb = bitmap.Width;

            byte* Adr = bitmap.Adr;
            byte* Adr2 = Adr;

            if (y1 < bitmap.Height && y2 < bitmap.Height && y1 >= 0 && y2 >= 0 && x1 >= 0 && x2 >= 0 && x1 < bitmap.Width && x2 < bitmap.Width)
            {
                T_Matrix_RGB Result = new T_Matrix_RGB(W, H);
                byte* Res = Result.Adr;
                for (int y = y1; y <= y2; y++)
                {
                    // Casting to int* makes the addition step four bytes per pixel, so this is
                    // byte offset (y times wb plus x1) times 4.
                    Adr2 = (byte*)((int*)Adr + (y * wb + x1));
                    // Blue, green and red are copied and alpha is forced to 255.
                    for (int x = x1; x <= x2; x++)
                    {
                        *Res = *Adr2;
                        *(Res + 1) = *(Adr2 + 1);
                        *(Res + 2) = *(Adr2 + 2);
                        *(Res + 3) = (byte)255;
                        Res += 4;
                        Adr2 += 4;
                    }
                }
                return Result;
            }

            return null;
        }
        /// <summary>
        /// Searches the mask for objects and uses only the first in the returned list: its bounding
        /// box sets the output size, pixels whose mask byte is exactly 255 copy the source and all
        /// others take color.R. Source and mask must have equal length and the search must find an
        /// object, otherwise null. Example: a box from (3, 4) to (7, 6) gives a 5 by 3 result.
        /// </summary>
        public static unsafe T_Matrix_Gray Cut_PixelMerge(T_Matrix_Gray sourse, T_Matrix_Binary ObjectSource, Color color)
        {
            byte maskColor = (byte)255;

            T_SearchObj search = new T_SearchObj();
            T_ObjectsList list = search.SearchObjects(ObjectSource);
            if (sourse.Lenght == ObjectSource.Lenght && list.Count > 0)
            {
                int loc_width = sourse.Width;
                int loc_x_min = 0, loc_x_max = 0, loc_y_min = 0, loc_y_max = 0;

                loc_x_min = list[0].min_x;
                loc_x_max = list[0].max_x;
                loc_y_min = list[0].min_y;
                loc_y_max = list[0].max_y;
                T_Matrix_Gray G = new T_Matrix_Gray(loc_x_max - loc_x_min + 1, loc_y_max - loc_y_min + 1);

                byte* SourceObject = ObjectSource.Adr;
                byte* SO;

                byte* Source = sourse.Adr;
                byte* S = Source;

                byte* GR = G.Adr;
                byte* GP = GR;

                for (int y = loc_y_min; y <= loc_y_max; y += 1)
                {
                    // Source and mask share the source width, so the same offset addresses
                    // matching pixels in both.
                    SO = SourceObject + y * loc_width + loc_x_min;
                    S = Source + y * loc_width + loc_x_min;
                    for (int x = loc_x_min; x <= loc_x_max; x += 1)
                    {
                        if (*SO == maskColor)
                            *GP = *S;
                        else
                            *GP = color.R;

                        SO += 1;
                        S += 1;
                        GP += 1;
                    }
                }

                return G;
            }
            return null;
        }
        /// <summary>
        /// Like the gray overload, but the size check is width times height against the mask
        /// length, unmarked pixels are filled opaque with color in blue, green, red order, and
        /// marked pixels keep the source alpha.
        /// </summary>
        public static unsafe T_Matrix_RGB Cut_PixelMerge(T_Matrix_RGB sourse, T_Matrix_Binary ObjectSource, Color color)
        {
            byte maskColor = (byte)255;

            T_SearchObj search = new T_SearchObj();
            T_ObjectsList list = search.SearchObjects(ObjectSource);
            if (sourse.Width * sourse.Height == ObjectSource.Lenght && list.Count > 0)
            {
                int loc_width = sourse.Width;
                int loc_x_min = 0, loc_x_max = 0, loc_y_min = 0, loc_y_max = 0;

                loc_x_min = list[0].min_x;
                loc_x_max = list[0].max_x;
                loc_y_min = list[0].min_y;
                loc_y_max = list[0].max_y;
                T_Matrix_RGB G = new T_Matrix_RGB(loc_x_max - loc_x_min + 1, loc_y_max - loc_y_min + 1);

                byte* SourceObject = ObjectSource.Adr;
                byte* SO;

                byte* Source = sourse.Adr;
                byte* S = Source;

                byte* GR = G.Adr;
                byte* GP = GR;

                for (int y = loc_y_min; y <= loc_y_max; y += 1)
                {
                    SO = SourceObject + y * loc_width + loc_x_min;
                    // Shifting left by 2 multiplies the pixel offset by 4 to get the byte offset.
                    S = Source + ((y * loc_width + loc_x_min) << 2);
                    for (int x = loc_x_min; x <= loc_x_max; x += 1)
                    {
                        if (*SO == maskColor)
                        {
                            *(GP + 0) = *(S + 0);
                            *(GP + 1) = *(S + 1);
                            *(GP + 2) = *(S + 2);
                            *(GP + 3) = *(S + 3);
                        }
                        else
                        {
                            *(GP + 0) = color.B;
                            *(GP + 1) = color.G;
                            *(GP + 2) = color.R;
                            *(GP + 3) = (byte)255;
                        }

                        SO += 1;
                        S += 4;
                        GP += 4;
                    }
                }

                return G;
            }
            return null;
        }
        /// <summary>
        /// Binary form of the box merge: pixels not marked 255 in the mask become 0.
        /// </summary>
        public static unsafe T_Matrix_Binary Cut_PixelMerge(T_Matrix_Binary sourse, T_Matrix_Binary ObjectSource, Color color)
        {
            byte maskColor = (byte)255;

            T_SearchObj search = new T_SearchObj();
            T_ObjectsList list = search.SearchObjects(ObjectSource);
            if (sourse.Lenght == ObjectSource.Lenght && list.Count > 0)
            {
                int loc_width = sourse.Width;
                int loc_x_min = 0, loc_x_max = 0, loc_y_min = 0, loc_y_max = 0;

                loc_x_min = list[0].min_x;
                loc_x_max = list[0].max_x;
                loc_y_min = list[0].min_y;
                loc_y_max = list[0].max_y;
                T_Matrix_Binary G = new T_Matrix_Binary(loc_x_max - loc_x_min + 1, loc_y_max - loc_y_min + 1);

                byte* SourceObject = ObjectSource.Adr;
                byte* SO;

                byte* Source = sourse.Adr;
                byte* S = Source;

                byte* GR = G.Adr;
                byte* GP = GR;

                for (int y = loc_y_min; y <= loc_y_max; y += 1)
                {
                    SO = SourceObject + y * loc_width + loc_x_min;
                    S = Source + y * loc_width + loc_x_min;
                    for (int x = loc_x_min; x <= loc_x_max; x += 1)
                    {
                        if (*SO == maskColor)
                            *GP = *S;
                        else
                            *GP = 0;

                        SO += 1;
                        S += 1;
                        GP += 1;
                    }
                }

                return G;
            }
            return null;
        }

        /// <summary>
        /// Lays the mask over the source with its top-left at (left, top) and returns a mask-sized
        /// RGB image: marked pixels copy the source including alpha, others get opaque color. No
        /// bounds are checked, so left plus mask width must not exceed the source width, nor top
        /// plus mask height the source height.
        /// </summary>
        public static unsafe T_Matrix_RGB Cut_PixelMerge(T_Matrix_RGB sourse, T_Matrix_Binary ObjectSource, Color color, int left, int top)
        {
            byte maskColor = (byte)255;
            int Wb  = sourse.Width;

            T_Matrix_RGB C = new T_Matrix_RGB(ObjectSource.Width, ObjectSource.Height);

            byte* SourceObject = ObjectSource.Adr;
            byte* SO;

            byte* Source = sourse.Adr;
            byte* S = Source;

            byte* ObjectC = C.Adr;
            byte* OC = ObjectC;

            int H = ObjectSource.Height;

            int W = ObjectSource.Width;


            for (int y = 0; y < H; y += 1)
            {
                // Source row y + top starts at byte ((y + top) times Wb plus left) times 4; e.g.
                // Wb 100, left 10, top 5 and y 0 give byte 2040.
                S = Source + ((y + top) * Wb + left) * 4;
                OC = ObjectC + ((y * W) << 2);
                SO = SourceObject + y * W;
                for (int x = 0; x < W; x += 1)
                {
                    if (*SO == maskColor)
                    {
                        *(OC + 0) = *(S + 0);
                        *(OC + 1) = *(S + 1);
                        *(OC + 2) = *(S + 2);
                        *(OC + 3) = *(S + 3);
                    }
                    else
                    {
                        *(OC + 0) = color.B;
                        *(OC + 1) = color.G;
                        *(OC + 2) = color.R;
                        *(OC + 3) = (byte)255;
                    }

                    SO += 1;
                    S += 4;
                    OC += 4;
                }
            }

            return C;
        }

        /// <summary>
        /// Gray form of the offset merge with the same placement and bounds rule; unmarked pixels
        /// take color.B.
        /// </summary>
        public static unsafe T_Matrix_Gray Cut_PixelMerge(T_Matrix_Gray sourse, T_Matrix_Binary ObjectSource, Color color, int left, int top)
        {
            byte maskColor = (byte)255;
            int Wb  = sourse.Width;
            T_Matrix_Gray C = new T_Matrix_Gray(ObjectSource.Width, ObjectSource.Height);

            byte* SourceObject = ObjectSource.Adr;
            byte* SO;

            byte* Source = sourse.Adr;
            byte* S = Source;

            byte* ObjectC = C.Adr;
            byte* OC = ObjectC;

            int H = ObjectSource.Height;

            int W = ObjectSource.Width;

            for (int y = 0; y < H; y += 1)
            {
                S = Source + (y + top) * Wb + left;
                OC = ObjectC + (y * W);
                SO = SourceObject + y * W;
                for (int x = 0; x < W; x += 1)
                {
                    if (*SO == maskColor)
                    {
                        *OC = *S;
                    }
                    else
                    {
                        *OC = color.B;
                    }

                    SO += 1;
                    S += 1;
                    OC += 1;
                }
            }
            return C;
        }
    }
}
