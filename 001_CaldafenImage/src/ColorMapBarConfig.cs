/*
 * Stores a color map and an alpha value, and repairs invalid settings on request. Neither
 * constructor validates, so callers rely on Fix to reset an undefined color map to gray and an
 * out-of-range alpha to the default.
 */
using System;
using System.Runtime.InteropServices;
using Caldafen.Common;
namespace Caldafen.Image
{
    public class ColorMapBarConfig
    {
        public static readonly RangeD alphaRange;

        ColorMapType colorMap_ ;

        double alpha_ ;

        public ColorMapBarConfig()
        {
            colorMap_ = ColorMapType.gray;
            alpha_ = Default.alpha;
        }

        public ColorMapBarConfig([In] ColorMapType colorMap, [In] double alpha)
        {
            colorMap_ = colorMap;
            alpha_ = alpha;
        }

        public ColorMapType ColorMap
        {
            get { return colorMap_; }
            [param: In]set { colorMap_ = value; }
        }

        public double Alpha
        {
            get { return alpha_; }
            [param: In]set { alpha_ = value; }
        }

        public void Fix()
        {
            // The cast lets a value outside ColorMapType's defined members, such as one cast from
            // an arbitrary int, be detected and replaced.
            if(!General.IsEnumMember(typeof(ColorMapType), (int)colorMap_))
            {
                colorMap_ = ColorMapType.gray;
            }

            RangeD range = alphaRange;
            if(!range.Contains(alpha_))
            {
                alpha_ = Default.alpha;
            }
        }

        private abstract class Default
        {
            public const ColorMapType colorMap = ColorMapType.gray;

            public static readonly double alpha;

            /// <summary>
            /// Reading alphaRange here runs the outer static constructor first if needed, so the
            /// default alpha is always the Upper of RangeD(0, 100).
            /// </summary>
            static Default()
            {
                RangeD range = ColorMapBarConfig.alphaRange;
                alpha = range.Upper;
            }
        }

        static ColorMapBarConfig()
        {
            var rangeD = new RangeD(0, 100);
            alphaRange = rangeD;
        }
    }
}
