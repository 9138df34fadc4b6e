/*
 * A UserControl that shows an image held in a Matrix, with zoom, scrollbars and overlay drawings
 * from a ContentLib. Picture, PictureAutoDispose and SetMatrix replace the matrix and then call
 * Refresh or Render. Refresh first recomputes which scrollbars are shown (RefreshScroll) and then
 * calls Rendere. Rendere reads that scrollbar state, cuts the visible part of the matrix into
 * rect, stretches it into an offscreen bitmap through G, lets Library draw over it, and copies the
 * result to the screen through G_Viewer. Mouse handlers use the rect, m_zoom and m_StartPoint left
 * by the last Rendere to turn control positions into image positions.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using CompLibViewer.ImageStore;
using CompLibViewer.Lib;

namespace CompLibViewer
{
    /// <summary>
    /// کنترل نمایشگر تصویر
    /// </summary>
    public partial class Viewer : UserControl
    {
        /// <summary>
        /// کیفیت بالای ترسیم در تصویر خروجی
        /// </summary>
        public bool ImageQuelity { get; set; }

        /// <summary>
        /// Rectangle created when SelectBorder is turned on; its RectLib sits in Library.Lines
        /// while active and RemoveActBorder takes it out again.
        /// </summary>
        public RectLine BorderAct = null;
        /// <summary>
        /// خط جدا کننده مرزهایی که تغییر انداره می دهند
        /// </summary>
        public Splitter SpliterBorderAct = null;
        /// <summary>
        /// Can only hold true while a matrix is loaded.
        /// </summary>
        bool m_SelectBorder = false;
        /// <summary>
        /// اگر درست باشد نمایشگر آماده انتخاب مرزهای دلخواه خواهد شد و یک مرز بوجود می آورد
        /// </summary>
        public bool SelectBorder
        {
            get { return m_SelectBorder; }
            set
            {
                // Asking for true with no matrix loaded stores false and runs the removal branch
                // instead.
                m_SelectBorder = value && matrix != null;
                if (m_SelectBorder)
                {
                    // Any earlier border is removed first so Library.Lines never holds two of
                    // them.
                    if (BorderAct != null)
                        RemoveActBorder();

                    // Border inset 10 pixels from each edge: a 640x480 image gives a rectangle at
                    // (10,10) of size 620x460.
                    BorderAct = new RectLine(10, 10, matrix.Width - 20, matrix.Height - 20);
                    BorderAct.Tag = "Viewer_Object_Border";
                    BorderAct.Visible = true;
                    // The splitter gets the whole image area, from (0,0) to the last pixel, as its
                    // bounds.
                    SpliterBorderAct = new Splitter(this, BorderAct, new Rectangle(0, 0, matrix.Width - 1, matrix.Height - 1), 10, 10);
                    Library.Lines.Add(BorderAct.RectLib);
                    Refresh();
                }
                else
                {
                    RemoveActBorder();
                }
            }
        }



        /// <summary>
        /// Removes the first Lines entry that is the current border's RectLib, then hides and drops
        /// border and splitter, restores the cursor and redraws; with no border the loop matches
        /// nothing and only the reset and redraw happen.
        /// </summary>
        private void RemoveActBorder()
        {
            for (int i = 0; i < Library.Lines.Count; i++)
            {
                if (BorderAct != null && Library.Lines[i] == BorderAct.RectLib)
                {
                    Library.Lines.RemoveAt(i);
                    break;
                }
            }
            if (BorderAct != null)
                BorderAct.Visible = false;
            BorderAct = null;
            SpliterBorderAct = null;
            SetDefaultCursor();
            Refresh();
        }
        public string CreateKey()
        {
            // Returns a random name from Path.GetRandomFileName, used here as a key.
            return Path.GetRandomFileName();
        }



        /// <summary>
        /// With a step of 1 the divisions in RefreshScroll leave the overflow values unchanged.
        /// </summary>
        const int StepScroll = 1;
        /// <summary>
        /// G draws into the offscreen bitmap and G_Viewer onto the control, so a frame is composed
        /// fully before one DrawImage copies it to the screen.
        /// </summary>
        Graphics G = null, G_Viewer = null;
        /// <summary>
        /// Screen pixels per image pixel.
        /// </summary>
        double m_zoom = 1;
        public DataExtractor Data;
        public ImageStore.Matrix matrix;
        /// <summary>
        /// Visible part of the image in image coordinates, set by Rendere and used to map mouse
        /// positions back to pixels.
        /// </summary>
        Rectangle rect;
        /// <summary>
        /// Screen offset of the drawn image, non-zero when the image is smaller than the view and
        /// centered.
        /// </summary>
        Point m_StartPoint;
        public ContentLib Library;

        /// <summary>
        /// Set by Rendere and by mouse moves, cleared by ChangeCursor.
        /// </summary>
        bool movemouse = false;
        Image bitmap;

        /// <summary>
        /// واحد طهل تصاوير ارسالی
        /// </summary>
        public double Calibration { get; set; }
        /// <summary>
        /// ضریب تقسیم طول مسیر طی شده برای رسیدن به مقادیر دقیق تر
        /// </summary>
        public double MesurFactor { get; set; }
        /// <summary>
        /// مقدار واحد طول وارد شده را مشخص می کند در مورد محیط ها و مساحت ها استفاده می شود
        /// </summary>
        public MesurmentScale MesurScale { get; set; }
        /// <summary>
        /// رشته واحد محیط
        /// </summary>
        /// <returns></returns>
        public string MesurmentPrimeterStrting()
        {
            // Unit suffix with a leading space for lengths; any scale not listed gives an empty
            // string.
            switch (MesurScale)
            {
                case MesurmentScale.NanoMeter:
                    return " nm";
                case MesurmentScale.MicroMeter:
                    return " µm";
                case MesurmentScale.MiliMeter:
                    return " mm";
                case MesurmentScale.CentiMeter:
                    return " cm";
                case MesurmentScale.Meter:
                    return " m";
                case MesurmentScale.Inch:
                    return " inch";
                case MesurmentScale.Foot:
                    return " foot";
                default:
                    return "";
            }

        }
        /// <summary>
        /// رشته واحد محیط
        /// </summary>
        /// <returns></returns>
        public string MesurmentPrimeterStrting(string Scale)
        {
            // Matched without case, and both spellings of millimeter are accepted; an unknown name
            // is returned unchanged, without the leading space, and a null Scale throws on
            // ToLower.
            switch (Scale.ToLower())
            {
                case "nanometer":
                    return " nm";
                case "pixel":
                    return " pixel";
                case "micrometer":
                    return " µm";
                case "millimeter":
                    return " mm";
                case "milimeter":
                    return " mm";
                case "centimeter":
                    return " cm";
                case "inch":
                    return " inch";
                case "foot":
                    return " foot";
                case "meter":
                    return " m";
                default:
                    return Scale;
            }

        }

        /// <summary>
        /// رشته واحد مساحت
        /// </summary>
        /// <returns></returns>
        public string MesurmentAreaStrting()
        {

            // Same mapping as the length suffix with a squared sign added; unlisted scales give an
            // empty string.
            switch (MesurScale)
            {
                case MesurmentScale.NanoMeter:
                    return " nm²";
                case MesurmentScale.MicroMeter:
                    return " µm²";
                case MesurmentScale.MiliMeter:
                    return " mm²";
                case MesurmentScale.CentiMeter:
                    return " cm²";
                case MesurmentScale.Meter:
                    return " m²";
                case MesurmentScale.Inch:
                    return " inch²";
                case MesurmentScale.Foot:
                    return " foot²";
                default:
                    return "";
            }
        }

        #region DyEvnets
        /// <summary>
        /// Does not set Calibration here; it only passes the value and the forall flag to
        /// ChangeCalibration subscribers, and does nothing when none are attached.
        /// </summary>
        public void SetCalibration(double Calibre, bool forall)
        {
            if (changeCalibration != null)
                changeCalibration(Calibre, forall);

        }
        /// <summary>
        /// Backing delegates for the explicit add/remove events below.
        /// </summary>
        ChangeCalibrationHandler changeCalibration = null;
        public event ChangeCalibrationHandler ChangeCalibration
        {
            add { changeCalibration += value; }
            remove { changeCalibration -= value; }
        }

        public event RealMouseMoveEventHandler RealMouseMove
        {
            add { realMouseMove += value; }
            remove { realMouseMove -= value; }
        }
        /// <summary>
        /// Mouse handlers get the control x and y, then the image x and y, then the button.
        /// </summary>
        RealMouseMoveEventHandler realMouseMove = null;
        RealMouseMoveEventHandler realMouseDown = null;
        public event RealMouseMoveEventHandler RealMouseDown
        {
            add { realMouseDown += value; }
            remove { realMouseDown -= value; }
        }
        RealMouseMoveEventHandler realMouseUp = null;
        public event RealMouseMoveEventHandler RealMouseUP
        {
            add { realMouseUp += value; }
            remove { realMouseUp -= value; }
        }
        #endregion
        public Viewer()
        {
            InitializeComponent();
            ImageQuelity = true;
            CompLibViewer.DrawingMeasure.DefaultSettings.Initilize();
            // First offscreen buffer at the control's current size; Viewer_Resize replaces it on
            // every resize.
            bitmap = new Bitmap(Width, Height);
            G = Graphics.FromImage(bitmap);
            G_Viewer = this.CreateGraphics();
            this.m_zoom = 1;
            rect = new Rectangle();
            Library = new ContentLib(this);
            Data = new DataExtractor(this);
            m_StartPoint = new Point();
            Calibration = 1;
            MesurFactor = 1;
        }

        /// <summary>
        /// The finalizer frees the offscreen bitmap and its Graphics.
        /// </summary>
        ~Viewer()
        {
            bitmap.Dispose();
            G.Dispose();
            G = null;


        }
        public Point StartPoint
        {
            get { return m_StartPoint; }
        }
        public Rectangle Rect
        {
            get { return rect; }
        }
        public Graphics ViewerG
        {
            get { return G; }
        }

        /// <summary>
        /// میزان بزرگنمایی
        /// </summary>
        public double Zoom
        {
            get
            {
                return m_zoom;
            }
            // A zero or negative value is ignored, but the screen is still cleared and refreshed.
            set
            {
                if (value > 0)
                    m_zoom = value;
                G.Clear(BackColor);
                Refresh();
            }
        }

        /// <summary>
        /// استفاده از اشاره گر مدیریت کننده حافظه بخاطر سرعت بالاتر
        /// </summary>
        /// <param name="ptr">اشاره گر</param>
        public void SetMatrix(IntPtr ptr,int m_width,int m_height)
        {
            // When a live matrix exists and the new pointer is non-zero, the old one is freed and
            // a new Matrix wraps ptr; same size only re-renders and keeps scroll positions, a new
            // size runs Refresh so the scrollbars are recomputed.
            if (matrix != null && !matrix.IsDispose() && ptr != IntPtr.Zero)
            {
                int _Height = matrix.Height;
                int _width = matrix.Width;
                matrix.Dispose();

                matrix = new ImageStore.Matrix(ptr, m_width, m_height);

                if (_width != m_width || _Height != m_height)
                {
                    if (G != null)
                        G.Clear(BackColor);
                    Refresh();
                }
                else
                    Render();
                return;

            }


            // Otherwise any live matrix is freed; a zero pointer leaves the viewer empty, and the
            // Refresh below then clears the screen.
            if (matrix != null && !matrix.IsDispose())
            {
                matrix.Dispose();
                matrix = null;
            }

            if (ptr != IntPtr.Zero)
                matrix = new ImageStore.Matrix(ptr, m_width, m_height);

            if (G != null)
                G.Clear(BackColor);
            Refresh();
        }
        /// <summary>
        /// خودکار آزاد سازی حافظه تصویر
        /// </summary>
        public Image PictureAutoDispose
        {
            set
            {
                // Dimensions are read up front, 0 for null, for the size comparison below.
                int newWidth = value != null ? value.Width : 0;
                int newHeight = value != null ? value.Height : 0;

                // Same flow as SetMatrix, but converts with LoadBitmapToRGBDispose_bmp; a
                // non-Bitmap image throws on the cast.
                if (matrix != null && !matrix.IsDispose() && value != null)
                {

                    int _Height = matrix.Height;
                    int _width = matrix.Width;
                    matrix.Dispose();
                    matrix = null;

                    matrix = ImageConvertor.LoadBitmapToRGBDispose_bmp((Bitmap)value);
                    if (_width != newWidth || _Height != newHeight)
                    {
                        if (G != null)
                            G.Clear(BackColor);
                        Refresh();
                    }
                    else
                        Render();
                    return;

                }


                if (matrix != null && !matrix.IsDispose())
                {
                    matrix.Dispose();
                    matrix = null;
                }


                if (value != null)
                {

                    matrix = ImageConvertor.LoadBitmapToRGBDispose_bmp((Bitmap)value);
                }
                if (G != null)
                    G.Clear(BackColor);
                Refresh();
            }
        }

        /// <summary>
        /// تعیین نمایشگر تصویر
        /// </summary>
        public Image Picture
        {

            // Same flow as PictureAutoDispose but converts with LoadBitmapToRGB; setting null
            // frees the matrix and clears the view.
            set
            {

                if (matrix != null && !matrix.IsDispose() && value != null)
                {

                    int _Height = matrix.Height;
                    int _width = matrix.Width;
                    matrix.Dispose();
                    matrix = null;

                    matrix = ImageConvertor.LoadBitmapToRGB((Bitmap)value);
                    if (_width != value.Width || _Height != value.Height)
                    {
                        if (G != null)
                            G.Clear(BackColor);
                        Refresh();
                    }
                    else
                        Render();
                    return;

                }


                if (matrix != null && !matrix.IsDispose())
                {
                    matrix.Dispose();
                    matrix = null;
                }


                if (value != null)
                {

                    matrix = ImageConvertor.LoadBitmapToRGB((Bitmap)value);
                }
                if (G != null)
                    G.Clear(BackColor);
                Refresh();
            }
        }

        /// <summary>
        /// Decides which scrollbars are shown, sets their ranges, and lays them out along the right
        /// and bottom edges.
        /// </summary>
        void RefreshScroll()
        {
            bool IsScrollHeight = false;
            bool IsScrollWidth = false;
            bool IsSHeight = false;
            bool IsSWidth = false;
            bool IsScrollV = false;
            bool IsScrollH = false;

            if (matrix == null || matrix.IsDispose())
            {
                vScrollBar1.Visible = false;
                hScrollBar1.Visible = false;
                button1.Visible = false;
                return;
            }
            // How far the zoomed image exceeds the client area with no scrollbars: a
            // 1000-pixel-high image at zoom 0.5 in a 400-pixel client gives 100.
            int ChangelimitHeight = (int)(matrix.Height * m_zoom) - ClientSize.Height;
            int ChangelimitWidth = (int)(matrix.Width * m_zoom) - ClientSize.Width;


            ChangelimitHeight = (int )Math.Truncate( (double)(ChangelimitHeight / StepScroll));
            ChangelimitWidth = (int )Math.Truncate( (double)(ChangelimitWidth / StepScroll));



            // The same overflow when the other scrollbar takes its space: with a 17-pixel bar the
            // example above gives 117.
            int ChangelimitHeightN = (int)(matrix.Height * m_zoom) - (ClientSize.Height - hScrollBar1.Height);
            int ChangelimitWidthN = (int)(matrix.Width * m_zoom) - (ClientSize.Width - vScrollBar1.Width);

            ChangelimitHeightN = (int )Math.Truncate( (double)(ChangelimitHeightN / StepScroll));
            ChangelimitWidthN = (int )Math.Truncate( (double)(ChangelimitWidthN / StepScroll));

            if (ChangelimitHeight >= StepScroll)
                IsScrollHeight = true;
            if (ChangelimitWidth >= StepScroll)
                IsScrollWidth = true;

            if (ChangelimitHeightN >= StepScroll)
                IsSHeight = true;
            if (ChangelimitWidthN >= StepScroll)
                IsSWidth = true;


            // The N limits are never smaller than the plain ones, so all four clauses mean both
            // axes still overflow once the other bar's space is taken; both bars are then shown
            // and the N limits are used.
            if ((IsScrollHeight && IsScrollWidth) || (IsScrollHeight && IsSWidth) || (IsSHeight && IsScrollWidth) || (IsSHeight && IsSWidth))
            {
                IsScrollV = true;
                IsScrollH = true;
                ChangelimitHeight = ChangelimitHeightN;
                ChangelimitWidth = ChangelimitWidthN;

            }
            else if (IsScrollHeight && IsSWidth == false)
            {
                IsScrollV = true;
                IsScrollH = false;
                ChangelimitWidth = ChangelimitWidthN;

            }
            else if (IsScrollWidth && IsSHeight == false)
            {
                IsScrollV = false;
                IsScrollH = true;
                ChangelimitHeight = ChangelimitHeightN;

            }
            else
            {
                IsScrollV = false;
                IsScrollH = false;
            }

            // Each maximum is the overflow plus LargeChange, because a WinForms scrollbar only
            // reaches Maximum minus LargeChange plus one. The old Value is rescaled in proportion:
            // old Maximum 110, Value 55 and new Maximum 220 give 110.
            int oldMaximum = 0;
            if (IsScrollV)
            {
                oldMaximum = vScrollBar1.Maximum;
                vScrollBar1.Maximum = ChangelimitHeight;
                vScrollBar1.SmallChange = ChangelimitHeight / 50;
                vScrollBar1.LargeChange = ChangelimitHeight / 10;
                vScrollBar1.Maximum = vScrollBar1.Maximum + vScrollBar1.LargeChange;
                // Prevents a division by zero the first time a bar gets a range.
                if (oldMaximum == 0)
                    oldMaximum = 1;
                int vscr = (vScrollBar1.Maximum * vScrollBar1.Value) / oldMaximum;
                if (vscr > 0)
                    vScrollBar1.Value = vscr;


            }


            if (IsScrollH)
            {
                oldMaximum = hScrollBar1.Maximum;
                hScrollBar1.Maximum = ChangelimitWidth;
                hScrollBar1.SmallChange = ChangelimitWidth / 50;
                hScrollBar1.LargeChange = ChangelimitWidth / 10;
                hScrollBar1.Maximum = hScrollBar1.Maximum + hScrollBar1.LargeChange;
                if (oldMaximum == 0)
                    oldMaximum = 1;
                int hscr = ((hScrollBar1.Maximum) * hScrollBar1.Value) / oldMaximum;
                if (hscr > 0)
                    hScrollBar1.Value = hscr;

            }

            // With both bars, button1 fills the square corner between them.
            if (IsScrollV)
            {
                if (IsScrollH)
                {
                    vScrollBar1.Location = new Point(ClientSize.Width - vScrollBar1.Width, 0);
                    vScrollBar1.Height = ClientSize.Height - hScrollBar1.Height;

                    vScrollBar1.Visible = true;
                    hScrollBar1.Location = new Point(0, ClientSize.Height - hScrollBar1.Height);
                    hScrollBar1.Width = ClientSize.Width - vScrollBar1.Width;

                    hScrollBar1.Visible = true;
                    button1.Location = new Point(hScrollBar1.Width, vScrollBar1.Height);
                    button1.Size = new Size(hScrollBar1.Height, vScrollBar1.Width);
                    button1.Visible = true;
                }
                else
                {

                    // A vertical bar alone spans the full height, and the hidden horizontal bar is
                    // reset to 0 so Rendere does not offset the image.
                    vScrollBar1.Location = new Point(ClientSize.Width - vScrollBar1.Width, 0);
                    vScrollBar1.Height = ClientSize.Height;
                    vScrollBar1.Visible = true;
                    hScrollBar1.Visible = false;
                    hScrollBar1.Value = 0;
                    button1.Visible = false;
                }

            }
            else if (IsScrollH)
            {
                hScrollBar1.Location = new Point(0, ClientSize.Height - hScrollBar1.Height);
                hScrollBar1.Width = ClientSize.Width;
                hScrollBar1.Visible = true;

                vScrollBar1.Visible = false;
                vScrollBar1.Value = 0;
                button1.Visible = false;

            }
            else
            {
                hScrollBar1.Visible = false;
                vScrollBar1.Visible = false;
                button1.Visible = false;
                // Resetting the values is wrapped so any exception from the scrollbars is ignored.
                try
                {
                    hScrollBar1.Value = 0;
                    vScrollBar1.Value = 0;
                }
                catch
                { }
            }
        }

        /// <summary>
        /// گرفتن تصویر نمایشگر
        /// </summary>
        /// <returns></returns>
        public Bitmap GetViewerImage()
        {
            // Builds a full-size copy of the image with overlays at zoom 1, independent of zoom
            // and scrolling; the caller owns the returned Bitmap, and null means no image is
            // loaded.
            if (matrix != null && !matrix.IsDispose())
            {
                Bitmap Bit = ImageStore.ImageConvertor.GetImage(matrix);

                Graphics g = Graphics.FromImage(Bit);
                if (ImageQuelity)
                {
                    g.PixelOffsetMode = PixelOffsetMode.Half;
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                }
                else
                {
                    g.PixelOffsetMode = PixelOffsetMode.Default;
                    g.SmoothingMode = SmoothingMode.Default;
                }
                // Overlays are drawn over the whole image with zoom 1 and origin (0,0), matching
                // image coordinates one to one.
                Library.Refresh(g, new Rectangle (0,0,Bit.Width,Bit.Height ), 1, new Point (0,0));
                g.Dispose();
                return Bit;
            }
            return null;
        }

        /// <summary>
        /// ذخیره سازی تصویر
        /// </summary>
        /// <param name="path">مسیر فایل</param>
        public void ExportImage(string path)
        {

            // Format follows the extension without case: .jpg is JPEG, .png is PNG, and anything
            // else, .jpeg included, is saved as BMP.
            Bitmap B = GetViewerImage();

            if (B != null)
            {
                System.Drawing.Imaging.ImageFormat F = System.Drawing.Imaging.ImageFormat.Bmp;


                if (Path.GetExtension(path).ToLower() == ".jpg")
                    F = System.Drawing.Imaging.ImageFormat.Jpeg;
                else
                    if (Path.GetExtension(path).ToLower() == ".png")
                        F = System.Drawing.Imaging.ImageFormat.Png;
                // A failed save shows a message box instead of throwing, and the bitmap is freed
                // in both cases.
                try
                {
                    B.Save(path, F);
                }
                catch
                {
                    MessageBox.Show("Error in save image");
                }
                B.Dispose();
            }
        }

        public void ExportImage()
        {
            // Asks the user for a file and passes the chosen name to the overload above.
            SaveFileDialog SF = new SaveFileDialog();
            SF.Filter = "Bitmap Files(*.bmp)|*.bmp|Jpeg Files(*.jpg)|*.jpg|Png Files(*.png)|*.png";
            if (SF.ShowDialog() == DialogResult.OK)
            {
                ExportImage(SF.FileName);
            }



        }

        public void ScrollHReset()
        {
            hScrollBar1.Value = 0;
            Rendere(hScrollBar1.Value, vScrollBar1.Value);
        }
        /// <summary>
        /// Percent is a fraction of the scrollable range and moves relative to the current
        /// position: range 200 and Percent 0.25 move by 50.
        /// </summary>
        public void ScrollHMove(double Percent)
        {
            double range = hScrollBar1.Maximum - hScrollBar1.LargeChange;
            int x = (int)(range * Percent);
            ScrollHMove(x);
        }

        public void ScrollHMove(int x)
        {
            // Keeps the new value between Minimum and Maximum minus LargeChange, then renders at
            // once without RefreshScroll.
            if (hScrollBar1.Value + x > hScrollBar1.Maximum - hScrollBar1.LargeChange)
            {
                hScrollBar1.Value = hScrollBar1.Maximum - hScrollBar1.LargeChange;
            }
            else
                if (hScrollBar1.Value + x < hScrollBar1.Minimum)
                {
                    hScrollBar1.Value = hScrollBar1.Minimum;

                }
                else
                {
                    hScrollBar1.Value += x;
                }
            Rendere(hScrollBar1.Value, vScrollBar1.Value);
        }
        /// <summary>
        /// Fits the image height to the control height less a visible horizontal bar: 500 pixels
        /// for a 1000-pixel image gives zoom 0.5.
        /// </summary>
        public void Zoom_StretchHieght()
        {
            if (matrix != null && !matrix.IsDispose())
            {
                double PHeight = matrix.Height;
                double height = Height;
                if (hScrollBar1.Visible)
                    height -= hScrollBar1.Height;

                Zoom = height / PHeight;

            }
        }

        /// <summary>
        /// Zoom comes from a caller-given width rather than the image width, less a visible
        /// vertical bar.
        /// </summary>
        public void Zoom_StretchWidth(int CustomWidth)
        {
            double PWidth = CustomWidth;
            double width = Width;
            if (vScrollBar1.Visible)
                width -= vScrollBar1.Width;
            Zoom = width / PWidth;
        }
        /// <summary>
        /// نمایشگر را تمیز میکند
        /// </summary>
        public void ClearScreen()
        {
            // Paints the background into the buffer and copies it to the screen; errors from the
            // copy are ignored.
            if (G != null)
            {
                G.Clear(BackColor);
                try
                {
                    G_Viewer.DrawImage(bitmap, 0, 0);
                }
                catch
                { }
            }
        }
        /// <summary>
        /// نمایشگر را نمایش می دهد
        /// </summary>
        public void Render()
        {
            Rendere(hScrollBar1.Value, vScrollBar1.Value);
        }
        /// <summary>
        /// بروز رسانی خطوط
        /// </summary>
        public void RenderLinesOnly()
        {
            // Draws only the Lines overlays straight onto the control with the last rect, zoom and
            // start point, without recomposing the buffer.
            if (Library != null)
            {
                for (int i = 0; i < Library.Lines.Count; i++)
                {
                    Library.Lines[i].Refresh(G_Viewer, rect, m_zoom, m_StartPoint);
                }
            }
        }

        /// <summary>
        /// he and ve are horizontal and vertical scroll positions in zoomed screen pixels.
        /// </summary>
        void Rendere(int he, int ve)
        {
            if (matrix == null || matrix.IsDispose())
            {
                ClearScreen();
                return;
            }

            int sx, sy, pw, ph, width, height;

            width = ClientSize.Width;
            height = ClientSize.Height;
            ph = height;
            pw = width;

            // pw and ph start as the drawable area left after visible scrollbars.
            if (hScrollBar1.Visible)
            {
                ph = ClientSize.Height - hScrollBar1.Height;
                height = ph;
            }
            if (vScrollBar1.Visible)
            {
                pw = ClientSize.Width - vScrollBar1.Width;
                width = pw;
            }

            // With a horizontal bar, visible columns start at he/zoom: he 200 at zoom 2 starts at
            // column 100, and a 300-pixel width shows 150 columns; without it the whole width is
            // drawn at its zoomed size.
            if (hScrollBar1.Visible)
            {
                height = ph;
                rect.X = (int)(he / m_zoom);
                rect.Width = (int)(width / m_zoom);
            }
            else
            {
                rect.X = 0;
                rect.Width = matrix.Width;
                pw = (int)(matrix.Width * m_zoom);
            }
            if (vScrollBar1.Visible)
            {

                rect.Y = (int)(ve / m_zoom);
                rect.Height = (int)(height / m_zoom);
            }
            else
            {
                rect.Y = 0;
                rect.Height = matrix.Height;
                ph = (int)(matrix.Height * m_zoom);
            }

            // Centers an image smaller than the area: area 400 and drawn width 300 give an offset
            // of 50; when scrolled, pw equals width and the offset is 0.
            sx = (width - pw) / 2;
            sy = (height - ph) / 2;

            if (matrix != null)
            {
                try
                {
                    // If cutting or converting throws, the buffer keeps its previous content and
                    // the overlays are still drawn over it.
                    ImageStore.Matrix PixelMap = ImageCut.Cut(matrix, rect.Left, rect.Top, rect.Right, rect.Bottom);
                    Bitmap b = ImageConvertor.GetImage(PixelMap);

                    G.Clear(BackColor);
                    G.DrawImage(b, new Rectangle(sx, sy, pw, ph), new
                        Rectangle(0, 0, b.Width, b.Height), GraphicsUnit.Pixel);

                    b.Dispose();
                    PixelMap.Dispose();
                }
                catch { }

            }


            // rect and m_StartPoint now match the frame on screen, which the mouse handlers rely
            // on.
            movemouse = true;
            m_StartPoint.X = sx;
            m_StartPoint.Y = sy;

            if (Library != null)
            {
                // Overlays are drawn after the image so they sit on top of it.
                Library.Refresh(G, rect, m_zoom, m_StartPoint);

            }


            try
            {
                G_Viewer.DrawImage(bitmap, 0, 0);
            }
            catch
            { }
        }



        /// <summary>
        /// Replaces the Control refresh: scrollbars must be recomputed first, because Rendere reads
        /// their visibility.
        /// </summary>
        public override void Refresh()
        {

            RefreshScroll();
            Render();
        }



        /// <summary>
        /// Rebuilds the buffer at no less than 1x1, since Bitmap rejects a zero size, and recreates
        /// G_Viewer for the resized control.
        /// </summary>
        private void Viewer_Resize(object sender, EventArgs e)
        {
            if (G != null)
                G.Dispose();
            if (bitmap != null)
                bitmap.Dispose();
            bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
            G = Graphics.FromImage(bitmap);
            G.Clear(BackColor);
            if (G_Viewer != null)
                G_Viewer.Dispose();
            G_Viewer = this.CreateGraphics();
            RefreshScroll();
            Render();
        }

        /// <summary>
        /// Uses e.NewValue because during the Scroll event the scrollbar's Value has not yet been
        /// updated.
        /// </summary>
        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            Rendere(hScrollBar1.Value, e.NewValue);
        }

        private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            Rendere(e.NewValue, vScrollBar1.Value);
        }

        /// <summary>
        /// Each paint recomposes the whole frame and draws through G_Viewer rather than e.Graphics.
        /// </summary>
        private void Viewer_Paint(object sender, PaintEventArgs e)
        {
            Render();
        }

        private void Viewer_MouseMove(object sender, MouseEventArgs e)
        {

            movemouse = true;


            if (realMouseMove != null)
            {
                // Control to image position: e.X 150, start 50, zoom 2 and rect.Left 100 give
                // (150-50)/2+100 = 150.
                realMouseMove(e.X, e.Y, (int)((e.X - m_StartPoint.X) / m_zoom) + rect.Left, (int)((e.Y - m_StartPoint.Y) / m_zoom) + rect.Top, e.Button);
            }

        }
        public void SetDefaultCursor()
        {
            Cursor = Cursors.Default;
        }


        /// <summary>
        /// A request for the default cursor is refused with false unless movemouse was set since
        /// the last change; any other cursor is always applied, and each success clears the flag.
        /// </summary>
        public bool ChangeCursor(Cursor cur)
        {

            if (!movemouse && cur == Cursors.Default)
                return false;
            movemouse = false;

            Cursor = cur;

            return true;
        }

        private void Viewer_Load(object sender, EventArgs e)
        {
        }

        private void Viewer_MouseUp(object sender, MouseEventArgs e)
        {
            if (realMouseUp != null)
            {
                realMouseUp(e.X, e.Y, (int)((e.X - m_StartPoint.X) / m_zoom) + rect.Left, (int)((e.Y - m_StartPoint.Y) / m_zoom) + rect.Top, e.Button);
            }

        }

        private void Viewer_MouseDown(object sender, MouseEventArgs e)
        {
            if (realMouseDown != null)
            {
                realMouseDown(e.X, e.Y, (int)((e.X - m_StartPoint.X) / m_zoom) + rect.Left, (int)((e.Y - m_StartPoint.Y) / m_zoom) + rect.Top, e.Button);
            }

        }

        private void Viewer_RightToLeftChanged(object sender, EventArgs e)
        {
            // Any change to RightToLeft is set back to No.
            RightToLeft = RightToLeft.No;
        }
    }
}
