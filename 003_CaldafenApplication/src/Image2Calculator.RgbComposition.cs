/*
 * Builds and edits the RGB composite held by imbRgbComposition. Each of the three Set items maps
 * the current answer image through the answer LUT thresholds into one 8-bit channel of the
 * composite and keeps the other two channels. Each of the three Clear items sets one channel to
 * zero. Pixels live in a Color array owned by the composite box and are edited in place, then the
 * box is invalidated so it redraws. The context-menu handlers enable Set only when an answer image
 * exists and Clear only when a composite exists, and neither while imageOperandThread is running.
 */
using Caldafen.Common;
using Caldafen.ImageProcess;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Caldafen.Application
{
    /// <summary>
    /// 画像2項計算機
    /// </summary>
    public partial class Image2Calculator : Form
    {
        /// <summary>
        /// 答画像をRGB合成画像のRにセット
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmSetROfRGBComposition_Click(object sender, EventArgs e)
        {
            int i, n, width, height;
            Color newColor, oldColor;
            Color[] imageColor = null;
            DblToIntMap intMap;

            Cursor oldCursor = null;
            intMap = null;
            oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // The pixel count comes from the answer image; the composite buffer is indexed with
            // the same count, so a composite of another size is made anew at the answer's size.
            var imageSize = answerImage.PixelSize;
            width = imageSize.Width;
            height = imageSize.Height;
            // n is the pixel count of the answer, for example 640 by 480 gives 307200; the loop
            // below walks answerData and the composite array together by this flat index.
            n = width * height;
            /*RGB合成画像無ければ*/
            if (imbRgbComposition.ImageColor == null || imbRgbComposition.ImageColorSize != imageSize)
            {
                imbRgbComposition.ImageColorSize = imageSize;
                // A new array holds default Color values with every channel at zero, so after the
                // first Set on a new composite only that channel is non-zero; an earlier composite
                // of another size is dropped with all its channels.
                imbRgbComposition.ImageColor =new Color[n];
            }
            var intensityThresholds = lutAnswerBar.IntensityThresholds;
            Range outsideRange = new Range(0, 255);
            // The map is rebuilt on every call from the current thresholds of the LUT bar, with 0
            // to 255 as its output range, so moving the bar between Set calls gives channels
            // mapped with different thresholds.
            intMap = new DblToIntMap(intensityThresholds, outsideRange);
            var answerData = answerImage.Data;
            imageColor = imbRgbComposition.ImageColor;
            for (i = 0; i < n; i++)
            {
                byte newIntensity;
                // Each answer value goes through the map and is cast to byte to serve as the 8-bit
                // intensity of the channel.
                newIntensity= (byte)intMap.XToFWithLimit(answerData[i]);
                oldColor = imageColor[i];
                // FromArgb with three components gives a fully opaque color, so the alpha of a
                // newly made pixel is replaced too; G and B are copied unchanged from the old
                // pixel.
                newColor=Color.FromArgb(newIntensity, oldColor.G, oldColor.B);
                imageColor[i] = newColor;
            }
            // The array was changed in place, so the box is told to repaint; then the wait cursor
            // is taken away again.
            imbRgbComposition.Invalidate();
            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// 答画像をRGB合成画像のGにセット
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmSetGOfRGBComposition_Click(object sender, EventArgs e)
        {
            int i, n, width, height;
            Color newColor, oldColor;
            Color[] imageColor = null;
            DblToIntMap intMap;

            Cursor oldCursor = null;
            intMap = null;
            oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            var imageSize = answerImage.PixelSize;
            width = imageSize.Width;
            height = imageSize.Height;
            n = width * height;
            /*RGB合成画像無ければ*/
            if (imbRgbComposition.ImageColor == null || imbRgbComposition.ImageColorSize != imageSize)
            {
                imbRgbComposition.ImageColorSize = imageSize;
                imbRgbComposition.ImageColor = new Color[n];
            }
            var intensityThresholds = lutAnswerBar.IntensityThresholds;
            Range outsideRange = new Range(0, 255);
            intMap = new DblToIntMap(intensityThresholds, outsideRange);
            var answerData = answerImage.Data;
            imageColor = imbRgbComposition.ImageColor;
            for (i = 0; i < n; i++)
            {
                byte newIntensity;
                newIntensity = (byte)intMap.XToFWithLimit(answerData[i]);
                oldColor = imageColor[i];
                // Same as the R item, except that G receives the mapped intensity.
                newColor = Color.FromArgb(oldColor.R, newIntensity, oldColor.B);
                imageColor[i] = newColor;
            }
            imbRgbComposition.Invalidate();
            Cursor.Current = oldCursor;
        }
        /// <summary>
        /// 答画像をRGB合成画像のBにセット
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmSetBOfRGBComposition_Click(object sender, EventArgs e)
        {
            int i, n, width, height;
            Color newColor, oldColor;
            Color[] imageColor = null;
            DblToIntMap intMap;

            Cursor oldCursor = null;
            intMap = null;
            oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            var imageSize = answerImage.PixelSize;
            width = imageSize.Width;
            height = imageSize.Height;
            n = width * height;
            /*RGB合成画像無ければ*/
            if (imbRgbComposition.ImageColor == null || imbRgbComposition.ImageColorSize != imageSize)
            {
                imbRgbComposition.ImageColorSize = imageSize;
                imbRgbComposition.ImageColor = new Color[n];
            }
            var intensityThresholds = lutAnswerBar.IntensityThresholds;
            Range outsideRange = new Range(0, 255);
            intMap = new DblToIntMap(intensityThresholds, outsideRange);
            var answerData = answerImage.Data;
            imageColor = imbRgbComposition.ImageColor;
            for (i = 0; i < n; i++)
            {
                byte newIntensity;
                newIntensity = (byte)intMap.XToFWithLimit(answerData[i]);
                oldColor = imageColor[i];
                // Here B receives the mapped intensity, while R and G are kept.
                newColor = Color.FromArgb(oldColor.R, oldColor.G, newIntensity);
                imageColor[i] = newColor;
            }
            imbRgbComposition.Invalidate();
            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// RGB合成画像のRクリア
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmClearR_Click(object sender, EventArgs e)
        {
            int i;
            Color newColor,oldColor;
            Color[] imageColor;
            Cursor oldCursor =null ;

            oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Clearing works on the existing array at its own length and does not read the answer
            // image; the menu enables this only when ImageColor is not null.
            imageColor = imbRgbComposition.ImageColor;
            for (i = 0;i< imageColor.Length;i++)
            {
                oldColor = imageColor[i];
                // Only R becomes zero; using all three Clear items leaves an opaque black pixel.
                newColor = Color.FromArgb(0, oldColor.G, oldColor.B);
                imageColor[i] = newColor;
            }
            imbRgbComposition.Invalidate();
            Cursor.Current = oldCursor;
        }
        /// <summary>
        /// RGB合成画像のGクリア
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmClearG_Click(object sender, EventArgs e)
        {
            int i;
            Color newColor, oldColor;
            Color[] imageColor;
            Cursor oldCursor = null;

            oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            imageColor = imbRgbComposition.ImageColor;
            for (i = 0; i < imageColor.Length; i++)
            {
                oldColor = imageColor[i];
                // Only G is set to zero; R and B are kept.
                newColor = Color.FromArgb(oldColor.R, 0, oldColor.B);
                imageColor[i] = newColor;
            }
            imbRgbComposition.Invalidate();
            Cursor.Current = oldCursor;
        }

        /// <summary>
        /// RGB合成画像のBクリア
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmClearB_Click(object sender, EventArgs e)
        {
            int i;
            Color newColor,oldColor;
            Color[] imageColor;
            Cursor oldCursor =null ;

            oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            imageColor = imbRgbComposition.ImageColor;
            for (i = 0; i < imageColor.Length; i++)
            {
                oldColor = imageColor[i];
                newColor = Color.FromArgb(oldColor.R, oldColor.G, 0);
                imageColor[i] = newColor;
            }
            imbRgbComposition.Invalidate();
            Cursor.Current = oldCursor;
        }
    }
}
