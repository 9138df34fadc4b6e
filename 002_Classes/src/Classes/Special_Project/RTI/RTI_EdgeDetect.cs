/*
 * Finds a horizontal band in an image and keeps the results in fields this instance owns. Each
 * EdgeDetect overload releases earlier results and smooths a gray copy with a Gaussian. Thereshold
 * turns that copy into a mask of wide objects near the vertical middle, and ImprovmentDetect
 * reshapes the mask column by column into a smooth band stored in MbinEdge. The file-path overload
 * also scales the image to a third, ANDs a local-mean threshold with the band to mark dark spots
 * inside it (MbinErr), and outlines the band in red on the colour image (MRGBEdge).
 */
using System;

namespace ImageLib.Classes.Special_Project.RTI
{
    public class RTI_EdgeDetect
    {
        /// <summary>
        /// These hold the results of the last EdgeDetect call. Dispose and the finalizer dispose
        /// them, so matrices returned by the getters are released by the next EdgeDetect or
        /// Dispose.
        /// </summary>
        public T_Matrix_Gray G_Orgin = null;
        public T_Matrix_Gray G_Smoot = null;
        public T_Matrix_Binary MbinEdge = null;
        public T_Matrix_Binary MbinErr = null;
        public T_Matrix_RGB MRGBEdge = null;

        public ImageLib.Classes.Binary_Image.T_ObjectsList ListObjects;

        public T_Matrix_Binary GetMbinEdge
        {
            get { return MbinEdge; }
        }

        public T_Matrix_Binary GetMbinErr
        {
            get { return MbinErr; }
        }

        public T_Matrix_RGB GetMRGBEdge
        {
            get { return MRGBEdge; }
        }

        /// <summary>
        /// Margin sizes in pixels that Thereshold cuts off at each side and at the top and bottom
        /// before searching for objects.
        /// </summary>
        private int Hashiye_x = 40;  // Cut to left and right
        private int Hashiye_y = 20;  // Cut to top and bottom

        public RTI_EdgeDetect()
        {

        }

        /// <summary>
        /// Releases any result matrices still held, the same way Dispose does.
        /// </summary>
        ~RTI_EdgeDetect()
        {
            if (MbinEdge != null)
            {
                MbinEdge.Dispose();
                MbinEdge = null;
            }
            if (MbinErr != null)
            {
                MbinErr.Dispose();
                MbinErr = null;
            }
            if (MRGBEdge != null)
            {
                MRGBEdge.Dispose();
                MRGBEdge = null;
            }
            if (G_Orgin != null)
            {
                G_Orgin.Dispose();
                G_Orgin = null;
            }
            if (G_Smoot != null)
            {
                G_Smoot.Dispose();
                G_Smoot = null;
            }
        }

        /// <summary>
        /// Each field is nulled after disposal, so a second call or the later finalizer skips it.
        /// Every EdgeDetect overload calls this first.
        /// </summary>
        public void Dispose()
        {
            if (MbinEdge != null)
            {
                MbinEdge.Dispose();
                MbinEdge = null;
            }
            if (MbinErr != null)
            {
                MbinErr.Dispose();
                MbinErr = null;
            }
            if (MRGBEdge != null)
            {
                MRGBEdge.Dispose();
                MRGBEdge = null;
            }
            if (G_Orgin != null)
            {
                G_Orgin.Dispose();
                G_Orgin = null;
            }
            if (G_Smoot != null)
            {
                G_Smoot.Dispose();
                G_Smoot = null;
            }
        }

