/*
 * Exercises three viewer forms against a 64 x 48 gradient by showing each one, driving its
 * controls and private handlers through the Ui helpers, and checking grid cells, profile points,
 * saved files, the clipboard, print previews and printed text. Each test builds its own form, and
 * the forms report selections through selected.Add, so a test clears the list or reads its last
 * entry. The line profile and 3D viewer tests delete the config file beside the executable first
 * so defaults apply. Some tests then reopen a form to check that settings changed before Close
 * come back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// <summary>
    /// AreaStatisticsView, LineProfileView and ImageViewer3D on the 64 x 48 gradient, whose pixel
    /// (x, y) is x + 64 y.
    /// </summary>
    public class ViewFormsTests
    {
        /// <summary>
        /// Built per test instance; the bottom-right pixel (63, 47) holds 63 + 64 × 47 = 3071.
        /// </summary>
        readonly SimpleImage image = ImageProcessViewTests.Gradient(64, 48);

        /// <summary>
        /// Collects every index the forms pass to their selection callback, in call order.
        /// </summary>
        readonly List<int> selected = new List<int>();

        /// <summary>
        /// DoEvents processes the window messages pending after Show before the test reads the
        /// form's controls.
        /// </summary>
        static T Show<T>(T form) where T : Form
        {
            form.Show();
            System.Windows.Forms.Application.DoEvents();
            return form;
        }

        static string Cell(DataGridView grid, int row, int column)
        {
            // The grid indexer takes column before row, hence the swap; Convert.ToString gives an
            // empty string for a null cell.
            return Convert.ToString(grid[column, row].Value);
        }

        AreaStatisticsView OpenStatistics(params Rectangle[] more)
        {
            // Corner to corner, both included: 2 x 2 pixels at the origin, then 3 x 1 at (10, 1).
            Rectangle[] aois = { new Rectangle(0, 0, 1, 1), new Rectangle(10, 1, 2, 0) };
            // Extra rectangles follow the two fixed areas, so the first extra one becomes area No.
            // 3.
            return Show(new AreaStatisticsView(image, aois.Concat(more).ToArray(), selected.Add));
        }

        [Fact]
        public void AreaStatisticsTabulateEachArea()
        {
            using (AreaStatisticsView view = OpenStatistics())
            {
                DataGridView grid = Ui.Get<DataGridView>(view, "dgvStatistics");
                // One row per area. Area 1 has variance ((32.5² + 31.5²) × 2) / 4 = 1024.25, shown
                // to five significant figures as 1024.3. Area 2 has variance (1 + 0 + 1) / 3 and
                // standard deviation 0.8165.
                Assert.Equal(2, grid.Rows.Count);
                // 0, 1, 64, 65: sum 130, mean 32.5, population variance 1024.25.
                Assert.Equal(new[] { "1", "130", "4", "32.5", "1024.3", "32.004", "0", "65" },
                    Enumerable.Range(0, 8).Select(c => Cell(grid, 0, c)));
                // 74, 75, 76.
                Assert.Equal(new[] { "2", "225", "3", "75", "0.66667", "0.8165", "74", "76" },
                    Enumerable.Range(0, 8).Select(c => Cell(grid, 1, c)));

                // Clearing first makes Last read the index reported by this cell move. The second
                // row reports 0-based index 1, though its No. cell reads 2.
                selected.Clear();
                grid.CurrentCell = grid[0, 1];
                Assert.Equal(1, selected.Last());
            }
        }

        [Fact]
        public void AreaStatisticsSavePreviewAndPrintTheTable()
        {
            // The whole image too: its sum 4717056 is written with an exponent.
            using (AreaStatisticsView view = OpenStatistics(new Rectangle(0, 0, 63, 47)))
            {
                // The second action fills in the save dialog the click opens with the temp path.
                string path = Ui.TempFile(".csv");
                Ui.Modal(() => Ui.Click(view, "itmSaveAsCsvFile_Click"), f => Ui.ChooseFile(f, path));
                string[] lines = File.ReadAllLines(path);
                // A header line plus one line per area; three areas give four lines.
                Assert.Equal(4, lines.Length);
                Assert.StartsWith("No.,Sum,Pixels,Average", lines[0]);
                Assert.StartsWith("2,225,3,75,", lines[2]);

                string shown = null;
                Bitmap shot = null;
                // The shot is taken before Close so it can still be read after the dialog is gone.
                Ui.Modal(() => Ui.Click(view, "itmPrintPreview_Click"), f => { shown = f.GetType().Name; shot = Ui.PreviewShot(f); f.Close(); });
                Assert.Equal("PrintPreviewDialog", shown);
                using (shot)
                {
                    // The header lies between the table's first two lines across; its cells' lines are dark all down it, its text only in part.
                    Func<int, int, bool> dark = (x, y) => shot.GetPixel(x, y).R < 128;
                    // A row counts as a horizontal rule of the table when over a quarter of its
                    // pixels are dark; on an 800-pixel-wide shot that needs more than 200.
                    int[] across = Enumerable.Range(0, shot.Height).Where(y => Enumerable.Range(0, shot.Width).Count(x => dark(x, y)) > shot.Width / 4).ToArray();
                    // top is just under the first rule. bottom must lie at least three rows below
                    // that rule, so a rule up to three pixels thick is not taken for the lower
                    // edge.
                    int top = across[0] + 1, bottom = across.First(y => y > top + 1);
                    // The modulo turns a column that is dark over the whole band into 0. So with a
                    // 20-row band, a border column with 20 dark pixels fails and a text column
                    // with 7 passes.
                    Assert.Contains(Enumerable.Range(0, shot.Width), x => Enumerable.Range(top, bottom - top).Count(y => dark(x, y)) % (bottom - top) > 0);
                }
                // Print after the preview reaches the printer, and each header and value is on the page whole.
                string pdf = Ui.Printed(() => Ui.Click(view, "itmPrint_Click"));
                // With -layout pdftotext keeps the page's columns in place, and "-" sends the text
                // to standard output, which is redirected here.
                ProcessStartInfo start = new ProcessStartInfo("pdftotext", "-layout \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
                string text;
                using (Process pdftotext = Process.Start(start))
                {
                    // Reading to the end before WaitForExit keeps a full output pipe from stalling
                    // the child process.
                    text = pdftotext.StandardOutput.ReadToEnd();
                    pdftotext.WaitForExit();
                }
                Assert.Contains("P. Variance", text);
                Assert.Contains("Min Vaule", text);
                Assert.Contains("Max Value", text);
                // The whole-image sum 4717056 printed to five significant figures.
                Assert.Contains("4.7171e+06", text);
            }
        }

        [Fact]
        public void LockInPhaseOfAUniformImageHasNoSpread()
        {
            SimpleImage amplitude = new SimpleImage(new Size(8, 8));
            SimpleImage phase = new SimpleImage(new Size(8, 8));
            for (int i = 0; i < 64; ++i)
            {
                amplitude.Data[i] = 2;
                phase.Data[i] = 0.5;
            }
            // This overload also takes 0.1 and a phase image; with a phase given, the table
            // reports times.
            using (AreaStatisticsView view = Show(new AreaStatisticsView(amplitude, 0.1, phase, new[] { new Rectangle(1, 1, 3, 3) }, selected.Add)))
            {
                DataGridView grid = Ui.Get<DataGridView>(view, "dgvStatistics");
                // Column 7 becomes a spread in milliseconds when a phase image is given.
                Assert.Equal("σ[ms]", grid.Columns[7].HeaderText);
                // Every phase is 0.5, so the spread is 0; column 6 also reads 0 for this uniform
                // input.
                Assert.Equal("0", Cell(grid, 0, 7));
                Assert.Equal("0", Cell(grid, 0, 6));
                // The mean phase 0.5 rad as time: (0.5 + π) / 2π of 100 ms.
                Assert.Equal(((0.5 + Math.PI) * 100 / (2 * Math.PI)).ToString("g5"), Cell(grid, 0, 3));
            }
        }

        LineProfileView OpenProfile(bool withDefaults = true)
        {
            // The default path deletes the saved config so the form starts from defaults. Passing
            // false keeps what an earlier form wrote.
            if (withDefaults)
                File.Delete(General.CombineExecutingPathAndFileName("LineProfileViewConfig.xml"));
            // End to end: row 10 from x 0 to 63, then column 5 from y 0 to 47.
            Rectangle[] lois = { new Rectangle(0, 10, 63, 0), new Rectangle(5, 0, 0, 47) };
            return Show(new LineProfileView(0, image, lois, selected.Add));
        }

        [Fact]
        public void LineProfileDrawsAndSwitchesLines()
        {
            using (LineProfileView view = OpenProfile())
            {
                // Ui.Get reads the private field by name; there is one point array per line, with
                // Y the pixel value.
                PointD[][] profiles = Ui.Get<PointD[][]>(view, "profiles");
                Assert.Equal(64, profiles[0].Length);
                // Row 10 at x 63: 63 + 640 = 703.
                Assert.Equal(640 + 63, profiles[0][63].Y);
                // Column 5 at y 47: 5 + 64 × 47 = 3013.
                Assert.Equal(5 + 64 * 47, profiles[1][47].Y);

                // With default settings the test expects the curve in Color.Blue, somewhere in the
                // window x 60..379, y 30..259, away from the axes.
                using (Bitmap graph = (Bitmap)Ui.Call(view, "MakeBitmap", new Size(400, 300)))
                    Assert.Contains(Enumerable.Range(60, 320), x => Enumerable.Range(30, 230).Any(y => graph.GetPixel(x, y).ToArgb() == Color.Blue.ToArgb()));

                // Switching to the second line reports index 1. It also sets the cursor's maximum
                // to that line's last point: 48 points along column 5 give 47.
                Ui.Click(view, "btnLoi2_Click");
                Assert.Equal(1, selected.Last());
                NumericUpDown cursor = Ui.Get<NumericUpDownForToolStrip>(view, "numCursor").NumericControl;
                Assert.Equal(47, cursor.Maximum);
                // Beside its arrows the box has room for its values.
                Assert.True(cursor.Width - SystemInformation.VerticalScrollBarWidth >= TextRenderer.MeasureText("47", cursor.Font).Width);
                cursor.Value = 20;

                Control panel = Ui.Get<ToolStripContainer>(view, "cntMain").ContentPanel;
                Rectangle area = GraphDrawing.CalcGraphArea(panel.Size);
                // A drag from the graph's left edge to 30 pixels past its right edge; the cursor
                // is expected to stop at the maximum 47 rather than go beyond it.
                Ui.Call(view, "cntMain_ContentPanel_MouseDown", panel, new MouseEventArgs(MouseButtons.Left, 1, area.Left, 50, 0));
                Ui.Call(view, "cntMain_ContentPanel_MouseUp", panel, new MouseEventArgs(MouseButtons.Left, 0, area.Right + 30, 50, 0));
                Assert.Equal(47, cursor.Value);
            }
        }

        [Fact]
        public void LineProfileSavesCsvAndImages()
        {
            using (LineProfileView view = OpenProfile())
            {
                string csv = Ui.TempFile(".csv"), png = Ui.TempFile(".png");
                Ui.Modal(() => Ui.Click(view, "itmSaveAsCsvFile_Click"), f => Ui.ChooseFile(f, csv));
                string[] lines = File.ReadAllLines(csv);
                Assert.Equal("X,Intensity", lines[0]);
                // lines[4] is the fourth data row after the header: x 3 on row 10, 3 + 640 = 643.
                Assert.Equal("3,643", lines[4]);

                Ui.Modal(() => Ui.Click(view, "itmSaveAsImageFile_Click"), f => Ui.ChooseFile(f, png));
                // The saved image takes the content panel's size.
                using (Bitmap saved = new Bitmap(png))
                    Assert.Equal(Ui.Get<ToolStripContainer>(view, "cntMain").ContentPanel.Size, saved.Size);

                // Clearing first lets ContainsImage show that this click placed the image.
                Clipboard.Clear();
                Ui.Click(view, "itmCopyImageToClipboard_Click");
                Assert.True(Clipboard.ContainsImage());
            }
        }

        [Fact]
        public void LineProfileColoursAndOpacityAreRemembered()
        {
            using (LineProfileView view = OpenProfile())
            {
                // The dialog's private owner field holds the ColorDialog; setting its Color and OK
                // stands in for a user's choice.
                Ui.Modal(() => Ui.Click(view, "itmGraphColor_Click"), f =>
                {
                    ((ColorDialog)Ui.Get<object>(f, "owner")).Color = Color.Green;
                    f.DialogResult = DialogResult.OK;
                });
                Ui.Modal(() => Ui.Click(view, "itmGraphOpacity_Click"), f =>
                {
                    // Single asserts that the opacity dialog has exactly one number box.
                    Ui.Find<NumericUpDown>(f).Single().Value = 40;
                    f.DialogResult = DialogResult.OK;
                });
                // Close runs before disposal so the config the second form reads is written.
                view.Close();
            }
            using (LineProfileView view = OpenProfile(false))
            {
                LineProfileViewConfig config = Ui.Get<LineProfileViewConfig>(view, "config");
                // The colour is kept as an ARGB integer.
                Assert.Equal(Color.Green.ToArgb(), config.GraphColor);
                Assert.Equal(40, config.GraphOpacity);
            }
        }

        [Fact]
        public void Viewer3DShowsTheImageAndFollowsTheViewPort()
        {
            File.Delete(General.CombineExecutingPathAndFileName("ImageViewer3DConfig.xml"));
            // The colour range comes from the data's own minimum and maximum, drawn with the gray
            // map.
            using (ImageViewer3D viewer = Show(new ImageViewer3D(image, General.GetMinAndMaxValues(image.Data), ColorMapType.gray)))
            {
                ImageDisplay3D display = Ui.Get<ImageDisplay3D>(viewer, "i3dImage");
                Assert.True(viewer.Visible);
                Bitmap before = display.Draw2Bitmap();

                ViewPort viewPort = Ui.Get<ViewPort>(viewer, "vwpViewPort");
                // The box named numX drives the rotation about the Y axis.
                Ui.Get<NumericUpDown>(viewPort, "numX").Value = 45;
                Bitmap after = display.Draw2Bitmap();
                Assert.Equal(45, viewPort.EnvironmentMap.RotationAngleForYAxis);
                // Some pixel on row 8, within x 0..299, must change after the rotation.
                Assert.Contains(Enumerable.Range(0, 300), x => before.GetPixel(x, 8).ToArgb() != after.GetPixel(x, 8).ToArgb());

                string png = Ui.TempFile(".png");
                Ui.Modal(() => Ui.Click(viewer, "itmSaveAsImageFile_Click"), f => Ui.ChooseFile(f, png));
                using (Bitmap saved = new Bitmap(png))
                    Assert.Equal(display.ClientSize, saved.Size);
                Clipboard.Clear();
                Ui.Click(viewer, "itmCopyImageToClipboard_Click");
                Assert.True(Clipboard.ContainsImage());
                string shown = null;
                Ui.Modal(() => Ui.Click(viewer, "itmPrintPreview_Click"), f => { shown = f.GetType().Name; f.Close(); });
                Assert.Equal("PrintPreviewDialog", shown);

                // The second viewer, built from a blank 16 x 16 bitmap, is expected to open at
                // this size, so the window size set here is carried across instances.
                viewer.Size = new Size(700, 650);
                viewer.Close();
            }
            using (Bitmap bmp = new Bitmap(16, 16))
            using (ImageViewer3D viewer = Show(new ImageViewer3D(bmp, new Range(0, 255))))
                Assert.Equal(new Size(700, 650), viewer.Size);
        }
    }
}
