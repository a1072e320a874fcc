using System.Drawing;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// The settings that every view keeps: its size, its state and its tool strips.
    /// </summary>
    public abstract class ViewConfig : Config
    {
        #region private members

        private Size windowSize;
        private FormWindowState windowState;
        private ToolStripConfig[] toolStripConfigList;
        private readonly Size defaultSize;
        private readonly Size minimumSize;

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="defaultSize">The window size to start with.</param>
        /// <param name="minimumSize">The smallest size that Fix keeps.</param>
        /// <param name="toolStripCount">One slot per ToolStrip of the view.</param>
        protected ViewConfig(Size defaultSize, Size minimumSize, int toolStripCount)
            : base()
        {
            this.defaultSize = defaultSize;
            this.minimumSize = minimumSize;
            windowSize = defaultSize;
            windowState = FormWindowState.Normal;
            toolStripConfigList = new ToolStripConfig[toolStripCount];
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
        /// Resets a size under the minimum, and an undefined or minimized state.
        /// </summary>
        public override void Fix()
        {
            if (windowSize.Width < minimumSize.Width || windowSize.Height < minimumSize.Height)
            {
                windowSize = defaultSize;
            }
            if (!General.IsEnumMember(typeof(FormWindowState), (int)windowState) || windowState == FormWindowState.Minimized)
            {
                windowState = FormWindowState.Normal;
            }
        }
    }
}