        /// <summary>
        /// Equalises contrast, thresholds, cuts the margins, erodes with a 21-wide horizontal
        /// rectangle, filters objects by position and size, then dilates with a 21-tall vertical
        /// rectangle. All intermediates are disposed, and the caller owns the returned mask.
        /// </summary>
        private T_Matrix_Binary Thereshold(T_Matrix_Gray g_Smoot)
        {
            T_Matrix_Gray g_Gray1 = ImageLib.Classes.Gray_Image.T_HistogramFilters.T_AdaptiveHistogramEqualization_AHE.AHE(g_Smoot, 9);
            T_Matrix_Binary b_Bin = ImageLib.Classes.Binary_Image.Thresholds.T_GrayThreshold.GrayThreshold(g_Gray1, 70, 255);
            // The region inside the margins is cut out and pasted at the same offset into a fresh
            // full-size matrix, so the margin area comes from that new matrix rather than from
            // b_Bin.
            T_Matrix_Binary b_Bin_Margin1 = ImageLib.Classes.Editor.T_CutImage.Cut(b_Bin, Hashiye_x, Hashiye_y, g_Smoot.Width - Hashiye_x, g_Smoot.Height - Hashiye_y);
            T_Matrix_Binary b_D_cutted_I = new T_Matrix_Binary(b_Bin.Width, b_Bin.Height);
            T_Matrix_Binary b_Bin_Margin = ImageLib.Classes.Editor.T_CopyImage.CopyImage(b_D_cutted_I, b_Bin_Margin1, Hashiye_x, Hashiye_y);
            T_Matrix_Binary b_Erodi = ImageLib.Classes.Binary_Image.BinaryOperation.T_Erode.Erode(b_Bin_Margin, new T_StructureElement(EnumStructureElementType.HorizontalRectangle, 21));

            // These are horizontal bands for an image of height H. The top sixth ends at H/6, the
            // middle third spans H/3 to 2H/3, and the bottom sixth starts at 5H/6; with H = 600
            // the limits are 100, 200, 400 and 500.
            int part_y1 = g_Smoot.Height / 3;
            int part_y2 = g_Smoot.Height * 2 / 3;
            int part_center_dy = part_y1 / 2;
            int center_y1 = part_y2 + part_center_dy;

            ImageLib.Classes.Binary_Image.T_ObjectsList OBJS = new ImageLib.Classes.Binary_Image.T_ObjectsList();
            ImageLib.Classes.Binary_Image.T_SearchObj SEARCHOBJ = new ImageLib.Classes.Binary_Image.T_SearchObj();
            ImageLib.Classes.Binary_Image.T_RemoveObject RMV = new ImageLib.Classes.Binary_Image.T_RemoveObject();

            OBJS = SEARCHOBJ.SearchObjects(b_Erodi);
            bool[] boolObjDelete = new bool[OBJS.Count];
            bool BoolIs_Delete = false;
            // The largest object is exempt from the rules in this loop and is judged only by its
            // centre afterwards.
            int max_id = OBJS.IndexOfMaximumAreaObjects();
            for (int i = 0; i < OBJS.Count; i++)
            {
                BoolIs_Delete = false;
                if (i != max_id)
                {
                    // Objects under 200 pixels of area or under 200 columns wide are removed
                    // first.
                    if (OBJS[i].area < 200 || OBJS[i].ObjWidth < 200)
                    {
                        BoolIs_Delete = true;
                    }
                    else if (OBJS[i].CenterRectangel.Y <= part_center_dy || OBJS[i].CenterRectangel.Y >= center_y1)
                    {
                        // Its centre lies in the top or bottom sixth.
                        BoolIs_Delete = true;
                    }
                    else if (OBJS[i].CenterRectangel.Y > part_y1 && OBJS[i].CenterRectangel.Y < part_y2)
                    {
                        // Objects in the middle band are kept
                    }
                    else if (OBJS[i].ObjWidth < (b_Erodi.Width - Hashiye_x * 2) * 2 / 3)
                    {
                        // Only centres between H/6 and H/3, or between 2H/3 and 5H/6, reach this
                        // point. Such an object must span two thirds of the width inside the
                        // margins, (W - 80) * 2 / 3, which is 546 for W = 900. A width exactly
                        // equal to that matches neither branch, so the object is kept.
                        BoolIs_Delete = true;
                    }
                    else if (OBJS[i].ObjWidth > (b_Erodi.Width - Hashiye_x * 2) * 2 / 3)
                    {
                        // A wide object in those bands is still removed if it reaches into the top
                        // or bottom sixth.
                        if (OBJS[i].min_y <= part_center_dy)
                        {
                            BoolIs_Delete = true;
                        }
                        else if (OBJS[i].max_y >= center_y1)
                        {
                            BoolIs_Delete = true;
                        }
                        else if (OBJS[max_id].ObjHeight >= 40 &&
                                 OBJS[i].min_y - OBJS[max_id].max_y >= 10 && OBJS[i].min_y >= part_y2)
                        {
                            // The object lies in the lower third, at least 10 rows below a largest
                            // object that is at least 40 rows tall.
                            BoolIs_Delete = true;
                        }
                        else if (OBJS[max_id].ObjHeight >= 40 &&
                                 OBJS[max_id].min_y - OBJS[i].max_y >= 10 && OBJS[i].max_y <= part_y1)
                        {
                            // This is the mirror case above the largest object, with the object's
                            // bottom in the upper third.
                            BoolIs_Delete = true;
                        }
                    }
                }
                if (BoolIs_Delete)
                {
                    // Removed from b_Erodi in place, while OBJS still holds the objects found
                    // before any removal.
                    RMV.RemoveObjectVoid(b_Erodi, OBJS[i]);
                    boolObjDelete[i] = true;
                }
            }

            // The largest object is dropped only when its centre falls in the top or bottom sixth.
            if (max_id >= 0 && (OBJS[max_id].CenterRectangel.Y <= part_center_dy || OBJS[max_id].CenterRectangel.Y >= center_y1))
                RMV.RemoveObjectVoid(b_Erodi, OBJS[max_id]);

            // Dilates the filtered mask. Only this new matrix leaves the method, since b_Erodi is
            // disposed below.
            T_Matrix_Binary b_Dilate = ImageLib.Classes.Binary_Image.BinaryOperation.T_Dilate.Dilate(b_Erodi, new T_StructureElement(EnumStructureElementType.VerticalRectangle, 21));

            g_Gray1.Dispose();
            b_Bin.Dispose();
            b_Bin_Margin1.Dispose();
            b_D_cutted_I.Dispose();
            b_Bin_Margin.Dispose();
            b_Erodi.Dispose();
            return b_Dilate;

        }

