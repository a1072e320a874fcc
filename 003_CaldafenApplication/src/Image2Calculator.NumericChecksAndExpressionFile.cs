/*
 * Holds three helpers. One throws AoException with a numbered message when a calculated value is
 * infinite, NaN or outside limitRange. One tests whether a value is a whole multiple of degree90.
 * SetExpression reads a Shift-JIS text file into the expression box, or shows a numbered error
 * message when reading fails.
 */
using System;
using Caldafen.Common;
using System.Windows.Forms;
using System.IO;
using Caldafen.Image;
using Caldafen.ImageProcess;

namespace Caldafen.Application
{
    /// <summary>
    /// 画像2項計算機
    /// </summary>
    public partial class Image2Calculator : Form
    {
        /// <summary>
        /// 計算結果が数値として適正か確認する
        /// </summary>
        /// <param name="v">確認値</param>
        private void CheckNumericalValue(double v)
        {
            string message = null;
            var range = limitRange;
            // Infinity and NaN are tested before the range, so each gets its own message (23 and
            // 24) and the range message reports only finite values.
            if (Double.IsInfinity(v))
            {
                throw new AoException("23 Calculation result becomes Infinity.");
            }
            if (Double.IsNaN(v))
            {
                throw new AoException("24: Calculation result becomes NaN.");
            }
            // The message prints both bounds of limitRange in general format, so the user sees the
            // allowed interval.
            if (!range.Contains(v))
            {
                message = String.Format("25: Calculation result becomes too big, out of range({0:g}, {1:g})",
                    range.Lower, range.Upper);
                throw new AoException(message);
            }
        }

        /// <summary>
        /// 値が90°の倍数か判定
        /// </summary>
        /// <param name="v">確認値</param>
        /// <returns>90°の倍数ならtrue</returns>
        private bool IsDegree90Times(double v)
        {
            bool result;
            long q;
            // The quotient is truncated toward zero and multiplied back, and the value counts as a
            // multiple only if that gives it back exactly. For v equal to 2.5 times degree90, q is
            // 2 and the test is false; 3 times degree90 gives q of 3 and true. Negative multiples
            // work the same way.
            q = (long)(v / degree90);
            result =(q * degree90 == v);
            return result;
        }

        /// <summary>
        /// 計算式欄にファイル読込
        /// </summary>
        /// <param name="fileName"></param>
        private void SetExpression(string fileName)
        {
            string errMsg = null, expression = null;
            StreamReader streamReader = null;

            errMsg = null;
            expression = null;
            try
            {
                streamReader = new StreamReader(fileName, General.shiftJisEncoding);
                expression = streamReader.ReadToEnd();
            }
            catch (ArgumentNullException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (FileNotFoundException ex)
            {
                errMsg = ex.Message;
            }
            catch (DirectoryNotFoundException ex)
            {
                errMsg = ex.Message;
            }
            catch (NotSupportedException ex)
            {
                errMsg = ex.Message;
            }
            catch (OutOfMemoryException ex)
            {
                errMsg = ex.Message;
            }
            catch (System.IO.IOException ex)
            {
                errMsg = ex.Message;
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }
            // When a read error has set errMsg, the box keeps its previous text; a successful read
            // replaces the whole expression.
            if (errMsg == null)
            {
                txtExpression.Text = expression;
            }
            else
            {
                errMsg = "19: Failed to load expression file:" + errMsg;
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
