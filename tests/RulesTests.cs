/*
 * Checks the image operations, the settings files, the tool strip layout and the worker thread on
 * inputs small enough to work out by hand: constant images, gradients and a step. Results are
 * compared to nine decimal places, through AssertAll or the Tolerance comparer, so small rounding
 * in the filters and transforms still passes. Settings tests use a fresh temp file. The worker
 * test gives the thread a form whose handle exists, so calls back to the main thread have a window
 * to run on.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Threading;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.ImageProcess;
using Caldafen.SignalProcess;
using Xunit;

namespace Caldafen.Tests
{
    /// <summary>
    /// The rules the forms and the calculator rest on: the operations, the settings files and the worker thread.
    /// </summary>
    public class RulesTests
    {
        static SimpleImage Constant(int width, int height, double value)
        {
            SimpleImage image = new SimpleImage(new Size(width, height));
            for (int i = 0; i < image.Data.Length; ++i)
                image.Data[i] = value;
            return image;
        }

        static void AssertAll(SimpleImage image, double expected)
        {
            // Nine decimal places let filters that sum or transform the values pass when they
            // return the expected value up to rounding.
            Assert.All(image.Data, v => Assert.Equal(expected, v, 9));
        }

        [Fact]
        public void ConstantImagesStayConstantUnderSmoothing()
        {
            // A flat image should come back unchanged from any averaging filter. Variance and the
            // Laplacian, which respond to change, should give 0 everywhere.
            SimpleImage flat = Constant(20, 12, 7);
            AssertAll(Algorithm.SmoothingFilter(flat), 7);
            AssertAll(Algorithm.NlMeansFilter(flat, WindowSize.x3x3, WindowSize.x9x9, 10), 7);
            AssertAll(new FourierTransform().Blur(flat, 3), 7);
            AssertAll(Algorithm.VarianceImage(flat, WindowSize.x5x5), 0);
            AssertAll(Algorithm.LaplacianFilter(flat), 0);

            // 37 × 5 scales up in width and down in height at once, and Lanczos3 must still give 7
            // at every pixel.
            SimpleImage scaled = new SimpleImage(new Size(37, 5));
            Algorithm.ScaleImage(InterpolatingMethod.Lanczos3, flat, scaled);
            AssertAll(scaled, 7);
        }

        [Fact]
        public void ZeroStrengthGivesTheInputBack()
        {
            SimpleImage image = ImageProcessViewTests.Gradient(24, 10);
            // Strength 0 is expected to leave every value as it was, within 1e-9.
            SimpleImage blurred = new FourierTransform().Blur(image, 0);
            Assert.Equal(image.Data, blurred.Data, new Tolerance());

            // A size that is not a power of two takes the mirror extension, as the form does.
            FourierTransform ft = new FourierTransform();
            // 24 × 10 comes out as 64 × 32, both powers of two. After sharpening at strength 0,
            // ExtractFromMirrorQuadruple cuts the 24 × 10 part back out.
            SimpleImage extended = FourierTransform.ExtendByMirrorQuadruple(image);
            Assert.Equal(new Size(64, 32), extended.PixelSize);
            Complex[] spectrum = ft.Fft2D(FourierTransform.RealToComplex(extended.Data), extended.PixelSize);
            SimpleImage sharpened = FourierTransform.ExtractFromMirrorQuadruple(ft.Sharpen(spectrum, extended.PixelSize, 0), image.PixelSize);
            Assert.Equal(image.Data, sharpened.Data, new Tolerance());
        }

        [Fact]
        public void VarianceAndBinarizationFollowTheirWindows()
        {
            // A step from 0 to 10 between columns 3 and 4.
            SimpleImage step = new SimpleImage(new Size(8, 3));
            // In row-major order, index i is column i % 8, so columns 4 to 7 hold 10 in every row.
            for (int i = 0; i < step.Data.Length; ++i)
                step.Data[i] = i % 8 >= 4 ? 10 : 0;

            SimpleImage variance = Algorithm.VarianceImage(step, WindowSize.x3x3);
            // Column 1's window covers columns 0 to 2, all 0, so its variance is 0. Column 3's
            // covers columns 2 to 4, and since every row is alike, a third of the values are 10:
            // the mean is 10/3, the mean of squares is 100/3, and the variance is 100/3 − 100/9 =
            // 200/9.
            Assert.Equal(0, variance.Data[1]);
            // Column 3 sees 0, 0, 10 in each row: variance 200 / 9.
            Assert.Equal(200.0 / 9, variance.Data[3], 9);

            // A fixed threshold of 5 splits the step cleanly. Against the window mean plus 1,
            // column 4 sees 0, 10, 10, so its mean is 20/3 and 10 clears 7.67. Column 5 sees only
            // tens, so 10 falls short of 11. Column 3's 0 stays under 10/3 + 1.
            Assert.Equal(new double[] { 0, 0, 0, 0, 1, 1, 1, 1 }, new Binarization(step).Make(5).Data.Take(8));
            // Against the local mean plus 1, only column 4, just past the step, stands out.
            Assert.Equal(new double[] { 0, 0, 0, 0, 1, 0, 0, 0 }, new Binarization(step).MakeDynamic(1, WindowSize.x3x3).Data.Take(8));
        }

        [Fact]
        public void AffineTransformTurnsAboutTheCentre()
        {
            SimpleImage image = ImageProcessViewTests.Gradient(5, 5);
            // A 180° turn of a 5 × 5 image about its centre sends (x, y) to (4 − x, 4 − y), which
            // in row-major order is the data reversed.
            SimpleImage turned = Algorithm.AffineTransform(image, image.PixelSize, new PointD(0, 0), 1, 180);
            Assert.Equal(Enumerable.Reverse(image.Data), turned.Data, new Tolerance());
            // A shift of (1, 0) is expected to move pixel 0's value into pixel 1 and leave column
            // 0 at 0.
            SimpleImage shifted = Algorithm.AffineTransform(image, image.PixelSize, new PointD(1, 0), 1, 0);
            Assert.Equal(0, shifted.Data[0]);
            Assert.Equal(image.Data[0], shifted.Data[1]);
        }

        class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
            /// <summary>
            /// A constant hash code sends every pair to Equals, so each comparison rests only on a
            /// difference under 1e-9.
            /// </summary>
            public int GetHashCode(double value) { return 0; }
        }

        [Fact]
        public void ConfigFilesFailWithAoExceptionAndRoundTrip()
        {
            string path = Ui.TempFile(".xml");
            // A missing file and malformed XML must both surface as AoException.
            Assert.Throws<AoException>(() => General.LoadConfig(path, typeof(ImageProcessViewConfig)));
            File.WriteAllText(path, "<nonsense");
            Assert.Throws<AoException>(() => General.LoadConfig(path, typeof(ImageProcessViewConfig)));

            ImageProcessViewConfig config = new ImageProcessViewConfig();
            // The saved list holds a null entry beside a real one.
            config.ToolStripConfigList = new[] { new ToolStripConfig(ToolStripDockingPanel.Left, new Point(3, 4)), null };
            config.WindowSize = new Size(100, 100);
            General.SaveConfig(path, config);
            ImageProcessViewConfig loaded = (ImageProcessViewConfig)General.LoadConfig(path, typeof(ImageProcessViewConfig));
            Assert.Equal(new Point(3, 4), loaded.ToolStripConfigList[0].Location);
            Assert.Equal(ToolStripDockingPanel.Left, loaded.ToolStripConfigList[0].Panel);
            // Fix is expected to replace the 100 × 100 window size with 500 × 300.
            loaded.Fix();
            Assert.Equal(new Size(500, 300), loaded.WindowSize);
        }

        [Fact]
        public void ReplaceConfigListMovesStripsAndToleratesGaps()
        {
            using (ToolStripContainer container = new ToolStripContainer())
            {
                ToolStrip first = new ToolStrip(), second = new ToolStrip();
                container.TopToolStripPanel.Controls.Add(first);
                container.TopToolStripPanel.Controls.Add(second);
                ToolStripConfig[] live = {
                    new ToolStripConfig(new ToolStripConfig(ToolStripDockingPanel.Top, Point.Empty), first),
                    new ToolStripConfig(new ToolStripConfig(ToolStripDockingPanel.Top, Point.Empty), second) };

                // A null list and a list holding only null leave both strips where they are. In
                // the third list, the null entry skips the first strip and the second entry moves
                // the second strip to the bottom panel.
                ToolStripConfig.ReplaceConfigList(live, null);
                ToolStripConfig.ReplaceConfigList(live, new ToolStripConfig[] { null });
                ToolStripConfig.ReplaceConfigList(live, new[] { null, new ToolStripConfig(ToolStripDockingPanel.Bottom, Point.Empty) });

                Assert.Same(container.TopToolStripPanel, first.Parent);
                Assert.Same(container.BottomToolStripPanel, second.Parent);
                using (HelpfulForm form = new HelpfulForm())
                {
                    // The form's list, once set, must report the second strip's new panel.
                    form.ToolStripConfigList = live;
                    Assert.Equal(ToolStripDockingPanel.Bottom, form.ToolStripConfigList[1].Panel);
                }
            }
        }

        [Fact]
        public void WorkerStopWaitsForCompleteAndRethrows()
        {
            using (Form owner = new Form())
            {
                // Reading Handle creates the owner's window handle, which WinForms needs before it
                // can run calls on that form's thread.
                IntPtr handle = owner.Handle;
                // Declared before the delegate so the worker body can refer to the thread it runs
                // in.
                AoThread thread = null;
                int callbacks = 0;
                thread = new AoThread("test", delegate
                {
                    // Each start passes 1 and then an AoException through the two main-thread
                    // calls and then calls Complete. The test expects the exception to leave the
                    // thread in error.
                    while (thread.WaitStart())
                    {
                        thread.InvokeMain(1);
                        thread.InvokeMainAndWaitInfinite(new AoException("worker failed"));
                        thread.Complete();
                    }
                }, ThreadPriority.Normal, 1000, delegate { ++callbacks; }, owner);
                thread.Activate();
                thread.Start();
                Assert.True(thread.IsRunning);
                // WaitFor pumps messages, which lets the main-thread callbacks run so the counter
                // can reach 2.
                Ui.WaitFor(() => thread.IsError && callbacks == 2);
                // Stop is expected to throw the worker's exception again, with its message intact.
                Assert.Equal("worker failed", Assert.Throws<AoException>(() => thread.Stop()).Message);
                Assert.False(thread.IsRunning);
                thread.TerminateThread();
            }
        }
    }
}
