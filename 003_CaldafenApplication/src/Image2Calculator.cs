/*
 * Windows Forms calculator whose expressions can mix numbers, the three variable boxes, math
 * functions and operands taken from a left and a right image. On load the form checks the license,
 * opens a CSV log beside the executable and creates a background AoThread. Exec strips blanks from
 * the text and parses it into reverse Polish notation, then expands the sub-expressions recorded
 * by ReplaceParenthesisRangeToParam in repeated passes. It then either evaluates at once through
 * ExecNormalCalculator or, when an image operand is present, hands the work to the background
 * thread and turns the Exec button into a Stop button. Parsing state lives in fields shared by
 * btnExec_Click, ParseExpression and PopAllOperatorStack: the offsets, the previous factor, the
 * operator stack and the output list. Those calls must therefore run in the order btnExec_Click
 * uses.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.SignalProcess;
using Caldafen.ImageProcess;

namespace Caldafen.Application {
  public partial class Image2Calculator : Form {
    // Fields //
    private MenuStrip       mnuMainMenu;
    private ToolTip         tipImage2Calculator;
    private StatusStrip     stsStatusBar;
    private SplitContainer  splMain;
    private Button          btnExit;
    private TextBox         txtV3;
    private TextBox         txtV2;
    private TextBox         txtV1;
    private Button          btnV3;
    private Button          btnV2;
    private Label           lblVariable;
    private Button          btnV1;
    private Label           lblImage;
    private Button          btnR;
    private Button          btnL;
    private Button          btnTan;
    private Button          btnCos;
    private Button          btnSin;
    private RadioButton     rdoDegree;
    private RadioButton     rdoRadian;
    private CheckBox        chkInverse;
    private Button          btnLog;
    private Button          btnLn;
    private Button          btnSqrt;
    private Button          btnPow;
    private Button          btnExp;
    private Button          btnRightParenthesis;
    private Button          btnLeftParenthesis;
    private Button          btnPi;
    private Button          btnDivide;
    private Button          btnMultiply;
    private Button          btnMinus;
    private Button          btnPlus;
    private Button          btnAc;
    private Button          btnExec;
    private TextBox         txtAnswer;
    private TextBox         txtExpression;
    private SplitContainer  splImage;
    private ToolStripMenuItem itmFile;
    private ToolStripMenuItem itmExit;
    private ToolStripMenuItem itmHelp;
    private ToolStripMenuItem itmViewHelp;
    private ToolStripMenuItem itmAboutVersion;
    private Button          btnDot;
    private Button btn9;
    private Button btn8;
    private Button btn7;
    private Button btn6;
    private Button btn5;
    private Button btn4;
    private Button btn3;
    private Button btn2;
    private Button btn1;
    private Button btn0;

    // Constants //
    const string resourceFileName = ".Main";
    const string iconResourceName = "ricnTitle";
    const string japanCulture = "ja-JP";

    private const string jpManualFileName = "Image2_Calculator_Manual.pdf";
    private const string enManualFileName = "Image2_Calculator_Manual_en.pdf";

    /// <summary>
    /// Buttons handled as groups. chkInverse_CheckedChanged walks trigonometricBtnList by index
    /// alongside trigonometricTexts and inverseTrigonometricTexts, so the three must keep the same
    /// length and the same order.
    /// </summary>
    Button[]  btnList;
    Button[]  trigonometricBtnList;

    const int minimumWindowWidth = 900;

    private const char leftParenthesis  = '(';
    private const char rightParenthesis = ')';
    private const char comma            = ',';
    private const char underscore      = '_';
    private const char exponent         = 'e';
    private const char plus             = '+';
    private const char minus            = '-';
    private const char multiply         = '*';
    private const char div              = '/';
    private const char dot              = '.';
    /// <summary>
    /// btnExec_Click refuses, with error 18, any blank-stripped expression that contains either of
    /// these substrings anywhere, including inside a longer word.
    /// </summary>
    private const string param = "param";
    private const string func  = "func";

    private static readonly string paramFormat;
    private static readonly string funcFormat;

    private static readonly string[] operatorTexts;

    private static readonly string[] constAndVarTexts;
    private static readonly string[] imageTexts;

    private static readonly string[] insertTexts;
    private static readonly string[] inverseInsertTexts;

    private static readonly string[] colorSelectionTexts;

    private static readonly string[] trigonometricTexts;
    private static readonly string[] inverseTrigonometricTexts;

    private static readonly RangeD arcArgRange;

    private const string imageDialogFilter =
        "JPEG (*.jpg)|*.jpg|PNG (*.png)|*.png|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif|" +
        "BMP (*.bmp)|*.bmp";
    private const string textDialogFilter  = "TEXT (*.txt)|*.txt";
    /// <summary>
    /// The "d" format specifier accepts only integral arguments; passing a double to these strings
    /// would throw FormatException. The answer string uses "g" for that reason.
    /// </summary>
    private const string imageCoordinateInfo = "(x, y)=({0:d}, {1:d})";
    private const string leftImageIntensity  = ": Lr={0:d} g={1:d} b={2:d} m={3:d}";
    private const string rightImageIntensity = ": Rr={0:d} g={1:d} b={2:d} m={3:d}";
    private const string answerImageIntensity = ": Answer={0:g}";

    const string rgbCompositionIntensity = ": RGB Compos.r={0:d} g={1:d} b={2:d}";
    double degree90;
    private GroupBox grpColorSelection;
    private RadioButton rdoG;
    private RadioButton rdoR;
    private RadioButton rdoMax;
    private RadioButton rdoB;
    RadioButton[]  colorSelectionList;

    static readonly RangeD   limitRange;

    /// <summary>
    /// Passed to LicenseControl both when the form loads and again on every Exec, so the license
    /// state is read afresh for each calculation.
    /// </summary>
    const int applicationOffset = 1000000;

    /// <summary>
    /// Position bookkeeping for the parser. btnExec_Click zeroes both before the top-level parse,
    /// and sets expressionOffset from the recorded position before each sub-expression is reparsed.
    /// </summary>
    private        int     expressionOffset;
    private        int     factorOffset;
    private        int[]   sourceExpressionPosList;
    /// <summary>
    /// btnExec_Click resets this to FactorType.none before every ParseExpression call, so each
    /// parse starts as if at the beginning of an expression.
    /// </summary>
    private        FactorType  prevFactor;
    /// <summary>
    /// Shared with ParseExpression and PopAllOperatorStack. reversePolishNotation is replaced with
    /// a fresh list for each sub-expression, so btnExec_Click copies its contents out before the
    /// next parse overwrites it.
    /// </summary>
    private        Stack   operatorStack;
    private        Stack   operandStack;
    private        ArrayList reversePolishNotation;
    private ToolStripMenuItem itmLoadExpression;
    private ToolStripSeparator sepSaveExpression;
    private ToolStripMenuItem itmSaveExpression;
    private ToolStripMenuItem itmLoadLeftImage;
    private ToolStripMenuItem itmLoadRightImage;
    private ToolStripMenuItem itmSaveAnswerImage;
    private ToolStripSeparator sepSaveRgbComposition;
    private ToolStripMenuItem itmSaveRGBCompositionImage;
    private ProgressBar prgProgress;
    /// <summary>
    /// The log is written next to the executable in ASCII and recreated at every start, with
    /// columnHeadersOfLogFile as its first line.
    /// </summary>
    const  string               logFileName = "ExecLog.csv";
    const  string               columnHeadersOfLogFile = "v1, v2, v3, answer, expression";
    const  char                 space = ' ';
    const  char                 tab = '\t';
    const  char                 doubleQuotation = '"';
    const  char                 carriageReturn = '\r';
    const  char                 newLine = '\n';

    private        TextBox[]            txtVList;
    private        bool[]               isVList;
    private        double[]             vList;
    private ImageBox imbR;
    private ImageBox imbL;
    private TabControl tabAnswer;
    private TabPage tpgAnswer;
    private LutBar lutAnswerBar;
    private ImageBox imbAnswer;
    private TabPage tpgRgbComposition;
    private ImageBox imbRgbComposition;
    private ToolStripStatusLabel lblImageInfo;
    private ContextMenuStrip mnuAnswer;
    private ToolStripMenuItem itmSetROfRGBComposition;
    private ToolStripMenuItem itmSetGOfRGBComposition;
    private ToolStripMenuItem itmSetBOfRGBComposition;
    private ToolStripMenuItem itmSaveAnswerShortcut;
    private ContextMenuStrip mnuRgbComposition;
    private ToolStripMenuItem itmSaveRGBCompositionShortcut;
    private ToolStripMenuItem itmClearR;
    private ToolStripMenuItem itmClearG;
    private ToolStripMenuItem itmClearB;
    private ContextMenuStrip mnuExpression;
    private ToolStripMenuItem itmSaveExpressionShortcut;
    private ToolStripMenuItem itmCut;
    private ToolStripMenuItem itmCopy;
    private ToolStripMenuItem itmPaste;
    private ToolStripSeparator sepPaste;
    private SimpleImage[]       imageList;
    private SimpleImage         answerImage;
    /// <summary>
    /// Created and activated on load, started by Exec for image expressions, stopped by the Stop
    /// click and terminated when the form closes.
    /// </summary>
    private AoThread            imageOperandThread;
    /// <summary>
    /// Null when the log could not be created; the closing paths check for null before using it.
    /// </summary>
    private StreamWriter        logWriter;
    private IContainer components;

    #region Handlers

    /// <summary>
    /// Runs once when the form opens. If the license is not active the activation dialog is shown,
    /// but loading continues either way; function use is checked again on each Exec.
    /// </summary>
    private void Image2Calculator_Load(
        [In] object sender,
        [In] EventArgs    e) {
      LicenseActivation     activation = null;
      string                failedToMkLog = null;
      string                errMsg;
      String                path;

      LicenseControl ctrl = new LicenseControl(applicationOffset); 
      activation = new LicenseActivation(ctrl);
      if (activation.IsLicensed) {
      } else {
          activation.ShowDialog();
      }
      failedToMkLog = null;
      path = General.CombineExecutingPathAndFileName(logFileName);
      errMsg = null;
      try {
          // Passing false overwrites any log left from an earlier run instead of appending to it.
          logWriter = new StreamWriter(path, false, Encoding.ASCII);
          logWriter.WriteLine(columnHeadersOfLogFile);
      }
      catch (UnauthorizedAccessException unAuthorized) {
          failedToMkLog = unAuthorized.Message;
      }
      catch (ArgumentNullException) { }
      catch (ArgumentException) { }
      catch (DirectoryNotFoundException directoryPath) {
          failedToMkLog = directoryPath.Message;
      }
      catch (PathTooLongException pathTooLong) {
          failedToMkLog = pathTooLong.Message;
      }
      catch (IOException ioError) {
          failedToMkLog = ioError.Message;
      }
      catch (System.Security.SecurityException unRecognizePath) {
          failedToMkLog = unRecognizePath.Message;
      }
      catch (ObjectDisposedException streamClosed) {
          failedToMkLog = streamClosed.Message;
      }
      catch (NotSupportedException notSupported) {
          failedToMkLog = notSupported.Message;
      }

      // On failure the writer, if it was opened, is closed and set to null so that later code sees
      // logging as off; the user gets error 27 with the exception text.
      if (failedToMkLog != null) {
          if (logWriter != null) {
              try {
                  logWriter.Close();
              } catch (EncoderFallbackException) { }
          }
          errMsg = "27: Failed to make log file[" + 
              String.Format("{0:s}]:", logFileName) + failedToMkLog;
          MessageBox.Show(errMsg, Text, MessageBoxButtons.OK,
              MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
              MessageBoxOptions.DefaultDesktopOnly);
          logWriter = null;
      }
      // The thread runs ImageOperandHandler as its work and reports back through
      // ImageOperandCallbackHandler with this form as the target; 500 is passed to AoThread as
      // given.
      imageOperandThread = new AoThread(Text, 
        new ThreadStart(ImageOperandHandler),
        ThreadPriority.Normal, 500,
        new AoThreadEventHandler(ImageOperandCallbackHandler),
        this);
      imageOperandThread.Activate();
    }

    /// <summary>
    /// Terminates the background thread and then closes the log; each is null-checked, as logWriter
    /// is null whenever its creation failed.
    /// </summary>
    private void Image2Calculator_FormClosing(
        [In] object sender,
        [In] FormClosingEventArgs    e) {
      if (imageOperandThread != null) {
          imageOperandThread.TerminateThread();
      }
      if (logWriter != null) {
          try {
              logWriter.Close();
          } catch (EncoderFallbackException) { }
      }
    }

    /// <summary>
    /// Splits the panel width evenly between the two image boxes after the margins and splitter are
    /// removed. Example: width 800, margins 3 and 3, splitter 4 gives 790, so each box gets 790 / 2
    /// - 1 = 394.
    /// </summary>
    private void splImage_Panel1_Layout(
        [In] object sender,
        [In] LayoutEventArgs    e) {
        int         width, panelWidth;
        Padding     marginOfImbL, marginOfImbR;

        marginOfImbL = splImage.Panel1.Margin;
        marginOfImbR = splImage.Panel1.Margin;
        width = splImage.Panel1.Width - marginOfImbL.Left - marginOfImbR.Right - splImage.SplitterWidth;
        panelWidth = width / 2 - 1;
        imbL.Width = panelWidth;
        imbR.Width = panelWidth;
        imbL.Invalidate();
        imbR.Invalidate();
    }

    private void splImage_Panel2_Layout(
        [In] object sender,
        [In] LayoutEventArgs    e) {
    }

    /// <summary>
    /// Fits the answer image beside the LUT bar and stretches the bar to the page height. Example:
    /// page width 600, margins 3 and 3, splitter 4 and a LUT width of 30 (31 with the extra pixel)
    /// leave 559 for the image. The image width never drops below 50.
    /// </summary>
    private void tpgAnswer_Layout(
        [In] object sender,
        [In] LayoutEventArgs    e) {
        int         width, panelWidth;
        int         height, panelHeight;
        int         lutWidth = lutAnswerBar.Width + 1;
        Padding     marginOfPage, marginOfBoth, marginOfLut;
        int         minimumAnswerWidth = 50;

        marginOfPage = tpgAnswer.Margin;
        marginOfBoth = tpgAnswer.Margin;
        width = tpgAnswer.Width - marginOfPage.Left - marginOfBoth.Right - 
            splImage.SplitterWidth - lutWidth;
        panelWidth = width;
        if (panelWidth < minimumAnswerWidth) {
            panelWidth = minimumAnswerWidth;
        }

        imbAnswer.Width = panelWidth;
        imbAnswer.Invalidate();
        marginOfBoth = tpgAnswer.Margin;
        marginOfLut = tpgAnswer.Margin;
        height = tpgAnswer.Height - marginOfBoth.Top - marginOfLut.Bottom - splImage.SplitterWidth;
        panelHeight = height;
        lutAnswerBar.Height = panelHeight;
    }
    #endregion

    #region Operators

    /// <summary>
    /// Clears only the expression text; the answer box and the images keep their contents.
    /// </summary>
    private void btnAc_Click(
        [In] object sender,
        [In] EventArgs    e) {
        txtExpression.Text = String.Empty;
    }

    /// <summary>
    /// Either stops a running image calculation or starts a new one, chosen by the button's own
    /// text: "&amp;Stop" means the background thread is busy. Validation failures are raised as
    /// AoException, caught at the end and shown with their numbered message, so nothing is started.
    /// </summary>
    private void btnExec_Click(
        [In] object sender,
        [In] EventArgs    e) {
        string          text;
        string          expression;
        string          expSource;
        Int16           abbrPos;
        ArrayList       abbrRpn, rpn;
        Object          singleTypeFactor;
        ArrayList       sourceExpressionList, abbrSourceExpressionList;
        ArrayList       sourcePosList, abbrPosList;
        ArrayList       nextSourceExpressionList, nextAbbrSourceExpressionList;
        ArrayList       nextSourcePosList, nextAbbrPosList;
        Int32           posList;
        Int16           operandList;
        ImageType       imageType;
        int             loop, loop2;
        bool            isImageSourceFactor;
        bool            isLeftImage, isRightImage;
        RangeD          minAndMaxValues;
        Double          range;
        Object          factor;
        Int32           idx;
        LicenseActivation   activation;
        LicenseControl      ctrl;
        AoException errExp = null;

        text = null;
        abbrSourceExpressionList = null;
        abbrRpn = null;
        sourceExpressionList = null;
        rpn = null;
        activation = null;
        ctrl = null;
        factor = null;
        singleTypeFactor = null;

        // The comparison is case-sensitive, so the text set at the start of an image calculation
        // must match exactly.
        if (String.Compare("&Stop", btnExec.Text, false) == 0) {
            try {
                imageOperandThread.Stop();
                if (answerImage != null) {
                    imbAnswer.Image = answerImage;
                    // When every pixel has the same value, Upper is reset to Lower + 1, then Lower
                    // + 10, Lower + 100 and so on while Difference stays zero, so the LUT bar
                    // never receives a flat range. Example: min = max = 5 ends after one pass with
                    // 5..6.
                    minAndMaxValues = General.GetMinAndMaxValues(answerImage.Data);
                    range = 1d;
                    while (minAndMaxValues.Difference == 0d) {
                        minAndMaxValues.Upper = minAndMaxValues.Lower + range;
                        range *= 10d;
                    }
                    lutAnswerBar.Enabled = true;
                    lutAnswerBar.Limits = minAndMaxValues;
                    txtAnswer.Text = String.Empty;
                    tabAnswer.SelectedTab = tpgAnswer;
                }
            }
            catch (AoException ErrExp) {
                errExp = ErrExp;
                MessageBox.Show(errExp.Message, Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
            }
            // Reached after an error as well, so the button and the progress bar always return to
            // their idle state.
            btnExec.Text = "&Exec";
            prgProgress.Visible = false;
        }
        else {
            GetVList();
            try {
                text = txtExpression.Text;
                if (String.IsNullOrWhiteSpace(text)) {
                    throw new AoException("0:Expression not found");
                }
                CheckContinuousNumericalValue();
                text = RemoveBlankChars(text);
                // Checked again because the text left after RemoveBlankChars can be empty even
                // when the original passed the first check.
                if (String.IsNullOrWhiteSpace(text)) {
                    throw new AoException("0:Expression not found");
                }
                CheckContinuousSigns(text);
                idx = text.IndexOf(param);
                if (idx >= 0) {
                    throw new AoException("18: Unrecognized character found");
                }
                idx = text.IndexOf(func);
                if (idx >= 0) {
                    throw new AoException("18: Unrecognized character found");
                }
                // First pass: the offsets start at zero and the whole text goes through
                // ReplaceParenthesisRangeToParam. It returns the expression to parse and fills the
                // source lists with sub-expression texts and their positions, while posList and
                // operandList are passed by ref as running counters.
                expressionOffset = 0;
                factorOffset = 0;
                sourceExpressionList = new ArrayList();
                sourcePosList = new ArrayList();
                posList = 0;
                abbrSourceExpressionList = new ArrayList();
                abbrPosList = new ArrayList();
                operandList = 0;
                expression = ReplaceParenthesisRangeToParam(text,
                    ref posList, sourceExpressionList, sourcePosList,
                    ref operandList, abbrSourceExpressionList, abbrPosList);
                reversePolishNotation = new ArrayList();
                operatorStack = new Stack();
                expressionOffset = 0;
                factorOffset = 0;
                prevFactor = FactorType.none;
                // ParseExpression followed by PopAllOperatorStack leaves the complete RPN of this
                // level in reversePolishNotation.
                ParseExpression(expression, sourceExpressionList,
                      abbrSourceExpressionList);
                PopAllOperatorStack();
                rpn = new ArrayList();
                // Copied out because reversePolishNotation is reassigned for each sub-expression
                // inside the expansion loop.
                for (loop = 0; loop < reversePolishNotation.Count; loop++) {
                    rpn.Add(reversePolishNotation[loop]);
                }
                // Expands sub-expressions level by level. In the RPN, a boxed int is an index into
                // sourceExpressionList and a boxed Int16 an index into abbrSourceExpressionList.
                // Each such placeholder is replaced by the RPN of its own text, and every other
                // item is copied unchanged. Sub-expressions found during a pass go into the next
                // lists, and the loop ends after a pass that records none.
                while (sourceExpressionList.Count > 0 ||
                     abbrSourceExpressionList.Count > 0) {

                    abbrRpn = new ArrayList();
                    for (loop = 0; loop < rpn.Count; loop++) {
                        abbrRpn.Add(rpn[loop]);
                    }

                    rpn = new ArrayList();
                    nextSourceExpressionList = new ArrayList();
                    nextSourcePosList = new ArrayList();
                    nextAbbrSourceExpressionList = new ArrayList();
                    nextAbbrPosList = new ArrayList();
                    // The counters restart on each pass because the indexes refer only to this
                    // pass's next lists.
                    posList = 0;
                    operandList = 0;

                    for (loop = 0; loop < abbrRpn.Count; loop++) {
                        factor = abbrRpn[loop];
                        // The type test relies on boxing: a boxed Int16 does not match "is int",
                        // so the two kinds of placeholder are kept apart.
                        if (factor is int) {
                            idx = (int)factor;
                            expSource = (string)sourceExpressionList[idx];
                            reversePolishNotation = new ArrayList();
                            // Before reparsing, expressionOffset takes the recorded position of
                            // the sub-expression, so that positions during this parse are counted
                            // from there.
                            expressionOffset = (int)sourcePosList[idx];
                            expression = ReplaceParenthesisRangeToParam(expSource,
                                ref posList, nextSourceExpressionList, nextSourcePosList,
                                ref operandList, nextAbbrSourceExpressionList, nextAbbrPosList);
                            prevFactor = FactorType.none;
                            ParseExpression(expression, nextSourceExpressionList,
                                  nextAbbrSourceExpressionList);
                            PopAllOperatorStack();
                            for (loop2 = 0; loop2 < reversePolishNotation.Count; loop2++) {
                                rpn.Add(reversePolishNotation[loop2]);
                            }
                        }
                        else if (factor is Int16) {
                            abbrPos = (Int16)factor;
                            expSource = (string)abbrSourceExpressionList[abbrPos];
                            reversePolishNotation = new ArrayList();
                            expressionOffset = (int)abbrPosList[abbrPos];
                            expression = ReplaceParenthesisRangeToParam(expSource,
                                ref posList, nextSourceExpressionList, nextSourcePosList,
                                ref operandList, nextAbbrSourceExpressionList, nextAbbrPosList);
                            prevFactor = FactorType.none;
                            ParseExpression(expression, nextSourceExpressionList,
                                  nextAbbrSourceExpressionList);
                            PopAllOperatorStack();
                            for (loop2 = 0; loop2 < reversePolishNotation.Count; loop2++) {
                                rpn.Add(reversePolishNotation[loop2]);
                            }
                        }
                        else { rpn.Add(abbrRpn[loop]); }
                    }

                    // The next lists become the current ones; placeholders added to rpn during
                    // this pass index into them on the following pass.
                    sourceExpressionList = nextSourceExpressionList;
                    sourcePosList = nextSourcePosList;
                    abbrSourceExpressionList = nextAbbrSourceExpressionList;
                    abbrPosList = nextAbbrPosList;
                }

                reversePolishNotation = rpn;
                // Without an active license, any operator for which IsFunc is true stops Exec with
                // error 26. This path returns directly instead of throwing, so the shared catch is
                // not used.
                ctrl = new LicenseControl(applicationOffset);
                activation = new LicenseActivation(ctrl);
                if (!activation.IsLicensed) {
                    for (loop = 0; loop < reversePolishNotation.Count; loop++) {
                        factor = reversePolishNotation[loop];
                        if (factor is OperatorType) {
                            if (IsFunc((OperatorType)factor)) {
                                MessageBox.Show(
                                    "26: Function is not available, becuase License is not activated.",
                                    Text, MessageBoxButtons.OK,
                                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                                    MessageBoxOptions.DefaultDesktopOnly);
                                return;
                            }
                        }
                    }
                }

                // Each ImageType operand is classified by the left or right range of the enum. A
                // referenced image that IsLeftImage or IsRightImage reports as missing raises
                // error 22, and any image operand sends the calculation to the background thread.
                isImageSourceFactor = false;
                isLeftImage = IsLeftImage();
                isRightImage = IsRightImage();

                for (loop = 0; loop < reversePolishNotation.Count; loop++) {
                    singleTypeFactor = reversePolishNotation[loop];
                    if (singleTypeFactor is ImageType) {
                        imageType = (ImageType)singleTypeFactor;
                        if (imageType >= ImageType.leftImageBegin &&
                           imageType <= ImageType.leftImageEnd) {
                            if (!isLeftImage) {
                                throw new AoException("22: Image not found");
                            }
                            isImageSourceFactor = true;
                        }
                        else if (imageType >= ImageType.rightImageBegin &&
                           imageType <= ImageType.rightImageEnd) {
                            if (!isRightImage) {
                                throw new AoException("22: Image not found");
                            }
                            isImageSourceFactor = true;
                        }
                    }
                }
                if (isImageSourceFactor) {
                    // The progress bar spans 0 to Count - 1 over the RPN items. The button text
                    // switches to "&Stop" so the next click takes the stop branch, and SetMsg
                    // passes whether degrees are selected before Start.
                    prgProgress.Minimum = 0;
                    prgProgress.Maximum = reversePolishNotation.Count - 1;
                    prgProgress.Value = 0;
                    prgProgress.Visible = true;
                    btnExec.Text = "&Stop";
                    imageOperandThread.SetMsg(rdoDegree.Checked);
                    imageOperandThread.Start();
                }
                else {
                    // Expressions without image operands are evaluated here, synchronously on the
                    // UI thread.
                    ExecNormalCalculator();
                }
            }
            catch (AoException Err) {
                errExp = Err;
                MessageBox.Show(errExp.Message, Text, MessageBoxButtons.OK,
                    MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
            }
        }
    }
        #endregion
        #region Text insertion buttons

        /// <summary>
        /// Each text-insertion button below maps itself to its text through ToInsertText and passes
        /// that text to InsertToExpression; none of them edits txtExpression directly.
        /// </summary>
        private void btnPlus_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnPlus));
    }

    private void btnMinus_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnMinus));
    }

    private void btnMultiply_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnMultiply));
    }

    private void btnDivide_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnDivide));
    }

    private void btnDot_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnDot));
    }

    private void btn0_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn0));
    }

    private void btn1_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn1));
    }

    private void btn2_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn2));
    }

    private void btn3_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn3));
    }

    private void btn4_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn4));
    }

    private void btn5_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn5));
    }

    private void btn6_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn6));
    }

    private void btn7_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn7));
    }

    private void btn8_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn8));
    }

    private void btn9_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btn9));
    }

    private void btnPi_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnPi));
    }

    private void btnLeftParenthesis_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnLeftParenthesis));
    }

    private void btnRightParenthesis_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnRightParenthesis));
    }

    private void btnExp_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnExp));
    }

    private void btnPow_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnPow));
    }

    private void btnSqrt_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnSqrt));
    }

    private void btnLn_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnLn));
    }

    private void btnLog_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnLog));
    }
    #endregion
    #region Trigonometric and inverse Trigonometric buttons

    /// <summary>
    /// Relabels the trigonometric buttons in place. Because the insertion handlers take their text
    /// from the button, the same buttons then insert the inverse functions while the box is
    /// checked.
    /// </summary>
    private void chkInverse_CheckedChanged(
        [In] object sender,
        [In] EventArgs    e) {
        int         loop;
        bool        isInverse;

        isInverse = chkInverse.Checked;
        for (loop = 0; loop < trigonometricBtnList.Length; loop++) {
          if (isInverse) {
            trigonometricBtnList[loop].Text = inverseTrigonometricTexts[loop];
          }
          else {
            trigonometricBtnList[loop].Text = trigonometricTexts[loop];
          }
        }
    }

    /// <summary>
    /// Nothing happens on click. The angle unit is read from rdoDegree.Checked when btnExec_Click
    /// starts an image calculation.
    /// </summary>
    private void rdoRadian_Click(
        [In] object sender,
        [In] EventArgs    e) {
    }

    private void rdoDegree_Click(
        [In] object sender,
        [In] EventArgs    e) {
    }

    private void btnSin_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnSin));
    }

    private void btnCos_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnCos));
    }

    private void btnTan_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnTan));
    }
    #endregion
    /// <summary>
    /// btnL and btnR go through the same ToInsertText and InsertToExpression path as the other
    /// insertion buttons.
    /// </summary>
    private void btnL_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnL));
    }

    private void btnR_Click(
        [In] object sender,
        [In] EventArgs    e) {
      InsertToExpression(ToInsertText(btnR));
    }
    #region Color selection buttons

    private void rdoR_Click(
        [In] object sender,
        [In] EventArgs    e) {
    }
    #endregion

  }
}
