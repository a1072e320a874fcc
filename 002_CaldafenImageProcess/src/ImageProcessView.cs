using System;
using System.ComponentModel; // IContainer
using System.Drawing; // Point
using System.Windows.Forms;
using System.Numerics; // Complex.
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.SignalProcess;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// A form for image process.
    /// </summary>
    [MaintenanceView(false)]
    public class ImageProcessView : HelpfulForm
    {
        #region private members

        #region private members : fields

        /// <summary>
        /// Configuration file name.
        /// </summary>
        private const string configFileName = @"ImageProcessViewConfig.xml";
        /// <summary>
        /// A minimum pixel size for image scaling operation.
        /// </summary>
        private const int minimumPixelSize = 16;
        /// <summary>
        /// A maximum pixel size for image scaling operation.
        /// </summary>
        private const int maximumPixelSize = 2048;
        /// <summary>
        /// The maximum count of history.
        /// </summary>
        private const int maximumHistoryCount = 10;
        /// <summary>
        /// The image magnification list.
        /// </summary>
        private static readonly double[] magnificationList = new double[] { 0.5, 2.0, 4.0 };

        /// <summary>
        /// The original image.
        /// </summary>
        private SimpleImage sourceImage_;

        /// <summary>
        /// Setting(s) of ImageProcessView.
        /// </summary>
        private ImageProcessViewConfig config = null;

        /// <summary>
        /// The back up image for interactive execution mode.
        /// </summary>
        private SimpleImage backupImage = null;
        /// <summary>
        /// The back up spectrum for interactive execution mode.
        /// </summary>
        private Complex[] backupSpectrum = null;
        /// <summary>
        /// The back up pixel size for interactive execution mode.
        /// </summary>
        private Size backupPixelSize = new Size(minimumPixelSize, minimumPixelSize);

        /// <summary>
        /// The history of image.
        /// </summary>
        private System.Collections.ArrayList imageHistory;
        /// <summary>
        /// Index of imageHistory for current access;
        /// </summary>
        private int historyCurrent;

        /// <summary>
        /// The icon for error information.
        /// </summary>
        private Bitmap errorIcon;
        /// <summary>
        /// The icon for warning information.
        /// </summary>
        private Bitmap warningIcon;
        /// <summary>
        /// The icon for status information.
        /// </summary>
        private Bitmap infoIcon;

        #endregion

        #region private members : event-handler

        /// <summary>
        /// The event handler witch is called when a handle is created for the control.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void HandleCreatedHandler(object sender, EventArgs e)
        {
            // Loads config.
            config = new ImageProcessViewConfig();
            // A fresh default config is built first, so a load that throws AoException still
            // leaves a usable config with default values.
            try
            {
                config = (ImageProcessViewConfig)General.LoadConfig(General.CombineExecutingPathAndFileName(configFileName), typeof(ImageProcessViewConfig));
                // Fix runs only on a loaded config, so hand-edited or off-screen values are pulled
                // back before the form uses them.
                config.Fix();
            }
            catch (AoException)
            {

            }

            // Sets config.
            Size windowSize = config.WindowSize;
            // Size is applied here, but location, state and splitter are applied in Load, so the
            // window is sized before it first appears.
            this.Size = windowSize;

            ToolStripConfig[] config_array = new ToolStripConfig[2];
            config_array[0] = new ToolStripConfig(PrivateDefault.mnuMainMenuConfig, mnuMainMenu);
            config_array[1] = new ToolStripConfig(PrivateDefault.tolMainConfig, tolMain);

            // Both strips must be registered with the base form before ReplaceConfigList runs, so
            // saved positions have targets to land on.
            base.ToolStripConfigList = config_array;

            // Sets config for ToolStrip.
            ToolStripConfig.ReplaceConfigList(base.ToolStripConfigList, config.ToolStripConfigList);
        }

        /// <summary>
        /// The event handler witch is called when the control's handle is destroyed.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void HandleDestroyedHandler(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When the form is loaded, this event-handler is called.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">The data of event.</param>
        private void ImageProcessView_Load(object sender, EventArgs e)
        {
            clbColorMapBar.Initialize(null);

            // This reads config in Load, which relies on HandleCreatedHandler having set config
            // first; in the constructor it is still null.
            Point location = config.WindowLocation;
            this.Location = location;

            this.WindowState = config.WindowState;
            // The saved splitter distance is applied without a range check; SplitContainer takes
            // it relative to the two panel minimum sizes, 200 and 80.
            splMain.SplitterDistance = config.SplitterDistanceOfMain;

            btnShowCrossHairs.Checked = config.ShowCrossHairs;
            imdImage.ShowCrossHairs = config.ShowCrossHairs;

            // The display always starts at x1, matching the FOV buttons as laid out: increase
            // enabled, decrease and move mode disabled.
            imdImage.Magnification = MagnificationRatio.x1;
            imdImage.BaseImage = sourceImage_;
            // Alpha off and auto enhancement on must be set before SourceImage, so the colour
            // scale adapts to the first image it gets.
            clbColorMapBar.IsAlpha = false;
            clbColorMapBar.IsAutoEnhancement = true;
            clbColorMapBar.SourceImage = sourceImage_;
            // The colour bar is usable once the image is shown.
            clbColorMapBar.Enabled = true;
        }

        /// <summary>
        /// When the form is closing, this event-handler is called.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">The data of event.</param>
        private void ImageProcessView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The colour bar is terminated before the config is gathered; the later steps read
            // only this form's own controls.
            clbColorMapBar.Terminate();

            // Every layout value is read back from the live controls, so whatever the user changed
            // is what the next session restores.
            config.ToolStripConfigList = this.ToolStripConfigList;

            Point windowLocation = this.Location;
            config.WindowLocation = windowLocation;

            config.WindowState = this.WindowState;

            Size windowSize = this.Size;
            config.WindowSize = windowSize;

            config.SplitterDistanceOfMain = splMain.SplitterDistance;
            config.ShowCrossHairs = btnShowCrossHairs.Checked;

            // Saves config.
            try
            {
                // A failed save is swallowed, so closing never fails because the settings file
                // can't be written.
                General.SaveConfig(General.CombineExecutingPathAndFileName(configFileName), config);
            }
            catch (AoException)
            {
                // ignore
            }
        }

        /// <summary>
        /// The event-handler that is called when colormap is changed.
        /// </summary>
        /// <param name="colorTable">Color table.</param>
        /// <param name="intensityThresholds">Thresholds of intensity for color table.</param>
        /// <param name="alpha">Alpha value.</param>
        private void clbColorMapBar_OnColorMapBarChanged(Color[] colorTable, RangeD intensityThresholds, double alpha)
        {
            // The new colour table and thresholds are passed straight to the display, keeping the
            // image and the colour scale in step.
            imdImage.BaseColorTable = colorTable;
            imdImage.BaseIntensityThresholds = intensityThresholds;
        }

        /// <summary>
        /// This event handler is called when the cursor is moved onto the image and pointed on a certain pixel..
        /// </summary>
        /// <param name="sourceIndex">Index of source image.</param>
        /// <param name="intensity">Intensity at the point.</param>
        private void imdImage_OnPointIntensity(Point sourceIndex, double intensity)
        {
            // Placeholders are reordered so intensity comes first, to five significant digits,
            // then X and Y: "Intensity= 12.346, X= 3, Y= 7".
            string strMsg = String.Format("Intensity= {2:g5}, X= {0:d}, Y= {1:d}", sourceIndex.X, sourceIndex.Y, intensity);
            ShowStatusInfo(MessageBoxIcon.Asterisk, strMsg);
        }

        /// <summary>
        /// This event handler is called when NlMeans intensity value is changed.
        /// </summary>
        /// <param name="intensity">The intensity value.</param>
        private void NlMeansIntensityChangedHandler(double intensity)
        {
            // Each preview recomputes from the full-size backup, so memory is collected first to
            // free the previous preview image.
            GC.Collect();

            // The filter always starts from backupImage, never from the last preview, so moving
            // the slider back gives the same result again.
            SimpleImage processedImage = Algorithm.NlMeansFilter(backupImage, WindowSize.x3x3, WindowSize.x9x9, intensity);

            // The preview is stored in the current history slot; the menu handler later swaps
            // backupImage back in and appends the preview.
            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Sharpness intensity value is changed.
        /// </summary>
        /// <param name="intensity">The intensity value.</param>
        private void SharpnessIntensityChangedHandler(double intensity)
        {
            GC.Collect();

            FourierTransform ft = new FourierTransform();
            SimpleImage processedImage;
            // Sharpen takes the spectrum it is given, so a copy is passed and the stored spectrum
            // can serve every later slider change.
            Complex[] spectrum = new Complex[backupSpectrum.Length];
            General.CopyArray(backupSpectrum, spectrum);
            processedImage = ft.Sharpen(spectrum, backupPixelSize, intensity);
            // When the backup is not a power of two, the spectrum belongs to the mirrored,
            // enlarged image, so the result is cut back to the original size.
            if (backupImage.PixelSize.Width != backupPixelSize.Width
             || backupImage.PixelSize.Height != backupPixelSize.Height)
            {
                processedImage = FourierTransform.ExtractFromMirrorQuadruple(processedImage, backupImage.PixelSize);
            }

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Iterative-Backprojection value is changed.
        /// </summary>
        /// <param name="windowSize">Size of window for adopting parameter.</param>
        /// <param name="sigma">Sigma of g-kernel.</param>
        /// <param name="coefficient">Coefficient of component's g.</param>
        /// <param name="iterationCount">The count of iteration.</param>
        private void IterativeBackProjectionChangedHandler(WindowSize windowSize, double sigma, double coefficient, int iterationCount)
        {
            GC.Collect();

            // As with the other previews, this overwrites only the current history slot; the undo
            // stack is unchanged until the dialog ends.
            SimpleImage processedImage = Algorithm.IterativeBackProjection(backupImage, windowSize, sigma, coefficient, iterationCount);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Iterative-Sharpness intensity value is changed.
        /// </summary>
        /// <param name="windowSize">Size of window for adopting parameter.</param>
        /// <param name="sigma">Sigma of g-kernel.</param>
        /// <param name="iterationCount">The count of iteration.</param>
        private void IterativeSharpnessChangedHandler(WindowSize windowSize, double sigma, int iterationCount)
        {
            GC.Collect();

            SimpleImage processedImage = Algorithm.IterativeSharpness(backupImage, windowSize, sigma, iterationCount);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Wiener-filter sigma value is changed.
        /// </summary>
        /// <param name="sigma">Sigma of Wiener-filter.</param>
        /// <param name="snRatio">SN-ratio.</param>
        private void WienerFilterChangedHandler(double sigma, double snRatio)
        {
            GC.Collect();

            SimpleImage processedImage = new FourierTransform().WienerFilter(backupImage, sigma, snRatio);
            // The Wiener result is normalised before display, so the previewed and the stored
            // intensities are on the same scale.
            processedImage = processedImage.NormalizeIntensity();

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when window size for Dynamic Contrast is changed.
        /// </summary>
        /// <param name="windowSize">Window size.</param>
        private void DynamicContrastWindowSizeChangedHandler(WindowSize windowSize)
        {
            GC.Collect();

            SimpleImage processedImage = Algorithm.DynamicContrast(backupImage, windowSize);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when window size for Variance is changed.
        /// </summary>
        /// <param name="windowSize">Window size.</param>
        private void VarianceWindowSizeChangedHandler(WindowSize windowSize)
        {
            GC.Collect();

            SimpleImage processedImage = Algorithm.VarianceImage(backupImage, windowSize);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when window size for Skewness is changed.
        /// </summary>
        /// <param name="windowSize">Window size.</param>
        private void SkewnessWindowSizeChangedHandler(WindowSize windowSize)
        {
            GC.Collect();

            SimpleImage processedImage = Algorithm.SkewnessImage(backupImage, windowSize);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Binarization threshold value is changed.
        /// </summary>
        /// <param name="threshold">The threshold value.</param>
        private void BinaryThresholdChangedHandler(double threshold)
        {
            GC.Collect();

            Binarization bin = new Binarization(backupImage);
            SimpleImage processedImage = bin.Make(threshold);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Dynamic Binarization threshold value is changed.
        /// </summary>
        /// <param name="windowSize">Window size.</param>
        /// <param name="threshold">Threshold value.</param>
        private void DynamicBinarizationChangedHandler(WindowSize windowSize, double threshold)
        {
            GC.Collect();

            Binarization bin = new Binarization(backupImage);
            // Dynamic binarisation output is shown against a fixed 0 to 1 colour scale rather than
            // the image's own range.
            SimpleImage processedImage = bin.MakeDynamic(threshold, windowSize);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            // The limits are set before SourceImage, so the colour bar takes the binary range when
            // it receives the new image.
            RangeD limits = new RangeD(0, 1);
            clbColorMapBar.Limits = limits;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Affine transform value is changed.
        /// </summary>
        /// <param name="rotationAngle">Rotation angle.</param>
        /// <param name="zoomRatio">Zoom ratio (> 0).</param>
        /// <param name="parallelShift">Parallel shift.</param>
        private void AffineTransformChangedHandler(double rotationAngle, double zoomRatio, PointD parallelShift)
        {
            GC.Collect();

            SimpleImage processedImage;
            // The output keeps the backup's pixel size, so rotation and zoom crop or pad within
            // the same frame instead of resizing it.
            processedImage = Algorithm.AffineTransform(backupImage, backupImage.PixelSize, parallelShift, zoomRatio, rotationAngle);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when AddGaussianNoise sigma is changed.
        /// </summary>
        /// <param name="sigma">The sigma value.</param>
        private void AddGaussianNoiseChangedHandler(double sigma)
        {
            GC.Collect();

            SimpleImage processedImage = Algorithm.AddGaussianNoise(backupImage, sigma);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when AddImpulseNoise intensity value is changed.
        /// </summary>
        /// <param name="lambda">Parameter for probability density.</param>
        /// <param name="noiseIntensity">Noise intensity.</param>
        private void AddImpulseNoiseChangedHandler(double lambda, double noiseIntensity)
        {
            GC.Collect();

            SimpleImage processedImage = Algorithm.AddImpulseNoise(backupImage, lambda, noiseIntensity);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// This event handler is called when Blur sigma is changed.
        /// </summary>
        /// <param name="sigma">The sigma value.</param>
        private void BlurChangedHandler(double sigma)
        {
            GC.Collect();

            SimpleImage processedImage = new FourierTransform().Blur(backupImage, sigma);

            imageHistory[historyCurrent] = processedImage;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.SourceImage = processedImage;
        }

        /// <summary>
        /// Handles the event that occurs when the user selects save image file button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmSaveAsImageFile_Click(object sender, EventArgs e)
        {
            // Saving uses the source-sized bitmap, so the file matches the image pixels, not the
            // current zoom or pan.
            Bitmap bmp = imdImage.MakeSourceSizeBitmap();
            
            Variety.SaveAsImageFile(bmp);
            bmp.Dispose();
        }

        /// <summary>
        /// Handles the event that occurs when the user selects load image file button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmLoadImageFile_Click(object sender, EventArgs e)
        {
            // Loading an image replaces both the primary image and the whole history, so earlier
            // steps can no longer be undone.
            SimpleImage sourceImage = Variety.LoadImageFile();
            if (sourceImage != null)
            {
                sourceImage_ = sourceImage;

                imageHistory.Clear();
                imageHistory.Add(sourceImage);
                historyCurrent = 0;
                itmUndo.Enabled = false;
                itmRedo.Enabled = false;
                itmResetToPrimaryImage.Enabled = false;

                btnPointIntensityMouseMode.Enabled = true;
                // Move mode is disabled and point mode checked because magnification is forced
                // back to x1, where there is nothing to pan.
                btnMoveMouseMode.Enabled = false;
                btnPointIntensityMouseMode.Checked = true;
                btnMoveMouseMode.Checked = false;

                btnIncreaseFov.Enabled = true;
                btnDecreaseFov.Enabled = false;
                imdImage.Magnification = MagnificationRatio.x1;

                imdImage.BaseImage = sourceImage_;
                clbColorMapBar.IsAlpha = false;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = sourceImage_;
            }
        }
        
        /// <summary>
        /// This event handler is called when pageSetup item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmPageSetup_Click(object sender, EventArgs e)
        {
            PageSetup();
        }

        /// <summary>
        /// This event-handler is called when print-preview button is pressed.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmPrintPreview_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        /// <summary>
        /// This event-handler is called when print button is pressed.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmPrint_Click(object sender, EventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Handles the event that occurs when the user selects exit command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmExit_Click(object sender, EventArgs e)
        {
            // Exit reports OK to whoever showed this form as a dialog; the FormClosing handler
            // still saves the config.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the event that occurs when the user selects copy command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmCopy_Click(object sender, EventArgs e)
        {
            // Copy uses the displayed bitmap, so the clipboard gets the view as shown, unlike save
            // and print, which use source size.
            Clipboard.SetImage(imdImage.MakeDisplayBitmap());
        }

        /// <summary>
        /// Handles the event that occurs when the user selects undo command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmUndo_Click(object sender, EventArgs e)
        {
            // Undo relies on itmUndo being disabled at index 0; nothing here stops historyCurrent
            // from going below zero.
            historyCurrent--;
            SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
            imdImage.BaseImage = processedImage;
            clbColorMapBar.IsAutoEnhancement = true;
            clbColorMapBar.SourceImage = processedImage;

            // Undo is disabled again once the first entry, the primary image, is reached.
            itmUndo.Enabled = (historyCurrent == 0 ? false : true);
            itmRedo.Enabled = true;
        }

        /// <summary>
        /// Handles the event that occurs when the user selects redo command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmRedo_Click(object sender, EventArgs e)
        {
            // Redo relies on itmRedo being disabled at the last entry; nothing here checks the
            // upper bound.
            historyCurrent++;
            SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
            imdImage.BaseImage = processedImage;
            clbColorMapBar.IsAutoEnhancement = true;
            clbColorMapBar.SourceImage = processedImage;

            itmUndo.Enabled = true;
            // With 4 entries, redo stays enabled until historyCurrent reaches 3, the last index.
            itmRedo.Enabled = (historyCurrent < imageHistory.Count - 1 ? true : false);
        }

        /// <summary>
        /// Handles the event that occurs when the user selects reset to primary image command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmResetToPrimaryImage_Click(object sender, EventArgs e)
        {
            // Reset goes back to sourceImage_, the image given to the constructor or last loaded,
            // and drops all later steps.
            imdImage.BaseImage = sourceImage_;
            clbColorMapBar.IsAutoEnhancement = true;
            clbColorMapBar.SourceImage = sourceImage_;

            imageHistory.Clear();
            imageHistory.Add(sourceImage_);
            historyCurrent = 0;
            itmUndo.Enabled = false;
            itmRedo.Enabled = false;
            itmResetToPrimaryImage.Enabled = false;
        }

        /// <summary>
        /// Handles the event that occurs when the user selects noiseReduction-1 command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmNoiseReduction1_Click(object sender, EventArgs e)
        {
            GC.Collect();

            // The current history entry is kept as backupImage; previews overwrite that slot while
            // the dialog is open.
            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            NlMeansSetup setup = new NlMeansSetup(NlMeansIntensityChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                // On OK the slot holds the last preview; the original is put back before
                // appending, so undo returns to the unfiltered image.
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                // Without this swap the history slot would keep the preview and the pre-filter
                // image would be lost.
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// Handles the event that occurs when the user selects noiseReduction-2 command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmNoiseReduction2_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // This item uses a Harris corner detector with a 7x7 window and a parameter of 2.0,
            // not a noise filter.
            SimpleImage processedImage = Algorithm.HarrisCornerDetector((SimpleImage)imageHistory[historyCurrent], WindowSize.x7x7, 2.0);

            // Filters without a dialog append at once, so each one becomes its own undo step.
            UpdateImageHistory(processedImage);

            // The cursor is restored only when the filter returns; an exception leaves the wait
            // cursor in place.
            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// Handles the event that occurs when the user selects noiseReduction-3 command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmNoiseReduction3_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage processedImage = Algorithm.SmoothingFilter((SimpleImage)imageHistory[historyCurrent]);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when addGaussianNoise menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmAddGaussianNoise_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            SigmaSetup setup = new SigmaSetup(new SigmaChangedEventHandler(AddGaussianNoiseChangedHandler));
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when addImpulseNoise menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmAddImpulseNoise_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            ImpulseNoiseSetup setup = new ImpulseNoiseSetup(AddImpulseNoiseChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when blur menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmBlur_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            SigmaSetup setup = new SigmaSetup(new SigmaChangedEventHandler(BlurChangedHandler));
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// Handles the event that occurs when the user selects sharpness-1 command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmSharpness1_Click(object sender, EventArgs e)
        {
            GC.Collect();

            SimpleImage sourceImage = (SimpleImage)imageHistory[historyCurrent];
            backupImage = sourceImage;

            Caldafen.SignalProcess.FourierTransform ft = new Caldafen.SignalProcess.FourierTransform();

            // Width is tested on sourceImage and height on backupImage; both are the same image
            // object here.
            if (Caldafen.SignalProcess.FourierTransform.Is2Pow(sourceImage.PixelSize.Width)
                && Caldafen.SignalProcess.FourierTransform.Is2Pow(backupImage.PixelSize.Height))
            {
                backupPixelSize = backupImage.PixelSize;
                // For power-of-two sizes the spectrum is computed once, here, so each slider move
                // in the dialog only filters and inverts it.
                backupSpectrum = ft.Fft2D(FourierTransform.RealToComplex(backupImage.Data), backupPixelSize);
            }
            else
            {
                // Other sizes are mirrored into a larger image before the FFT, and the handler
                // crops previews back to the original size.
                SimpleImage extendedImage = Caldafen.SignalProcess.FourierTransform.ExtendByMirrorQuadruple(backupImage);
                backupPixelSize = extendedImage.PixelSize;
                backupSpectrum = ft.Fft2D(FourierTransform.RealToComplex(extendedImage.Data), backupPixelSize);
            }

            clbColorMapBar.IsAutoEnhancement = true;

            SharpnessSetup setup = new SharpnessSetup(SharpnessIntensityChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when sharpness-2 menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmSharpness2_Click(object sender, EventArgs e)
        {
            GC.Collect();

            SimpleImage sourceImage = (SimpleImage)imageHistory[historyCurrent];
            backupImage = sourceImage;

            clbColorMapBar.IsAutoEnhancement = true;

            IterativeSharpnessSetup setup = new IterativeSharpnessSetup(IterativeSharpnessChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// Handles the event that occurs when the user selects sharpness-3 command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmSharpness3_Click(object sender, EventArgs e)
        {
            GC.Collect();

            SimpleImage sourceImage = (SimpleImage)imageHistory[historyCurrent];
            backupImage = sourceImage;

            clbColorMapBar.IsAutoEnhancement = true;

            WienerFilterSetup setup = new WienerFilterSetup(WienerFilterChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when emboss menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmEmboss_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage processedImage = Algorithm.EmbossFilter((SimpleImage)imageHistory[historyCurrent]);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when edgeDetection menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmEdgeDetection_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage processedImage = Algorithm.LaplacianGaussFilter((SimpleImage)imageHistory[historyCurrent]);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when differential menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmDifferential_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage processedImage = Algorithm.LaplacianFilter((SimpleImage)imageHistory[historyCurrent]);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when dynamicContrast menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmDynamicContrast_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            WindowSizeSetup setup = new WindowSizeSetup(new WindowSizeChangedEventHandler(DynamicContrastWindowSizeChangedHandler));
            // One WindowSizeSetup dialog serves several filters, so each caller sets its own
            // title.
            setup.Text = "Dynamic Contrast Setup";
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when variance menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmVariance_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            WindowSizeSetup setup = new WindowSizeSetup(new WindowSizeChangedEventHandler(VarianceWindowSizeChangedHandler));
            setup.Text = "Variance Setup";
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when skewness menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmSkewness_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = true;

            WindowSizeSetup setup = new WindowSizeSetup(new WindowSizeChangedEventHandler(SkewnessWindowSizeChangedHandler));
            setup.Text = "Skewness Setup";
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// Handles the event that occurs when the user selects binarization command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmBinarization_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            // Auto enhancement is turned off so the colour scale stays fixed at 0 to 1 while the
            // threshold changes.
            clbColorMapBar.IsAutoEnhancement = false;

            RangeD range = new RangeD(0, 1);

            clbColorMapBar.Limits = range;

            double initialThreshold, minimumThreshold, maximumThreshold;
            // The slider range comes from the backup's own minimum and maximum intensity.
            range = General.GetMinAndMaxValues(backupImage.Data);
            // A flat image would give a zero-width range, so the upper bound is raised by 1; an
            // image at 5 gets the range 5 to 6.
            if (range.Difference == 0.0)
            {
                maximumThreshold = range.Upper + 1.0;
                range.Upper = maximumThreshold;
            }
            // The starting threshold is the midpoint of the colour bar's threshold range, not of
            // the image's range.
            minimumThreshold = ColorMapBar.thresholdRange.Lower;
            maximumThreshold = ColorMapBar.thresholdRange.Upper;
            initialThreshold = (maximumThreshold + minimumThreshold) * 0.5;
            BinarizationView view = new BinarizationView(backupImage, initialThreshold, range,
                                                         new ThresholdChangedEventHandler(BinaryThresholdChangedHandler));

            // The dialog result is ignored: whatever preview is in the slot when it closes is
            // appended as a new history step.
            view.ShowDialog();

            SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
            imageHistory[historyCurrent] = backupImage;

            UpdateImageHistory(processedImage);
        }

        /// <summary>
        /// Handles the event that occurs when the user selects dynamic binarization command.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmDynamicBinarization_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];
            clbColorMapBar.IsAutoEnhancement = false;

            DynamicBinarizationSetup setup = new DynamicBinarizationSetup(DynamicBinarizationChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.IsAutoEnhancement = true;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when imageProcess menu-item is going drop down.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmImageProcess_DropDownOpened(object sender, EventArgs e)
        {
            // Sizes are checked against the current history image, so after a x2 step, a further
            // x2 may be disabled.
            Size sourceImageSize = ((SimpleImage)imageHistory[historyCurrent]).PixelSize;
            Range range = new Range(minimumPixelSize, maximumPixelSize);
            for (int index = 0; index < magnificationList.Length; index++)
            {
                // Enum values and magnificationList indexes must stay in the same order: x05 is
                // 0.5, x2 is 2.0 and x4 is 4.0.
                Magnification magnification = (Magnification)index;
                Size scaledPixelSize = CalcScaledPixelSize(sourceImageSize, magnification);

                int imageWidth = scaledPixelSize.Width;
                int imageHeight = scaledPixelSize.Height;
                // An item is enabled only if both scaled sides fall in 16 to 2048; a 1024x600
                // image disables x4 since 4096 exceeds the limit.
                bool isEnabled = (range.Contains(imageWidth) && range.Contains(imageHeight));
                switch (magnification)
                {
                    case Magnification.x05:
                        itmX05.Enabled = isEnabled;
                        break;
                    case Magnification.x2:
                        itmX2.Enabled = isEnabled;
                        break;
                    case Magnification.x4:
                        itmX4.Enabled = isEnabled;
                        break;
                }
            }
        }

        /// <summary>
        /// This event handler is called when x0.5 menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmX05_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage sourceImage = (SimpleImage)imageHistory[historyCurrent];
            Size scaledSize = CalcScaledPixelSize(sourceImage.PixelSize, Magnification.x05);
            // The target image is allocated at the scaled size first; ScaleImage fills it by
            // Lanczos3 resampling of the source.
            SimpleImage processedImage = new SimpleImage(scaledSize);

            Algorithm.ScaleImage(InterpolatingMethod.Lanczos3, sourceImage, processedImage);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when x2 menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmX2_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage sourceImage = (SimpleImage)imageHistory[historyCurrent];
            Size scaledSize = CalcScaledPixelSize(sourceImage.PixelSize, Magnification.x2);
            SimpleImage processedImage = new SimpleImage(scaledSize);

            Algorithm.ScaleImage(InterpolatingMethod.Lanczos3, sourceImage, processedImage);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when x4 menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmX4_Click(object sender, EventArgs e)
        {
            GC.Collect();

            Cursor savedCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            SimpleImage sourceImage = (SimpleImage)imageHistory[historyCurrent];
            Size scaledSize = CalcScaledPixelSize(sourceImage.PixelSize, Magnification.x4);
            SimpleImage processedImage = new SimpleImage(scaledSize);

            Algorithm.ScaleImage(InterpolatingMethod.Lanczos3, sourceImage, processedImage);

            UpdateImageHistory(processedImage);

            Cursor.Current = savedCursor;
        }

        /// <summary>
        /// This event handler is called when Affine transform menu-item is selected.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void itmAffineTransform_Click(object sender, EventArgs e)
        {
            GC.Collect();

            backupImage = (SimpleImage)imageHistory[historyCurrent];

            AffineTransformSetup setup = new AffineTransformSetup(AffineTransformChangedHandler);
            if (setup.ShowDialog() == DialogResult.OK)
            {
                SimpleImage processedImage = (SimpleImage)imageHistory[historyCurrent];
                imageHistory[historyCurrent] = backupImage;

                UpdateImageHistory(processedImage);
            }
            else
            {
                // Cancel
                imageHistory[historyCurrent] = backupImage;
                imdImage.BaseImage = backupImage;
                clbColorMapBar.SourceImage = backupImage;
            }
        }

        /// <summary>
        /// This event handler is called when pointIntensity mouse mode button is clicked.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void btnPointIntensityMouseMode_Click(object sender, EventArgs e)
        {
            btnPointIntensityMouseMode.Checked = true;
            btnMoveMouseMode.Checked = false;
            imdImage.MouseAction = MouseMode.PointIntensity;
        }

        /// <summary>
        /// This event handler is called when move mouse mode button is clicked.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void btnMoveMouseMode_Click(object sender, EventArgs e)
        {
            btnPointIntensityMouseMode.Checked = false;
            btnMoveMouseMode.Checked = true;
            imdImage.MouseAction = MouseMode.Move;
        }

        /// <summary>
        /// This event handler is called when fieldOfView (FOV) increase button is clicked.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void btnIncreaseFov_Click(object sender, EventArgs e)
        {
            // FOV levels are doubled as integers, so MagnificationRatio values are taken to be
            // powers of two; a result outside the enum is ignored.
            MagnificationRatio magnification = (MagnificationRatio)((int)imdImage.Magnification * 2);

            if (General.IsEnumMember(typeof(MagnificationRatio), (int)magnification))
            {
                imdImage.Magnification = magnification;

                btnDecreaseFov.Enabled = true;

                // Move mode is enabled above x1, because panning only makes sense when the view is
                // zoomed.
                if (magnification != MagnificationRatio.x1)
                {
                    btnMoveMouseMode.Enabled = true;
                }

                // x8 is treated as the top level, so the increase button is disabled there.
                if (magnification == MagnificationRatio.x8)
                {
                    btnIncreaseFov.Enabled = false;
                }
            }
        }

        /// <summary>
        /// This event handler is called when fieldOfView (FOV) decreaes button is clicked.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void btnDecreaseFov_Click(object sender, EventArgs e)
        {
            // Integer halving steps down one level; a value outside the enum leaves the state
            // unchanged.
            MagnificationRatio magnification = (MagnificationRatio)((int)imdImage.Magnification / 2);

            if (General.IsEnumMember(typeof(MagnificationRatio), (int)magnification))
            {
                imdImage.Magnification = magnification;

                btnIncreaseFov.Enabled = true;

                if (magnification == MagnificationRatio.x1)
                {
                    btnMoveMouseMode.Enabled = false;
                    btnDecreaseFov.Enabled = false;
                }
                else
                {
                    btnDecreaseFov.Enabled = true;
                }
            }
        }

        /// <summary>
        /// This event handler is called when showCrossHairs button is clicked.
        /// </summary>
        /// <param name="sender">The source of event.</param>
        /// <param name="e">An argument that contains the event data.</param>
        private void btnShowCrossHairs_Click(object sender, EventArgs e)
        {
            // The button does not toggle itself, so its checked state is flipped here and passed
            // on to the display.
            bool showCrossHairs = !btnShowCrossHairs.Checked;

            btnShowCrossHairs.Checked = showCrossHairs;

            imdImage.ShowCrossHairs = showCrossHairs;
        }

        /// <summary>
        /// Calculates a size of original scale image.
        /// </summary>
        /// <param name="pixelSize">Pixel size of original image.</param>
        /// <param name="magnification">Magnification.</param>
        /// <returns>New image size.</returns>
        private Size CalcScaledPixelSize(Size pixelSize, Magnification magnification)
        {
            // magnification is used as an index into magnificationList, so the enum must not gain
            // a value without a matching entry.
            double magnificationRatio = magnificationList[(int)magnification];
            // General.Round is applied to each side separately; at 0.5 a 101x64 image becomes
            // about 50 or 51 by 32, depending on that rounding.
            int width = General.Round(magnificationRatio * pixelSize.Width);
            int height = General.Round(magnificationRatio * pixelSize.Height);

            return new Size(width, height);
        }

        /// <summary>
        /// Adds a new image to the image history.
        /// </summary>
        /// <param name="processedImage">The processed image.</param>
        private void UpdateImageHistory(SimpleImage processedImage)
        {
            // Below the limit, any redo entries above the current index are dropped before the new
            // image is appended.
            if (historyCurrent < maximumHistoryCount)
            {
                imageHistory.RemoveRange(historyCurrent + 1, imageHistory.Count - (historyCurrent + 1));
            }
            else
            {
                // At the limit, entry 1 is removed instead, so entry 0, the primary image, always
                // stays at the start of the history.
                imageHistory.RemoveAt(1);
            }

            imageHistory.Add(processedImage);
            // The new image is always the last entry, so redo is disabled and undo enabled right
            // after.
            historyCurrent = imageHistory.Count - 1;

            imdImage.BaseImage = processedImage;
            clbColorMapBar.IsAutoEnhancement = true;
            clbColorMapBar.SourceImage = processedImage;

            itmUndo.Enabled = true;
            itmRedo.Enabled = false;
            itmResetToPrimaryImage.Enabled = true;
        }

        /// <summary>
        /// When print-button is presed, this event handler is called.
        /// </summary>
        /// <param name="e">The data of event.</param>
        private void PrintBitmapHandler(PrintBitmapEventArgs e)
        {
            Bitmap bmp = imdImage.MakeSourceSizeBitmap();

            e.PrintImage = bmp;
        }

        /// <summary>
        /// The handler view status information.
        /// </summary>
        /// <param name="infoType">Type of information.</param>
        /// <param name="info">Info string.</param>
        private void ShowStatusInfo(MessageBoxIcon infoType, string info)
        {
            switch (infoType)
            {
                case MessageBoxIcon.Error:
                    {
                        // The image is assigned only when it changes, so repeated status updates
                        // while the mouse moves don't reset the label's image.
                        if (lblStatusInfo.Image != errorIcon)
                        {
                            lblStatusInfo.Image = errorIcon;
                        }
                    }
                    break;
                case MessageBoxIcon.Warning:
                    {
                        if (lblStatusInfo.Image != warningIcon)
                        {
                            lblStatusInfo.Image = warningIcon;
                        }
                    }
                    break;
                case MessageBoxIcon.Asterisk:
                    {
                        if (lblStatusInfo.Image != infoIcon)
                        {
                            lblStatusInfo.Image = infoIcon;
                        }
                    }
                    break;
                default:
                    break;
            }
            // Any other icon type leaves the previous image in place and changes only the text.
            lblStatusInfo.Text = info;
            lblStatusInfo.Visible = true;
        }

        /// <summary>
        /// Hides StateInfo.
        /// </summary>
        private void HideStatusInfo()
        {
            lblStatusInfo.Visible = false;
        }

        #endregion

        /// <summary>
        /// Private default value.
        /// </summary>
        private abstract class PrivateDefault
        {
            /// <summary>
            /// Configuration of mnuMain.
            /// </summary>
            public static readonly ToolStripConfig mnuMainMenuConfig = new ToolStripConfig(ToolStripDockingPanel.Top, new Point(0, 0));
            /// <summary>
            /// Configuration of tolMain.
            /// </summary>
            public static readonly ToolStripConfig tolMainConfig = new ToolStripConfig(ToolStripDockingPanel.Top, new Point(5, 50));
            /// <summary>
            /// The initial index of history.
            /// </summary>
            public const int historyCurrent = 0;
        }

        /// <summary>
        /// The magnification ratio for scaling image.
        /// </summary>
        private enum Magnification
        {
            x05,
            x2,
            x4
        }

        #endregion

        #region COMPOSITE METHODS

        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="sourceImage">The original image.</param>
        public ImageProcessView(SimpleImage sourceImage)
        {
            config = null;
            sourceImage_ = sourceImage;

            imageHistory = new System.Collections.ArrayList();
            // The history starts with the given image at index 0, which undo and the history limit
            // treat as the fixed first entry.
            imageHistory.Add(sourceImage);
            historyCurrent = 0;
            backupImage = null;
            backupSpectrum = null;
            // backupPixelSize starts at 16x16; it gets its real value only when Sharpness1
            // computes a spectrum.
            backupPixelSize = new Size(minimumPixelSize, minimumPixelSize);

            //
            // InitializeComponent 呼出
            //
            InitializeComponent();

            //
            // Sets the context menu of the image display.
            //
            imdImage.ContextMenuStrip = mnuImageData;

            //
            // Installs the event-handler.
            //
            this.HandleCreated += new EventHandler(this.HandleCreatedHandler);
            // Handle events are hooked after InitializeComponent, so HandleCreatedHandler can
            // reach mnuMainMenu and tolMain.
            this.HandleDestroyed += new EventHandler(this.HandleDestroyedHandler);
            this.OnPrintBitmap += new PrintBitmapEventHandler(this.PrintBitmapHandler);

            // Load-image items stay hidden unless the MaintenanceView attribute allows them; this
            // class is marked false.
            if (MaintenanceViewAttribute.ShowMaintenanceView(this))
            {
                itmLoadImageFile.Visible = true;
                itmLoadImageFileShortcut.Visible = true;
            }

            // Creates icon for information.
            int length = lblStatusInfo.Height;

            // Icons are square, with the side taken from the status label height, so they fit the
            // status bar line.
            errorIcon = new Bitmap(length, length);
            warningIcon = new Bitmap(length, length);
            infoIcon = new Bitmap(length, length);

            // The bitmaps keep the drawn icons for the form's lifetime; each Graphics is released
            // once its icon is drawn.
            Graphics errorGraphics = Graphics.FromImage(errorIcon);
            Rectangle errorRect = new Rectangle(0, 0, length, length);
            errorGraphics.DrawIcon(SystemIcons.Error, errorRect);
            Graphics warningGraphics = Graphics.FromImage(warningIcon);
            Rectangle warningRect = new Rectangle(0, 0, length, length);
            warningGraphics.DrawIcon(SystemIcons.Warning, warningRect);
            Graphics infoGraphics = Graphics.FromImage(infoIcon);
            Rectangle infoRect = new Rectangle(0, 0, length, length);
            infoGraphics.DrawIcon(SystemIcons.Information, infoRect);
            errorGraphics.Dispose();
            warningGraphics.Dispose();
            infoGraphics.Dispose();
        }

        #region protected Methods : InitializeComponent

        /// <summary>
        /// Reclaims the resources used by the form.
        /// </summary>
        /// <param name="disposing">If true, releases both managed and unmanaged resources. If false, releases only unmanaged resources.</param>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing == true)
            {
                try
                {
                    // ReleaseComponents runs in try with base.Dispose in finally, so the base form
                    // is still disposed if releasing throws.
                    ReleaseComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Releases the components of the form.
        /// </summary>
        private void ReleaseComponents()
        {
            // components is null only if InitializeComponent never ran, for example if
            // construction failed before it.
            if (components != null)
            {
                components.Dispose();
            }
            // The status icons are made together at the end of the constructor.
            if (errorIcon != null)
            {
                errorIcon.Dispose();
                warningIcon.Dispose();
                infoIcon.Dispose();
            }
        }

        /// <summary>
        /// Instantiates all user interface elements and initializes their parameters.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        protected void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageProcessView));
            cntMain = new ToolStripContainer();
            stsStatusBar = new StatusStrip();
            lblStatusInfo = new ToolStripStatusLabel();
            splMain = new SplitContainer();
            imdImage = new ImageDisplay();
            clbColorMapBar = new ColorMapBar();
            mnuMainMenu = new MenuStrip();
            itmFile = new ToolStripMenuItem();
            itmSaveAsImageFile = new ToolStripMenuItem();
            itmLoadImageFile = new ToolStripMenuItem();
            sepSaveAsImageFile = new ToolStripSeparator();
            itmPageSetup = new ToolStripMenuItem();
            itmPrintPreview = new ToolStripMenuItem();
            itmPrint = new ToolStripMenuItem();
            sepPrint = new ToolStripSeparator();
            itmExit = new ToolStripMenuItem();
            itmEdit = new ToolStripMenuItem();
            itmCopy = new ToolStripMenuItem();
            itmUndo = new ToolStripMenuItem();
            itmRedo = new ToolStripMenuItem();
            sepRedo = new ToolStripSeparator();
            itmResetToPrimaryImage = new ToolStripMenuItem();
            itmImageProcess = new ToolStripMenuItem();
            itmNoiseReduction1 = new ToolStripMenuItem();
            itmNoiseReduction2 = new ToolStripMenuItem();
            itmNoiseReduction3 = new ToolStripMenuItem();
            itmAddGaussianNoise = new ToolStripMenuItem();
            itmAddImpulseNoise = new ToolStripMenuItem();
            sepAddImpulseNoise = new ToolStripSeparator();
            itmSharpness1 = new ToolStripMenuItem();
            itmSharpness2 = new ToolStripMenuItem();
            itmSharpness3 = new ToolStripMenuItem();
            itmEdgeDetection = new ToolStripMenuItem();
            itmDifferential = new ToolStripMenuItem();
            itmEmboss = new ToolStripMenuItem();
            itmBlur = new ToolStripMenuItem();
            sepAddBlur = new ToolStripSeparator();
            itmDynamicContrast = new ToolStripMenuItem();
            itmVariance = new ToolStripMenuItem();
            itmSkewness = new ToolStripMenuItem();
            itmBinarization = new ToolStripMenuItem();
            itmDynamicBinarization = new ToolStripMenuItem();
            sepDynamicBinarization = new ToolStripSeparator();
            itmConvertResolution = new ToolStripMenuItem();
            itmX05 = new ToolStripMenuItem();
            itmX2 = new ToolStripMenuItem();
            itmX4 = new ToolStripMenuItem();
            itmAffineTransform = new ToolStripMenuItem();
            tolMain = new ToolStrip();
            btnPointIntensityMouseMode = new ToolStripButton();
            btnMoveMouseMode = new ToolStripButton();
            tspMoveMouseMode = new ToolStripSeparator();
            btnIncreaseFov = new ToolStripButton();
            btnDecreaseFov = new ToolStripButton();
            tspDecreaseFov = new ToolStripSeparator();
            btnShowCrossHairs = new ToolStripButton();
            tipImageProcess = new ToolTip(components);
            mnuImageData = new ContextMenuStrip(components);
            itmLoadImageFileShortcut = new ToolStripMenuItem();
            itmSaveAsImageFileShortcut = new ToolStripMenuItem();
            itmCopyImageToClipboard = new ToolStripMenuItem();
            sepSaveAsImageFileShortcut = new ToolStripSeparator();
            cntMain.BottomToolStripPanel.SuspendLayout();
            cntMain.ContentPanel.SuspendLayout();
            cntMain.TopToolStripPanel.SuspendLayout();
            cntMain.SuspendLayout();
            stsStatusBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splMain).BeginInit();
            splMain.Panel1.SuspendLayout();
            splMain.Panel2.SuspendLayout();
            splMain.SuspendLayout();
            mnuMainMenu.SuspendLayout();
            tolMain.SuspendLayout();
            mnuImageData.SuspendLayout();
            SuspendLayout();

            // cntMain
            cntMain.BottomToolStripPanel.Controls.Add(stsStatusBar);
            cntMain.ContentPanel.Controls.Add(splMain);
            cntMain.ContentPanel.Size = new Size(584, 391);
            cntMain.Dock = System.Windows.Forms.DockStyle.Fill;
            cntMain.Location = new Point(0, 0);
            cntMain.Name = "cntMain";
            cntMain.Size = new Size(584, 462);
            cntMain.TabIndex = 0;
            cntMain.TopToolStripPanel.Controls.Add(mnuMainMenu);
            cntMain.TopToolStripPanel.Controls.Add(tolMain);

            // stsStatusBar
            stsStatusBar.Dock = System.Windows.Forms.DockStyle.None;
            stsStatusBar.Items.AddRange(new ToolStripItem[] { lblStatusInfo });
            stsStatusBar.Location = new Point(0, 0);
            stsStatusBar.Name = "stsStatusBar";
            stsStatusBar.Size = new Size(584, 22);
            stsStatusBar.TabIndex = 0;

            // lblStatusInfo
            lblStatusInfo.Name = "lblStatusInfo";
            lblStatusInfo.Size = new Size(10, 17);
            lblStatusInfo.Text = " ";

            // splMain
            splMain.BackColor = System.Drawing.Color.Transparent;
            splMain.BorderStyle = BorderStyle.Fixed3D;
            splMain.Dock = System.Windows.Forms.DockStyle.Fill;
            splMain.Location = new Point(0, 0);
            splMain.Name = "splMain";

            // splMain.Panel1
            splMain.Panel1.BackColor = System.Drawing.Color.Transparent;
            splMain.Panel1.Controls.Add(imdImage);
            splMain.Panel1MinSize = 200;

            // splMain.Panel2
            splMain.Panel2.BackColor = System.Drawing.Color.Transparent;
            splMain.Panel2.Controls.Add(clbColorMapBar);
            splMain.Panel2MinSize = 80;
            splMain.Size = new Size(584, 391);
            splMain.SplitterDistance = 450;
            splMain.TabIndex = 0;

            // imdImage
            imdImage.BackColor = System.Drawing.Color.Transparent;
            imdImage.Dock = System.Windows.Forms.DockStyle.Fill;
            imdImage.Location = new Point(0, 0);
            imdImage.MouseAction = MouseMode.PointIntensity;
            imdImage.Name = "imdImage";
            imdImage.Size = new Size(446, 387);
            imdImage.TabIndex = 0;
            imdImage.OnPointIntensity += new PointIntensityEventHandler(imdImage_OnPointIntensity);

            // clbColorMapBar
            clbColorMapBar.BackColor = System.Drawing.Color.Transparent;
            clbColorMapBar.ColorMap = ColorMapType.RainbowIris;
            clbColorMapBar.Dock = System.Windows.Forms.DockStyle.Fill;
            clbColorMapBar.Enabled = false;
            clbColorMapBar.Location = new Point(0, 0);
            clbColorMapBar.Name = "clbColorMapBar";
            clbColorMapBar.Size = new Size(126, 387);
            clbColorMapBar.TabIndex = 0;
            clbColorMapBar.OnColorMapBarChanged += new ColorMapBarChangedEventHandler(clbColorMapBar_OnColorMapBarChanged);

            // mnuMainMenu
            mnuMainMenu.Dock = System.Windows.Forms.DockStyle.None;
            mnuMainMenu.Items.AddRange(new ToolStripItem[] { itmFile, itmEdit, itmImageProcess });
            mnuMainMenu.Location = new Point(0, 0);
            mnuMainMenu.Name = "mnuMainMenu";
            mnuMainMenu.Size = new Size(584, 24);
            mnuMainMenu.TabIndex = 0;

            // itmFile
            itmFile.DropDownItems.AddRange(new ToolStripItem[] { itmSaveAsImageFile, itmLoadImageFile, sepSaveAsImageFile, itmPageSetup, itmPrintPreview, itmPrint, sepPrint, itmExit });
            itmFile.Name = "itmFile";
            itmFile.Size = new Size(37, 20);
            itmFile.Text = "&File";

            // itmSaveAsImageFile
            itmSaveAsImageFile.Name = "itmSaveAsImageFile";
            itmSaveAsImageFile.ShortcutKeys = ((Keys)(Keys.Control | Keys.S));
            itmSaveAsImageFile.Size = new Size(216, 22);
            itmSaveAsImageFile.Text = "&Save as Image File...";
            itmSaveAsImageFile.Click += new EventHandler(itmSaveAsImageFile_Click);

            // itmLoadImageFile
            itmLoadImageFile.Name = "itmLoadImageFile";
            itmLoadImageFile.Size = new Size(216, 22);
            itmLoadImageFile.Text = "&Load Image File...";
            itmLoadImageFile.Visible = false;
            itmLoadImageFile.Click += new EventHandler(itmLoadImageFile_Click);

            // sepSaveAsImageFile
            sepSaveAsImageFile.Name = "sepSaveAsImageFile";
            sepSaveAsImageFile.Size = new Size(213, 6);

            // itmPageSetup
            itmPageSetup.Name = "itmPageSetup";
            itmPageSetup.Size = new Size(216, 22);
            itmPageSetup.Text = "Page Set&up...";
            itmPageSetup.Click += new EventHandler(itmPageSetup_Click);

            // itmPrintPreview
            itmPrintPreview.Name = "itmPrintPreview";
            itmPrintPreview.Size = new Size(216, 22);
            itmPrintPreview.Text = "Print Pre&view...";
            itmPrintPreview.Click += new EventHandler(itmPrintPreview_Click);

            // itmPrint
            itmPrint.Name = "itmPrint";
            itmPrint.ShortcutKeys = ((Keys)(Keys.Control | Keys.P));
            itmPrint.Size = new Size(216, 22);
            itmPrint.Text = "&Print...";
            itmPrint.Click += new EventHandler(itmPrint_Click);

            // sepPrint
            sepPrint.Name = "sepPrint";
            sepPrint.Size = new Size(213, 6);

            // itmExit
            itmExit.Name = "itmExit";
            itmExit.ShortcutKeys = ((Keys)(Keys.Alt | Keys.F4));
            itmExit.Size = new Size(216, 22);
            itmExit.Text = "E&xit";
            itmExit.Click += new EventHandler(itmExit_Click);

            // itmEdit
            itmEdit.DropDownItems.AddRange(new ToolStripItem[] { itmCopy, itmUndo, itmRedo, sepRedo, itmResetToPrimaryImage });
            itmEdit.Name = "itmEdit";
            itmEdit.Size = new Size(39, 20);
            itmEdit.Text = "&Edit";

            // itmCopy
            itmCopy.Name = "itmCopy";
            itmCopy.ShortcutKeys = ((Keys)(Keys.Control | Keys.C));
            itmCopy.Size = new Size(195, 22);
            itmCopy.Text = "&Copy";
            itmCopy.Click += new EventHandler(itmCopy_Click);

            // itmUndo
            itmUndo.Enabled = false;
            itmUndo.Name = "itmUndo";
            itmUndo.ShortcutKeys = ((Keys)(Keys.Control | Keys.Z));
            itmUndo.Size = new Size(195, 22);
            itmUndo.Text = "&Undo";
            itmUndo.Click += new EventHandler(itmUndo_Click);

            // itmRedo
            itmRedo.Enabled = false;
            itmRedo.Name = "itmRedo";
            itmRedo.ShortcutKeys = ((Keys)(Keys.Control | Keys.Y));
            itmRedo.Size = new Size(195, 22);
            itmRedo.Text = "&Redo";
            itmRedo.Click += new EventHandler(itmRedo_Click);

            // sepRedo
            sepRedo.Name = "sepRedo";
            sepRedo.Size = new Size(192, 6);

            // itmResetToPrimaryImage
            itmResetToPrimaryImage.Enabled = false;
            itmResetToPrimaryImage.Name = "itmResetToPrimaryImage";
            itmResetToPrimaryImage.Size = new Size(195, 22);
            itmResetToPrimaryImage.Text = "Reset &To Primary Image";
            itmResetToPrimaryImage.Click += new EventHandler(itmResetToPrimaryImage_Click);

            // itmImageProcess
            itmImageProcess.DropDownItems.AddRange(new ToolStripItem[] { itmNoiseReduction1, itmNoiseReduction2, itmNoiseReduction3, itmAddGaussianNoise, itmAddImpulseNoise, sepAddImpulseNoise, itmSharpness1, itmSharpness2, itmSharpness3, itmEdgeDetection, itmDifferential, itmEmboss, itmBlur, sepAddBlur, itmDynamicContrast, itmVariance, itmSkewness, itmBinarization, itmDynamicBinarization, sepDynamicBinarization, itmConvertResolution, itmAffineTransform });
            itmImageProcess.Name = "itmImageProcess";
            itmImageProcess.Size = new Size(94, 20);
            itmImageProcess.Text = "&Image Process";
            itmImageProcess.DropDownOpened += new EventHandler(itmImageProcess_DropDownOpened);

            // itmNoiseReduction1
            itmNoiseReduction1.Name = "itmNoiseReduction1";
            itmNoiseReduction1.Size = new Size(194, 22);
            itmNoiseReduction1.Text = "Noise Reduction&1...";
            itmNoiseReduction1.Click += new EventHandler(itmNoiseReduction1_Click);

            // itmNoiseReduction2
            itmNoiseReduction2.Name = "itmNoiseReduction2";
            itmNoiseReduction2.Size = new Size(194, 22);
            itmNoiseReduction2.Text = "Noise Reduction&2";
            itmNoiseReduction2.Click += new EventHandler(itmNoiseReduction2_Click);

            // itmNoiseReduction3
            itmNoiseReduction3.Name = "itmNoiseReduction3";
            itmNoiseReduction3.Size = new Size(194, 22);
            itmNoiseReduction3.Text = "Noise Reduction&3";
            itmNoiseReduction3.Click += new EventHandler(itmNoiseReduction3_Click);

            // itmAddGaussianNoise
            itmAddGaussianNoise.Name = "itmAddGaussianNoise";
            itmAddGaussianNoise.Size = new Size(194, 22);
            itmAddGaussianNoise.Text = "Add Gaussian Noise...";
            itmAddGaussianNoise.Click += new EventHandler(itmAddGaussianNoise_Click);

            // itmAddImpulseNoise
            itmAddImpulseNoise.Name = "itmAddImpulseNoise";
            itmAddImpulseNoise.Size = new Size(194, 22);
            itmAddImpulseNoise.Text = "Add Impulse Noise...";
            itmAddImpulseNoise.Click += new EventHandler(itmAddImpulseNoise_Click);

            // sepAddImpulseNoise
            sepAddImpulseNoise.Name = "sepAddImpulseNoise";
            sepAddImpulseNoise.Size = new Size(191, 6);

            // itmSharpness1
            itmSharpness1.Name = "itmSharpness1";
            itmSharpness1.Size = new Size(194, 22);
            itmSharpness1.Text = "Sharpness1...";
            itmSharpness1.Click += new EventHandler(itmSharpness1_Click);

            // itmSharpness2
            itmSharpness2.Name = "itmSharpness2";
            itmSharpness2.Size = new Size(194, 22);
            itmSharpness2.Text = "Sharpness2...";
            itmSharpness2.Click += new EventHandler(itmSharpness2_Click);

            // itmSharpness3
            itmSharpness3.Name = "itmSharpness3";
            itmSharpness3.Size = new Size(194, 22);
            itmSharpness3.Text = "Sharpness3...";
            itmSharpness3.Click += new EventHandler(itmSharpness3_Click);

            // itmEdgeDetection
            itmEdgeDetection.Name = "itmEdgeDetection";
            itmEdgeDetection.Size = new Size(194, 22);
            itmEdgeDetection.Text = "Edge Detection";
            itmEdgeDetection.Click += new EventHandler(itmEdgeDetection_Click);

            // itmDifferential
            itmDifferential.Name = "itmDifferential";
            itmDifferential.Size = new Size(194, 22);
            itmDifferential.Text = "Differential";
            itmDifferential.Click += new EventHandler(itmDifferential_Click);

            // itmEmboss
            itmEmboss.Name = "itmEmboss";
            itmEmboss.Size = new Size(194, 22);
            itmEmboss.Text = "Emboss";
            itmEmboss.Click += new EventHandler(itmEmboss_Click);

            // itmBlur
            itmBlur.Name = "itmBlur";
            itmBlur.Size = new Size(194, 22);
            itmBlur.Text = "Blur...";
            itmBlur.Click += new EventHandler(itmBlur_Click);

            // sepAddBlur
            sepAddBlur.Name = "sepAddBlur";
            sepAddBlur.Size = new Size(191, 6);

            // itmDynamicContrast
            itmDynamicContrast.Name = "itmDynamicContrast";
            itmDynamicContrast.Size = new Size(194, 22);
            itmDynamicContrast.Text = "Dynamic Contrast...";
            itmDynamicContrast.Click += new EventHandler(itmDynamicContrast_Click);

            // itmVariance
            itmVariance.Name = "itmVariance";
            itmVariance.Size = new Size(194, 22);
            itmVariance.Text = "Variance...";
            itmVariance.Click += new EventHandler(itmVariance_Click);

            // itmSkewness
            itmSkewness.Name = "itmSkewness";
            itmSkewness.Size = new Size(194, 22);
            itmSkewness.Text = "Skewness...";
            itmSkewness.Click += new EventHandler(itmSkewness_Click);

            // itmBinarization
            itmBinarization.Name = "itmBinarization";
            itmBinarization.Size = new Size(194, 22);
            itmBinarization.Text = "Binarization...";
            itmBinarization.Click += new EventHandler(itmBinarization_Click);

            // itmDynamicBinarization
            itmDynamicBinarization.Name = "itmDynamicBinarization";
            itmDynamicBinarization.Size = new Size(194, 22);
            itmDynamicBinarization.Text = "Dynamic Binarization...";
            itmDynamicBinarization.Click += new EventHandler(itmDynamicBinarization_Click);

            // sepDynamicBinarization
            sepDynamicBinarization.Name = "sepDynamicBinarization";
            sepDynamicBinarization.Size = new Size(191, 6);

            // itmConvertResolution
            itmConvertResolution.DropDownItems.AddRange(new ToolStripItem[] { itmX05, itmX2, itmX4 });
            itmConvertResolution.Name = "itmConvertResolution";
            itmConvertResolution.Size = new Size(194, 22);
            itmConvertResolution.Text = "&Convert Resolution";

            // itmX05
            itmX05.Name = "itmX05";
            itmX05.Size = new Size(95, 22);
            itmX05.Text = "x0.&5";
            itmX05.Click += new EventHandler(itmX05_Click);

            // itmX2
            itmX2.Name = "itmX2";
            itmX2.Size = new Size(95, 22);
            itmX2.Text = "x&2";
            itmX2.Click += new EventHandler(itmX2_Click);

            // itmX4
            itmX4.Name = "itmX4";
            itmX4.Size = new Size(95, 22);
            itmX4.Text = "x&4";
            itmX4.Click += new EventHandler(itmX4_Click);

            // itmAffineTransform
            itmAffineTransform.Name = "itmAffineTransform";
            itmAffineTransform.Size = new Size(194, 22);
            itmAffineTransform.Text = "&Affine Transform...";
            itmAffineTransform.Click += new EventHandler(itmAffineTransform_Click);

            // tolMain
            tolMain.Dock = System.Windows.Forms.DockStyle.None;
            tolMain.Items.AddRange(new ToolStripItem[] { btnPointIntensityMouseMode, btnMoveMouseMode, tspMoveMouseMode, btnIncreaseFov, btnDecreaseFov, tspDecreaseFov, btnShowCrossHairs });
            tolMain.Location = new Point(3, 24);
            tolMain.Name = "tolMain";
            tolMain.Size = new Size(139, 25);
            tolMain.TabIndex = 1;

            // btnPointIntensityMouseMode
            btnPointIntensityMouseMode.Checked = true;
            btnPointIntensityMouseMode.CheckState = CheckState.Checked;
            btnPointIntensityMouseMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnPointIntensityMouseMode.Image = (global::System.Drawing.Image)resources.GetObject("btnPointIntensityMouseMode.Image");
            btnPointIntensityMouseMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnPointIntensityMouseMode.Name = "btnPointIntensityMouseMode";
            btnPointIntensityMouseMode.Size = new Size(23, 22);
            btnPointIntensityMouseMode.ToolTipText = "Point Intensity Mouse-mode";
            btnPointIntensityMouseMode.Click += new EventHandler(btnPointIntensityMouseMode_Click);

            // btnMoveMouseMode
            btnMoveMouseMode.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnMoveMouseMode.Enabled = false;
            btnMoveMouseMode.Image = (global::System.Drawing.Image)resources.GetObject("btnMoveMouseMode.Image");
            btnMoveMouseMode.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnMoveMouseMode.Name = "btnMoveMouseMode";
            btnMoveMouseMode.Size = new Size(23, 22);
            btnMoveMouseMode.ToolTipText = "Move Mouse-mode";
            btnMoveMouseMode.Click += new EventHandler(btnMoveMouseMode_Click);

            // tspMoveMouseMode
            tspMoveMouseMode.Name = "tspMoveMouseMode";
            tspMoveMouseMode.Size = new Size(6, 25);

            // btnIncreaseFov
            btnIncreaseFov.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnIncreaseFov.Image = (global::System.Drawing.Image)resources.GetObject("btnIncreaseFov.Image");
            btnIncreaseFov.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnIncreaseFov.Name = "btnIncreaseFov";
            btnIncreaseFov.Size = new Size(23, 22);
            btnIncreaseFov.ToolTipText = "Increase FOV";
            btnIncreaseFov.Click += new EventHandler(btnIncreaseFov_Click);

            // btnDecreaseFov
            btnDecreaseFov.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnDecreaseFov.Enabled = false;
            btnDecreaseFov.Image = (global::System.Drawing.Image)resources.GetObject("btnDecreaseFov.Image");
            btnDecreaseFov.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnDecreaseFov.Name = "btnDecreaseFov";
            btnDecreaseFov.Size = new Size(23, 22);
            btnDecreaseFov.ToolTipText = "Decrease FOV";
            btnDecreaseFov.Click += new EventHandler(btnDecreaseFov_Click);

            // tspDecreaseFov
            tspDecreaseFov.Name = "tspDecreaseFov";
            tspDecreaseFov.Size = new Size(6, 25);

            // btnShowCrossHairs
            btnShowCrossHairs.DisplayStyle = ToolStripItemDisplayStyle.Image;
            btnShowCrossHairs.Image = (global::System.Drawing.Image)resources.GetObject("btnShowCrossHairs.Image");
            btnShowCrossHairs.ImageTransparentColor = System.Drawing.Color.Magenta;
            btnShowCrossHairs.Name = "btnShowCrossHairs";
            btnShowCrossHairs.Size = new Size(23, 22);
            btnShowCrossHairs.Text = "toolStripButton1";
            btnShowCrossHairs.ToolTipText = "Show Cross-hairs";
            btnShowCrossHairs.Click += new EventHandler(btnShowCrossHairs_Click);

            // mnuImageData
            mnuImageData.Items.AddRange(new ToolStripItem[] { itmLoadImageFileShortcut, itmSaveAsImageFileShortcut, sepSaveAsImageFileShortcut, itmCopyImageToClipboard });
            mnuImageData.Name = "mnuImageData";
            mnuImageData.Size = new Size(245, 98);

            // itmLoadImageFileShortcut
            itmLoadImageFileShortcut.Name = "itmLoadImageFileShortcut";
            itmLoadImageFileShortcut.Size = new Size(244, 22);
            itmLoadImageFileShortcut.Text = "&Load Image File...";
            itmLoadImageFileShortcut.Visible = false;
            itmLoadImageFileShortcut.Click += new EventHandler(itmLoadImageFile_Click);

            // itmSaveAsImageFileShortcut
            itmSaveAsImageFileShortcut.Name = "itmSaveAsImageFileShortcut";
            itmSaveAsImageFileShortcut.ShortcutKeys = ((Keys)(Keys.Control | Keys.S));
            itmSaveAsImageFileShortcut.Size = new Size(244, 22);
            itmSaveAsImageFileShortcut.Text = "&Save as Image File...";
            itmSaveAsImageFileShortcut.Click += new EventHandler(itmSaveAsImageFile_Click);

            // itmCopyImageToClipboard
            itmCopyImageToClipboard.Name = "itmCopyImageToClipboard";
            itmCopyImageToClipboard.ShortcutKeys = ((Keys)(Keys.Control | Keys.C));
            itmCopyImageToClipboard.Size = new Size(244, 22);
            itmCopyImageToClipboard.Text = "&Copy Image to Clipboard";
            itmCopyImageToClipboard.Click += new EventHandler(itmCopy_Click);

            // sepSaveAsImageFileShortcut
            sepSaveAsImageFileShortcut.Name = "sepSaveAsImageFileShortcut";
            sepSaveAsImageFileShortcut.Size = new Size(241, 6);

            // ImageProcessView
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new Size(584, 462);
            Controls.Add(cntMain);
            MainMenuStrip = mnuMainMenu;
            MinimumSize = new Size(400, 300);
            Name = "ImageProcessView";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Image Process";
            FormClosing += new FormClosingEventHandler(ImageProcessView_FormClosing);
            Load += new EventHandler(ImageProcessView_Load);
            cntMain.BottomToolStripPanel.ResumeLayout(false);
            cntMain.BottomToolStripPanel.PerformLayout();
            cntMain.ContentPanel.ResumeLayout(false);
            cntMain.TopToolStripPanel.ResumeLayout(false);
            cntMain.TopToolStripPanel.PerformLayout();
            cntMain.ResumeLayout(false);
            cntMain.PerformLayout();
            stsStatusBar.ResumeLayout(false);
            stsStatusBar.PerformLayout();
            splMain.Panel1.ResumeLayout(false);
            splMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splMain).EndInit();
            splMain.ResumeLayout(false);
            mnuMainMenu.ResumeLayout(false);
            mnuMainMenu.PerformLayout();
            tolMain.ResumeLayout(false);
            tolMain.PerformLayout();
            mnuImageData.ResumeLayout(false);
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStripContainer cntMain;
        private System.Windows.Forms.SplitContainer splMain;
        private ColorMapBar clbColorMapBar;
        private System.Windows.Forms.MenuStrip mnuMainMenu;
        private System.Windows.Forms.ToolStripMenuItem itmFile;
        private System.Windows.Forms.ToolStripMenuItem itmExit;
        private System.Windows.Forms.ToolStripMenuItem itmImageProcess;
        private ImageDisplay imdImage;
        private ToolStrip tolMain;
        private ToolTip tipImageProcess;
        private StatusStrip stsStatusBar;
        private ToolStripMenuItem itmEdit;
        private ToolStripMenuItem itmCopy;
        private ToolStripMenuItem itmSaveAsImageFile;
        private ToolStripMenuItem itmPageSetup;
        private ToolStripSeparator sepSaveAsImageFile;
        private ToolStripMenuItem itmPrintPreview;
        private ToolStripMenuItem itmPrint;
        private ToolStripSeparator sepPrint;
        private ToolStripMenuItem itmUndo;
        private ToolStripMenuItem itmNoiseReduction1;
        private ToolStripMenuItem itmNoiseReduction2;
        private ToolStripMenuItem itmNoiseReduction3;
        private ToolStripSeparator sepAddImpulseNoise;
        private ToolStripMenuItem itmSharpness1;
        private ToolStripMenuItem itmDifferential;
        private ToolStripButton btnPointIntensityMouseMode;
        private ToolStripButton btnMoveMouseMode;
        private ToolStripSeparator tspMoveMouseMode;
        private ToolStripButton btnIncreaseFov;
        private ToolStripButton btnDecreaseFov;
        private ToolStripSeparator tspDecreaseFov;
        private ToolStripMenuItem itmRedo;
        private ToolStripSeparator sepAddBlur;
        private ToolStripMenuItem itmBinarization;
        private ToolStripMenuItem itmLoadImageFile;
        private ToolStripMenuItem itmDynamicBinarization;
        private ToolStripSeparator sepRedo;
        private ToolStripMenuItem itmResetToPrimaryImage;
        private ToolStripMenuItem itmEdgeDetection;
        private ToolStripMenuItem itmEmboss;
        private ToolStripStatusLabel lblStatusInfo;
        private ToolStripSeparator sepDynamicBinarization;
        private ToolStripMenuItem itmConvertResolution;
        private ToolStripMenuItem itmX05;
        private ToolStripMenuItem itmX2;
        private ToolStripMenuItem itmX4;
        private ToolStripMenuItem itmDynamicContrast;
        private ToolStripMenuItem itmVariance;
        private ToolStripMenuItem itmSkewness;
        private ToolStripMenuItem itmAffineTransform;
        private ToolStripMenuItem itmSharpness2;
        private ToolStripMenuItem itmSharpness3;
        private ToolStripMenuItem itmAddGaussianNoise;
        private ToolStripMenuItem itmAddImpulseNoise;
        private ToolStripMenuItem itmBlur;
        private System.Windows.Forms.ContextMenuStrip mnuImageData;
        private System.Windows.Forms.ToolStripMenuItem itmSaveAsImageFileShortcut;
        private System.Windows.Forms.ToolStripMenuItem itmCopyImageToClipboard;
        private System.Windows.Forms.ToolStripSeparator sepSaveAsImageFileShortcut;
        private System.Windows.Forms.ToolStripMenuItem itmLoadImageFileShortcut;
        private System.Windows.Forms.ToolStripButton btnShowCrossHairs;

        #endregion

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Access to sourceImage.
        /// </summary>
        public SimpleImage SourceImage
        {
            get
            {
                return sourceImage_;
            }
        }

        #endregion
    }
}
