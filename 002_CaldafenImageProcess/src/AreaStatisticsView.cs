/*
 * Shows per-rectangle statistics of an image in a read-only grid, one row per rectangle. One
 * constructor takes a single image and fills sum, pixel count, mean, population variance, standard
 * deviation, minimum and maximum. The other takes an amplitude and a phase image with a lock-in
 * period: a period of zero or less gives the same statistics for the amplitude, otherwise it gives
 * circular phase statistics converted to time. Rows are computed once in the constructor, and
 * selecting a row raises an event with that rectangle's zero-based index. Window size, state and
 * tool strip layout are loaded from an XML config when the handle is created and saved on closing.
 */
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.SignalProcess;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// Uses HelpfulForm for the ToolStripConfigList property, the OnPrintDataGridView event and the
    /// PageSetup, PrintPreview and Print methods called by the menu handlers.
    /// </summary>
    public class AreaStatisticsView : HelpfulForm
    {
        /// <summary>
        /// 类PrivateDefault中保存AreaStatisticsView类的私有缺省常数。<br/>
        /// Holds private default constants of AreaStatisticsView class within
        /// PrivateDefault class.
        /// </summary>
        private abstract class PrivateDefault
        {
            /// <summary>
            /// 锁相的默认周期。单位：秒。<br/>
            /// Default period for lock in. Unit: Second.
            /// </summary>
            public const double period = 0;

            /// <summary>
            /// Builds the default tool strip positions once, the menu at (0, 0) and the toolbar at
            /// (5, 50). HandleCreatedHandler pairs these templates with the live strips before any
            /// saved layout is applied.
            /// </summary>
            static PrivateDefault()
            {
                // Docked in the top panel at the panel origin.
                mnuMainMenuConfig = new ToolStripConfig(
                    ToolStripDockingPanel.Top, new System.Drawing.Point(0, 0));
                // Also docked at the top, offset to (5, 50).
                tolFileConfig = new ToolStripConfig(
                    ToolStripDockingPanel.Top, new System.Drawing.Point(5, 50));
            }

            /// <summary>
            /// 菜单（Main Menu）的默认配置。<br/>
            /// The configuration of Main Menu.
            /// </summary>
            public static readonly ToolStripConfig mnuMainMenuConfig;

            /// <summary>
            /// 工具条（Toolbar）的默认配置。<br/>
            /// The configuration of Toolbar.
            /// </summary>
            public static readonly ToolStripConfig tolFileConfig;
        }


        /// <summary>
        /// 枚举ColumnItem中表示的是区域统计表每列的标题。<br/>
        /// ColumnItem enumeration, each member of it, describes the title of every 
        /// per column for Area Statistics View.
        /// </summary>
        private enum ColumnItem
        {
            /// <summary>
            /// 区域号。<br/>
            /// Area Number.
            /// </summary>
            no,
            /// <summary>
            /// 区域中的数据（整形或复型）的总和。<br/>
            /// The sum of data of Area.
            /// </summary>
            sum,
            /// <summary>
            /// 区域中的数据（整型或复型）的个数。<br/>
            /// The pixels of Area.
            /// </summary>
            pixels,
            /// <summary>
            /// 区域中的数据（浮点型或复型）的平均值。<br/>
            /// The average of data of Area.
            /// </summary>
            average,
            /// <summary>
            /// 区域中的数据（浮点型或复型）的总体方差。<br/>
            /// The population variance of data of Are.
            /// </summary>
            pVariance,
            /// <summary>
            /// 区域中的数据（浮点型或复型）的标准偏差。<br/>
            /// The Standard deviation of data of Area.
            /// </summary>
            sigma,
            /// <summary>
            /// 区域中的数据（整型或复型）的最小值。<br/>
            /// The minimum value of data of Area.
            /// </summary>
            minValue,
            /// <summary>
            /// 区域中的数据（整型或复型）的最大值。<br/>
            /// The maximum value of data of Area.
            /// </summary>
            maxValue
        }


        /// <summary>
        /// Designer-created controls. The menu items and the toolbar buttons share the same click
        /// handlers, so both routes run the same action.
        /// </summary>
        private ToolStripContainer cntMain;
        private MenuStrip mnuMainMenu;
        private ToolStripMenuItem itmFile;
        private ToolStripMenuItem itmExit;
        private ToolStripSeparator sepSaveAsCsvFile;
        private ToolStripMenuItem itmSaveAsCsvFile;
        private ToolStripMenuItem itmPageSetup;
        private ToolStripMenuItem itmPrintPreview;
        private ToolStripMenuItem itmPrint;
        private ToolStripSeparator sepPrint;
        private ToolStrip tolFile;
        private DataGridView dgvStatistics;
        private ToolStripButton btnSaveAsCsvFile;
        private ToolStripSeparator tspSaveAsCsvFile;
        private ToolStripButton btnPageSetup;
        private ToolStripButton btnPrintPreview;
        private ToolStripButton btnPrint;
        /// <summary>
        /// The grid columns are added in ColumnItem order, and rows are filled by ColumnItem index.
        /// Reordering either one shifts values under the wrong headers.
        /// </summary>
        private DataGridViewTextBoxColumn clmAoiNo;
        private DataGridViewTextBoxColumn clmSum;
        private DataGridViewTextBoxColumn clmPixels;
        private DataGridViewTextBoxColumn clmAverage;
        private DataGridViewTextBoxColumn clmPVariance;
        private DataGridViewTextBoxColumn clmSigma;
        private DataGridViewTextBoxColumn clmMinValue;
        private DataGridViewTextBoxColumn clmMaxValue;
        /// <summary>
        /// Created with the components container, so Dispose releases it through that container.
        /// </summary>
        private ToolTip tipAreaStatisticsView;


        /// <summary>
        /// 数值的输出格式。<br/>
        /// Output format of value.
        /// </summary>
        private const string num5Format = "g5";

        /// <summary>
        /// 配置文件名字。<br/>
        /// The configuration file name.
        /// </summary>
        private const string configFileName = @"AreaStatisticsViewConfig.xml";


        /// <summary>
        /// 标题“Value”。<br/>
        /// It is corresponding with “Value”.
        /// </summary>
        private const string value = "Value";

        /// <summary>
        /// 标题“Value[ms]”。<br/>
        /// It is corresponding with “Value[ms]”.
        /// </summary>
        private const string valueMs = "Value[ms]";

        /// <summary>
        /// 标题“P.Variance[ms^2]”。<br/>
        /// It is corresponding with “P.Variance[ms^2]”.
        /// </summary>
        private const string varianceMs = "P.Variance[ms^2]";

        /// <summary>
        /// 标题“σ[ms]”。<br/>
        /// It is corresponding with “σ[ms]”.
        /// </summary>
        private const string sigmaMs = "σ[ms]";


        /// <summary>
        /// Stays null from the constructor until HandleCreatedHandler runs. AreaStatisticsView_Load
        /// and AreaStatisticsView_FormClosing read it and depend on that handler having run first.
        /// </summary>
        private AreaStatisticsViewConfig config;

        /// <summary>
        /// Backing delegate for the OnSelectedAoiChanged event. The constructors seed it directly
        /// with their handler argument, which may be null.
        /// </summary>
        private SelectedAoiChangedEventHandler OnSelectedAoiChanged_;

        /// <summary>
        /// Owns designer components such as the tooltip; it is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;


        /// <summary>
        /// 当前选择的区域改变了。<br/>
        /// Occurs when the current selected area changed.
        /// </summary>
        public event SelectedAoiChangedEventHandler OnSelectedAoiChanged
        {
            // Delegate.Combine with a null first operand returns the added handler, so the first
            // subscription needs no special case.
            add
            {
                // Combine returns a new delegate, so the field is replaced rather than changed in
                // place.
                OnSelectedAoiChanged_ = (SelectedAoiChangedEventHandler)Delegate.Combine(
                    OnSelectedAoiChanged_, value);
            }
            // Removing the last handler makes Delegate.Remove return null. That is why the raise
            // method checks for null.
            remove
            {
                // Removing a handler that was never added leaves the delegate unchanged.
                OnSelectedAoiChanged_ = (SelectedAoiChangedEventHandler)Delegate.Remove(
                    OnSelectedAoiChanged_, value);
            }
        }

        /// <summary>
        /// 引发当前选择的区域改变了事件。<br/>
        /// Raises the event that the current selected area changed.
        /// </summary>
        /// <param name="currentAoi">当前选择的区域号。<br/>Index of the current 
        /// selected area.</param>
        public void raise_OnSelectedAoiChanged(
            [In] int currentAoi)
        {
            // Without subscribers, or when a constructor received a null handler, the field is
            // null and nothing is invoked.
            if (OnSelectedAoiChanged_ != null)
            {
                // Invokes every combined handler in subscription order with the same index.
                OnSelectedAoiChanged_(currentAoi);
            }
        }


        /// <summary>
        /// Runs when the window handle is created, which happens before Load. It starts from a
        /// default config, so a failed load still leaves usable values.
        /// </summary>
        private void HandleCreatedHandler(
            [In] object sender,
            [In] EventArgs e)
        {
            // Default values stay in effect if the file is missing or unreadable.
            config = new AreaStatisticsViewConfig();

            try
            {

                // The path joins configFileName to the executing assembly's directory, as built by
                // General.CombineExecutingPathAndFileName.
                AreaStatisticsViewConfig tempConfig
                    = (AreaStatisticsViewConfig)General.LoadConfig(
                        General.CombineExecutingPathAndFileName(configFileName),
                       typeof(AreaStatisticsViewConfig));
                // Assigned before Fix, so config is replaced only when LoadConfig returns without
                // throwing.
                config = tempConfig;

                // tempConfig and config are the same object here, so whatever Fix adjusts is seen
                // through config.
                tempConfig.Fix();
            }
            catch (AoException)
            {

            }
            finally
            {

            }

            // Applies the saved or default size before the form is shown.
            this.Size = config.WindowSize;

            // Each entry pairs a default position with its live strip: the menu first, then the
            // toolbar.
            ToolStripConfig[] toolStripConfigList = new ToolStripConfig[]
            {
                new ToolStripConfig(
                    PrivateDefault.mnuMainMenuConfig, this.mnuMainMenu),
                new ToolStripConfig(
                    PrivateDefault.tolFileConfig, this.tolFile)
            };
            // The list is stored on the base form and later handed to config in
            // AreaStatisticsView_Load, which is how the current layout reaches the file on
            // closing.
            ToolStripConfigList = toolStripConfigList;
            // Overlays the layout read from the config file onto the default list built above.
            ToolStripConfig.ReplaceConfigList(ToolStripConfigList,
                config.ToolStripConfigList);
        }

        /// <summary>
        /// Subscribed in the constructors and left empty; the config is saved in
        /// AreaStatisticsView_FormClosing instead.
        /// </summary>
        private void HandleDestroyedHandler(
            [In] object sender,
            [In] EventArgs e)
        {

        }

        /// <summary>
        /// Runs after HandleCreatedHandler, so config is already non-null here.
        /// </summary>
        private void AreaStatisticsView_Load(
            [In] object sender,
            [In] EventArgs e)
        {
            // Makes config refer to the form's live tool strip list, so the save on closing
            // records the current strip positions.
            config.ToolStripConfigList = ToolStripConfigList;
            // Base form helper that sets up printing of the grid. PrintDataGridViewHandler
            // supplies the table to print.
            SetPrintDocumentAsDataGridView();

            // Set after the size, so a maximized state does not overwrite the restored size
            // applied in HandleCreatedHandler.
            this.WindowState = config.WindowState;
        }

        /// <summary>
        /// Records the window state and size, then writes the config. An AoException during the
        /// save is swallowed so that closing never fails.
        /// </summary>
        private void AreaStatisticsView_FormClosing(
            [In] object sender,
            [In] FormClosingEventArgs e)
        {
            // Both values are captured here so that the next HandleCreatedHandler restores them.
            config.WindowState = this.WindowState;
            config.WindowSize = this.Size;

            try
            {

                General.SaveConfig(
                    General.CombineExecutingPathAndFileName(configFileName),
                    config);
            }
            catch(AoException)
            {
                // ignored
            }
            finally
            {
            }

        }

        private void dgvStatistics_SelectionChanged(
            [In] object sender,
            [In] EventArgs e)
        {
            // This handler raises the event with the zero-based index of the selected region. While
            // the grid has no current cell there is no region to report.
            if (dgvStatistics.CurrentCell == null)
                return;
            // With FullRowSelect set, the current cell's row identifies the selected rectangle.
            int newRowIndex = dgvStatistics.CurrentCell.RowIndex;
            int aoiNo;

            // The No. column holds k + 1, where k is the rectangle's position in aoiList, so
            // subtracting 1 gives back that position. For example, row "3" reports index 2.
            aoiNo = Convert.ToInt32(dgvStatistics[clmAoiNo.Index, newRowIndex].Value.ToString()) - 1;
            raise_OnSelectedAoiChanged(aoiNo);
        }

        /// <summary>
        /// The save-as-CSV menu item and toolbar button both land here. The whole grid, headers
        /// included, is handed to General.SaveDataGridViewAsCsvFile.
        /// </summary>
        private void itmSaveAsCsvFile_Click(
            [In] object sender,
            [In] EventArgs e)
        {
            // Exports exactly what the grid shows, including the relabelled headers in phase mode.
            General.SaveDataGridViewAsCsvFile(dgvStatistics);
        }

        /// <summary>
        /// Reached from both the menu item and the toolbar button, and delegates to the base form.
        /// </summary>
        private void itmPageSetup_Click(
            [In] object sender,
            [In] EventArgs e)
        {
            PageSetup();
        }

        /// <summary>
        /// Shared by the menu item and the toolbar button.
        /// </summary>
        private void itmPrintPreview_Click(
            [In] object sender,
            [In] EventArgs e)
        {
            PrintPreview();
        }

        /// <summary>
        /// Shared by the menu item, the Ctrl+P shortcut and the toolbar button.
        /// </summary>
        private void itmPrint_Click(
            [In] object sender,
            [In] EventArgs e)
        {
            Print();
        }

        private void itmExit_Click(
            [In] object sender,
            [In] EventArgs e)
        {
            // Set before Close, so a caller using ShowDialog gets OK back when Exit is chosen.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        /// <summary>
        /// 获取图像的区域统计信息。<br/>
        /// Gets the statistical information of the area for image.
        /// </summary>
        /// <param name="image">待统计信息的图像。<br/>Image for get 
        /// information.</param>
        /// <param name="aoiList">待统计信息的区域列表。<br/>Area list 
        /// for get information.</param>
        /// <returns>图像的区域统计信息。<br/>The statistical 
        /// information of the area for image.</returns>
        private object[][] GetStatisticsInfo(
            [In] SimpleImage image,
            [In] Rectangle[] aoiList)
        {
            // Two passes over each rectangle: the first gathers the sum, pixel count, minimum and
            // maximum, and the second sums squared deviations from the mean of the first pass.
            int i, j, k, x, y;
            int columnCount;
            int left, right, top, bottom; // AoiBounds
            int pixels; // area
            double temp;
            double sum;
            double average;
            double pVariance;
            double sigma;
            double minValue;
            double maxValue;

            // Pixels are read row-major: the pixel at (x, y) is at y * imageWidth + x.
            double[] imageData = image.Data;

            Size pixelSize = image.PixelSize;
            int imageWidth = pixelSize.Width;

            object[] aStatisticsInfo;

            // create object[][]
            object[][] statisticsInfo = new object[aoiList.Length][];
            // Each row gets one slot per ColumnItem member, eight in all.
            columnCount = Caldafen.Common.General.GetEnumMemberCount(
                typeof(ColumnItem));
            // Allocates all rows up front, so statisticsInfo[k] always matches aoiList[k].
            for (i = 0; i < statisticsInfo.Length; i++)
            {
                statisticsInfo[i] = new object[columnCount];
            }

            // From here on, i is reused as the offset of the current image row, not as a loop
            // counter.
            i = 0;
            for (k = 0; k < aoiList.Length; k++)
            {
                aStatisticsInfo = statisticsInfo[k];

                // The number is one-based. dgvStatistics_SelectionChanged subtracts 1 to get back
                // k.
                aStatisticsInfo[(int)ColumnItem.no] = k + 1;

                // get top, right, left, bottom of a aoi
                Rectangle rectTemp = aoiList[k];
                // Normalizes the rectangle through General.Normalize before its edges are read.
                rectTemp = Caldafen.Common.General.Normalize(rectTemp);
                left = rectTemp.Left;
                right = rectTemp.Right;
                top = rectTemp.Top;
                bottom = rectTemp.Bottom;

                // ·················
                sum = 0;
                pixels = 0;
                // Offset of the first row. It is advanced by imageWidth once per row below.
                i = top * imageWidth;
                // The minimum and maximum start from the rectangle's top-left pixel, which is also
                // visited in the loop, so the result does not depend on a sentinel value.
                minValue = imageData[i + left];
                maxValue = minValue;
                // Rows run from top to bottom inclusive, and columns from left to right inclusive.
                // With left 2 and right 4, each row adds 3 pixels.
                for (y = top; y <= bottom; y++)
                {
                    // If left is greater than right, no pixel is counted, pixels stays 0, and the
                    // following divisions give NaN (0 / 0 in double arithmetic).
                    if (left <= right)
                    {
                        pixels = pixels + (right - left + 1);

                        for (x = left; x <= right; x++)
                        {
                            temp = imageData[i + x];
                            sum = temp + sum;
                            if (temp < minValue)
                            {
                                minValue = temp;
                            }
                            if (temp > maxValue)
                            {
                                maxValue = temp;
                            }
                        }
                    }

                    // Moves to the next image row at the same column origin.
                    i = i + imageWidth;
                }

                // *************** .sum, .pixels, .average ****************
                average = sum / pixels;
                // Numbers are stored as strings in the "g5" format, five significant digits. For
                // example, 12345.678 becomes "12346" and 0.000012345678 becomes "1.2346E-05". The
                // pixel count stays an int.
                aStatisticsInfo[(int)ColumnItem.sum] = sum.ToString(num5Format);
                aStatisticsInfo[(int)ColumnItem.average] = average.ToString(num5Format);
                aStatisticsInfo[(int)ColumnItem.pixels] = pixels;
                aStatisticsInfo[(int)ColumnItem.minValue] = minValue.ToString(num5Format);
                aStatisticsInfo[(int)ColumnItem.maxValue] = maxValue.ToString(num5Format);
                // ----------------- .sum, .pixels, .average ----------------

                // ·················
                sum = 0;
                // The second pass restarts at the top row and uses the mean from the first pass.
                // For values 1, 2 and 3 the mean is 2 and the squared deviations sum to 2.
                i = top * imageWidth;
                for (y = top; y <= bottom; y++)
                {
                    if (left <= right)
                    {
                        for (x = left; x <= right; x++)
                        {
                            temp = imageData[i + x] - average;
                            sum = temp * temp + sum;
                        }
                    }

                    i = i + imageWidth;
                }

                // *************** .pVariance, .sigma ***************
                pVariance = sum / pixels;
                // Continuing that example: pVariance = 2 / 3 ≈ 0.66667 and sigma ≈ 0.8165. The
                // variance divides by the pixel count, not by count − 1.
                sigma = Math.Sqrt(pVariance);
                aStatisticsInfo[(int)ColumnItem.pVariance] = pVariance.ToString(num5Format);
                aStatisticsInfo[(int)ColumnItem.sigma] = sigma.ToString(num5Format);
                // ----------------- .pVariance, .sigma ----------------

            }


            return statisticsInfo;
        }

        /// <summary>
        /// 获取图像的区域统计信息。<br/>
        /// Gets the statistical information of the area for image.
        /// </summary>
        /// <param name="isAmp">如果要求统计的对象是振幅值，则为true；反之则为false。
        /// <br/>
        /// True if the statistical object is amplitude, otherwise false.</param>
        /// <param name="ampImage">复型图像，则为振幅值。<br/>The result of the 
        /// FFT of the complex lock-in module, and function supply the amplitude 
        /// value.</param>
        /// <param name="lockInPeriod">锁相的周期，
        /// 单位：秒。<br/>Period of the complex lock-in module. 
        /// Unit: Second.</param>
        /// <param name="phaseImage">复型图像，则为相位值。<br/>The result of the 
        /// FFT of the complex lock-in module, and function supply the phase
        /// value.</param>
        /// <param name="aoiList">待统计信息的区域列表。<br/>Area list 
        /// for get information.</param>
        /// <returns>图像的区域统计信息。<br/>The statistical 
        /// information of the area for image.</returns>
        private object[][] GetStatisticsInfo(
            [In] bool isAmp,
            [In] SimpleImage ampImage,
            [In] double lockInPeriod,
            [In] SimpleImage phaseImage,
            [In] Rectangle[] aoiList)
        {
            // The width comes from the amplitude image, and the phase image is indexed with the
            // same offsets, so the two images are expected to share one layout.
            int imageWidth = ampImage.PixelSize.Width;
            // Converts the lock-in period with General.FromS and TimeUnit.Milli. The time columns
            // built from it carry "ms" in their headers.
            double lockInPeriodS = Caldafen.Common.General.FromS(lockInPeriod, TimeUnit.Milli);
            int i, j, k, x, y, index;
            int columnCount;
            int left, right, top, bottom; // AoiBounds
            int pixels; // area

            double[] ampData = ampImage.Data;
            double[] phaseData = phaseImage.Data;

            // Scratch arrays of one value per pixel, filled from amplitude and phase by
            // FourierTransform.PolarToComplex. They are summed per rectangle for the phase angle.
            double[] cosSum = new double[ampData.Length];
            double[] sinSum = new double[ampData.Length];
            FourierTransform.PolarToComplex(ampData, phaseData, cosSum, sinSum);

            object[] aStatisticsInfo;

            // create object[][]
            object[][] statisticsInfo = new object[aoiList.Length][];
            // Same row layout as the single-image overload, one slot per ColumnItem member.
            columnCount = Caldafen.Common.General.GetEnumMemberCount(
                typeof(ColumnItem));
            for (i = 0; i < statisticsInfo.Length; i++)
            {
                statisticsInfo[i] = new object[columnCount];
            }

            i = 0;
            for (k = 0; k < aoiList.Length; k++)
            {
                aStatisticsInfo = statisticsInfo[k];

                aStatisticsInfo[(int)ColumnItem.no] = k + 1;

                // get top, right, left, bottom of a aoi
                Rectangle rectTemp = aoiList[k];
                rectTemp = Caldafen.Common.General.Normalize(rectTemp);
                left = rectTemp.Left;
                right = rectTemp.Right;
                top = rectTemp.Top;
                bottom = rectTemp.Bottom;

                // ·················
                double cosSumValue = 0;
                double sinSumValue = 0;
                double ampSum = 0;
                double minValue, maxValue, temp;
                pixels = 0;

                // In this overload, i is the offset of the rectangle's left pixel in the current
                // row, not the row start.
                i = top * imageWidth + left;
                index = i;
                // The minimum and maximum track whichever image the mode selects. In phase mode
                // they are computed but never written to the row.
                if (isAmp)
                {
                    minValue = ampData[index];
                }
                else
                {
                    minValue = phaseData[index];
                }
                maxValue = minValue;

                // The first pass always sums both component arrays; only amplitude mode also sums
                // the amplitudes.
                for (y = top; y <= bottom; y++)
                {
                    if (left <= right)
                    {
                        // x walks the row from the left edge, while j counts the remaining
                        // columns, which is right − left + 1.
                        x = i;

                        j = right - left + 1;
                        pixels = pixels + j;

                        for (; j > 0; j--)
                        {
                            cosSumValue = cosSum[x] + cosSumValue;
                            sinSumValue = sinSum[x] + sinSumValue;

                            if (isAmp)
                            {
                                temp = ampData[x];
                                ampSum = temp + ampSum;
                            }
                            else
                            {
                                temp = phaseData[x];
                            }

                            if (temp < minValue)
                            {
                                minValue = temp;
                            }
                            if (temp > maxValue)
                            {
                                maxValue = temp;
                            }

                            x = x + 1;
                        }
                    }

                    i = i + imageWidth;
                }

                // *************** .sum, .pixels, .average ****************
                double pixelsDouble;
                double ampAverage, phaseAverage;

                pixelsDouble = pixels;
                ampAverage = ampSum / pixelsDouble;
                // Atan2 of the averaged components gives an angle in [−π, π]. Dividing both by the
                // same positive count does not change the angle.
                phaseAverage = Math.Atan2(
                    sinSumValue / pixelsDouble, cosSumValue / pixelsDouble);

                // Amplitude mode fills the same five columns as the single-image overload.
                if (isAmp)
                {
                    aStatisticsInfo[(int)ColumnItem.sum] = ampSum.ToString(num5Format);
                    aStatisticsInfo[(int)ColumnItem.average] = ampAverage.ToString(num5Format);
                    aStatisticsInfo[(int)ColumnItem.pixels] = pixels;
                    aStatisticsInfo[(int)ColumnItem.minValue] = minValue.ToString(num5Format);
                    aStatisticsInfo[(int)ColumnItem.maxValue] = maxValue.ToString(num5Format);
                }
                else
                {
                    double tempDouble;

                    // The Sum column shows Atan2 of the raw component sums. For a non-empty
                    // rectangle this equals phaseAverage, because scaling both arguments by the
                    // pixel count keeps the angle.
                    tempDouble = Math.Atan2(sinSumValue, cosSumValue);
                    aStatisticsInfo[(int)ColumnItem.sum] = tempDouble.ToString(num5Format);
                    // Shifting by π maps the angle from [−π, π] onto [0, 2π], and scaling by
                    // period / 2π turns it into a time. With a period of 10, a phase of 0 gives 5
                    // and a phase of π gives 10.
                    tempDouble = (phaseAverage + Math.PI) * lockInPeriodS / (2 * Math.PI);
                    aStatisticsInfo[(int)ColumnItem.average] = tempDouble.ToString(num5Format);
                    aStatisticsInfo[(int)ColumnItem.pixels] = pixels;
                }
                // ----------------- .ampSum, .pixels, .ampAverage ----------------

                // ·················
                double sum;
                sum = 0;
                // The second pass restarts at the rectangle's top-left pixel and measures spread
                // around the first pass's mean.
                i = top * imageWidth + left;
                for (y = top; y <= bottom; y++)
                {
                    if (left <= right)
                    {
                        index = i;

                        j = right - left + 1;
                        if (isAmp)
                        {
                            for (; j > 0; j--)
                            {
                                temp = ampData[index] - ampAverage;
                                sum = temp * temp + sum;
                                index = index + 1;
                            }
                        }
                        else
                        {
                            // Phase deviations are wrapped into [−π, π], which treats the phase
                            // data as angles in radians.
                            for (; j > 0; j--)
                            {
                                temp = phaseData[index] - phaseAverage;
                                // Values on either side of ±π count as close. With a phase of 3.0
                                // and a mean of −3.0, the raw difference of 6.0 becomes 6.0 − 2π ≈
                                // −0.283.
                                if (Math.Abs(temp) > Math.PI)
                                {
                                    if (temp >= 0)
                                    {
                                        temp = temp - 2 * Math.PI;
                                    }
                                    else
                                    {
                                        temp = temp + 2 * Math.PI;
                                    }
                                }
                                sum = temp * temp + sum;
                                index = index + 1;
                            }
                        }

                    }

                    i = i + imageWidth;
                }

                // *************** .pVariance, .sigma ***************
                double pVariance, sigma;

                // In phase mode this is the variance of the wrapped phase deviations, and the next
                // line gives their standard deviation.
                pVariance = sum / pixelsDouble;
                sigma = Math.Sqrt(pVariance);
                aStatisticsInfo[(int)ColumnItem.pVariance] = pVariance.ToString(num5Format);
                aStatisticsInfo[(int)ColumnItem.sigma] = sigma.ToString(num5Format);
                // Only phase mode writes the Min and Max columns here. In amplitude mode those
                // columns were already filled from the first pass.
                if (!isAmp)
                {
                    double d1;

                    // In phase mode the Min and Max columns are relabelled as P.Variance[ms^2] and
                    // σ[ms], and they receive values derived from sigma. A spread has no origin, so
                    // only the period scaling of the average time applies, not its +π offset. The
                    // first value is the square of the second.
                    d1 = sigma * lockInPeriodS / (2 * Math.PI);
                    d1 = d1 * d1;
                    // The minValue slot holds the squared time spread, matching its
                    // "P.Variance[ms^2]" header.
                    aStatisticsInfo[(int)ColumnItem.minValue] = d1.ToString(num5Format); ;

                    d1 = sigma * lockInPeriodS / (2 * Math.PI);
                    // Recomputes the unsquared time spread for the slot headed "σ[ms]".
                    aStatisticsInfo[(int)ColumnItem.maxValue] = d1.ToString(num5Format); ;
                }
                // ----------------- .pVariance, .sigma ----------------

            }

            return statisticsInfo;
        }

        /// <summary>
        /// 设置要打印的表格。<br/>
        /// Sets the table to print.
        /// </summary>
        /// <param name="e">打印表格事件的参数。<br/>Arguments of the event 
        /// for printing table.</param>
        private void PrintDataGridViewHandler(
            [Out] PrintDataGridViewEventArgs e)
        {
            // The base form's print routines use this grid as the table to print.
            e.PrintTable = dgvStatistics;
        }


        /// <summary>
        /// 构造函数AreaStatisticsView。<br/>
        /// Constructor AreaStatisticsView.
        /// </summary>
        /// <param name="image">实型或整形的金字塔型或灰度型图像。<br/>
        /// A float or int32 image whose format is Pyramid or
        /// Gray.</param>
        /// <param name="aoiList">区域列表。<br/>Area list.</param>
        /// <param name="OnSelectedAoiChangedHandler">指示当前选择的区域改变了 
        /// 事件的相应过程。<br/>The procedure of response of event, which indicates 
        /// current selected area changed.</param>
        public AreaStatisticsView(
            [In] SimpleImage image,
            [In] Rectangle[] aoiList,
            [In] SelectedAoiChangedEventHandler OnSelectedAoiChangedHandler)
        {
            // isOk is set only after every step succeeds. Otherwise the finally block disposes the
            // half-built form, and the exception still propagates to the caller.
            bool isOk = false;

            try
            {
                // Stored directly into the backing field, bypassing the event accessor. A null
                // handler means no subscriber.
                this.OnSelectedAoiChanged_ = OnSelectedAoiChangedHandler;

                config = null;

                // Creates the grid and its columns, which must exist before the rows are added.
                InitializeComponent();

                int i;
                // Statistics are computed once here; the grid is not refreshed later.
                object[][] values = GetStatisticsInfo(image, aoiList);
                for (i = 0; i < aoiList.Length; i++)
                {
                    // Each object[] becomes one row, with cells taken in column order.
                    dgvStatistics.Rows.Add(values[i]);
                }

                // HandleCreatedHandler loads the config when the window handle first exists, which
                // is before the Load event.
                this.HandleCreated += new EventHandler(HandleCreatedHandler);
                this.HandleDestroyed += new EventHandler(HandleDestroyedHandler);

                OnPrintDataGridView += new PrintDataGridViewEventHandler(
                    PrintDataGridViewHandler);

                isOk = true;
            }
            finally
            {
                if (!isOk)
                {
                    // Releases the components created so far when construction fails.
                    Dispose(true);
                }
            }
        }

        public AreaStatisticsView(
            [In] SimpleImage ampImage,
            [In] double lockInPeriod,
            [In] SimpleImage phaseImage,
            [In] Rectangle[] aoiList,
            [In] SelectedAoiChangedEventHandler OnSelectedAoiChangedHandler)
        {
            bool isOk = false;

            try
            {
                bool isAmp;

                // A period of zero or less selects amplitude statistics, so a period of 0 gives
                // the amplitude view. Any positive period gives phase statistics converted to
                // time.
                if (lockInPeriod <= 0)
                {
                    isAmp = true;
                }
                else
                {
                    isAmp = false;
                }

                this.OnSelectedAoiChanged_ = OnSelectedAoiChangedHandler;

                config = null;

                InitializeComponent();

                // In phase mode the Sum and Average columns become "Value" and "Value[ms]",
                // matching the angle and the time written into them.
                if (!isAmp)
                {
                    clmSum.HeaderText = AreaStatisticsView.value;
                    clmAverage.HeaderText = AreaStatisticsView.valueMs;
                    clmMinValue.HeaderText = AreaStatisticsView.varianceMs;
                    clmMaxValue.HeaderText = AreaStatisticsView.sigmaMs;
                }

                int i;
                // Headers are set before the rows are added, so the grid never shows phase values
                // under amplitude titles.
                object[][] values = GetStatisticsInfo(isAmp, ampImage,
                    lockInPeriod, phaseImage, aoiList);
                for (i = 0; i < aoiList.Length; i++)
                {
                    dgvStatistics.Rows.Add(values[i]);
                }

                this.HandleCreated += new EventHandler(HandleCreatedHandler);
                this.HandleDestroyed += new EventHandler(HandleDestroyedHandler);

                OnPrintDataGridView += new PrintDataGridViewEventHandler(PrintDataGridViewHandler);

                isOk = true;
            }
            finally
            {
                if (!isOk)
                {
                    Dispose(true);
                }
            }
        }

        /// <summary>
        /// 如果复型图像则需要锁相操作，则对各个区域的锁相平均。<br/>
        /// If the complex image need to lock in, lock in will used for same area.
        /// </summary>
        /// <param name="ampImage">复型图像，则为振幅值。<br/>The result of the 
        /// FFT of the complex lock-in module, and function supply the amplitude 
        /// value.</param>
        /// <param name="phaseImage">复型图像，则为相位值。<br/>The result of the 
        /// FFT of the complex lock-in module, and function supply the phase
        /// value.</param>
        /// <param name="aoiList">区域列表。<br/>Aoi list.</param>
        /// <param name="ampAvgList">各个区域锁相的的区域输出振幅平均值的列表。<br/>
        /// List of amplitude of each area run lock in, this function output of it.</param>
        /// <param name="phaseAvgList">各个区域锁相的的区域输出相位平均值的列表。<br/>
        /// List of phase value of each area run lock in, this function output of it.</param>
        public static void LockInAverage(
            [In] SimpleImage ampImage,
            [In] SimpleImage phaseImage,
            [In] Rectangle[] aoiList,
            [Out] double[] ampAvgList,
            [Out] double[] phaseAvgList)
        {
            // Computes, for each rectangle, the mean amplitude and the angle of the summed
            // components, without creating a form. ampAvgList and phaseAvgList must each have at
            // least aoiList.Length elements.
            int i, j, k;
            int left, top, bottom, right;
            double dPixels;
            int pixels;
            double tempSum, cosSumValue, sinSumValue;

            // Both images are indexed by the amplitude image's width, as in the instance overload.
            int imageWidth = ampImage.PixelSize.Width;

            double[] ampData = ampImage.Data;
            double[] phaseData = phaseImage.Data;

            // Component arrays cover the whole image, even when the rectangles are small.
            double[] cosSum = new double[ampData.Length];
            double[] sinSum = new double[ampData.Length];

            FourierTransform.PolarToComplex(ampData, phaseData, cosSum, sinSum);

            // Each rectangle's results go to the same index i in both output lists.
            for (i = 0; i < aoiList.Length; i++)
            {
                // get the left, top, right and bottom
                Rectangle rectTemp = aoiList[i];
                rectTemp = Caldafen.Common.General.Normalize(rectTemp);
                left = rectTemp.Left;
                right = rectTemp.Right;
                top = rectTemp.Top;
                bottom = rectTemp.Bottom;

                tempSum = 0;
                cosSumValue = 0;
                sinSumValue = 0;

                pixels = 0;
                // When top is greater than bottom, no row is visited and pixels stays 0.
                if (top <= bottom)
                {
                    // j is the offset of the left pixel in the top row, and k counts the remaining
                    // rows.
                    j = top * imageWidth + left;
                    k = bottom - top + 1;

                    for (; k > 0; k--)
                    {
                        if (left <= right)
                        {
                            int iTemp = j;

                            int jTemp = right - left + 1;
                            pixels = pixels + jTemp;

                            for (; jTemp > 0; jTemp--)
                            {
                                cosSumValue = cosSum[iTemp] + cosSumValue;
                                sinSumValue = sinSum[iTemp] + sinSumValue;
                                tempSum = ampData[iTemp] + tempSum;

                                iTemp = iTemp + 1;
                            }
                        }

                        // Moves to the same column in the next row.
                        j = j + imageWidth;
                    }
                }

                dPixels = pixels;
                // A rectangle with no pixels gives NaN (0 / 0) for both outputs.
                ampAvgList[i] = tempSum / dPixels;
                // The phase is the circular mean angle in [−π, π], computed as in the phase-mode
                // statistics.
                phaseAvgList[i] = Math.Atan2(sinSumValue / dPixels, cosSumValue / dPixels);
            }
        }

        /// <summary>
        /// base.Dispose runs in the finally block, so the form is released even if disposing the
        /// components throws.
        /// </summary>
        protected override void Dispose(
            bool disposing)
        {
            try
            {
                if (disposing)
                {
                    // components is null when InitializeComponent never ran, for example when
                    // construction failed early.
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }


        #region 窗体设计器生成的代码（Windows Form Designer generated code）

        /// <summary>
        /// 设计器支持所需的方法，不能使用代码编辑器修改此方法的内容。<br>
        /// Required method for Designer support - Don't edit the contents of the 
        /// method via code editor.<br>
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AreaStatisticsView));
            this.cntMain = new System.Windows.Forms.ToolStripContainer();
            this.dgvStatistics = new System.Windows.Forms.DataGridView();
            this.clmAoiNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmSum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmPixels = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmAverage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmPVariance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmSigma = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmMinValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clmMaxValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.mnuMainMenu = new System.Windows.Forms.MenuStrip();
            this.itmFile = new System.Windows.Forms.ToolStripMenuItem();
            this.itmSaveAsCsvFile = new System.Windows.Forms.ToolStripMenuItem();
            this.sepSaveAsCsvFile = new System.Windows.Forms.ToolStripSeparator();
            this.itmPageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.itmPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.itmPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.sepPrint = new System.Windows.Forms.ToolStripSeparator();
            this.itmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.tolFile = new System.Windows.Forms.ToolStrip();
            this.btnSaveAsCsvFile = new System.Windows.Forms.ToolStripButton();
            this.tspSaveAsCsvFile = new System.Windows.Forms.ToolStripSeparator();
            this.btnPageSetup = new System.Windows.Forms.ToolStripButton();
            this.btnPrintPreview = new System.Windows.Forms.ToolStripButton();
            this.btnPrint = new System.Windows.Forms.ToolStripButton();
            this.tipAreaStatisticsView = new System.Windows.Forms.ToolTip(this.components);
            this.cntMain.ContentPanel.SuspendLayout();
            this.cntMain.TopToolStripPanel.SuspendLayout();
            this.cntMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatistics)).BeginInit();
            this.mnuMainMenu.SuspendLayout();
            this.tolFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // cntMain
            // 
            // 
            // cntMain.ContentPanel
            // 
            this.cntMain.ContentPanel.Controls.Add(this.dgvStatistics);
            this.cntMain.ContentPanel.Size = new System.Drawing.Size(534, 313);
            this.cntMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cntMain.Location = new System.Drawing.Point(0, 0);
            this.cntMain.Name = "cntMain";
            this.cntMain.Size = new System.Drawing.Size(534, 362);
            this.cntMain.TabIndex = 0;
            // 
            // cntMain.TopToolStripPanel
            // 
            this.cntMain.TopToolStripPanel.Controls.Add(this.mnuMainMenu);
            this.cntMain.TopToolStripPanel.Controls.Add(this.tolFile);
            // 
            // dgvStatistics
            // 
            this.dgvStatistics.AllowUserToAddRows = false;
            this.dgvStatistics.AllowUserToDeleteRows = false;
            this.dgvStatistics.AllowUserToResizeRows = false;
            this.dgvStatistics.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableAlwaysIncludeHeaderText;
            this.dgvStatistics.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvStatistics.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clmAoiNo,
            this.clmSum,
            this.clmPixels,
            this.clmAverage,
            this.clmPVariance,
            this.clmSigma,
            this.clmMinValue,
            this.clmMaxValue});
            this.dgvStatistics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvStatistics.Location = new System.Drawing.Point(0, 0);
            this.dgvStatistics.Name = "dgvStatistics";
            this.dgvStatistics.ReadOnly = true;
            this.dgvStatistics.RowHeadersVisible = false;
            this.dgvStatistics.RowTemplate.Height = 21;
            this.dgvStatistics.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvStatistics.Size = new System.Drawing.Size(534, 313);
            this.dgvStatistics.TabIndex = 0;
            this.dgvStatistics.SelectionChanged += new System.EventHandler(this.dgvStatistics_SelectionChanged);
            // 
            // clmAoiNo
            // 
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmAoiNo.DefaultCellStyle = dataGridViewCellStyle1;
            this.clmAoiNo.HeaderText = "No.";
            this.clmAoiNo.Name = "clmAoiNo";
            this.clmAoiNo.ReadOnly = true;
            this.clmAoiNo.Width = 30;
            // 
            // clmSum
            // 
            this.clmSum.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmSum.DefaultCellStyle = dataGridViewCellStyle2;
            this.clmSum.HeaderText = "Sum";
            this.clmSum.Name = "clmSum";
            this.clmSum.ReadOnly = true;
            // 
            // clmPixels
            // 
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmPixels.DefaultCellStyle = dataGridViewCellStyle3;
            this.clmPixels.HeaderText = "Pixels";
            this.clmPixels.Name = "clmPixels";
            this.clmPixels.ReadOnly = true;
            this.clmPixels.Width = 50;
            // 
            // clmAverage
            // 
            this.clmAverage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmAverage.DefaultCellStyle = dataGridViewCellStyle4;
            this.clmAverage.HeaderText = "Average";
            this.clmAverage.Name = "clmAverage";
            this.clmAverage.ReadOnly = true;
            // 
            // clmPVariance
            // 
            this.clmPVariance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmPVariance.DefaultCellStyle = dataGridViewCellStyle5;
            this.clmPVariance.HeaderText = "P. Variance";
            this.clmPVariance.Name = "clmPVariance";
            this.clmPVariance.ReadOnly = true;
            // 
            // clmSigma
            // 
            this.clmSigma.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmSigma.DefaultCellStyle = dataGridViewCellStyle6;
            this.clmSigma.HeaderText = "σ";
            this.clmSigma.Name = "clmSigma";
            this.clmSigma.ReadOnly = true;
            // 
            // clmMinValue
            // 
            this.clmMinValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmMinValue.DefaultCellStyle = dataGridViewCellStyle7;
            this.clmMinValue.HeaderText = "Min Vaule";
            this.clmMinValue.Name = "clmMinValue";
            this.clmMinValue.ReadOnly = true;
            // 
            // clmMaxValue
            // 
            this.clmMaxValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.clmMaxValue.DefaultCellStyle = dataGridViewCellStyle8;
            this.clmMaxValue.HeaderText = "Max Value";
            this.clmMaxValue.Name = "clmMaxValue";
            this.clmMaxValue.ReadOnly = true;
            // 
            // mnuMainMenu
            // 
            this.mnuMainMenu.Dock = System.Windows.Forms.DockStyle.None;
            this.mnuMainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmFile});
            this.mnuMainMenu.Location = new System.Drawing.Point(0, 0);
            this.mnuMainMenu.Name = "mnuMainMenu";
            this.mnuMainMenu.Size = new System.Drawing.Size(534, 24);
            this.mnuMainMenu.TabIndex = 0;
            // 
            // itmFile
            // 
            this.itmFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itmSaveAsCsvFile,
            this.sepSaveAsCsvFile,
            this.itmPageSetup,
            this.itmPrintPreview,
            this.itmPrint,
            this.sepPrint,
            this.itmExit});
            this.itmFile.Name = "itmFile";
            this.itmFile.Size = new System.Drawing.Size(37, 20);
            this.itmFile.Text = "&File";
            // 
            // itmSaveAsCsvFile
            // 
            this.itmSaveAsCsvFile.Name = "itmSaveAsCsvFile";
            this.itmSaveAsCsvFile.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.itmSaveAsCsvFile.Size = new System.Drawing.Size(204, 22);
            this.itmSaveAsCsvFile.Text = "&Save as CSV File...";
            this.itmSaveAsCsvFile.Click += new System.EventHandler(this.itmSaveAsCsvFile_Click);
            // 
            // sepSaveAsCsvFile
            // 
            this.sepSaveAsCsvFile.Name = "sepSaveAsCsvFile";
            this.sepSaveAsCsvFile.Size = new System.Drawing.Size(201, 6);
            // 
            // itmPageSetup
            // 
            this.itmPageSetup.Name = "itmPageSetup";
            this.itmPageSetup.Size = new System.Drawing.Size(204, 22);
            this.itmPageSetup.Text = "Page Set&up...";
            this.itmPageSetup.Click += new System.EventHandler(this.itmPageSetup_Click);
            // 
            // itmPrintPreview
            // 
            this.itmPrintPreview.Name = "itmPrintPreview";
            this.itmPrintPreview.Size = new System.Drawing.Size(204, 22);
            this.itmPrintPreview.Text = "Print Pre&view...";
            this.itmPrintPreview.Click += new System.EventHandler(this.itmPrintPreview_Click);
            // 
            // itmPrint
            // 
            this.itmPrint.Name = "itmPrint";
            this.itmPrint.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
            this.itmPrint.Size = new System.Drawing.Size(204, 22);
            this.itmPrint.Text = "&Print...";
            this.itmPrint.Click += new System.EventHandler(this.itmPrint_Click);
            // 
            // sepPrint
            // 
            this.sepPrint.Name = "sepPrint";
            this.sepPrint.Size = new System.Drawing.Size(201, 6);
            // 
            // itmExit
            // 
            this.itmExit.Name = "itmExit";
            this.itmExit.Size = new System.Drawing.Size(204, 22);
            this.itmExit.Text = "E&xit";
            this.itmExit.Click += new System.EventHandler(this.itmExit_Click);
            // 
            // tolFile
            // 
            this.tolFile.Dock = System.Windows.Forms.DockStyle.None;
            this.tolFile.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveAsCsvFile,
            this.tspSaveAsCsvFile,
            this.btnPageSetup,
            this.btnPrintPreview,
            this.btnPrint});
            this.tolFile.Location = new System.Drawing.Point(3, 24);
            this.tolFile.Name = "tolFile";
            this.tolFile.Size = new System.Drawing.Size(110, 25);
            this.tolFile.TabIndex = 1;
            // 
            // btnSaveAsCsvFile
            // 
            this.btnSaveAsCsvFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSaveAsCsvFile.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAsCsvFile.Image")));
            this.btnSaveAsCsvFile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveAsCsvFile.Name = "btnSaveAsCsvFile";
            this.btnSaveAsCsvFile.Size = new System.Drawing.Size(23, 22);
            this.btnSaveAsCsvFile.ToolTipText = "Save As CSV File";
            this.btnSaveAsCsvFile.Click += new System.EventHandler(this.itmSaveAsCsvFile_Click);
            // 
            // tspSaveAsCsvFile
            // 
            this.tspSaveAsCsvFile.Name = "tspSaveAsCsvFile";
            this.tspSaveAsCsvFile.Size = new System.Drawing.Size(6, 25);
            // 
            // btnPageSetup
            // 
            this.btnPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPageSetup.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSetup.Image")));
            this.btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPageSetup.Name = "btnPageSetup";
            this.btnPageSetup.Size = new System.Drawing.Size(23, 22);
            this.btnPageSetup.ToolTipText = "Page Setup";
            this.btnPageSetup.Click += new System.EventHandler(this.itmPageSetup_Click);
            // 
            // btnPrintPreview
            // 
            this.btnPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrintPreview.Image = ((System.Drawing.Image)(resources.GetObject("btnPrintPreview.Image")));
            this.btnPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrintPreview.Name = "btnPrintPreview";
            this.btnPrintPreview.Size = new System.Drawing.Size(23, 22);
            this.btnPrintPreview.ToolTipText = "Print Preview";
            this.btnPrintPreview.Click += new System.EventHandler(this.itmPrintPreview_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(23, 22);
            this.btnPrint.ToolTipText = "Print";
            this.btnPrint.Click += new System.EventHandler(this.itmPrint_Click);
            // 
            // AreaStatisticsView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(534, 362);
            this.Controls.Add(this.cntMain);
            this.MainMenuStrip = this.mnuMainMenu;
            this.MinimumSize = new System.Drawing.Size(200, 150);
            this.Name = "AreaStatisticsView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Area Statistics";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AreaStatisticsView_FormClosing);
            this.Load += new System.EventHandler(this.AreaStatisticsView_Load);
            this.cntMain.ContentPanel.ResumeLayout(false);
            this.cntMain.TopToolStripPanel.ResumeLayout(false);
            this.cntMain.TopToolStripPanel.PerformLayout();
            this.cntMain.ResumeLayout(false);
            this.cntMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatistics)).EndInit();
            this.mnuMainMenu.ResumeLayout(false);
            this.mnuMainMenu.PerformLayout();
            this.tolFile.ResumeLayout(false);
            this.tolFile.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
