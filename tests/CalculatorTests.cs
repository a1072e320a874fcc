using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caldafen.Application;
using Caldafen.Common;
using Caldafen.Image;
using Xunit;

namespace Caldafen.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with a fresh calculator that
    /// has just been shown.
    /// </summary>
    public class CalculatorTests : IDisposable
    {
        readonly Image2Calculator calc = new Image2Calculator();

        readonly List<string> opened;

        public CalculatorTests()
        {
            // The constructor keeps the dialogs that Show opens, so
            // StartShowsTheLicenceDialogAndWritesTheLogHeader can check them later.
            opened = Ui.Modal(() => calc.Show());
        }

        public void Dispose()
        {
            // HelpAboutAndExit already disposes the form through itmExit, and a second Close must
            // not reach it.
            if (!calc.IsDisposed)
                calc.Close();
        }

        TextBox Expression
        {
            get { return Ui.Get<TextBox>(calc, "txtExpression"); }
        }

        string Answer
        {
            get { return Ui.Get<TextBox>(calc, "txtAnswer").Text; }
        }

        List<string> Exec(string expression)
        {
            Expression.Text = expression;
            // The returned list holds the dialogs that Exec raised, so an empty list means the
            // expression ran without a message.
            return Ui.Modal(() => Ui.Click(calc, "btnExec_Click"));
        }

        // A PNG of the size whose pixel (x, y) has red x, green y and blue 7.
        static string MakePng(int width, int height)
        {
            // Color.FromArgb accepts components from 0 to 255 only, so a width or height above 256
            // makes SetPixel's colour throw.
            string path = Ui.TempFile(".png");
            using (Bitmap bmp = new Bitmap(width, height))
            {
                for (int y = 0; y < height; ++y)
                    for (int x = 0; x < width; ++x)
                        bmp.SetPixel(x, y, Color.FromArgb(x, y, 7));
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        static DragEventArgs Drop(string path)
        {
            // The data holds one path in the FileDrop format, as a file dragged from the desktop
            // would, with no key state and a point of (0, 0).
            return new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { path }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
        }

        void LoadLeftByMenu(string path)
        {
            // The second delegate answers the open-file dialog with the given path.
            Ui.Modal(() => Ui.Click(calc, "itmLoadLeftImage_Click"), f => Ui.ChooseFile(f, path));
        }

        // Runs an image expression on the worker and waits for the answer.
        SimpleImage ExecImage(string expression)
        {
            List<string> messages = Exec(expression);
            Assert.Empty(messages);
            // This is checked before waiting, because an image expression returns while the worker
            // is still running.
            Assert.True(Ui.Get<ProgressBar>(calc, "prgProgress").Visible);
            // The button's text is "&Exec" again only once the worker has finished.
            Ui.WaitFor(() => Ui.Get<Button>(calc, "btnExec").Text == "&Exec");
            return Ui.Get<SimpleImage>(calc, "answerImage");
        }

        [Fact]
        public void StartShowsTheLicenceDialogAndWritesTheLogHeader()
        {
            Assert.Equal(new[] { "License" }, opened);
            Assert.True(File.Exists(General.CombineExecutingPathAndFileName("ExecLog.csv")));
            Assert.True(calc.Visible);
        }

        [Fact]
        public void KeypadInsertsTheTextsOfItsButtons()
        {
            Ui.Click(calc, "btn7_Click");
            Ui.Click(calc, "btnMultiply_Click");
            Ui.Click(calc, "btnPi_Click");
            Ui.Get<RadioButton>(calc, "rdoG").Checked = true;
            Ui.Click(calc, "btnL_Click");
            Ui.Get<RadioButton>(calc, "rdoMax").Checked = true;
            Ui.Click(calc, "btnR_Click");
            // With rdoG checked, L inserts "Lg", and with rdoMax checked, R inserts "Rm": the
            // checked channel gives the operand's suffix.
            Assert.Equal("7*piLgRm", Expression.Text);

            Ui.Get<CheckBox>(calc, "chkInverse").Checked = true;
            Assert.Equal("asin", Ui.Get<Button>(calc, "btnSin").Text);
            Expression.Text = "";
            // With chkInverse checked, tan inserts the two-argument atan2 with its comma already
            // in place.
            Ui.Click(calc, "btnTan_Click");
            Assert.Equal("atan2(,)", Expression.Text);
        }

        [Fact]
        public void ExecCalculatesAndLogs()
        {
            Ui.Get<TextBox>(calc, "txtV1").Text = "2";
            Assert.Empty(Exec("(1+2)*3/v1"));
            // The result is (1+2)*3/2 = 4.5.
            Assert.Equal("4.5", Answer);

            // The calculator still holds the log open, so it is flushed here and read with
            // FileShare.ReadWrite.
            Ui.Get<StreamWriter>(calc, "logWriter").Flush();
            string log = General.CombineExecutingPathAndFileName("ExecLog.csv");
            using (StreamReader reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Equal(new[] { "v1, v2, v3, answer, expression", "2,,,4.5,\"(1+2)*3/v1\"" }, reader.ReadToEnd().Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void EnterInAVariableBoxRunsExec()
        {
            Expression.Text = "v1*v1";
            TextBox v1 = Ui.Get<TextBox>(calc, "txtV1");
            v1.Text = "3";
            // Modal wraps the call so that any error dialog is caught; 3*3 gives 9.
            Ui.Modal(() => Ui.Call(calc, "txtV1_KeyDown", v1, new KeyEventArgs(Keys.Enter)));
            Assert.Equal("9", Answer);
        }

        [Fact]
        public void ParserRulesAndErrors()
        {
            Assert.Equal(new[] { "0:Expression not found" }, Exec("  "));
            // The result is 2*(-3) + 10/4 = -6 + 2.5 = -3.5, so a minus after * is read as a sign
            // and * and / bind before +.
            Assert.Empty(Exec("2*-3+10/4"));
            Assert.Equal("-3.5", Answer);
            Assert.StartsWith("4:", Exec("(1+2").Single());
            Assert.StartsWith("18:", Exec("param1").Single());
            Assert.StartsWith("1:", Exec("1 2").Single());
        }

        [Fact]
        public void FunctionsAreRefusedWithoutALicence()
        {
            Ui.Get<TextBox>(calc, "txtV1").Text = "1";
            // The text must match the handler's message character for character.
            const string refused = "26: Function is not available, becuase License is not activated.";
            Assert.Equal(new[] { refused }, Exec("sin(30)"));
            Assert.Equal(new[] { refused }, Exec("cos(0)"));
            Assert.Equal(new[] { refused }, Exec("pow(2,3)"));
            // A minus before a variable is refused like a function, while the minus in 2*-3 of
            // ParserRulesAndErrors is not.
            Assert.Equal(new[] { refused }, Exec("-v1"));
        }

        [Fact]
        public void ExpressionSavesLoadsAndDrops()
        {
            string path = Ui.TempFile(".txt");
            Expression.Text = "(1+2)*v3";
            Ui.Modal(() => Ui.Click(calc, "itmSaveExpression_Click"), f => Ui.ChooseFile(f, path));
            // The file holds exactly the text, with no line end added.
            Assert.Equal("(1+2)*v3", File.ReadAllText(path));

            Expression.Text = "";
            Ui.Modal(() => Ui.Click(calc, "itmLoadExpression_Click"), f => Ui.ChooseFile(f, path));
            Assert.Equal("(1+2)*v3", Expression.Text);

            Expression.Text = "";
            Ui.Call(calc, "txtExpression_DragDrop", Expression, Drop(path));
            Assert.Equal("(1+2)*v3", Expression.Text);
        }

        [Fact]
        public void CutCopyAndPaste()
        {
            Expression.Text = "12+34";
            Expression.Select(0, 2);
            // What a right-click sends (WM_CONTEXTMENU) opens the program's menu: Mono's own text
            // box menu, kept in this field, would win over it (and wait in its own loop).
            Assert.Null(Ui.Get<ContextMenu>(Expression, "context_menu"));
            Ui.Call(Expression, "WndProc", Message.Create(Expression.Handle, 0x7B, Expression.Handle, IntPtr.Zero));
            ContextMenuStrip menu = Ui.Get<ContextMenuStrip>(calc, "mnuExpression");
            Assert.True(menu.Visible);
            // Cutting the selected "12" leaves "+34", and the paste at position 3 appends it,
            // giving "+3412".
            menu.Items["itmCut"].PerformClick();
            Assert.Equal("+34", Expression.Text);
            Expression.Select(3, 0);
            menu.Items["itmPaste"].PerformClick();
            Assert.Equal("+3412", Expression.Text);
            Expression.Select(0, 3);
            menu.Items["itmCopy"].PerformClick();
            Assert.Equal("+34", Clipboard.GetText());
        }

        [Fact]
        public void HelpAboutAndExit()
        {
            // The manual has to sit beside the executable for the help item to find it.
            Assert.True(File.Exists(General.CombineExecutingPathAndFileName("Image2_Calculator_Manual_en.pdf")));
            List<string> help = Ui.Modal(() => Ui.Click(calc, "itmViewHelp_Click"));
            // Without a PDF viewer on the desktop the handler says so.
            Assert.True(help.Count == 0 || help.Single().StartsWith("1017:Failed to open the help file:"));
            Assert.StartsWith("About ", Ui.Modal(() => Ui.Click(calc, "itmAboutVersion_Click")).Single());
            Ui.Click(calc, "itmExit_Click");
            // The form was opened with Show, so Close from the exit item also disposes it.
            Assert.Equal(DialogResult.OK, calc.DialogResult);
            Assert.True(calc.IsDisposed);
        }

        [Fact]
        public void ImagesLoadAndCombinePixelByPixel()
        {
            LoadLeftByMenu(MakePng(64, 48));
            // The drop handler is given a null sender.
            Ui.Call(calc, "imbR_DragDrop", null, Drop(MakePng(64, 48)));
            Assert.Equal(new Size(64, 48), Ui.Get<ImageBox>(calc, "imbL").ImageColorSize);
            Assert.NotNull(Ui.Get<ImageBox>(calc, "imbR").ImageColor);

            SimpleImage answer = ExecImage("Lr+Rg");
            // Pixel (10, 20): red 10 on the left plus green 20 on the right.
            Assert.Equal(30, answer.Data[20 * 64 + 10]);
            // The answer box shows the same instance that the worker left in answerImage.
            Assert.Same(answer, Ui.Get<ImageBox>(calc, "imbAnswer").Image);
            Assert.True(Ui.Get<LutBar>(calc, "lutAnswerBar").Enabled);
            Assert.Equal("tpgAnswer", Ui.Get<TabControl>(calc, "tabAnswer").SelectedTab.Name);

            answer = ExecImage("2*Lm");
            // Pixel (63, 0) has red 63, green 0 and blue 7, so Lm is 63 and the answer is 126.
            Assert.Equal(2 * 63, answer.Data[63]);
        }

        [Fact]
        public void ScaleThresholdsAndRgbComposition()
        {
            LoadLeftByMenu(MakePng(64, 48));
            ExecImage("Lr");
            LutBar lut = Ui.Get<LutBar>(calc, "lutAnswerBar");
            ImageBox answer = Ui.Get<ImageBox>(calc, "imbAnswer");
            // Lr runs from 0 to 63 on this image, and the upper threshold starts at its maximum,
            // 63.
            Assert.Equal(63, lut.IntensityThresholds.Upper);

            // The upper threshold, at the top of the bar 8 pixels in, dragged to y = 100.
            Ui.Call(lut, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 8, 0));
            Ui.Call(lut, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 5, 100, 0));
            // The bar maps intensity linearly over its height less 8 pixels at each end; for a
            // height of 216 this gives 63 * 108 / 200 = 34.02.
            Assert.Equal(63.0 * (lut.Height - 8 - 100) / (lut.Height - 16), lut.IntensityThresholds.Upper, 9);
            // The bar and the answer box share one thresholds object, so moving a threshold
            // repaints the answer without any copying.
            Assert.Same(lut.IntensityThresholds, answer.IntensityThresholds);

            Ui.Click(calc, "itmSetROfRGBComposition_Click");
            Ui.Click(calc, "itmSetGOfRGBComposition_Click");
            ImageBox rgb = Ui.Get<ImageBox>(calc, "imbRgbComposition");
            Assert.Equal(255, rgb.ImageColor[40].R);
            // Pixel (0, 0) has Lr 0, so its channel stays dark.
            Assert.Equal(0, rgb.ImageColor[0].G);
            Ui.Click(calc, "itmClearR_Click");
            Assert.True(rgb.ImageColor.All(c => c.R == 0));
            // Clearing R leaves the G channel as it was.
            Assert.Equal(255, rgb.ImageColor[40].G);

            string answerPath = Ui.TempFile(".png"), rgbPath = Ui.TempFile(".png");
            Ui.Modal(() => Ui.Click(calc, "itmSaveAnswerImage_Click"), f => Ui.ChooseFile(f, answerPath));
            Ui.Modal(() => Ui.Click(calc, "itmSaveRGBCompositionImage_Click"), f => Ui.ChooseFile(f, rgbPath));
            using (Bitmap saved = new Bitmap(answerPath))
                Assert.Equal(new Size(64, 48), saved.Size);
            using (Bitmap saved = new Bitmap(rgbPath))
                Assert.Equal(255, saved.GetPixel(40, 0).G);
        }

        [Fact]
        public void MouseOverAnImageShowsThePixelValues()
        {
            LoadLeftByMenu(MakePng(64, 48));
            ImageBox left = Ui.Get<ImageBox>(calc, "imbL");
            // Docking would override the size; at 128 x 96 each image pixel takes 2 x 2 screen
            // pixels.
            left.Dock = DockStyle.None;
            left.Size = new Size(128, 96);
            Ui.Call(left, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 21, 9, 0));
            // Point (21, 9) halves to pixel (10, 4), and m is the largest of 10, 4 and 7.
            Assert.Equal("(x, y)=(10, 4): Lr=10 g=4 b=7 m=10", calc.Controls.OfType<StatusStrip>().Single().Items[0].Text);
        }

        [Fact]
        public void AnImageOfAnotherSizeAsksAndYesUnloadsTheOther()
        {
            Ui.Call(calc, "imbR_DragDrop", null, Drop(MakePng(64, 48)));
            List<string> asked = Ui.Modal(() => Ui.Call(calc, "imbL_DragDrop", null, Drop(MakePng(32, 32))), f => f.DialogResult = DialogResult.Yes);
            Assert.Equal(new[] { "L, R image size is different from each other, contnue?" }, asked);
            // Answering Yes unloads the right image from both its box and imageList[4].
            Assert.Null(Ui.Get<ImageBox>(calc, "imbR").ImageColor);
            Assert.Null(Ui.Get<SimpleImage[]>(calc, "imageList")[4]);
            Assert.Equal(new Size(32, 32), Ui.Get<SimpleImage[]>(calc, "imageList")[0].PixelSize);

            // The left image is now 32 x 32, so a 64 x 48 drop asks again, and No keeps the right
            // side empty.
            asked = Ui.Modal(() => Ui.Call(calc, "imbR_DragDrop", null, Drop(MakePng(64, 48))), f => f.DialogResult = DialogResult.No);
            Assert.Single(asked);
            Assert.Null(Ui.Get<ImageBox>(calc, "imbR").ImageColor);
        }

        [Fact]
        public void AnImageOperandNeedsItsImage()
        {
            Assert.Equal(new[] { "22: Image not found" }, Exec("Lr"));
        }
    }
}
