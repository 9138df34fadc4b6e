/*
 * Splits one picture into two parts at runs of pixels whose first byte is at least 250, then lets
 * the user drag each part across a viewer with the left mouse button while compositing both onto
 * the viewer's own matrix. The constructor shows the picture, keeps the viewer's matrix as the
 * base canvas, cuts the parts with Split and subscribes to the viewer's mouse events. Mouse down
 * picks the part under the cursor, each move shifts that part's location and calls Refresh, and
 * mouse up ends the drag. Refresh clears the base, draws the first part, blends the second over it
 * where they overlap, and renders.
 */
using System;
using System.Collections.Generic;
using CompLibViewer.ImageStore;
using System.Drawing;

namespace CompLibViewer.DoubleImage
{
    /// <summary>
    /// کلاسی برای همپوشانی دو تصویر
    /// </summary>
    public class Overlaping
    {
        /// <summary>
        /// image1 and image2 hold the two parts cut in Split; after construction both are non-null,
        /// and every handler and Refresh checks this before using them.
        /// </summary>
        private Matrix image1;
        private Matrix image2;
        /// <summary>
        /// imageBase is the viewer's matrix taken in the constructor; Refresh clears and paints
        /// into it in place, then asks the viewer to render.
        /// </summary>
        private Matrix imageBase;

        /// <summary>
        /// Positions of the two parts in base-image pixel coordinates; Split puts image1 at the
        /// origin and image2 just to its right, and dragging shifts them.
        /// </summary>
        private Point Image1Location;
        private Point Image2Location;

        /// <summary>
        /// Weight given to image2 where the two parts overlap, with image1 beneath getting 1 -
        /// ImageOpecity; the constructor sets 1, so by default image2 fully covers image1 there.
        /// </summary>
        public double ImageOpecity;

        public Color BackColor;

        Viewer _viewer;

        /// <summary>
        /// Last mouse position in real coordinates; each drag step moves a part by the difference
        /// from it.
        /// </summary>
        int m_x, m_y;
        /// <summary>
        /// -1 when no drag is active, 1 while image1 is dragged, 2 while image2 is.
        /// </summary>
        int _start =-1;

        /// <summary>
        /// سازنده
        /// </summary>
        /// <param name="picture"></param>
        /// <param name="viewer"></param>
        /// <param name="backcolor"></param>
        public Overlaping(Matrix picture, Viewer viewer,Color backcolor)
        {
            // The viewer first shows the whole picture, and its matrix is then kept as the canvas
            // Refresh draws over.
            viewer.Picture = ImageConvertor.GetImage(picture);
            imageBase = viewer.matrix;
            BackColor = backcolor;

            _viewer = viewer;

            ImageOpecity = 1;
            // Split fills image1, image2 and their positions; nothing is composited until Refresh
            // is first called.
            Split(picture);


            if (_viewer != null)
            {
                _viewer.RealMouseMove += new RealMouseMoveEventHandler(_viewer_RealMouseMove);
                _viewer.RealMouseDown += new RealMouseMoveEventHandler(_viewer_RealMouseDown);
                _viewer.RealMouseUP += new RealMouseMoveEventHandler(_viewer_RealMouseUP);
            }
        }

