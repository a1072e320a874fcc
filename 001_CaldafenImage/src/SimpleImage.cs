using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Caldafen.Image
{
    /// <summary>
    /// A grey image of doubles, row-major: the pixel (x, y) is Data[y * Width + x].
    /// </summary>
    public class SimpleImage
    {
        Size pixelSize_;

        double[] data_;

        public SimpleImage([In] Size pixelSize)
        {
            pixelSize_ = pixelSize;
            data_ = new double[pixelSize.Width * pixelSize.Height];
        }

        public Size PixelSize
        {
            get { return pixelSize_; }
        }

        public double[] Data
        {
            get { return data_; }
        }
    }
}
