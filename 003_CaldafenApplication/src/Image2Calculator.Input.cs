/*
 * Loads image files into the left and right image boxes and splits each color image into four
 * planes: red, green, blue and the per-pixel maximum. The planes go into slots 0-3 or 4-7 of the
 * shared imageList, and any computed answer is cleared whenever an image is set. It also edits and
 * checks the expression text box: button texts are inserted at the caret, and digit runs split by
 * blanks and runs of signs are rejected. RemoveBlankChars strips whitespace and records in
 * sourceExpressionPosList where each kept character stood, so it must run before
 * CheckContinuousSigns or ShowExpressionErrorPos, which use that map to highlight an error in the
 * box. ReplaceParenthesisRangeToParam then rewrites outer groups, function calls and a leading
 * unary operand into numbered keys and collects their inner text and offsets into the caller's
 * lists, while the enums and helpers classify operators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Caldafen.Common;
using Caldafen.Image;

namespace Caldafen.Application
{
  public partial class Image2Calculator : Form
  {
    /// <summary>
    /// Returns the bitmap read by Variety.LoadImageFile, or null when that call throws AoException,
    /// after its message has been shown; any other exception propagates, but the finally block
    /// still restores the cursor that was saved before the wait cursor was shown.
    /// </summary>
    System.Drawing.Bitmap LoadBitmap([In] string fileName)
    {
      System.Drawing.Bitmap bmp = null;
      Caldafen.Common.AoException excp = null;
      Cursor currentCursor = null;

      currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;

      bmp = null;
      try
      {
        bmp = Caldafen.Image.Variety.LoadImageFile(fileName);
      }
      catch (Caldafen.Common.AoException e)
      {
        excp = e;
        MessageBox.Show(e.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      finally
      {
        // 既定の オブジェクトのマウス ポインタを、ステータスを変更する前の状態に戻します。
        Cursor.Current = currentCursor;
      }

      return bmp;
    }

    /// <summary>
    ///　 Set bitmap．．
    /// </summary>
    void SetLeftBitmap([In] Bitmap bmp)
    {
      // Puts bmp into the left box and rebuilds imageList slots 0-3; a null bitmap returns at once
      // without touching the cursor or the window width. There are three cases: no right image
      // yet, the same size as the right image, or a different size, which is applied only if the
      // user answers Yes and then discards the right image.
      AoException excp = null;
      Cursor currentCursor = null;

      if (bmp == null)
      {
        return;
      }

      currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        if (imbR.ImageColor == null)  // If right image hasn't been loaded then load unconditionally as left.
        {
          // SetBitmap has to come before ColorToLeftImageList, which reads imbL.ImageColor and
          // ImageColorSize to build the planes.
          imbL.SetBitmap(bmp);
          ColorToLeftImageList();

          // Any earlier answer was computed from the old input, so the answer image, the RGB
          // composition and the LUT bar are reset.
          answerImage = null;
          imbAnswer.Image = null;
          imbAnswer.ImageColor = null;
          imbRgbComposition.Image = null;
          imbRgbComposition.ImageColor = null;
          lutAnswerBar.Enabled = false;
        }
        else
        {
          // Size.Equals compares width and height, so a 640x480 image next to a 640x480 right
          // image loads directly, while next to an 800x600 one the user is asked first.
          if (bmp.Size.Equals(imbR.ImageColorSize))  // If images sizes is equal then load unconditionally as left.
          {
            imbL.SetBitmap(bmp);
            ColorToLeftImageList();

            answerImage = null;
            imbAnswer.Image = null;
            imbRgbComposition.Image = null;
            imbRgbComposition.ImageColor = null;
            lutAnswerBar.Enabled = false;
          }
          else
          {
            if (MessageBox.Show("L, R image size is different from each other, contnue?",
                                this.Text,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.DefaultDesktopOnly) == DialogResult.Yes)
            {
              imbL.SetBitmap(bmp);
              ColorToLeftImageList();

              // Accepting the mismatch drops the right image: its color data is cleared, and
              // Array.Clear nulls imageList slots 4-7 (rightImageBegin, count 4), so IsRightImage
              // returns false afterwards.
              imbR.ImageColor = null;
              Array.Clear(imageList, (int)ImageType.rightImageBegin, 4);
              answerImage = null;
              imbAnswer.Image = null;
              imbRgbComposition.Image = null;
              imbRgbComposition.ImageColor = null;
              lutAnswerBar.Enabled = false;
            }
          }
        }
      }
      catch (Caldafen.Common.AoException error)
      {
        excp = error;
        // Only the message is shown; nothing done before the exception is undone, and the button
        // the user picks does not change what happens next.
        MessageBox.Show(excp.Message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      finally
      {
        // Runs on every call with a non-null bitmap, including a declined mismatch or an
        // exception, so the form is widened to at least minimumWindowWidth before returning.
        if (this.Width < minimumWindowWidth)
        {
          this.Width = minimumWindowWidth;   // Resize right window In fact.
        }

        Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Set bitmap.
    /// </summary>
    void SetRightBitmap([In] System.Drawing.Bitmap bmp)
    {
      // Mirror of SetLeftBitmap for the right box and imageList slots 4-7; a size mismatch
      // accepted by the user discards the left image and slots 0-3 instead.
      AoException excp = null;
      Cursor currentCursor = null;

      if (bmp == null)
      {
        return;
      }

      currentCursor = Cursor.Current;
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        if (imbL.ImageColor == null)
        {
          imbR.SetBitmap(bmp);
          ColorToRightImageList();

          answerImage = null;
          imbAnswer.Image = null;
          imbRgbComposition.Image = null;
          imbRgbComposition.ImageColor = null;
          lutAnswerBar.Enabled = false;
        }
        else
        {
          if (bmp.Size.Equals(imbL.ImageColorSize))
          {
            imbR.SetBitmap(bmp);
            ColorToRightImageList();

            answerImage = null;
            imbAnswer.Image = null;
            imbRgbComposition.Image = null;
            imbRgbComposition.ImageColor = null;
            lutAnswerBar.Enabled = false;
          }
          else
          {
            if (MessageBox.Show("L, R image size is different from each other, contnue?",
                                this.Text,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Warning,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.DefaultDesktopOnly) == DialogResult.Yes)
            {
              imbR.SetBitmap(bmp);
              ColorToRightImageList();

              // Nulling slots 0-3 here makes IsLeftImage return false until a new left image is
              // set.
              imbL.ImageColor = null;
              Array.Clear(imageList, (int)ImageType.leftImageBegin, 4);
              answerImage = null;
              imbAnswer.Image = null;
              imbRgbComposition.Image = null;
              imbRgbComposition.ImageColor = null;
              lutAnswerBar.Enabled = false;
            }
          }
        }
      }
      catch (Caldafen.Common.AoException error)
      {
        excp = error;
        MessageBox.Show(excp.Message, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
      }
      finally
      {
        if (this.Width < minimumWindowWidth)
        {
          this.Width = minimumWindowWidth;
        }

        Cursor.Current = currentCursor;
      }
    }

    /// <summary>
    /// Convert the maxmium value of multispectral images to the 4th image.
    /// </summary>
    void ColorToLeftImageList()
    {

      // Replaces imageList slots 0-3 with new SimpleImage planes of ImageColorSize and copies each
      // pixel's red, green and blue into slots 0, 1 and 2, and the largest of the three into slot
      // 3. For example, a pixel with R 10, G 200 and B 50 writes 10, 200, 50 and 200 at the same
      // index j.
      int i, j;
      System.Drawing.Color[] colors = null;
      int colorLength, r, g, b, iMax;

      // 表示用メモリを解放
      imbL.Image = null;

      Size size = imbL.ImageColorSize;
      colors = imbL.ImageColor;  // note that imbL.ImageColorSize differs from colors.length
      // A null ImageColor throws here, before any slot has been replaced.
      colorLength = colors.Length;

      int imageCount = 4;

      for (i = 0; i < imageCount; i++)
      {
        imageList[i] = new SimpleImage(size);
      }
      // The loop is bounded by colors.Length rather than by size, so every plane's Data must hold
      // at least colors.Length entries.
      for (j = 0; j < colorLength; j++)
      {

        System.Drawing.Color clr = colors[j];
        r = clr.R;
        g = clr.G;
        b = clr.B;

        iMax = r;
        if (g > iMax)
        {
          iMax = g;
        }
        if (b > iMax)
        {
          iMax = b;
        }

        // i restarts at the first slot for each pixel; the post-increments step through slots 0, 1
        // and 2 and leave i at 3 for the maximum.
        i = 0;
        imageList[i++].Data[j] = r;
        imageList[i++].Data[j] = g;
        imageList[i++].Data[j] = b;
        imageList[i].Data[j] = iMax;

      }

    }

    /// <summary>
    /// Convert the maxmium value of multispectral images to the 8th image.
    /// </summary>
    void ColorToRightImageList()
    {
      // Same split as ColorToLeftImageList, but from the right box into slots 4-7, with i starting
      // at 4 so that slot 7 gets the maximum.
      int i, j;
      System.Drawing.Color[] colors = null;
      int colorLength, r, g, b, iMax;

      // 表示用メモリを解放
      imbR.Image = null;

      Size size = imbR.ImageColorSize;
      colors = imbR.ImageColor;  // note that imbL.ImageColorSize differs from colors.length
      colorLength = colors.Length;

      int imageCount = 4;

      for (i = 0; i < imageCount; i++)
      {
        imageList[i + 4] = new SimpleImage(size);
      }

      for (j = 0; j < colorLength; j++)
      {

        System.Drawing.Color clr = colors[j];
        r = clr.R;
        g = clr.G;
        b = clr.B;

        iMax = r;
        if (g > iMax)
        {
          iMax = g;
        }
        if (b > iMax)
        {
          iMax = b;
        }

        i = 4;
        imageList[i++].Data[j] = r;
        imageList[i++].Data[j] = g;
        imageList[i++].Data[j] = b;
        imageList[i].Data[j] = iMax;
      }
    }

    /// <summary>
    /// Insert text from control.
    /// </summary>
    void InsertToExpression([In] string text)
    {
      // Inserts text at the caret and then places the caret for the next edit. If the inserted
      // text holds both '(' and ')', the span between the last '(' and the last ')' in it is
      // selected; otherwise the caret goes right after the insertion. For example, inserting f(x)
      // at 0 finds '(' at 1 and ')' at 3, so x is selected with start 2 and length 1, while f()
      // gives length 0 and puts the caret between the parentheses.
      int i;
      int selectionStart = 0;
      string str = null;

      selectionStart = 0;
      str = String.Empty;
      // In an empty box the caret is ignored and insertion starts at 0. SelectionStart is read
      // before Text is reassigned, because setting Text resets the caret.
      if (!String.IsNullOrEmpty(this.txtExpression.Text))
      {
        str = this.txtExpression.Text;
        selectionStart = this.txtExpression.SelectionStart;
      }
      str = str.Insert(selectionStart, text);
      this.txtExpression.Text = str;

      int leftParenthesisIndex, rightParenthesisIndex;
      bool hasLeftParenthesis, hasRightParenthesis;

      int insertTextLength = text.Length;
      hasRightParenthesis = false;
      hasLeftParenthesis = false;
      leftParenthesisIndex = selectionStart;
      rightParenthesisIndex = selectionStart;

      // Detect "(" and  ")".
      for (i = selectionStart; i < selectionStart + insertTextLength; i++)
      {
        if (str[i] == leftParenthesis)
        {
          leftParenthesisIndex = i;
          hasLeftParenthesis = true;
        }
        if (str[i] == rightParenthesis)
        {
          rightParenthesisIndex = i;
          hasRightParenthesis = true;
        }
      }
      if (hasLeftParenthesis && hasRightParenthesis)
      {
        this.txtExpression.SelectionStart = leftParenthesisIndex + 1;
        this.txtExpression.SelectionLength = rightParenthesisIndex - leftParenthesisIndex - 1;
      }
      else
      {
        this.txtExpression.SelectionStart = selectionStart + insertTextLength;
        this.txtExpression.SelectionLength = 0;
      }

      this.txtExpression.Focus();
    }

    /// <summary>
    /// Get insert text from control.   
    /// </summary>
    /// <param name="btn">Source</param>
    string ToInsertText([In] Button btn)
    {
      // btnIndex is the button's position in btnList and is used to index insertTexts and
      // inverseInsertTexts, so those arrays must stay parallel to btnList. A button not found in
      // btnList, or a state with no checked color option, falls back to index 0.
      int i;
      int btnIndex = 0;
      int selectionIndex = 0;

      for (i = 0; i < btnList.Length; i++)
      {
        if (btn == btnList[i])
        {
          btnIndex = i;
          break;
        }
      }
      for (i = 0; i < colorSelectionList.Length; i++)
      {
        if (colorSelectionList[i].Checked)
        {
          selectionIndex = i;
          break;
        }
      }
      string str = null;
      if ((btn == btnL || btn == btnR)) // If Constant value option is pressed then add specific color image, [imageX].
      {
        // The text of the first checked color option is appended, for example
        // colorSelectionTexts[2] when the third option is checked; chkInverse has no effect on
        // these two buttons.
        str = insertTexts[btnIndex] + colorSelectionTexts[selectionIndex];
      }
      else if (this.chkInverse.Checked)
      {
        str = inverseInsertTexts[btnIndex];
      }
      else
      {
        str = insertTexts[btnIndex];
      }
      return str;
    }

    /// <summary>
    /// 数値連括り。
    /// </summary>
    void CheckContinuousNumericalValue()
    {
      // Scans the raw box text, before blanks are removed, for a digit run followed by whitespace
      // and then another digit, which would merge into one number once blanks are stripped.
      // Because the raw text is scanned, index i is already a box position and can be selected
      // directly before AoException is thrown.
      int i;
      string expression = null;
      expression = this.txtExpression.Text;              // 検査用に保存

      char ch;
      int j = 0;
      while (j < expression.Length)
      {
        ch = expression[j];
        i = j;

        // 数値探索
        if (Char.IsDigit(ch))
        {
          // For 12 3, the digit run stops at the space at index 2 and the blank run stops at index
          // 3, which is a digit, so index 3 is reported. For 12+3, the character after the digits
          // is not blank, so j jumps past it to 3.
          while (Char.IsDigit(ch)) // 隣が数値か
          {
            i++;

            if (i < expression.Length)
            {
              ch = expression[i];
            }
            else
            {
              break;  // エラーなし。
            }
          }
          if (i >= expression.Length)
          {
            break; // エラーなし。
          }
          // 空白探索
          if (Char.IsWhiteSpace(ch))
          {
            while (Char.IsWhiteSpace(ch))   	// 隣が空白か
            {
              i++;
              if (i < expression.Length)
              {
                ch = expression[i];
              }
              else
              {
                break;  // エラーなし。
              }
            }
            if (i >= expression.Length)
            {
              break; // エラーなし。
            }
            if (Char.IsDigit(ch))
            {
              txtExpression.SelectionStart = i;
              txtExpression.SelectionLength = 1;
              txtExpression.Focus();

              throw new AoException("1:Continuous numerical values");
            }

            // Resuming at i re-reads the first non-blank character, which is not a digit at this
            // point, so the next pass just steps over it.
            j = i;
          }
          else
          {
            j = i + 1;
          }
        }
        else
        {
          j++;
        }
      }
    }

    /// <summary>
    /// Detect continuous signs.
    /// </summary>
    void CheckContinuousSigns([In] string text)
    {
      // Looks in the blank-free text for a plus or minus directly followed by another plus, minus,
      // multiply or div; a run that starts with multiply or div is not checked here. For 3+-2, the
      // '+' at index 1 is the start of the run, and its stripped index is mapped through
      // sourceExpressionPosList to the box position that is selected. That list must therefore
      // come from RemoveBlankChars applied to this same text.
      char ch;
      int i, j;
      int iStart = 0;
      bool hasContinuousSign;

      hasContinuousSign = false;
      for (i = 0; i < text.Length - 1; i++)
      {
        ch = text[i];
        if (ch == plus || ch == minus)
        {
          iStart = i;
          j = i + 1;
          if (j >= text.Length)
          {
            break;      // Error is not found.
          }
          for (; j < text.Length - 1; j++)
          {
            ch = text[j];
            if (ch != minus && ch != plus && ch != multiply && ch != div)
            {
              break;
            }
            hasContinuousSign = true;
            i = j;
          }
        }

        // Found error.
        if (hasContinuousSign)
        {
          break;
        }
      }
      if (hasContinuousSign)
      {
        this.txtExpression.SelectionStart = this.sourceExpressionPosList[iStart];
        this.txtExpression.SelectionLength = 1;
        this.txtExpression.Focus();


        throw new AoException("2:Continuous signs");

      }
    }

    /// <summary>
    /// Inspection.
    /// Convert to single line, remove whitespace.
    /// </summary>
    /// <param name="text">expression text.</param>
    string RemoveBlankChars([In] string text)
    {
      // Returns text without any whitespace and rebuilds sourceExpressionPosList so that entry k
      // holds the index in text of the k-th kept character. For example, 1 + 2 becomes 1+2 with
      // the list [0, 2, 4]; newlines count as characters, so when text is the box content these
      // indexes can be used as SelectionStart values.
      int j = 0;
      int i, nLen;
      string str;
      ArrayList list = null;

      StringBuilder builder = new StringBuilder(text.Length);

      list = new ArrayList();

      nLen = 0;

      i = 0;
      str = text;
      for (j = 0; j < str.Length; j++)
      {
        char ch = str[j];
        if (!Char.IsWhiteSpace(ch))
        {
          builder.Append(ch);
          list.Add(i);
          nLen++;
        }
        i++;
      }
      // The array is built anew on every call, so later lookups always refer to the most recent
      // text passed here.
      this.sourceExpressionPosList = new int[nLen];  // Create new removed list.

      for (i = 0; i < nLen; i++)
      {
        this.sourceExpressionPosList[i] = (int)list[i];
      }

      return builder.ToString();   // Remove.
    }

    /// <summary>
    /// One line conv.
    /// Convert single text line. 
    /// </summary>
    string To1Line([In] string text)
    {
      // Wraps text in doubleQuotation and makes it one line: space, tab and newLine each become
      // one space, while carriageReturn and any other whitespace character are dropped. For
      // example, a, CR, LF, b gives a, one space, b between the quotes, so a Windows line break
      // yields exactly one space; the capacity of Length + 2 leaves room for the two quotes.
      StringBuilder sb = null;

      int i;
      char ch;
      string str = null;
      int loopCount = text.Length + 2;

      sb = new StringBuilder(loopCount);
      sb.Append(doubleQuotation);
      str = text;
      for (i = 0; i < str.Length; i++)
      {
        ch = str[i];
        if (Char.IsWhiteSpace(ch))
        {
          if (ch == space)
          {
            sb.Append(space);
          }
          else if (ch == tab)
          {
            sb.Append(space);
          }
          else if (ch == carriageReturn)
          {

          }
          else if (ch == newLine)
          {
            sb.Append(space);
          }
        }
        else
        {
          sb.Append(ch);
        }
      }
      sb.Append(doubleQuotation);
      return sb.ToString();
    }

    /// <summary>
    /// Highlights one character at an error. expressionOffset places the current sub-expression
    /// within the stripped text and factorOffset places the error within it; their sum is clamped
    /// to the last entry and mapped through sourceExpressionPosList to a box position. With the
    /// list [0, 2, 4], an offset sum of 1 selects box index 2, and a sum of 5 is clamped to entry 2
    /// and selects index 4. An empty list makes the clamped index -1, which throws.
    /// </summary>
    void ShowExpressionErrorPos()
    {
      int i;
      int errorOffset = expressionOffset + factorOffset;
      if (errorOffset >= sourceExpressionPosList.Length)
      {
        errorOffset = sourceExpressionPosList.Length - 1;
      }
      i = sourceExpressionPosList[errorOffset];
      txtExpression.SelectionStart = i;
      txtExpression.SelectionLength = 1;
      txtExpression.Focus();
    }

    /// <summary>
    /// Parse expression using paranthesys index, described "param0", param1", ...and replace the described expression.
    /// Parse using "funtionCalc", step1.
    /// </summary>
    /// <param name="expression"></param>
    /// <param name="paramStartIndex">This will be the param0's index.</param>
    /// <param name="paramList">"param0" or "param1" equals paramList[0], paramList[1], ...</param>
    /// <param name="paramOffsetList">Each offset of params, like "param0"'s offset.</param>
    /// <param name="startIndexOfFuncParam">func parameter start index, it will be func(4) index.</param>
    /// <param name="funcParamList">Parameter values of function.</param>
    /// <param name="funcParamOffsetList">Each offset of function's param , like func(Offset)'s offset.</param>
    /// <returns>Parsed expression using parenthesis index.</returns>
    string ReplaceParenthesisRangeToParam([In] string expression,
      [In, Out] ref int paramStartIndex, [Out] ArrayList paramList,
      [Out] ArrayList paramOffsetList,
      [In, Out] ref short startIndexOfFuncParam,
      [Out] ArrayList funcParamList, [Out] ArrayList funcParamOffsetList)
    {
      // Rewrites expression left to right, replacing each outermost parenthesized part with a key
      // and storing the removed inner text. Plain groups go to paramList under paramFormat keys
      // numbered from paramStartIndex; function calls and a leading unary operand go to
      // funcParamList under funcFormat keys numbered from startIndexOfFuncParam, and both counters
      // are advanced for the caller. Each stored text gets a matching offset, expressionOffset
      // plus its index in expression, so errors inside it can be shown later. Nested parentheses
      // stay inside the stored text.
      string text = null;
      int i, nLeftParenthesisIndex, nRightParenthesisIndex, nLeftParenthesisCount, nLength, nCount;
      bool hasParameter;
      OperatorType opType;
      char ch;
      string str = null;
      int nLen;
      bool hasParentheses;
      int nPos, j, nRightPos;
      bool hasAdjustsComma;
      string paramValue, param1Value, param2Value, param1IndexValue, func1, func2;
      string[] funcList;
      int nPosOfComma, nArgument1Length, nArgument2Length;
      bool hasComma;
      string paramKey, expFuncKey;

      // nLeftParenthesisCount is where the next search starts, nRightParenthesisIndex counts open
      // parentheses while looking for the match, and nLen is expression.Length minus text.Length.
      // After the last replacement, index p in text is therefore index p + nLen in expression.
      nRightParenthesisIndex = 0;
      nLeftParenthesisIndex = 0;
      nLeftParenthesisCount = 0;
      nLen = 0;
      i = 0;

      text = expression;

      opType = OperatorType.unknown;
      // text[0] is read without a length check, and so is text[1] when text[0] is a sign, so
      // expression must not be empty and a leading sign must be followed by at least one
      // character.
      ch = text[0];
      if (ch == plus)
      {
        opType = OperatorType.unaryPlus;
      }
      else if (ch == minus)
      {
        opType = OperatorType.unaryMinus;
      }
      if (opType == OperatorType.unaryPlus || opType == OperatorType.unaryMinus) // unary+() --- for --.
      {
        // A sign followed by a digit is left untouched here; only a non-digit operand is replaced.
        ch = text[1];      // Next position of unary operator.
        if (!Char.IsDigit(ch))
        {
          hasParentheses = false;
          str = null;
          if (expression.Length > 2)    // アンダー防止のため.
          {
            // Only the two characters after the sign are compared, so only two-character entries
            // of constAndVarTexts or imageTexts can match, and only when expression is longer than
            // two characters.
            str = expression.Substring(1, 2);
            // Find constant or number
            funcList = constAndVarTexts;  // e,pi.
            for (i = 0; i < funcList.Length; i++)
            {
              func1 = funcList[i];
              if (String.Compare(func1, str) == 0)
              {
                hasParentheses = true;
                break;
              }
            }
            if (!hasParentheses)
            {
              // Find the named images
              funcList = imageTexts;   // image.
              for (i = 0; i < funcList.Length; i++)
              {
                func2 = funcList[i];
                if (String.Compare(func2, str) == 0)
                {
                  hasParentheses = true;
                  break;
                }
              }
            }
          }
          if (hasParentheses) // Contant value or variant value operator.
          {
            // The name is stored at offset expressionOffset + 1, just after the sign, and the sign
            // and name (three characters) are replaced by a key carrying operator number 4 or 5
            // for unary plus or minus; scanning then resumes after the key.
            funcParamList.Add(str);
            funcParamOffsetList.Add(expressionOffset + nLen + 1);
            text = text.Remove(0, 3);           // "unary+x"'s 3.
            nCount = startIndexOfFuncParam++;
            str = String.Format(funcFormat, (int)opType, nCount);     // opNum Fuction　+ next no
            text = text.Insert(0, str);
            nLeftParenthesisCount = str.Length;
            nLen = expression.Length - text.Length;
          }
          else
          {
            hasParentheses = false;
            hasParameter = false;
            nLength = 0;
            nRightPos = 0;

            // Search first parameter range.
            nPos = nLeftParenthesisCount;
            // Otherwise, the operand ends at the parenthesis matching the first '('; without a
            // balanced pair there is no operand, and error 11 is thrown.
            for (i = nPos; i < text.Length; i++)
            {
              if (text[i] == leftParenthesis)
              {
                if (!hasParentheses)
                {
                  nLength = i;
                  hasParentheses = true;
                }
                nRightParenthesisIndex++;  // for Search matching parenthesys.
              }
              else if (text[i] == rightParenthesis && hasParentheses)
              {
                nRightParenthesisIndex--;  // Search matching parenthesys.
                if (nRightParenthesisIndex == 0)
                {
                  hasParameter = true;
                  nRightPos = i;
                  break;
                }
              }
            }
            if (!hasParameter)
            {
              throw new AoException("11: Unary operation's operand not found");
            }
            // With '(' right after the sign, only the inside of the parentheses is kept; otherwise
            // everything from after the sign through the closing ')' is kept. For -(2+3)*4, ')' is
            // at 5, so nCount is 3 and 2+3 is stored at offset 2. For -f(4)+1, ')' is at 4, so
            // f(4) is stored from index 1 and -f(4) becomes a key in front of +1.
            nCount = 0;
            if (ch == leftParenthesis)
            {
              nLength = 1;
              nCount = nRightPos - nLength - 1;
            }
            else
            {
              nLength = 0;
              nCount = nRightPos - nLength;
            }
            // An empty operand such as -() stops here, with the error placed at index 1 of
            // expression.
            if (nCount <= 0)    // Found empty.
            {
              // E.q.) "() + (1)" case.
              this.factorOffset = nLen + nLength;     // for display source position of error.
              ShowExpressionErrorPos();
              throw new AoException("10: Factor not found, maybe blank");
            }
            paramValue = text.Substring(nLength + 1, nCount);
            funcParamList.Add(paramValue);
            funcParamOffsetList.Add(expressionOffset + nLen + nLength + 1);
            text = text.Remove(0, nRightPos + 1);
            nCount = startIndexOfFuncParam++;
            expFuncKey = String.Format(funcFormat, (int)opType, nCount);
            text = text.Insert(0, expFuncKey);     // Unary + if unary +(123)
            nLeftParenthesisCount = nLength + expFuncKey.Length;
            nLen = expression.Length - text.Length;
          }
        }
      }
      // Main pass: each round finds the first '(' at or after nLeftParenthesisCount and its match;
      // a ')' seen before any '(' is skipped.
      while (nLeftParenthesisCount < text.Length)
      {
        hasParentheses = false;
        hasParameter = false;
        nLeftParenthesisIndex = 0;
        nRightPos = 0;
        nPos = nLeftParenthesisCount;
        for (i = nPos; i < text.Length; i++)
        {
          if (text[i] == leftParenthesis)
          {
            if (!hasParentheses)
            {
              nLeftParenthesisIndex = i;
              hasParentheses = true;
            }
            nRightParenthesisIndex++;  // for Search matching parenthesys.
          }
          else if (text[i] == rightParenthesis && hasParentheses)
          {
            nRightParenthesisIndex--;  // Search matching parenthesys.
            if (nRightParenthesisIndex == 0)
            {
              hasParameter = true;
              nRightPos = i;
              break;
            }
          }
        }
        if (hasParentheses)
        {
          if (hasParameter)
          {
            hasAdjustsComma = false;
            // operatorTexts[4..14] are the function names. A key's operator number is j - 4 + exp,
            // which is j + 2, so the names must follow OperatorType from exp to tan. A name must
            // end right at '(', and the lowest matching j wins, so a name that ends with another
            // name needs the lower j.
            for (j = 4; j <= 14; j++)
            {
              if (nLeftParenthesisIndex < operatorTexts[j].Length)
              {
                continue;
              }
              nLength = operatorTexts[j].Length;
              param2Value = text.Substring(nLeftParenthesisIndex - nLength, nLength);
              if (String.Compare(operatorTexts[j], param2Value) == 0)
              {
                hasAdjustsComma = true;
                // j values 5 and 11 give operator numbers 7 and 13, pow and atan2, the
                // two-argument functions; the first comma inside the parentheses splits the two
                // arguments.
                if (j == 5 || j == 11)
                {
                  hasComma = false;
                  nPosOfComma = nLeftParenthesisIndex;

                  for (i = nLeftParenthesisIndex + 1; i < nRightPos; i++)
                  {
                    if (comma == text[i])    // search for arg2
                    {
                      hasComma = true;
                      nPosOfComma = i;
                      break;
                    }
                  }

                  if (!hasComma)      //  If comma not found.
                  {
                    this.factorOffset = nLen + nLeftParenthesisIndex + 1;
                    ShowExpressionErrorPos();
                    throw new AoException("12: Comma not found");

                  }

                  // For a three-character name at 0-2 with '(' at 3, ',' at 5 and ')' at 7,
                  // argument 1 starts at 4 with length 1 and argument 2 starts at 6 with length 1.
                  nArgument1Length = nPosOfComma - nLeftParenthesisIndex - 1;     // Argument length.

                  if (nArgument1Length <= 0)    // Read argument1.
                  {
                    // E.q) "pow(,3)" case.
                    this.factorOffset = nLen + nLeftParenthesisIndex;        //  '(' index.
                    ShowExpressionErrorPos();
                    throw new AoException("13: Argument not found");
                  }
                  param1Value = text.Substring(nLeftParenthesisIndex + 1, nArgument1Length);    // Read  

                  // Set argument.
                  funcParamList.Add(param1Value);
                  funcParamOffsetList.Add(expressionOffset + nLen + nLeftParenthesisIndex + 1);            // for display source position of error. 

                  nArgument2Length = nRightPos - nPosOfComma - 1;     // Argument2 length.
                  if (nArgument2Length <= 0)    // If argument not found.
                  {
                    this.factorOffset = nLen + nPosOfComma;        //  ',' index.
                    ShowExpressionErrorPos();
                    throw new AoException("13: Argument not found");
                  }

                  param2Value = text.Substring(nPosOfComma + 1, nArgument2Length);       // Read
                  funcParamList.Add(param2Value);
                  funcParamOffsetList.Add(expressionOffset + nLen + nPosOfComma + 1);               // for display source position of error.

                  // Moving back by the name length makes the removal cover everything from the
                  // name through ')', so indices 0-7 in the example become the key. The key takes
                  // the current counter value and the counter moves on by 2, so the two arguments
                  // belong to that number and the next one.
                  nLeftParenthesisIndex = nLeftParenthesisIndex - nLength;
                  text = text.Remove(nLeftParenthesisIndex, nRightPos - nLeftParenthesisIndex + 1);
                  param1IndexValue = String.Format(funcFormat, j - 4 + (int)OperatorType.exp, startIndexOfFuncParam);
                  startIndexOfFuncParam += 2;
                  text = text.Insert(nLeftParenthesisIndex, param1IndexValue);
                  nLeftParenthesisCount = nLeftParenthesisIndex + param1IndexValue.Length;
                  nLen = expression.Length - text.Length;
                }
                else
                {
                  // One-argument call: the inside of the parentheses becomes a single
                  // funcParamList entry, and the whole call, name included, is replaced by a key
                  // holding the next counter value.
                  nCount = nRightPos - nLeftParenthesisIndex - 1;
                  if (nCount <= 0)    // If found empty.
                  {
                    // E.q.) "sqrt()" case.
                    this.factorOffset = nLen + nLeftParenthesisIndex;     // for display source position of error.
                    ShowExpressionErrorPos();
                    throw new AoException("13: Argument not found");

                  }
                  param1Value = text.Substring(nLeftParenthesisIndex + 1, nCount);
                  funcParamList.Add(param1Value);
                  funcParamOffsetList.Add(expressionOffset + nLen + nLeftParenthesisIndex + 1);   // for display source position of error.
                  nLeftParenthesisIndex = nLeftParenthesisIndex - nLength;

                  text = text.Remove(nLeftParenthesisIndex, nRightPos - nLeftParenthesisIndex + 1);
                  nCount = startIndexOfFuncParam++;
                  param1IndexValue = String.Format(funcFormat, j - 4 + (int)OperatorType.exp, nCount);
                  text = text.Insert(nLeftParenthesisIndex, param1IndexValue);
                  nLeftParenthesisCount = nLeftParenthesisIndex + param1IndexValue.Length;
                  nLen = expression.Length - text.Length;
                }
                // Stops at the first matching name so that a call is replaced only once.
                break;

              }
            }

            // if unary or normal parenthesis.
            if (!hasAdjustsComma)
            {
              // No function name ends at '(', so this is a plain group: its inside goes to
              // paramList and the group, parentheses included, becomes a paramFormat key. For
              // example, (1+2)*3 stores 1+2 at offset expressionOffset + 1 and leaves the key
              // followed by *3.
              nCount = nRightPos - nLeftParenthesisIndex - 1;
              if (nCount <= 0)        // Found empty.
              {
                this.factorOffset = nLen + nLeftParenthesisIndex;     // for display source position of error.
                ShowExpressionErrorPos();
                throw new AoException("10: Factor not found, maybe blank");
              }
              paramValue = text.Substring(nLeftParenthesisIndex + 1, nCount);
              paramList.Add(paramValue);
              paramOffsetList.Add(expressionOffset + nLen + nLeftParenthesisIndex + 1);  // for display source position of error.
              text = text.Remove(nLeftParenthesisIndex, nRightPos - nLeftParenthesisIndex + 1);
              nCount = paramStartIndex++;
              paramKey = String.Format(paramFormat, nCount);
              text = text.Insert(nLeftParenthesisIndex, paramKey);  // param0 
              // Scanning resumes right after the key, so the stored inner text is not searched
              // again in this call.
              nLeftParenthesisCount = nLeftParenthesisIndex + paramKey.Length;   // Adjust index.
              nLen = expression.Length - text.Length;
            }
          }
          else
          {
            // An unmatched '(' is reported as error 4 at that '('.
            this.factorOffset = nLeftParenthesisIndex + nLen;
            ShowExpressionErrorPos();
            throw new AoException("4: Mismatched parenthesis");  // Not matching "(" and ")".
          }
        }
        else
        {
          // No '(' remains, so the loop ends with the rest of text unchanged.
          nLeftParenthesisCount = text.Length;
        }
      }
      str = text;

      return str;
    }


    /// <summary>
    /// Values 0-3 are the indexes of the arithmetic signs in operatorTexts, since ToOperatorType
    /// casts that index directly. Values 6-16 are each function name's index in operatorTexts plus
    /// 2, as used when function keys are built. Values 4 and 5 mark a leading sign that is handled
    /// as a one-argument function.
    /// </summary>
    private enum OperatorType
    {
      plus = 0,
      minus = 1,
      multiply = 2,
      divide = 3,
      unaryPlus = 4,
      unaryMinus = 5,
      exp = 6,
      pow = 7,
      sqrt = 8,
      ln = 9,
      log = 10,
      asin = 11,
      acos = 12,
      atan2 = 13,
      sin = 14,
      cos = 15,
      tan = 16,
      unknown = -1,
    }
    /// <summary>
    /// ToFactorType produces only arithmetic4, func1, func2 and unknown from this set.
    /// </summary>
    private enum FactorType
    {
      none = 0,
      digits = 1,
      constant = 2,
      binaryExp = 3,
      arithmetic4 = 4,
      func1 = 5,
      func2 = 6,
      variable = 7,
      image = 8,
      param = 9,
      unknown = -1
    }
    /// <summary>
    /// The image planes, in imageTexts order: slots 0-3 of imageList are the left image, 4-7 the right.
    /// </summary>
    private enum ImageType
    {
      leftR = 0,
      leftG = 1,
      leftB = 2,
      leftMax = 3,
      rightR = 4,
      rightG = 5,
      rightB = 6,
      rightMax = 7,
      /// <summary>
      /// Begin and End name the first and last slot of each side; Array.Clear uses Begin with a
      /// count of 4, so each side must stay four consecutive slots.
      /// </summary>
      leftImageBegin = leftR,
      leftImageEnd = leftMax,
      rightImageBegin = rightR,
      rightImageEnd = rightMax,
    }


    /// <summary>
    /// Checking all image not selected, return false if is not selected left all. 
    /// </summary>
    bool IsLeftImage()
    {
      // True only when all four slots 0-3 hold a plane, so a single null slot gives false. The
      // slots are filled together by ColorToLeftImageList and nulled together when a mismatched
      // right image is accepted.
      bool hasLeft = true;

      int i;
      for (i = 0; i <= 3; i++)
      {
        if (this.imageList[i] == null)
        {
          hasLeft = false;
        }
      }
      return hasLeft;
    }
    /// <summary>
    /// Checking all image not selected, return false if is not selected right all. 
    /// </summary>
    bool IsRightImage()
    {
      // Same test over slots 4-7, which are filled by ColorToRightImageList and cleared when a
      // mismatched left image is accepted.
      bool hasLeft = true;

      int i;
      for (i = 4; i <= 7; i++)
      {
        if (this.imageList[i] == null)
        {
          hasLeft = false;
        }
      }
      return hasLeft;
    }

    /// <summary>
    /// Found one of the four arithmetic operators.
    /// </summary>
    bool IsArithmetic4(OperatorType op)
    {
      // Unary plus and minus are not counted as arithmetic here; IsFunc treats them as functions
      // instead.
      bool result;
      switch (op)
      {
        case OperatorType.plus:
        case OperatorType.minus:
        case OperatorType.multiply:
        case OperatorType.divide:
          result = true;
          break;
        default:
          result = false;
          break;
      }
      return result;
    }


    /// <summary>
    /// Only the first character of each of operatorTexts[0..3] is compared with c.
    /// </summary>
    bool IsArithmetic4([MarshalAs(UnmanagedType.U2), In]char c)
    {
      int i;
      bool result = false;
      for (i = 0; i <= 3; i++)
      {
        if (operatorTexts[i][0] == c)
        {
          result = true;
        }
      }
      return result;
    }
    /// <summary>
    /// Returns the index of the first of operatorTexts[0..3] whose first character is c, cast to
    /// OperatorType, so their order must be plus, minus, multiply, divide; any other character
    /// gives unknown.
    /// </summary>
    OperatorType ToOperatorType([MarshalAs(UnmanagedType.U2), In]char c)
    {
      int i;
      OperatorType result = OperatorType.unknown;
      for (i = 0; i <= 3; i++)
      {
        if (operatorTexts[i][0] == c)
        {
          result = (OperatorType)i;
          break;
        }
      }
      return result;
    }
    /// <summary>
    /// Unary plus and minus count as functions here, so ToFactorType maps them to func1.
    /// </summary>
    bool IsFunc(OperatorType op)
    {
      bool result;
      switch (op)
      {
        case OperatorType.exp:
        case OperatorType.pow:
        case OperatorType.sqrt:
        case OperatorType.ln:
        case OperatorType.log:
        case OperatorType.asin:
        case OperatorType.acos:
        case OperatorType.atan2:
        case OperatorType.sin:
        case OperatorType.cos:
        case OperatorType.tan:
        case OperatorType.unaryPlus:
        case OperatorType.unaryMinus:
          result = true;
          break;
        default:
          result = false;
          break;
      }
      return result;
    }
    /// <summary>
    /// pow and atan2 match j values 5 and 11 in ReplaceParenthesisRangeToParam, the only calls
    /// split at a comma there.
    /// </summary>
    bool IsFunc2(OperatorType op)
    {
      bool result;
      switch (op)
      {
        case OperatorType.pow:
        case OperatorType.atan2:
          result = true;
          break;
        default:
          result = false;
          break;
      }
      return result;
    }

    /// <summary>
    /// Classifies an operator by its operands: arithmetic4 for the four binary signs, func2 for pow
    /// and atan2, func1 for the other functions and both unary signs, and unknown for anything
    /// else. For example, sqrt gives func1, divide gives arithmetic4, and OperatorType.unknown
    /// gives unknown.
    /// </summary>
    FactorType ToFactorType(OperatorType op)
    {

      FactorType opType;
      if (IsArithmetic4(op))
      {
        opType = FactorType.arithmetic4;
      }
      else if (IsFunc(op))
      {
        if (IsFunc2(op))
        {
          opType = FactorType.func2;
        }
        else
        {
          opType = FactorType.func1;
        }
      }
      else
      {
        opType = FactorType.unknown;
      }
      return opType;
    }
  }
}