        private unsafe bool ObjCheckDelete(T_Matrix_Binary bin, int y1, int y2, int x1, int x2)
        {
            byte* data = bin.Adr;
            byte* ptr = data;
            int w = bin.Width;
            int x, y;
            // All places that has more than 50% in this range
            int x_min = 0;
            int x_max = 0;
            bool fisrt_white = false;
            int number_of_lines = 0;

            for (y = y1; y <= y2; y++)
            {
                ptr = data + y * w;
                x_min = 0;
                x_max = 0;
                fisrt_white = false;
                for (x = 0; x < w; x++)
                {
                    if (*ptr == 255)
                    {
                        if (fisrt_white)
                        {
                            x_max = x;
                        }
                        else
                        {
                            fisrt_white = true;
                            x_min = x;
                        }
                    }
                    ptr++;
                }
                // Check was there negative..
                if (x_min < x1 || x_max > x2)
                    number_of_lines++;
            }
            // if less than 50% was black
            if (((double)number_of_lines / (y2 - y1 + 1)) >= 0.5)
                return true;
            return false;
        }

        /// <summary>
        /// Rebuilds the mask as one vertical run per column. It finds each column's first and last
        /// white rows and pulls both 11 rows inward. It then evens out columns that are much taller
        /// than a neighbour or far from the average height. Finally it paints the runs into a new
        /// matrix and smooths it with a closing and an opening using an 11-pixel circle.
        /// </summary>
        private unsafe T_Matrix_Binary ImprovmentDetect(T_Matrix_Binary bin)
        {
            byte* data = bin.Adr;
            byte* ptr = data;
            int x = 0, y = 0, h = bin.Height, w = bin.Width;
            int[] StartWhite = new int[w];
            int[] EndWhite = new int[w];
            int distance_percent = 11;

            for (y = 0; y < h; y++)
            {
                for (x = 0; x < w; x++)
                {
                    // A column's first white pixel stores its row plus 11, which is never 0, so
                    // StartWhite == 0 marks a column with no white. Each later white pixel
                    // overwrites EndWhite with its row minus 11. A column white from row 100 to
                    // row 300 ends with 111 and 289.
                    if (*ptr == 255)
                    {
                        if (StartWhite[x] == 0)
                        {
                            StartWhite[x] = y + distance_percent;
                        }
                        else
                        {
                            EndWhite[x] = y - distance_percent;
                        }
                    }
                    ptr++;
                }
            }

            int[] size = new int[w];
            int av = 0;
            int AVSize = 0;

            for (x = 0; x < w; x++)
            {
                if (StartWhite[x] != 0)
                {
                    size[x] = EndWhite[x] - StartWhite[x];
                }
            }

            // This pass runs right to left and trims any column that is at least 100 tall and at
            // least 5 taller than its right neighbour. It copies both ends when both stick out by
            // 5 or more; otherwise it moves only the protruding end so the size matches the
            // neighbour. Going leftward lets a corrected column serve as the reference for the
            // next one.
            for (x = (w - 2); x >= 0; x--)
            {
                if (size[x] >= 100 && size[x] - size[x + 1] >= 5 && size[x] > 0 && size[x + 1] > 0 && StartWhite[x] - StartWhite[x + 1] <= -5 && EndWhite[x] - EndWhite[x + 1] >= 5)
                {
                    StartWhite[x] = StartWhite[x + 1];
                    EndWhite[x] = EndWhite[x + 1];
                    size[x] = EndWhite[x] - StartWhite[x];
                }
                else if (size[x] >= 100 && size[x] - size[x + 1] >= 5 && size[x] > 0 && size[x + 1] > 0 && StartWhite[x] - StartWhite[x + 1] <= -5)
                {
                    StartWhite[x] = EndWhite[x] - size[x + 1];
                    size[x] = EndWhite[x] - StartWhite[x];
                }
                else if (size[x] >= 100 && size[x] - size[x + 1] >= 5 && size[x] > 0 && size[x + 1] > 0 && EndWhite[x] - EndWhite[x + 1] >= 5)
                {
                    EndWhite[x] = StartWhite[x] + size[x + 1];
                    size[x] = EndWhite[x] - StartWhite[x];
                }
            }

            // Left-to-right pass with the left neighbour as reference, adjusting only one
            // protruding end per column.
            for (x = 1; x < w; x++)
            {
                if (size[x] >= 100 && size[x] - size[x - 1] >= 5 && size[x] > 0 && size[x - 1] > 0 && StartWhite[x] - StartWhite[x - 1] <= -5)
                {
                    StartWhite[x] = EndWhite[x] - size[x - 1];
                    size[x] = EndWhite[x] - StartWhite[x];
                }
                else if (size[x] >= 100 && size[x] - size[x - 1] >= 5 && size[x] > 0 && size[x - 1] > 0 && EndWhite[x] - EndWhite[x - 1] >= 5)
                {
                    EndWhite[x] = StartWhite[x] + size[x - 1];
                    size[x] = EndWhite[x] - StartWhite[x];
                }
            }

            AVSize = 0;
            av = 0;
            // av becomes the integer mean size over the columns that had any white.
            for (x = 0; x < w; x++)
            {
                if (StartWhite[x] != 0)
                {
                    av += size[x];
                    AVSize++;
                }
            }
            if (AVSize > 0)
                av = av / AVSize;
            // A column more than 10 off the average gets one end reset to lie av away from its
            // other end. This happens when that end jumps over 10 rows from a non-empty neighbour.
            // size is not updated here, so both passes test the earlier sizes. For example, av
            // 180, size 200 and a start of 90 beside 111 gives start = end - 180.
            for (x = 1; x < w; x++)
            {
                if (size[x] != 0)
                {
                    if (Math.Abs(size[x] - av) > 10)
                    {
                        if(Math.Abs(StartWhite[x] - StartWhite[x - 1]) > 10 && StartWhite[x - 1] != 0)
                        {
                            StartWhite[x] = EndWhite[x] - av;
                        }
                        else if (Math.Abs(EndWhite[x] - EndWhite[x - 1]) > 10 && EndWhite[x - 1] != 0)
                        {
                            EndWhite[x] = StartWhite[x] + av;
                        }
                    }
                }
            }

            // Same correction against the right neighbour, walking right to left.
            for (x = (w - 2); x >= 0; x--)
            {
                if (size[x] != 0)
                {
                    if (Math.Abs(size[x] - av) > 10)
                    {
                        if (Math.Abs(StartWhite[x] - StartWhite[x + 1]) > 10 && StartWhite[x + 1] != 0)
                        {
                            StartWhite[x] = EndWhite[x] - av;
                        }
                        else if (Math.Abs(EndWhite[x] - EndWhite[x + 1]) > 10 && EndWhite[x + 1] != 0)
                        {
                            EndWhite[x] = StartWhite[x] + av;
                        }
                    }
                }
            }

            T_Matrix_Binary bin2 = new T_Matrix_Binary(bin.Width, bin.Height);
            data = bin2.Adr;
            ptr = data;

            for (y = 0; y < h; y++)
            {
                for (x = 0; x < w; x++)
                {
                    // Only rows StartWhite through EndWhite are set, and other bytes keep whatever
                    // the new matrix held.
                    if (y >= StartWhite[x] && y <= EndWhite[x])
                    {
                        *ptr = 255;
                    }
                    ptr++;
                }
            }
            // Closing then opening with the same circle smooths the band outline. The
            // intermediates are disposed, and the caller owns b_Opening1.
            T_Matrix_Binary b_Closing1 = ImageLib.Classes.Binary_Image.BinaryOperation.T_Closing.Closing(bin2, new T_StructureElement(EnumStructureElementType.Circle, 11));
            T_Matrix_Binary b_Opening1 = ImageLib.Classes.Binary_Image.BinaryOperation.T_Opening.Opening(b_Closing1, new T_StructureElement(EnumStructureElementType.Circle, 11));
            bin2.Dispose();
            b_Closing1.Dispose();
            return b_Opening1;
        }

