using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Caldafen.Common;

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

        /// <summary>
        /// A new image rescaled linearly so that its smallest value is 0 and its largest 1; a flat
        /// image gives 0.
        /// </summary>
        public SimpleImage NormalizeIntensity()
        {
            RangeD range = General.GetMinAndMaxValues(data_);
            SimpleImage image = new SimpleImage(pixelSize_);
            for (int i = 0; i < data_.Length; ++i)
                image.data_[i] = range.Difference == 0 ? 0 : (data_[i] - range.Lower) / range.Difference;
            return image;
        }
    }
}
