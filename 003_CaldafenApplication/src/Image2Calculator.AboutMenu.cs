/*
 * Handles the About item of the menu by creating an AboutVersion dialog and showing it modally, so
 * the handler returns only after that dialog is closed.
 */
using Caldafen.Common;
using System;
using System.Windows.Forms;

namespace Caldafen.Application
{
    /// <summary>
    /// 画像2項計算機
    /// </summary>
    public partial class Image2Calculator : Form
    {
        /// <summary>
        /// クラスのバージョンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmAboutVersion_Click(object sender, EventArgs e)
        {
            AboutVersion dialog = null;

            dialog = new AboutVersion();
            dialog.ShowDialog();
        }
    }
}