        private unsafe void RemoveHashiye(T_Matrix_Binary b_bin)
        {
            byte* ptr = b_bin.Adr;
            for (int y = 0; y < b_bin.Height; y++)
            {
                for (int i = 0; i < Hashiye_x; i++)
                {
                    // remove left margin
                    ptr[y * b_bin.Width + i] = 0;
                }
            }
        }

        /// <summary>
        /// Marks pixels darker than the mean of their 31 by 31 neighbourhood (sigma 0), then keeps
        /// only those inside the band mask b_th through a pixelwise AND.
        /// </summary>
        private T_Matrix_Binary GetErrors(T_Matrix_Gray g_Smoot, T_Matrix_Binary b_th)
        {
            T_Matrix_Binary b_Niblack = ImageLib.Classes.Binary_Image.Thresholds.testniblac.niblock(g_Smoot, 0.0, 31);
            T_Matrix_Binary b_And = T_Matrix_Binary.BinaryOperation(b_th, b_Niblack, EnumMatrixBinaryOperation.BinaryOperation_AND);
            b_Niblack.Dispose();
            return b_And;
        }

        /// <summary>
        /// Passes the error mask and 50 to ClearObjectsByArea, and the closing then reads b_err as
        /// that call left it. The closing uses an 11-pixel circle and the opening a 7-pixel circle.
        /// The caller keeps ownership of b_err.
        /// </summary>
        private T_Matrix_Binary ImprovmentErrors(T_Matrix_Binary b_err)
        {
            ImageLib.Classes.Binary_Image.T_SearchObj search = new ImageLib.Classes.Binary_Image.T_SearchObj();
            ImageLib.Classes.Binary_Image.T_ObjectsList objs = search.SearchObjects(b_err);
            objs.ClearObjectsByArea(b_err, 50);
            T_Matrix_Binary b_Err1 = ImageLib.Classes.Binary_Image.BinaryOperation.T_Closing.Closing(b_err, new T_StructureElement(EnumStructureElementType.Circle, 11));
            T_Matrix_Binary b_Err2 = ImageLib.Classes.Binary_Image.BinaryOperation.T_Opening.Opening(b_Err1, new T_StructureElement(EnumStructureElementType.Circle, 7));
            b_Err1.Dispose();
            return b_Err2;
        }

