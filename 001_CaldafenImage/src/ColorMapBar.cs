using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    public delegate void ColorMapBarChangedEventHandler(Color[] colorTable, RangeD intensityThresholds, double alpha);

    /// <summary>
    /// A value scale drawn through a colour map, whose thresholds the user drags and whose colour
    /// map is chosen from its context menu. With auto-enhancement, the scale follows the range of
    /// the source image.
    /// </summary>
    public class ColorMapBar : LutBar
    {
        /// <summary>
        /// The thresholds' range on a normalised scale, as for a binary image.
        /// </summary>
        public static readonly RangeD thresholdRange = new RangeD(0, 1);

        ColorMapType colorMap_ = ColorMapType.gray;

        double alpha_ = ColorMapBarConfig.alphaRange.Upper;

        bool isAlpha_;

        bool isAutoEnhancement_ = true;

        public event ColorMapBarChangedEventHandler OnColorMapBarChanged;

        public ColorMapBar()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (ColorMapType colorMap in Enum.GetValues(typeof(ColorMapType)))
            {
                ColorMapType chosen = colorMap;
                menu.Items.Add(colorMap.ToString(), null, delegate { ColorMap = chosen; });
            }
            ContextMenuStrip = menu;
        }

        public ColorMapType ColorMap
        {
            get { return colorMap_; }
            [param: In]set
            {
                colorMap_ = value;
                Table = ColorTable.Make(value);
                RaiseChanged();
            }
        }

        /// <summary>
        /// Whether the alpha of the settings is handed on; otherwise the colours are opaque.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAlpha
        {
            get { return isAlpha_; }
            [param: In]set { isAlpha_ = value; }
        }

        /// <summary>
        /// Whether a new source image sets the limits to its smallest and largest value.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsAutoEnhancement
        {
            get { return isAutoEnhancement_; }
            [param: In]set { isAutoEnhancement_ = value; }
        }

        /// <summary>
        /// The image the scale describes; setting it raises OnColorMapBarChanged.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SimpleImage SourceImage
        {
            [param: In]set
            {
                if (!isAutoEnhancement_)
                {
                    RaiseChanged();
                    return;
                }
                RangeD range = General.GetMinAndMaxValues(value.Data);
                if (range.Difference == 0)
                    range.Upper = range.Lower + 1;
                Limits = range;
            }
        }

        /// <summary>
        /// Takes the colour map and alpha of the settings; null keeps those the bar has.
        /// </summary>
        public void Initialize([In] ColorMapBarConfig config)
        {
            if (config == null)
                return;
            alpha_ = config.Alpha;
            ColorMap = config.ColorMap;
        }

        /// <summary>
        /// The bar's settings, to be kept.
        /// </summary>
        public ColorMapBarConfig Terminate()
        {
            return new ColorMapBarConfig(colorMap_, alpha_);
        }

        protected override void RaiseChanged()
        {
            base.RaiseChanged();
            ColorMapBarChangedEventHandler handler = OnColorMapBarChanged;
            if (handler != null)
                handler(Table, IntensityThresholds, isAlpha_ ? alpha_ : ColorMapBarConfig.alphaRange.Upper);
        }
    }
}
