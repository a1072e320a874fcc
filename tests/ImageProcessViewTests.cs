/*
 * Drives one ImageProcessView form through its private handlers and fields, which the Ui helpers
 * reach by reflection, and checks what the display, the status bar, the history and the saved
 * settings show. xUnit builds a fresh instance for each test. The constructor therefore deletes
 * the saved settings and opens a new view on a 64 × 48 gradient, and Dispose closes whatever view
 * the test leaves open. Handlers that open a dialog run inside Ui.Modal, which answers each dialog
 * with Cancel unless the test gives its own answer. Current reads the image the history points at,
 * so undo, redo and each operation show up there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.ImageProcess;
using Xunit;

namespace Caldafen.Tests
{
    public class ImageProcessViewTests : IDisposable
    {
        /// <summary>
        /// Deleted before each view opens so the defaults apply, such as the splitter at 450. Only
        /// a close inside a test, as in CrossHairsAndSizeAreRemembered, carries saved values into
        /// the next open.
        /// </summary>
        const string configFile = "ImageProcessViewConfig.xml";

        /// <summary>
        /// Values run from 0 at (0, 0) to 63 + 64 × 47 = 3071 at (63, 47), which is the range the
        /// colour bar's thresholds start on.
        /// </summary>
        readonly SimpleImage image = Gradient(64, 48);

        ImageProcessView view;

        public ImageProcessViewTests()
        {
            File.Delete(General.CombineExecutingPathAndFileName(configFile));
            view = Open(image);
        }

        public void Dispose()
        {
            // Closing a shown form disposes it, so a view that is already disposed is skipped
            // rather than closed a second time.
            if (!view.IsDisposed)
                view.Close();
        }

        /// <summary>
        /// Pixel (x, y) is x + 64 y: 0 at the top left, rising to the right and down.
        /// </summary>
        public static SimpleImage Gradient(int width, int height)
        {
            SimpleImage gradient = new SimpleImage(new Size(width, height));
            for (int i = 0; i < gradient.Data.Length; ++i)
                gradient.Data[i] = i % width + 64 * (i / width);
            return gradient;
        }

        static ImageProcessView Open(SimpleImage source)
        {
            ImageProcessView opened = new ImageProcessView(source);
            opened.Show();
            return opened;
        }

        ImageDisplay Display
        {
            get { return Ui.Get<ImageDisplay>(view, "imdImage"); }
        }

        SimpleImage Current
        {
            // The history begins with the source image (undoing all the way gives it back), and
            // historyCurrent is the position that undo and redo move.
            get { return (SimpleImage)Ui.Get<ArrayList>(view, "imageHistory")[Ui.Get<int>(view, "historyCurrent")]; }
        }

        [Fact]
        public void ImageShowsThroughTheColourMap()
        {
            Assert.Same(image, Display.BaseImage);
            Assert.True(Ui.Get<ColorMapBar>(view, "clbColorMapBar").Enabled);
            Color[] rainbow = ColorTable.Make(ColorMapType.RainbowIris);
            // With thresholds 0 to 3071, the lowest value is expected to take the map's first
            // entry and the highest its last, index 255.
            using (Bitmap shown = Display.MakeSourceSizeBitmap())
            {
                Assert.Equal(new Size(64, 48), shown.Size);
                Assert.Equal(rainbow[0].ToArgb(), shown.GetPixel(0, 0).ToArgb());
                Assert.Equal(rainbow[255].ToArgb(), shown.GetPixel(63, 47).ToArgb());
            }
        }

        [Fact]
        public void MouseShowsThePointIntensity()
        {
            // Docked, the display takes its size from the form; undocked, it keeps the 128 × 96
            // set next, which is twice the image each way.
            Display.Dock = DockStyle.None;
            Display.Size = new Size(128, 96);
            // The status text expects point (21, 9) to land on pixel (10, 4), half of each
            // coordinate, whose gradient value is 10 + 64 × 4 = 266.
            Ui.Call(Display, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 21, 9, 0));
            Assert.Equal("Intensity= 266, X= 10, Y= 4", Ui.Get<ToolStripStatusLabel>(view, "lblStatusInfo").Text);
        }

        [Fact]
        public void FovZoomsAndMovePans()
        {
            // Once shown, the strip's buttons sit one after another, where clicks reach them.
            System.Windows.Forms.Application.DoEvents();
            ToolStripItemCollection buttons = Ui.Get<ToolStrip>(view, "tolMain").Items;
            for (int i = 1; i < buttons.Count; ++i)
                Assert.True(buttons[i].Bounds.Left >= buttons[i - 1].Bounds.Right, buttons[i].Name);

            // Two steps up from x1 are expected to reach x4, where the move mode button is
            // enabled.
            Ui.Click(view, "btnIncreaseFov_Click");
            Ui.Click(view, "btnIncreaseFov_Click");
            Assert.Equal(MagnificationRatio.x4, Display.Magnification);
            Assert.True(Ui.Get<ToolStripButton>(view, "btnMoveMouseMode").Enabled);

            Ui.Click(view, "btnMoveMouseMode_Click");
            // Dragging from (100, 100) to (60, 70) moves by (−40, −30), and the pan offset is
            // expected to take that same amount.
            Ui.Call(Display, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
            Ui.Call(Display, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 60, 70, 0));
            Assert.Equal(new Point(-40, -30), Ui.Get<Point>(Display, "offset_"));

            // Back at x1 the decrease button is expected to be disabled and the pan offset
            // cleared.
            Ui.Click(view, "btnDecreaseFov_Click");
            Ui.Click(view, "btnDecreaseFov_Click");
            Assert.Equal(MagnificationRatio.x1, Display.Magnification);
            Assert.False(Ui.Get<ToolStripButton>(view, "btnDecreaseFov").Enabled);
            Assert.Equal(Point.Empty, Ui.Get<Point>(Display, "offset_"));
        }

        [Fact]
        public void CrossHairsAndSizeAreRemembered()
        {
            // 450 is the splitter position when no settings are saved, which the constructor
            // ensures by deleting the file.
            Assert.Equal(450, Ui.Get<SplitContainer>(view, "splMain").SplitterDistance);
            Ui.Click(view, "btnShowCrossHairs_Click");
            Assert.True(Display.ShowCrossHairs);
            // Closing saves the size and the cross-hair state, and the view reopened on the same
            // image must read both back.
            view.Size = new Size(700, 500);
            view.Close();

            view = Open(image);
            Assert.True(Ui.Get<ToolStripButton>(view, "btnShowCrossHairs").Checked);
            Assert.True(Display.ShowCrossHairs);
            Assert.Equal(new Size(700, 500), view.Size);
        }

        [Fact]
        public void ColourBarThresholdsChangeTheDisplay()
        {
            ColorMapBar bar = Ui.Get<ColorMapBar>(view, "clbColorMapBar");
            // The thresholds start at the gradient's minimum and maximum, 0 and 3071.
            Assert.Equal(new[] { 0.0, 3071.0 }, new[] { Display.BaseIntensityThresholds.Lower, Display.BaseIntensityThresholds.Upper });
            // The press at y = 8 and the drag to half the bar's height are expected to bring the
            // upper threshold to about half of 3071, near 1535, which the 1400 to 1700 window
            // allows for.
            Ui.Call(bar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 8, 0));
            Ui.Call(bar, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 5, bar.Height / 2, 0));
            // The display holds the bar's own thresholds object, so a drag reaches the display
            // with no copy in between.
            Assert.Same(bar.IntensityThresholds, Display.BaseIntensityThresholds);
            Assert.InRange(Display.BaseIntensityThresholds.Upper, 1400, 1700);

            // Pixel (63, 47) holds 3071, above the new upper threshold, so in grey it is expected
            // to be white.
            bar.ColorMap = ColorMapType.gray;
            using (Bitmap shown = Display.MakeSourceSizeBitmap())
                Assert.Equal(Color.White.ToArgb(), shown.GetPixel(63, 47).ToArgb());
        }

        [Fact]
        public void SaveAsImageFileWritesTheSourceSize()
        {
            // Modal hands the save dialog to ChooseFile, which types the path and presses Save.
            // The file must have the image's 64 × 48 size, not the display's size.
            string path = Ui.TempFile(".png");
            Ui.Modal(() => Ui.Click(view, "itmSaveAsImageFile_Click"), f => Ui.ChooseFile(f, path));
            using (Bitmap saved = new Bitmap(path))
                Assert.Equal(new Size(64, 48), saved.Size);
        }

        [Fact]
        public void CopyPutsTheViewOnTheClipboard()
        {
            // Clearing first means an image found afterwards can only have come from the copy.
            Clipboard.Clear();
            Ui.Click(view, "itmCopy_Click");
            Assert.True(Clipboard.ContainsImage());
        }

        [Fact]
        public void PrintPreviewShowsThePage()
        {
            string shown = null;
            // The answer closes the dialog from inside Modal, so the click returns once the
            // preview is shut.
            Ui.Modal(() => Ui.Click(view, "itmPrintPreview_Click"), f => { shown = f.GetType().Name; f.Close(); });
            Assert.Equal("PrintPreviewDialog", shown);
        }

        [Fact]
        public void PrintWritesThroughThePrinter()
        {
            // Printed answers the print dialog and waits for the default printer to write a PDF,
            // whose text must begin with the PDF header.
            Assert.StartsWith("%PDF", File.ReadAllText(Ui.Printed(() => Ui.Click(view, "itmPrint_Click"))));
        }

        [Fact]
        public void PrintPreviewAfterAPrintShowsThePageAndPrintsNothing()
        {
            Ui.Printed(() => Ui.Click(view, "itmPrint_Click"));
            // Counted after the first print has fully landed, so any file the preview sent to the
            // printer would raise the count.
            int pdfs = Ui.PdfCount();
            Bitmap shot = null;
            Ui.Modal(() => Ui.Click(view, "itmPrintPreview_Click"), f => { shot = Ui.PreviewShot(f); f.Close(); });
            using (shot)
            {
                // The paper is white on the control's grey.
                Assert.Contains(Enumerable.Range(0, shot.Width * shot.Height), i => shot.GetPixel(i % shot.Width, i / shot.Width).ToArgb() == Color.White.ToArgb());
            }
            // A print job takes time to reach the folder, and the wait gives a stray one the
            // chance to appear before the count is compared.
            System.Threading.Thread.Sleep(3000);
            Assert.Equal(pdfs, Ui.PdfCount());
        }

        [Fact]
        public void UndoRedoAndResetMoveThroughTheHistory()
        {
            // Two operations on top of the source make three entries in the history.
            Ui.Click(view, "itmNoiseReduction3_Click");
            Ui.Click(view, "itmEmboss_Click");
            SimpleImage embossed = Current;
            Assert.Equal(3, Ui.Get<ArrayList>(view, "imageHistory").Count);

            // Two undos return to the source at position 0, where undo is disabled. Two redos come
            // back to the embossed image, which the display must show as well.
            Ui.Click(view, "itmUndo_Click");
            Ui.Click(view, "itmUndo_Click");
            Assert.Same(image, Current);
            Assert.False(Ui.Get<ToolStripMenuItem>(view, "itmUndo").Enabled);
            Ui.Click(view, "itmRedo_Click");
            Ui.Click(view, "itmRedo_Click");
            Assert.Same(embossed, Current);
            Assert.Same(embossed, Display.BaseImage);

            // Reset drops everything after the source, leaving a history of one.
            Ui.Click(view, "itmResetToPrimaryImage_Click");
            Assert.Same(image, Current);
            Assert.Single(Ui.Get<ArrayList>(view, "imageHistory"));
        }

        public static IEnumerable<object[]> MenuItems()
        {
            // The menu item's handler, and what its result must show against the source.
            yield return new object[] { "itmNoiseReduction1_Click", "smoother" };
            // "differs" asks only that the data change, with no direction for roughness.
            yield return new object[] { "itmNoiseReduction2_Click", "differs" };
            yield return new object[] { "itmNoiseReduction3_Click", "smoother" };
            yield return new object[] { "itmAddGaussianNoise_Click", "rougher" };
            yield return new object[] { "itmAddImpulseNoise_Click", "rougher" };
            yield return new object[] { "itmSharpness1_Click", "rougher" };
            yield return new object[] { "itmSharpness2_Click", "rougher" };
            yield return new object[] { "itmSharpness3_Click", "differs" };
            yield return new object[] { "itmEdgeDetection_Click", "differs" };
            yield return new object[] { "itmDifferential_Click", "differs" };
            yield return new object[] { "itmEmboss_Click", "differs" };
            yield return new object[] { "itmBlur_Click", "smoother" };
            yield return new object[] { "itmDynamicContrast_Click", "differs" };
            yield return new object[] { "itmVariance_Click", "differs" };
            yield return new object[] { "itmSkewness_Click", "differs" };
            // "binary" asks that every pixel be 0 or 1.
            yield return new object[] { "itmBinarization_Click", "binary" };
            yield return new object[] { "itmDynamicBinarization_Click", "binary" };
            yield return new object[] { "itmAffineTransform_Click", "differs" };
        }

        // The sum of squared differences between neighbours: noise raises it, smoothing lowers it.
        static double Roughness(SimpleImage picture)
        {
            // The sum runs over the flattened data, so each row's first pixel is also compared
            // with the previous row's last. For Gradient(64, 48) each of the 3071 steps is 1,
            // giving 3071.
            double sum = 0;
            for (int i = 1; i < picture.Data.Length; ++i)
                sum += Math.Pow(picture.Data[i] - picture.Data[i - 1], 2);
            return sum;
        }

        [Theory]
        [MemberData(nameof(MenuItems))]
        public void ImageProcessMenuItemRuns(string handler, string expected)
        {
            // The view is reopened on the textured image, so every operation here starts from
            // CheckerBoard rather than the gradient.
            SimpleImage source = CheckerBoard();
            view.Close();
            view = Open(source);

            List<string> dialogs = Ui.Modal(() => Ui.Click(view, handler), f =>
            {
                // The affine transform starts as the identity: it is turned.
                if (f is AffineTransformSetup)
                    Ui.Find<NumericUpDown>(f).First().Value = 30;
                // Noise of sigma 1 can come out smoother by chance: at sigma 10 the rise is certain.
                else if (f is SigmaSetup && handler == "itmAddGaussianNoise_Click")
                    Ui.Find<NumericUpDown>(f).First().Value = 10;
                // OK accepts the dialog's settings so the operation runs, whereas Modal's default
                // answer would cancel it.
                f.DialogResult = DialogResult.OK;
            });
            SimpleImage result = Current;
            // One run adds exactly one image after the source.
            Assert.Equal(2, Ui.Get<ArrayList>(view, "imageHistory").Count);
            Assert.Equal(source.PixelSize, result.PixelSize);
            Assert.NotEqual(source.Data, result.Data);
            if (expected == "smoother")
                Assert.True(Roughness(result) < Roughness(source));
            else if (expected == "rougher")
                Assert.True(Roughness(result) > Roughness(source));
            else if (expected == "binary")
                Assert.All(result.Data, v => Assert.True(v == 0 || v == 1));
            // Noise reduction 2 and 3, edge detection, differential and emboss are expected to run
            // at once. Every other handler is expected to open one settings dialog first.
            Assert.True(handler.StartsWith("itmNoiseReduction2") || handler.StartsWith("itmNoiseReduction3")
                || handler.StartsWith("itmEdge") || handler.StartsWith("itmDifferential") || handler.StartsWith("itmEmboss")
                ? dialogs.Count == 0 : dialogs.Count == 1);
        }

        // A gradient with a brighter square in the middle, and a little texture.
        static SimpleImage CheckerBoard()
        {
            // Gradient supplies only the 64 × 48 image, because the loop then writes every pixel
            // afresh.
            SimpleImage source = Gradient(64, 48);
            for (int y = 0; y < 48; ++y)
                for (int x = 0; x < 64; ++x)
                    source.Data[y * 64 + x] = x + y + ((x / 4 + y / 4) % 2) * 40 + (x >= 20 && x < 44 && y >= 12 && y < 36 ? 100 : 0);
            return source;
        }

        [Fact]
        public void CancelPutsTheImageBack()
        {
            // With no answer given, Modal closes the blur dialog with Cancel, and the view must
            // keep the source and add nothing to the history.
            Ui.Modal(() => Ui.Click(view, "itmBlur_Click"));
            Assert.Same(image, Current);
            Assert.Same(image, Display.BaseImage);
            Assert.Single(Ui.Get<ArrayList>(view, "imageHistory"));
        }

        [Fact]
        public void ConvertResolutionScalesAndLimitsTheSize()
        {
            // Halving, doubling and quadrupling each start from the 64 × 48 source, because undo
            // puts it back between them.
            Ui.Click(view, "itmX05_Click");
            Assert.Equal(new Size(32, 24), Current.PixelSize);
            Ui.Click(view, "itmUndo_Click");
            Ui.Click(view, "itmX2_Click");
            Assert.Equal(new Size(128, 96), Current.PixelSize);
            Ui.Click(view, "itmUndo_Click");
            Ui.Click(view, "itmX4_Click");
            Assert.Equal(new Size(256, 192), Current.PixelSize);

            // Three halvings take 256 × 192 through 128 × 96 and 64 × 48 down to 32 × 24.
            Ui.Click(view, "itmX05_Click");
            Ui.Click(view, "itmX05_Click");
            Ui.Click(view, "itmX05_Click");
            Assert.Equal(new Size(32, 24), Current.PixelSize);
            // Half of 32 x 24 would be 16 x 12, a side under 16.
            Ui.Call(view, "itmImageProcess_DropDownOpened", null, EventArgs.Empty);
            Assert.False(Ui.Get<ToolStripMenuItem>(view, "itmX05").Enabled);
            Assert.True(Ui.Get<ToolStripMenuItem>(view, "itmX4").Enabled);
        }
    }
}