        /// <summary>
        /// Takes the mask outline with a 5-pixel circle and returns the colour matrix that
        /// CopyImage builds from rgb and that outline in the given colour. The outline matrix
        /// itself is disposed here.
        /// </summary>
        public T_Matrix_RGB ShowEdge(T_Matrix_RGB rgb, T_Matrix_Binary b_improvTresh, System.Drawing.Color color)
        {
            T_Matrix_Binary b_Edge = ImageLib.Classes.Binary_Image.BinaryOperation.T_Edge.Edge(b_improvTresh, new T_StructureElement(EnumStructureElementType.Circle, 5));
            T_Matrix_RGB _RGB = ImageLib.Classes.Editor.T_CopyImage.CopyImage(rgb, b_Edge, 0, 0, color);
            b_Edge.Dispose();
            return _RGB;
        }

        /// <summary>
        /// Fills only G_Orgin, G_Smoot and MbinEdge, so MbinErr and MRGBEdge stay null after the
        /// opening Dispose.
        /// </summary>
        public void EdgeDetect(T_Matrix_Gray gary)
        {
            Dispose();
            G_Orgin = new T_Matrix_Gray(gary);
            G_Smoot = ImageLib.Classes.Gray_Image.SmootFilters.T_Gaussian.Gaussian(G_Orgin, 5.0, 9);
            // The thresholded mask is only an intermediate, because ImprovmentDetect returns a new
            // matrix, so it is disposed right after.
            T_Matrix_Binary b_TrsiMbinEdge = Thereshold(G_Smoot);
            MbinEdge = ImprovmentDetect(b_TrsiMbinEdge);
            b_TrsiMbinEdge.Dispose();
        }

