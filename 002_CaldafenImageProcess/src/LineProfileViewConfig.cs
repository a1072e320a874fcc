/*
 * Holds the line-profile view's window settings together with the colours and opacity of its
 * graph, so they can be saved and restored like every ViewConfig. The constructor sets the default
 * size to 500x450, the smallest kept size to 450x350 and four tool-strip slots. It then fills the
 * colours with ARGB integers from Color.ToArgb and sets the opacity to its maximum. Fix first lets
 * ViewConfig reset an undersized window or a minimized or undefined state, then resets any opacity
 * outside 0 to 100.
 */
using System.Drawing;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// A class that memorizes the setting for LineProfileView. Colours are ARGB values, the graph
    /// opacity a percentage.
    /// </summary>
    public class LineProfileViewConfig : ViewConfig
    {
        #region private members

        /// <summary>
        /// Colours are kept as plain ints from Color.ToArgb; Color.FromArgb turns one back into a
        /// Color.
        /// </summary>
        private int backColor;
        private int graphColor;
        private int gridColor;
        private int tickMarkLabelColor;
        private int axesLabelColor;
        private int cursorColor;
        private int graphOpacity;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public LineProfileViewConfig()
            : base(new Size(500, 450), new Size(450, 350), PrivateDefault.toolStripCount)
        {
            backColor = Color.White.ToArgb();
            graphColor = Color.Blue.ToArgb();
            gridColor = Color.Gray.ToArgb();
            tickMarkLabelColor = Color.Black.ToArgb();
            axesLabelColor = Color.Black.ToArgb();
            cursorColor = Color.Red.ToArgb();
            // The graph starts fully opaque, at 100.
            graphOpacity = PrivateDefault.maximumOpacity;
        }

        public int BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public int GraphColor
        {
            get { return graphColor; }
            set { graphColor = value; }
        }

        public int GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        public int TickMarkLabelColor
        {
            get { return tickMarkLabelColor; }
            set { tickMarkLabelColor = value; }
        }

        public int AxesLabelColor
        {
            get { return axesLabelColor; }
            set { axesLabelColor = value; }
        }

        public int CursorColor
        {
            get { return cursorColor; }
            set { cursorColor = value; }
        }

        public int GraphOpacity
        {
            get { return graphOpacity; }
            set { graphOpacity = value; }
        }

        /// <summary>
        /// Corrects illegal combination of settings.
        /// </summary>
        public override void Fix()
        {
            base.Fix();
            // An out-of-range opacity goes to the maximum, not to the nearest bound: both -5 and
            // 150 become 100, so a bad stored value shows the graph fully opaque.
            if (graphOpacity < 0 || graphOpacity > PrivateDefault.maximumOpacity)
            {
                graphOpacity = PrivateDefault.maximumOpacity;
            }
        }

        #region private members

        /// <summary>
        /// Private default value.
        /// </summary>
        private abstract class PrivateDefault
        {
            /// <summary>
            /// mnuMainMenu, tolFile, tolLoiSelection and tolCursor.
            /// </summary>
            public const int toolStripCount = 4;
            /// <summary>
            /// Upper bound of GraphOpacity; Fix treats 0 to 100 inclusive as legal.
            /// </summary>
            public const int maximumOpacity = 100;
        }

        #endregion
    }
}
