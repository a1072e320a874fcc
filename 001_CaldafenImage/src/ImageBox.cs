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

        static readonly Color[] grayTable = ColorTable.Make(ColorMapType.gray);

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
            [param: In]set { image_ = value; Invalidate(); }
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
                return ColorTable.MakeBitmap(image_, grayTable, intensityThresholds_);
            if (imageColor_ != null)
                return ColorTable.MakeBitmap(imageColor_, imageColorSize_);
            return null;
        }

        Size SourceSize
        {
            get { return image_ != null ? image_.PixelSize : imageColorSize_; }
        }

        // The scale that fits the source into the client, aspect kept.
        double DisplayScale
        {
            get
            {
                Size size = SourceSize;
                return Math.Min(ClientSize.Width / (double)size.Width, ClientSize.Height / (double)size.Height);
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
            using (Bitmap source = MakeSourceBitmap())
            {
                if (source == null)
                    return;
                double scale = DisplayScale;
                DrawScaled(e.Graphics, source, new Rectangle(0, 0,
                    (int)(source.Width * scale), (int)(source.Height * scale)));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (image_ == null && imageColor_ == null)
                return;

            Size size = SourceSize;
            double scale = DisplayScale;
            Point source = new Point((int)(e.X / scale), (int)(e.Y / scale));
            if (source.X < 0 || source.Y < 0 || source.X >= size.Width || source.Y >= size.Height)
                return;

            int index = source.Y * size.Width + source.X;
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
