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
        /// 終了クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmExit_Click(object sender, EventArgs e)
        {
            // The menu item shares the button's exit path, so both set DialogResult to OK.
            btnExit_Click(this, EventArgs.Empty);
        }
    }
}
