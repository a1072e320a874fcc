using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    /// <summary>
    /// The source pixel under the mouse and its value.
    /// </summary>
    public delegate void PointIntensityEventHandler(Point sourceIndex, double intensity);

    /// <summary>
    /// Shows either a grey image through its intensity thresholds or an array of colours, scaled
    /// to fit the control with its aspect kept.
    /// </summary>
    public class ImageBox : UserControl
    {
        SimpleImage image_;

        Color[] imageColor_;

        Size imageColorSize_;

        RangeD intensityThresholds_ = new RangeD(0, 255);

        Color[] table_ = ColorTable.Make(ColorMapType.gray);

        double zoom_ = 1;

        // Where the image's top-left corner is drawn, in control pixels.
        Point offset_;

        public event PointIntensityEventHandler OnPointIntensity;

        public ImageBox()
        {
            DoubleBuffered = true;
            BorderStyle = BorderStyle.FixedSingle;
        }

        /// <summary>
        /// The grey image; while it is set it is shown instead of the colours.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleImage Image
        {
            get { return image_; }
            [param: In]set { image_ = value; Offset = offset_; }
        }

        /// <summary>
        /// The colours, row-major over ImageColorSize. Edited in place, then Invalidate.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color[] ImageColor
        {
            get { return imageColor_; }
            [param: In]set { imageColor_ = value; Invalidate(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size ImageColorSize
        {
            get { return imageColorSize_; }
            [param: In]set { imageColorSize_ = value; Invalidate(); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RangeD IntensityThresholds
        {
            get { return intensityThresholds_; }
            [param: In]set { intensityThresholds_ = value; Invalidate(); }
        }

        /// <summary>
        /// The colours the grey image is shown through.
        /// </summary>
        protected Color[] Table
        {
            get { return table_; }
            [param: In]set { table_ = value; Invalidate(); }
        }

        /// <summary>
        /// The scale over the one that fits the image into the control.
        /// </summary>
        protected double Zoom
        {
            get { return zoom_; }
            [param: In]set { zoom_ = value; Offset = offset_; }
        }

        /// <summary>
        /// Where the image's top-left corner is drawn, kept so that a zoomed image covers the
        /// control.
        /// </summary>
        protected Point Offset
        {
            get { return offset_; }
            [param: In]set
            {
                Size size = SourceSize;
                double scale = DisplayScale;
                offset_ = new Point(LimitOffset(value.X, ClientSize.Width - (int)(size.Width * scale)),
                    LimitOffset(value.Y, ClientSize.Height - (int)(size.Height * scale)));
                Invalidate();
            }
        }

        static int LimitOffset(int offset, int lowest)
        {
            return lowest >= 0 ? 0 : Math.Min(Math.Max(offset, lowest), 0);
        }

        /// <summary>
        /// Takes the bitmap's pixels as the colours.
        /// </summary>
        public void SetBitmap([In] Bitmap bmp)
        {
            imageColorSize_ = bmp.Size;
            ImageColor = ColorTable.GetColors(bmp);
        }

        /// <summary>
        /// What is shown, at the given size.
        /// </summary>
        public Bitmap MakeBitmap([In] Size pixelSize)
        {
            Bitmap bmp = new Bitmap(pixelSize.Width, pixelSize.Height);
            using (Bitmap source = MakeSourceBitmap())
            using (Graphics g = Graphics.FromImage(bmp))
            {
                if (source != null)
                    DrawScaled(g, source, new Rectangle(Point.Empty, pixelSize));
            }
            return bmp;
        }

        Bitmap MakeSourceBitmap()
        {
            if (image_ != null)
                return ColorTable.MakeBitmap(image_, table_, intensityThresholds_);
            if (imageColor_ != null)
                return ColorTable.MakeBitmap(imageColor_, imageColorSize_);
            return null;
        }

        Size SourceSize
        {
            get { return image_ != null ? image_.PixelSize : imageColorSize_; }
        }

        // The scale that fits the source into the client, aspect kept, times the zoom.
        double DisplayScale
        {
            get
            {
                Size size = SourceSize;
                if (size.IsEmpty)
                    return zoom_;
                return zoom_ * Math.Min(ClientSize.Width / (double)size.Width, ClientSize.Height / (double)size.Height);
            }
        }

        /// <summary>
        /// The source pixel under a control point, or -1, -1 outside the image.
        /// </summary>
        protected Point ToSource([In] Point location)
        {
            Size size = SourceSize;
            double scale = DisplayScale;
            Point source = new Point((int)Math.Floor((location.X - offset_.X) / scale), (int)Math.Floor((location.Y - offset_.Y) / scale));
            if (source.X < 0 || source.Y < 0 || source.X >= size.Width || source.Y >= size.Height)
                return new Point(-1, -1);
            return source;
        }

        /// <summary>
        /// What the control shows, at its size.
        /// </summary>
        protected Bitmap MakeViewBitmap()
        {
            Bitmap bmp = new Bitmap(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor == Color.Transparent ? SystemColors.Control : BackColor);
                PaintView(g);
            }
            return bmp;
        }

        protected virtual void PaintView([In] Graphics g)
        {
            using (Bitmap source = MakeSourceBitmap())
            {
                if (source == null)
                    return;
                double scale = DisplayScale;
                DrawScaled(g, source, new Rectangle(offset_.X, offset_.Y,
                    (int)(source.Width * scale), (int)(source.Height * scale)));
            }
        }

        static void DrawScaled(Graphics g, Bitmap source, Rectangle destination)
        {
            g.InterpolationMode = InterpolationMode.NearestNeighbor;
            g.PixelOffsetMode = PixelOffsetMode.Half;
            g.DrawImage(source, destination);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintView(e.Graphics);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Offset = offset_;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (image_ == null && imageColor_ == null)
                return;

            Point source = ToSource(e.Location);
            if (source.X < 0)
                return;

            int index = source.Y * SourceSize.Width + source.X;
            double intensity;
            if (image_ != null)
            {
                intensity = image_.Data[index];
            }
            else
            {
                Color color = imageColor_[index];
                intensity = Math.Max(color.R, Math.Max(color.G, color.B));
            }
            PointIntensityEventHandler handler = OnPointIntensity;
            if (handler != null)
                handler(source, intensity);
        }
    }
}
