/*
 * Handles user input on the calculator form. Operand buttons and key presses feed text into the
 * expression box, and Cut, Copy and Paste edit that box through the clipboard. A file dropped on
 * the expression box goes through SetExpression, while an image dropped on the left or right box
 * goes through LoadBitmap and then SetLeftBitmap or SetRightBitmap. Pixel-selection events from
 * all four image boxes go to SetImageInfo. The answer LUT bar pushes its threshold range into the
 * answer box, and the RGB composition later reads that same range.
 */
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.ImageProcess;
using Caldafen.SignalProcess;
using System;
using System.Collections.Generic;
using System.Data;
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
        /// 右側画像Gクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoG_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 右側画像Bクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoB_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 右側画像最大値クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rdoMax_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 左側画像ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnV1_Click(object sender, EventArgs e)
        {
            // ToInsertText derives the text to insert from the button itself, so each operand
            // button passes only its own control; V2 and V3 follow the same path.
            InsertToExpression(ToInsertText(btnV1));
        }
        /// <summary>
        /// 右側画像ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnV2_Click(object sender, EventArgs e)
        {
            InsertToExpression(ToInsertText(btnV2));
        }
        /// <summary>
        /// 色画像ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnV3_Click(object sender, EventArgs e)
        {
            InsertToExpression(ToInsertText(btnV3));
        }
        /// <summary>
        /// 計算式欄KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtExpression_KeyDown(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// オペランド１欄KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtV1_KeyDown(object sender, KeyEventArgs e)
        {
            // Each operand field hands its key event to ExecFromVariable together with its paired
            // button, so the three fields share one handler and differ only in the controls
            // passed.
            ExecFromVariable(e, txtV1, btnV1);
        }
        /// <summary>
        /// オペランド２欄KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtV2_KeyDown(object sender, KeyEventArgs e)
        {
            ExecFromVariable(e, txtV2, btnV2);
        }
        /// <summary>
        /// オペランド３欄KeyDown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtV3_KeyDown(object sender, KeyEventArgs e)
        {
            ExecFromVariable(e, txtV3, btnV3);
        }
        /// <summary>
        /// 終了クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // DialogResult is set to OK before Close, so a caller that showed this form modally
            // reads OK both from the exit button and from the Exit menu item, which calls this
            // handler.
            DialogResult = DialogResult.OK;
            Close();
        }
        /// <summary>
        /// 切取クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmCut_Click(object sender, EventArgs e)
        {
            int oldSelectionStart;
            string selectedText = null, oldExpression, newExpression;
            // Nothing is cut when the box or the selection is empty, which also keeps
            // Clipboard.SetText from receiving an empty string, which it rejects.
            if (!String.IsNullOrEmpty(txtExpression.Text))
            {
                selectedText = txtExpression.SelectedText;
                if (!String.IsNullOrEmpty(selectedText))
                {
                    Clipboard.SetText(selectedText);
                    oldSelectionStart = txtExpression.SelectionStart;
                    oldExpression = txtExpression.Text;
                    // The selection is removed by position, not by searching for the selected
                    // text, so the same fragment elsewhere is left alone; for "a+b*b" with start 4
                    // and length 1 the result is "a+b*".
                    newExpression = oldExpression.Remove(oldSelectionStart, txtExpression.SelectionLength);
                    txtExpression.Text = newExpression;
                    // Assigning Text replaces the whole content, so the caret is put back where
                    // the cut began and the selection length is cleared.
                    txtExpression.SelectionStart = oldSelectionStart;
                    txtExpression.SelectionLength = 0;
                }
            }
        }
        /// <summary>
        /// 複写クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmCopy_Click(object sender, EventArgs e)
        {
            string selectedText = null;
            if (!String.IsNullOrEmpty(txtExpression.Text))
            {
                // Copy uses the same empty guards as cut and leaves the expression text and
                // selection unchanged.
                selectedText = txtExpression.SelectedText;
                if (!String.IsNullOrEmpty(selectedText))
                {
                    Clipboard.SetText(txtExpression.SelectedText);
                }
            }
        }
        /// <summary>
        /// 貼付クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itmPaste_Click(object sender, EventArgs e)
        {
            string clipData = null, expression = null;
            // GetText returns an empty string when the clipboard holds no text, and the code below
            // still runs in that case, so an empty paste deletes whatever is selected.
            clipData = Clipboard.GetText();
            if (clipData != null)
            {
                expression = txtExpression.Text;
                if (String.IsNullOrEmpty(expression))
                {
                    // With an empty box, the clipboard text becomes the whole expression and is
                    // left selected, so a second paste right away replaces it instead of
                    // appending.
                    txtExpression.Text = clipData;
                    txtExpression.SelectionStart = 0;
                    txtExpression.SelectionLength = clipData.Length;
                }
                else
                {
                    // Otherwise the selection is replaced in place: for "a+c" with the caret at 2
                    // and nothing selected, pasting "b*" gives "a+b*c" with "b*" selected (start
                    // 2, length 2).
                    int selectionStart = txtExpression.SelectionStart;
                    expression = expression.Remove(selectionStart, txtExpression.SelectionLength);
                    txtExpression.Text = expression.Insert(selectionStart, clipData);
                    txtExpression.SelectionStart = selectionStart;
                    txtExpression.SelectionLength = clipData.Length;
                }
            }
        }
        /// <summary>
        /// 計算式欄DragEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtExpression_DragEnter(object sender, DragEventArgs e)
        {
            // Only file-list drags are accepted, so dragged text or other data shows the no-drop
            // cursor; the image boxes below use the same test.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// 計算式欄DragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtExpression_DragDrop(object sender, DragEventArgs e)
        {
            string fileName;
            string[] fileNames = null;
            fileName = null;
            // GetData returns the FileDrop list as a string array, or null when that format cannot
            // be obtained, and then the drop is ignored.
            fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (fileNames == null)
            {
                return;
            }
            // Only the first dropped path is used; any other files in a multi-file drop are
            // ignored.
            fileName = fileNames[0];

            /*ディレクトリならキャンセル*/
            if ((File.GetAttributes(fileName) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                // A dropped folder is ignored, since only a file can be read as an expression.
                return;
            }
            // SetExpression reads the file and replaces the expression text, or shows an error
            // message.
            SetExpression(fileName);
        }

        /// <summary>
        /// 左側画像枠DragEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imbL_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// 左側画像枠DragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imbL_DragDrop(object sender, DragEventArgs e)
        {
            string fileName;
            string[] fileNames = null;
            fileName = null;
            Bitmap bitmap = null;
            // The left and right image boxes repeat the drop steps of the expression box: first
            // path only, folders ignored.
            fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (fileNames == null)
            {
                return;
            }
            fileName = fileNames[0];

            /*ディレクトリならキャンセル*/
            if ((File.GetAttributes(fileName) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return;
            }
            // LoadBitmap decodes the file and the result goes to SetLeftBitmap, the same pair the
            // Load Left Image menu item uses, so dropping a file and opening it through the menu
            // end in the same state.
            bitmap = LoadBitmap(fileName);
            SetLeftBitmap(bitmap);
        }

        /// <summary>
        /// 右側画像枠DragEnter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imbR_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// 右側画像枠DragDrop
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imbR_DragDrop(object sender, DragEventArgs e)
        {
            string fileName;
            string[] fileNames = null;
            fileName = null;
            Bitmap bitmap = null;
            fileNames = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            if (fileNames == null)
            {
                return;
            }
            fileName = fileNames[0];

            /*ディレクトリならキャンセル*/
            if ((File.GetAttributes(fileName) & FileAttributes.Directory) == FileAttributes.Directory)
            {
                return;
            }
            // Same as the left drop, except that the bitmap goes to SetRightBitmap, matching the
            // Load Right Image menu item.
            bitmap = LoadBitmap(fileName);
            SetRightBitmap(bitmap);
        }
        /// <summary>
        /// 左側画像画素選択
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="intensity"></param>
        private void imbL_OnPointIntensity(Point sourceIndex, double intensity)
        {
            // Only the pixel index is passed on and the reported intensity is not used here; all
            // four image boxes send their selection to SetImageInfo the same way.
            SetImageInfo(sourceIndex);
        }
        /// <summary>
        /// 右側画像画素選択
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="intensity"></param>
        private void imbR_OnPointIntensity(Point sourceIndex, double intensity)
        {
            SetImageInfo(sourceIndex);
        }
        /// <summary>
        /// 答画像画素選択
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="intensity"></param>
        private void imbAnswer_OnPointIntensity(Point sourceIndex, double intensity)
        {
            SetImageInfo(sourceIndex);
        }
        /// <summary>
        /// RGB合成画像画素選択
        /// </summary>
        /// <param name="sourceIndex"></param>
        /// <param name="intensity"></param>
        private void imbRgbComposition_OnPointIntensity(Point sourceIndex, double intensity)
        {
            SetImageInfo(sourceIndex);
        }
        /// <summary>
        /// 答画像変更
        /// </summary>
        /// <param name="intensityThresholds"></param>
        private void lutAnswerBar_OnLutBarChanged(RangeD intensityThresholds)
        {
            // Moving the answer LUT bar changes the thresholds on the answer box. The R, G and B
            // Set items read the same thresholds from lutAnswerBar when they copy the answer into
            // the composite, so a channel uses whatever range the bar holds at that moment.
            imbAnswer.IntensityThresholds = intensityThresholds;
        }
    }
}
