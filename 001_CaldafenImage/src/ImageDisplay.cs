using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    /// <summary>
    /// The zoom of ImageDisplay over the fitted image; each step doubles it.
    /// </summary>
    public enum MagnificationRatio
    {
        x1 = 1,
        x2 = 2,
        x4 = 4,
        x8 = 8,
    }

    /// <summary>
    /// What the mouse does on ImageDisplay.
    /// </summary>
    public enum MouseMode
    {
        /// <summary>Reports the pixel under the mouse.</summary>
        PointIntensity,
        /// <summary>Drags the zoomed image.</summary>
        Move,
    }

    /// <summary>
    /// Shows a grey image through a colour table, zoomed, with optional cross-hairs; in Move mode
    /// a drag pans it.
    /// </summary>
    public class ImageDisplay : ImageBox
    {
        MagnificationRatio magnification_ = MagnificationRatio.x1;

        MouseMode mouseAction_ = MouseMode.PointIntensity;

        bool showCrossHairs_;

        Point mouse_ = new Point(-1, -1);

        // Where a pan drag started, and the offset then.
        Point dragStart_;

        Point dragOffset_;

        public ImageDisplay()
        {
            BorderStyle = BorderStyle.None;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleImage BaseImage
        {
            get { return Image; }
            [param: In]set { Image = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color[] BaseColorTable
        {
            get { return Table; }
            [param: In]set { Table = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RangeD BaseIntensityThresholds
        {
            get { return IntensityThresholds; }
            [param: In]set { IntensityThresholds = value; }
        }

        public MagnificationRatio Magnification
        {
            get { return magnification_; }
            [param: In]set
            {
                magnification_ = value;
                Zoom = (int)value;
            }
        }

        public MouseMode MouseAction
        {
            get { return mouseAction_; }
            [param: In]set { mouseAction_ = value; }
        }

        public bool ShowCrossHairs
        {
            get { return showCrossHairs_; }
            [param: In]set { showCrossHairs_ = value; Invalidate(); }
        }

        /// <summary>
        /// The whole image, one bitmap pixel per image pixel, through the colour table.
        /// </summary>
        public Bitmap MakeSourceSizeBitmap()
        {
            return ColorTable.MakeBitmap(Image, Table, IntensityThresholds);
        }

        /// <summary>
        /// What the control shows now.
        /// </summary>
        public Bitmap MakeDisplayBitmap()
        {
            return MakeViewBitmap();
        }

        protected override void PaintView([In] Graphics g)
        {
            base.PaintView(g);
            if (showCrossHairs_ && mouse_.X >= 0)
            {
                g.DrawLine(Pens.White, 0, mouse_.Y, ClientSize.Width, mouse_.Y);
                g.DrawLine(Pens.White, mouse_.X, 0, mouse_.X, ClientSize.Height);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            dragStart_ = e.Location;
            dragOffset_ = Offset;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            mouse_ = e.Location;
            if (showCrossHairs_)
                Invalidate();

            if (mouseAction_ == MouseMode.Move)
            {
                if (e.Button == MouseButtons.Left)
                    Offset = new Point(dragOffset_.X + e.X - dragStart_.X, dragOffset_.Y + e.Y - dragStart_.Y);
                return;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouse_ = new Point(-1, -1);
            Invalidate();
        }
    }
}
