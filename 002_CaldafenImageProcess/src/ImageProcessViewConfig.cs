/*
 * Holds the image-process form's window location, size and state, its toolstrip layouts, the main
 * splitter distance and the cross-hairs flag. The form shown above creates it, replaces it with a
 * stored copy when loading succeeds, and calls Fix before using the values. On closing, the form
 * writes its current values back and saves them. Defaults come from the parameterless constructor,
 * and the copy constructor carries every field over.
 */
using System.Drawing;
using Caldafen.Common;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// A class that memorizes the setting for ImageProcessView.
    /// </summary>
    public class ImageProcessViewConfig : Config
    {
        #region private members

        private Point windowLocation;
        private Size windowSize;
        private System.Windows.Forms.FormWindowState windowState;
        private ToolStripConfig[] toolStripConfigList;
        private int splitterDistanceOfMain;
        /// <summary>
        /// Left unset by the parameterless constructor, so cross-hairs start hidden until a stored
        /// value or the form sets it.
        /// </summary>
        private bool showCrossHairs;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public ImageProcessViewConfig()
            : base()
        {
            windowLocation = new Point(50, 50);
            // At 1400 by 960 the default passes Fix unchanged, since both sides exceed the 500 by
            // 300 minimum.
            windowSize = new Size(1400, 960);
            windowState = System.Windows.Forms.FormWindowState.Normal;

            // Makes an array with one slot whose entry stays null until a stored list or the
            // form's own list replaces the whole array.
            toolStripConfigList = new ToolStripConfig[PrivateDefault.toolStripCount];
            // Matches the 450 the form's designer gives its splitter, so a fresh config does not
            // move it.
            splitterDistanceOfMain = PrivateDefault.splitterDistanceOfMain;
        }

        /// <summary>
        /// Construction of copy.
        /// </summary>
        /// <param name="source">Source setting.</param>
        public ImageProcessViewConfig(ImageProcessViewConfig source)
            : base()
        {
            windowLocation = source.windowLocation;
            windowSize = source.windowSize;
            windowState = source.windowState;

            toolStripConfigList = ToolStripConfig.Copy(source.toolStripConfigList);
            splitterDistanceOfMain = source.splitterDistanceOfMain;
            showCrossHairs = source.showCrossHairs;
        }

        /// <summary>
        /// Window location.
        /// </summary>
        public Point WindowLocation
        {
            get
            {
                return windowLocation;
            }
            set
            {
                windowLocation = value;
            }
        }

        /// <summary>
        /// Window size.
        /// </summary>
        public Size WindowSize
        {
            get
            {
                return windowSize;
            }
            set
            {
                windowSize = value;
            }
        }

        /// <summary>
        /// Window state.
        /// </summary>
        public System.Windows.Forms.FormWindowState WindowState
        {
            get
            {
                return windowState;
            }
            set
            {
                windowState = value;
            }
        }

        /// <summary>
        /// Setting on ToolStrip(s).
        /// </summary>
        public ToolStripConfig[] ToolStripConfigList
        {
            get
            {
                return toolStripConfigList;
            }
            set
            {
                toolStripConfigList = value;
            }
        }

        /// <summary>
        /// The distance between SplitContainer(s).
        /// </summary>
        public int SplitterDistanceOfMain
        {
            get
            {
                return splitterDistanceOfMain;
            }
            set
            {
                splitterDistanceOfMain = value;
            }
        }

        /// <summary>
        /// Show cross-hairs value.
        /// </summary>
        public bool ShowCrossHairs
        {
            get
            {
                return showCrossHairs;
            }
            set
            {
                showCrossHairs = value;
            }
        }

        /// <summary>
        /// Corrects illegal combination of settings.
        /// </summary>
        public override void Fix()
        {
            // Window location.
            Size nominalLocationSpan = new Size(10, 10);
            // The stored location is compared against screenRange's origin, and only this gap
            // decides whether the location is kept.
            Size gap = General.GetPointGap(windowLocation, screenRange.Location);

            // A gap below -10 on either axis resets the location: a gap width of -11 triggers the
            // reset, while -10 keeps the stored point.
            if (gap.Width < -nominalLocationSpan.Width || gap.Height < -nominalLocationSpan.Height)
            {
                // The reset places the window 50 pixels right of and below screenRange's origin,
                // the same offset as the default (50, 50).
                windowLocation = new Point(screenRange.Location.X + 50, screenRange.Location.Y + 50);
            }

            // Window size.
            Size nominalWindowSpan = new Size(500, 300);

            // Both dimensions are replaced even when only one is too small, so a 1400 by 280
            // window becomes 500 by 300.
            if (windowSize.Width < nominalWindowSpan.Width || windowSize.Height < nominalWindowSpan.Height)
            {
                windowSize.Width = nominalWindowSpan.Width;
                windowSize.Height = nominalWindowSpan.Height;
            }
        }

        #region private members

        /// <summary>
        /// Private default value.
        /// </summary>
        private abstract class PrivateDefault
        {
            /// <summary>
            /// The nominal count of ToolStrip(s).
            /// </summary>
            public const int toolStripCount = 1;

            /// <summary>
            /// The designer's distance of the main splitter.
            /// </summary>
            public const int splitterDistanceOfMain = 450;
        }

        #endregion
    }
}
