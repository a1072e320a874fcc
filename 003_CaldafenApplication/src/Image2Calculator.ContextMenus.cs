/*
 * Sets which context-menu items can be used each time a menu opens. Expression items need text in
 * the expression box. Answer and RGB-composite items need an image present and imageOperandThread
 * not running. The state is read again at every opening, so nothing is kept between openings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Caldafen.Application
{
    /// <summary>
    /// 画像2項計算機
    /// </summary>
    public partial class Image2Calculator : Form
    {
        /// <summary>
        /// 計算式メニューを開く時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuExpression_Opening(object sender, CancelEventArgs e)
        {
            bool enabled;
            enabled = !String.IsNullOrEmpty(txtExpression.Text);
            itmCut.Enabled = enabled;
            itmCopy.Enabled = enabled;
            itmSaveExpressionShortcut.Enabled = enabled;
        }

        /// <summary>
        /// 答画像メニューを開く時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuAnswer_Opening(object sender, CancelEventArgs e)
        {
            bool enabled;
            // The File menu uses the same test to gate saving the answer image, so the context
            // menu and the menu bar agree on when the answer can be copied into the composite or
            // saved.
            enabled=(imbAnswer.Image!=null && !imageOperandThread.IsRunning);
            itmSetROfRGBComposition.Enabled = enabled;
            itmSetGOfRGBComposition.Enabled = enabled;
            itmSetBOfRGBComposition.Enabled = enabled;
            itmSaveAnswerShortcut.Enabled = enabled;
        }

        /// <summary>
        /// RGB合成メニューを開く時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuRgbComposition_Opening(object sender, CancelEventArgs e)
        {
            bool enabled;
            enabled=(imbRgbComposition.ImageColor != null && !imageOperandThread.IsRunning);
            itmClearR.Enabled= enabled;
            itmClearG.Enabled = enabled;
            itmClearB.Enabled = enabled;
            itmSaveRGBCompositionShortcut.Enabled = enabled;
        }
    }
}
