/*
 * Implements the File menu: loading and saving the expression text, loading the left and right
 * images, and saving the answer and RGB-composite images. Expression text is written with
 * General.shiftJisEncoding, and SetExpression reads it back with the same encoding. Image loads
 * use the same LoadBitmap and SetLeftBitmap or SetRightBitmap pair as drag-and-drop. Image saves
 * render a bitmap from the image box, pass it to Variety.SaveAsImageFile and then dispose it.
 */
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.ImageProcess;
using System;
using System.Drawing;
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
        /// ファイルメニュー開く時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmFile_DropDownOpening(object sender, EventArgs e)
        {
            // Enable states are worked out again each time the menu drops down: saving the
            // expression needs text, and both image saves also need imageOperandThread not
            // running, as in the context menus.
            itmSaveExpression.Enabled = !String.IsNullOrEmpty(txtExpression.Text);
            itmSaveAnswerImage.Enabled= (imbAnswer.Image != null && !imageOperandThread.IsRunning);
            itmSaveRGBCompositionImage.Enabled = (imbRgbComposition.ImageColor != null && !imageOperandThread.IsRunning);
        }

        /// <summary>
        /// 計算式ファイル読込
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmLoadExpression_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = null;
            string fileName = null;

            /*ダイアログ作成*/
            dialog = new OpenFileDialog();
            // textDialogFilter is shared by loading and saving, so both dialogs offer the same
            // file types; RestoreDirectory puts the current directory back after the dialog
            // closes.
            dialog.Filter = textDialogFilter;
            dialog.RestoreDirectory = true;
            fileName = null;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                fileName = dialog.FileName;
            }
            else
            {
                return;               /* キャンセルされた*/
            }
            // Loading from the menu ends in the same SetExpression call as dropping a file on the
            // expression box.
            SetExpression(fileName);
        }

        /// <summary>
        /// 計算式ファイル保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmSaveExpression_Click(object sender, EventArgs e)
        {
            string errMsg = null, expression = null, fileName = null;
            SaveFileDialog dialog = null;
            StreamWriter streamWriter = null;

            errMsg = null;
            expression = txtExpression.Text;
            // An empty expression is reported as error 0 before any dialog opens, so an empty file
            // is never written.
            if (String.IsNullOrEmpty(expression))
            {
                MessageBox.Show("0:Expression not found",
                Text,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1,
                MessageBoxOptions.DefaultDesktopOnly);
                return;
            }
            /* 保存ダイアログを開く*/
            dialog = null;
            /*ダイアログ作成*/
            dialog = new SaveFileDialog();
            dialog.Filter = textDialogFilter;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;               /* キャンセルされた*/
            }
            fileName = dialog.FileName;
            errMsg = null;
            streamWriter = null;
            try
            {
                // The false argument overwrites an existing file instead of appending to it; the
                // text is written in Shift-JIS to match the encoding SetExpression reads with.
                streamWriter = new StreamWriter(fileName, false, General.shiftJisEncoding);
                streamWriter.Write(expression);
            }
            catch (UnauthorizedAccessException ex)
            {
                errMsg = ex.Message;
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (DirectoryNotFoundException ex)
            {
                errMsg = ex.Message;
            }
            catch (PathTooLongException ex)
            {
                errMsg = ex.Message;
            }
            catch (System.IO.IOException ex)
            {
                errMsg = ex.Message;
            }
            catch (System.Security.SecurityException ex)
            {
                errMsg = ex.Message;
            }
            catch (ObjectDisposedException ex)
            {
                errMsg = ex.Message;
            }
            catch (NotSupportedException ex)
            {
                errMsg = ex.Message;
            }
            finally
            {
                if (streamWriter != null)
                {
                    try
                    {
                        // Close flushes whatever the writer still buffers, so encoding and writing
                        // can still fail during this call; an EncoderFallbackException raised here
                        // is caught and gives no message.
                        streamWriter.Close();
                    }
                    catch (System.Text.EncoderFallbackException)
                    {
                    }
                }
            }
            // A caught exception that set errMsg is reported here once, with the prefix 20; a
            // cancelled dialog returned earlier with no message.
            if (errMsg != null)
            {
                errMsg = "20: Failed to save expression file:" + errMsg;
                MessageBox.Show(errMsg,
                Text,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error,
                MessageBoxDefaultButton.Button1,
                MessageBoxOptions.DefaultDesktopOnly);
            }
        }

        /// <summary>
        /// 左側画像ファイル読込
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmLoadLeftImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = null;
            string fileName = null;
            Bitmap bitmap = null;

            /*ダイアログ作成*/
            dialog = new OpenFileDialog();
            dialog.Filter = imageDialogFilter;
            dialog.RestoreDirectory = true;
            fileName = null;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                fileName = dialog.FileName;
            }
            else
            {
                return;               /* キャンセルされた*/
            }
            // LoadBitmap and SetLeftBitmap are the same pair used when an image is dropped on the
            // left box; the right-image item below does the same with SetRightBitmap.
            bitmap = LoadBitmap(fileName);
            SetLeftBitmap(bitmap);
        }

        /// <summary>
        /// 右側画像ファイル読込
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmLoadRightImage_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = null;
            string fileName = null;
            Bitmap bitmap =null;

            /*ダイアログ作成*/
            dialog = new OpenFileDialog();
            dialog.Filter = imageDialogFilter;
            dialog.RestoreDirectory = true;
            fileName = null;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                fileName = dialog.FileName;
            }
            else
            {
                return;               /* キャンセルされた*/
            }
            bitmap = LoadBitmap(fileName);
            SetRightBitmap(bitmap);
        }

        /// <summary>
        /// 答画像ファイル保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmSaveAnswerImage_Click(object sender, EventArgs e)
        {
            Bitmap bitmap = null;
            // The size comes from answerImage, not from the on-screen size of the box.
            Size pixelSize = answerImage.PixelSize;
            bitmap = imbAnswer.MakeBitmap(pixelSize);
            Variety.SaveAsImageFile(bitmap);
            // The bitmap is created only for saving, so it is disposed as soon as SaveAsImageFile
            // returns.
            bitmap.Dispose();
        }

        /// <summary>
        /// RGB合成画像ファイル保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmSaveRGBCompositionImage_Click(object sender, EventArgs e)
        {
            Bitmap bitmap = null;
            // The composite is saved at its own stored size, which was set from the answer image
            // when a channel was last set at a new size.
            Size pixelSize = imbRgbComposition.ImageColorSize;
            // Same render, save and dispose sequence as for the answer image.
            bitmap = imbRgbComposition.MakeBitmap(pixelSize);
            Variety.SaveAsImageFile(bitmap);
            bitmap.Dispose();
        }
    }
}