        /// <summary>
        /// Same steps as the gray overload, working on a new bitmap copied from the argument and
        /// converted to RGB and then gray. The temporary bitmap and RGB matrix are disposed at the
        /// end.
        /// </summary>
        public void EdgeDetect(System.Drawing.Bitmap image)
        {
            Dispose();
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(image);
            // Load bitmap in rgb
            T_Matrix_RGB rgb = T_Image.LoadBitmapToRGB(bmp);

            G_Orgin = new T_Matrix_Gray(rgb);
            G_Smoot = ImageLib.Classes.Gray_Image.SmootFilters.T_Gaussian.Gaussian(G_Orgin, 5.0, 9);

            T_Matrix_Binary b_TrsiMbinEdge = Thereshold(G_Smoot);
            MbinEdge = ImprovmentDetect(b_TrsiMbinEdge);
            b_TrsiMbinEdge.Dispose();
            rgb.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// Runs the whole pipeline on a file. It scales the image to a third of its width and
        /// height with integer division, so 1000 by 600 becomes 333 by 200, and fills all five
        /// result fields.
        /// </summary>
        public void EdgeDetect(string path)
        {
            Dispose();
            ImageLib.Classes.Binary_Image.T_SearchObj SEARCHOBJ = new ImageLib.Classes.Binary_Image.T_SearchObj();
            System.Drawing.Image image = System.Drawing.Image.FromFile(path);
            System.Drawing.Size size = new System.Drawing.Size();
            size.Width = image.Width / 3;
            size.Height = image.Height / 3;
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(image, size);
            // The loaded image is not needed once the scaled bitmap exists.
            image.Dispose();
            // Load bitmap in rgb
            T_Matrix_RGB rgb = T_Image.LoadBitmapToRGB(bmp);
            G_Orgin = new T_Matrix_Gray(rgb);
            G_Smoot = ImageLib.Classes.Gray_Image.SmootFilters.T_Gaussian.Gaussian(G_Orgin, 5.0, 9);

            T_Matrix_Binary b_TrsiMbinEdge = Thereshold(G_Smoot);
            MbinEdge = ImprovmentDetect(b_TrsiMbinEdge);
            b_TrsiMbinEdge.Dispose();

            // This must follow ImprovmentDetect, because both the error mask and the red overlay
            // are built from MbinEdge.
            T_Matrix_Binary b_NiblackError = GetErrors(G_Smoot, MbinEdge);
            MRGBEdge = ShowEdge(rgb, MbinEdge, System.Drawing.Color.Red);
            MbinErr = ImprovmentErrors(b_NiblackError);
            b_NiblackError.Dispose();
            rgb.Dispose();
            bmp.Dispose();
        }

    }
}
