using System.Drawing;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// A class that memorizes the setting for AreaStatisticsView.
    /// </summary>
    public class AreaStatisticsViewConfig : ViewConfig
    {
        /// <summary>
        /// Constructor: two ToolStrips, mnuMainMenu and tolFile.
        /// </summary>
        public AreaStatisticsViewConfig()
            : base(new Size(550, 400), new Size(200, 150), 2)
        {
        }
    }
}
