using Caldafen.Common;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Caldafen.Application
{
    /// <summary>
    /// 画像2項計算機
    /// </summary>
    public partial class Image2Calculator : Form
    {
        /// <summary>
        /// ビューヘルプクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmViewHelp_Click(object sender, EventArgs e)
        {
            string errMsg = null, executingPath = null, manualPath = null;

            executingPath = General.GetExecutingPath();
            errMsg = null;
            try
            {
                manualPath = null;
                // The manual is chosen by the current culture name; any culture other than the
                // Japanese one gets the English manual.
                var currentCulture = System.Windows.Forms.Application.CurrentCulture;
                if (String.Compare(CultureInfo.CurrentCulture.Name,japanCulture,false) == 0)
                {
                    manualPath = Path.Combine(executingPath, jpManualFileName);
                }
                else
                {
                    manualPath = Path.Combine(executingPath, enManualFileName);
                }
                // Process.Start opens the manual with the program associated with its file type; a
                // missing file or association ends in the error message below. The returned
                // process object, if any, is only released; the viewer keeps running.
                Process process = Process.Start(manualPath);
                if (process != null)
                {
                    process.Dispose();
                }
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                errMsg = ex.Message;
            }
            catch (ObjectDisposedException ex)
            {
                errMsg = ex.Message;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                errMsg = ex.Message;
            }
            finally
            {
            }
            if (errMsg != null)
            {
                errMsg = "1017:Failed to open the help file:" + errMsg;
                MessageBox.Show(errMsg,
                Text,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1,
                MessageBoxOptions.DefaultDesktopOnly);
            }
        }
    }
}