        /// <summary>
        /// Starts a drag on the left button by recording the point and which part it falls in.
        /// Bounds include Width and Height, so a point one pixel past the right or bottom edge
        /// still hits, and image1 is tested first, so where the parts overlap image1 is picked.
        /// </summary>
        void _viewer_RealMouseDown(int X, int Y, int RealX, int RealY, System.Windows.Forms.MouseButtons Button)
        {
            // Reset first so a click outside both parts, or with another button, leaves no drag
            // active.
            _start = -1;

            if (image1 != null && image2 != null)
            {

                if (Button == System.Windows.Forms.MouseButtons.Left)
                {
                    if (RealX >= Image1Location.X && RealX <= (image1.Width + Image1Location.X) && RealY >= Image1Location.Y && RealY <= (Image1Location.Y + image1.Height))
                    {
                        m_x = RealX;
                        m_y = RealY;
                        _start = 1;
                    }
                    else if (RealX >= Image2Location.X && RealX <= (image2.Width + Image2Location.X) && RealY >= Image2Location.Y && RealY <= (Image2Location.Y + image2.Height))
                    {
                        m_x = RealX;
                        m_y = RealY;
                        _start = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the part chosen on mouse down by the cursor's change since the last event, but
        /// only while the cursor still lies inside that part's current rectangle; e.g.
        /// Image1Location (10,0), last point (50,40), now (53,38) gives (13,-2), then Refresh
        /// redraws.
        /// </summary>
        void _viewer_RealMouseMove(int X, int Y, int RealX, int RealY, System.Windows.Forms.MouseButtons Button)
        {

            if (Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (image1 != null && image2 != null && _start != -1)
                {
                    if (RealX >= Image1Location.X && RealX <= (image1.Width + Image1Location.X) && RealY >= Image1Location.Y && RealY <= (Image1Location.Y + image1.Height) && this._start == 1)
                    {
                        Image1Location = new Point(Image1Location.X + (RealX - m_x), Image1Location.Y + (RealY - m_y));
                        // The last point is updated after moving so the next delta is measured
                        // from here.
                        m_y = RealY;
                        m_x = RealX;
                        Refresh();
                    }
                    else if (RealX >= Image2Location.X && RealX <= (image2.Width + Image2Location.X) && RealY >= Image2Location.Y && RealY <= (Image2Location.Y + image2.Height) && this._start == 2)
                    {
                        Image2Location = new Point(Image2Location.X + (RealX - m_x), Image2Location.Y + (RealY - m_y));
                        m_y = RealY;
                        m_x = RealX;
                        Refresh();
                    }
                }
                else if (image1 != null && image2 != null)
                {
                    // With the button held but no drag started, the position is still tracked.
                    m_x = RealX;
                    m_y = RealY;
                }
            }
        }

        void _viewer_RealMouseUP(int X, int Y, int RealX, int RealY, System.Windows.Forms.MouseButtons Button)
        {
            // Releasing any button ends the drag.
            _start = -1;
        }

        /// <summary>
        /// تعیین آدرس نقطه پرش
        /// </summary>
        /// <param name="sp">نقاطی که پرش داشته اند</param>
        /// <returns></returns>
        int CheckNum(int[] sp)
        {
            // Returns the value that repeats most in sp by counting, for each entry, how many
            // other entries equal it. Ties keep the earliest value since only a strictly larger
            // count replaces it; if sp is empty or nothing repeats, 0 is returned. E.g. {5,7,5,9}
            // gives counts 1,0,1,0, so 5.
            int max = 0;
            int max_val = 0;
            int val;

            for (int i = 0; i < sp.Length; i++)
            {
                val = 0;
                for (int j = 0; j < sp.Length; j++)
                {
                    if (i != j && sp[i] == sp[j])
                    {
                        val++;
                    }
                }

                if (val > max)
                {
                    max = val;
                    max_val = sp[i];
                }
            }

            return max_val;
        }


        /// <summary>
        /// نصف کردن تصویر با توجه به اطلاعات رنگی
        /// </summary>
        /// <param name="picture">تصویر</param>
        unsafe void Split(Matrix picture)
        {

            // On every second row from 20 to height - 21, scans the first byte of each 4-byte
            // pixel left to right. The first byte at or above 250 records j - 1 in left_add (so -1
            // at column 0), and the next byte below 250 records j in right_add; each row adds at
            // most one of each, and CheckNum turns the lists into x1 and x2.
            List<int> left_add = new List<int>();
            List<int> right_add = new List<int>();

            int width = picture.Width;
            int height = picture.Height;
            byte* tmp = picture.Adr;
            int phase = 0;//اول تا دوم
            int x1,x2;//رنگ سفید تا سفید
            byte max_light = 250;

            for (int i = 20; i < height - 20; i += 2)
            {
                // The row start is i * 4 * width bytes, so rows are taken as tightly packed 4-byte
                // pixels.
                tmp = picture.Adr + (i * 4 * width);

                phase = 0;

                for (int j = 0; j < width; j++)
                {
                    if (*tmp >= max_light && phase == 0)
                    {
                        phase = 1;
                        left_add.Add(j - 1);
                    }
                    else if (*tmp < max_light && phase == 1)
                    {
                        right_add.Add(j);
                        phase = 2;
                    }

                    tmp += 4;
                }
            }

            x1 = CheckNum(left_add.ToArray());
            x2 = CheckNum(right_add.ToArray());

            // image1 is cut from column 0 to x1 and image2 from x2 to the last column, both over
            // the full height.
            image1 = ImageCut.Cut(picture,0,0, x1, picture.Height-1);
            image2 = ImageCut.Cut(picture, x2, 0, picture.Width-1, picture.Height - 1);

            // A null cut is replaced by a 1x1 matrix so image1 and image2 stay non-null.
            if (image1 == null) image1 = new Matrix(1,1);
            if (image2 == null) image2 = new Matrix(1, 1);

            Image1Location = new Point(0, 0);
            if(image1!=null)
                Image2Location = new Point(image1.Width, 0);
        }

        /// <summary>
        /// کپی کردن تصاویر به تصویر پایه
        /// </summary>
        /// <param name="src">تصویر کپی گیری شده</param>
        /// <param name="location">مکان قرار گیری</param>
        /// <param name="Subrect">گستره مشترک</param>
        unsafe void CopyToImage(Matrix src, Point location,Rectangle Subrect, bool IsImage2)
        {
            // Copies src, placed at location, into imageBase clipped to its bounds. For image1
            // every pixel overwrites; for image2, pixels inside Subrect become src*ImageOpecity +
            // base*(1-ImageOpecity), e.g. opacity 0.25, src 200, base 100 gives 125. Alpha is
            // always set to 255.
            byte* tmp = src.Adr;
            byte* ptmp = imageBase.Adr;

            Rectangle srect = new Rectangle(location, new Size(src.Width, src.Height));

            Rectangle destRect = new Rectangle(new Point(0, 0), new Size(imageBase.Width, imageBase.Height));

            // datarect is the part of src landing inside imageBase; when src lies wholly outside
            // it is empty and no rows are copied.
            Rectangle datarect = Rectangle.Intersect(destRect, srect);

            int upstart_pixel = 0,
                pixelonheigth = 0;

            int width=srect.Width, height=srect.Height;

            // When the clipped area starts at column 0 and is narrower than src, the leading width
            // - datarect.Width source columns are skipped; e.g. width 100 at X = -30 leaves
            // datarect 0..70 and upstart_pixel 30.
            if(datarect.Width<width && datarect.Left==0)
            {
                upstart_pixel = width-datarect.Width;
            }

            // Same for rows: pixelonheigth starts at the number of source rows above the top edge
            // and then advances one per copied row.
            if (datarect.Height < height && datarect.Top == 0)
            {
                pixelonheigth=height - datarect.Height;
            }

            // The defaults 1 and 0 copy src straight over; for image1 they never change.
            double TrueImagepresent=1, FalseImagepresent =0;
            for (int i = datarect.Top; i<datarect.Bottom; i++)
            {
                // Offsets are taken as int* so each step is one 4-byte pixel; ptmp goes to the
                // row's first visible base pixel and tmp to the matching source pixel.
                ptmp = (byte*)((int*)imageBase.Adr + (i * imageBase.Width + datarect.Left));
                tmp = (byte*)((int*)src.Adr + (pixelonheigth * src.Width + upstart_pixel));
                pixelonheigth++;
                for (int j = datarect.Left; j < datarect.Right; j++)
                {
                    if (IsImage2)
                    {
                        // Subrect is tested in base coordinates (j, i), the same space as the part
                        // rectangles.
                        if (Subrect.Contains(j, i) == false)
                        {
                            TrueImagepresent = 1;
                            FalseImagepresent = 0;
                        }
                        else
                        {

                            TrueImagepresent = ImageOpecity;
                            FalseImagepresent = 1-ImageOpecity;
                        }
                    }

                    *ptmp = (byte)((*tmp)*TrueImagepresent + (*ptmp)* FalseImagepresent);//b
                    *(ptmp + 1) = (byte)((*(tmp + 1)) * TrueImagepresent + (*(ptmp + 1)) * FalseImagepresent);//g
                    *(ptmp + 2) = (byte)((*(tmp + 2)) * TrueImagepresent + (*(ptmp + 2)) * FalseImagepresent);//r
                    *(ptmp + 3) = 255;//alpha

                    ptmp += 4;
                    tmp += 4;
                }

            }
        }

        /// <summary>
        /// Clears the base to BackColor, draws image1 opaque, then image2 blended only inside the
        /// rectangle where both parts overlap, and renders the viewer. image1 must be drawn first
        /// because image2's blend reads the pixels already in the base.
        /// </summary>
        public void Refresh()
        {
            if (image1 != null && image2 != null)
            {
                imageBase.Clear(BackColor);

                Rectangle ImageSubRect1 = new Rectangle(Image1Location, new Size(image1.Width, image1.Height));
                Rectangle ImageSubRect2 = new Rectangle(Image2Location, new Size(image2.Width, image2.Height));

                Rectangle Subrect =Rectangle.Intersect(ImageSubRect1, ImageSubRect2);

                CopyToImage(image1, Image1Location, Subrect, false);
                CopyToImage(image2, Image2Location, Subrect, true);
                _viewer.Render();
            }
        }
    }
}
