// STAND-IN: the real ImageDisplay3D draws the image as a 3D surface through DirectX, a renderer
// that can't be had here. This stand-in keeps the members that ViewPort and ImageViewer3D call:
// it paints the colours it was given flat, with the map's two rotation angles, eye Z and FOV
// written in a corner, so that a change made in ViewPort shows. Heights are not drawn.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    public class ImageDisplay3D : UserControl
    {
        /// <summary>
        /// The normalised height axis of the plot.
        /// </summary>
        public static readonly RangeD zRange = new RangeD(0, 1);

        Bitmap colors_;

        Environment3DMap map_;

        public ImageDisplay3D()
        {
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        public bool IsInitialized
        {
            get { return true; }
        }

        public int GetInitializationError()
        {
            return 0;
        }

        public void SetImage([In] SimpleImage image, [In] RangeD zThresholds, [In] ColorMapType colorMap)
        {
            SetImage(image, zThresholds, ColorTable.Make(colorMap), image, zThresholds);
        }

        public void SetImage([In] Bitmap bmp, [In] Range zThresholds)
        {
            colors_ = new Bitmap(bmp);
        }

        public void SetImage([In] SimpleImage colorImage, [In] RangeD colorThresholds, [In] Color[] colorTable,
            [In] SimpleImage zImage, [In] RangeD zThresholds)
        {
            colors_ = ColorTable.MakeBitmap(colorImage, colorTable, colorThresholds);
        }

        public void SetImage([In] Bitmap colorBmp, [In] SimpleImage zImage, [In] RangeD zThresholds)
        {
            colors_ = new Bitmap(colorBmp);
        }

        public void DrawImage([In] Environment3DMap map)
        {
            map_ = map;
            Invalidate();
        }

        /// <summary>
        /// What the control paints, at its size.
        /// </summary>
        public Bitmap Draw2Bitmap()
        {
            Bitmap bmp = new Bitmap(Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1));
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor);
                PaintView(g);
            }
            return bmp;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            PaintView(e.Graphics);
        }

        void PaintView(Graphics g)
        {
            if (colors_ != null)
            {
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(colors_, ClientRectangle);
            }

            if (map_ != null)
            {
                string text = string.Format("X axis {0:F0}°, Y axis {1:F0}°, Eye Z {2:F0}, FOV {3:F1}°",
                    map_.RotationAngleForXAxis, map_.RotationAngleForYAxis, map_.EyeZPos, map_.FovYAngle);
                g.DrawString(text, Font, Brushes.White, 2, 2);
            }
        }
    }
}
