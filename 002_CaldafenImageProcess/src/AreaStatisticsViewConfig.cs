using System.Drawing;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// A class that memorizes the setting for AreaStatisticsView.
    /// </summary>
    public class AreaStatisticsViewConfig : Config
    {
        #region private members

        private Size windowSize;
        private FormWindowState windowState;
        private ToolStripConfig[] toolStripConfigList;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public AreaStatisticsViewConfig()
            : base()
        {
            windowSize = PrivateDefault.windowSize;
            windowState = FormWindowState.Normal;
            toolStripConfigList = new ToolStripConfig[PrivateDefault.toolStripCount];
        }

        /// <summary>
        /// Window size.
        /// </summary>
        public Size WindowSize
        {
            get { return windowSize; }
            set { windowSize = value; }
        }

        /// <summary>
        /// Window state.
        /// </summary>
        public FormWindowState WindowState
        {
            get { return windowState; }
            set { windowState = value; }
        }

        /// <summary>
        /// Configuration of ToolStrip(s).
        /// </summary>
        public ToolStripConfig[] ToolStripConfigList
        {
            get { return toolStripConfigList; }
            set { toolStripConfigList = value; }
        }

        /// <summary>
        /// Corrects illegal combination of settings.
        /// </summary>
        public override void Fix()
        {
            if (windowSize.Width < PrivateDefault.minimumSize.Width || windowSize.Height < PrivateDefault.minimumSize.Height)
            {
                windowSize = PrivateDefault.windowSize;
            }
            if (!General.IsEnumMember(typeof(FormWindowState), (int)windowState) || windowState == FormWindowState.Minimized)
            {
                windowState = FormWindowState.Normal;
            }
        }

        #region private members

        /// <summary>
        /// Private default value.
        /// </summary>
        private abstract class PrivateDefault
        {
            /// <summary>
            /// The nominal count of ToolStrip(s): mnuMainMenu and tolFile.
            /// </summary>
            public const int toolStripCount = 2;
            public static readonly Size windowSize = new Size(550, 400);
            public static readonly Size minimumSize = new Size(200, 150);
        }

        #endregion
    }
}
