using System.Drawing;
using System.Windows.Forms;

namespace Caldafen.Common
{
    /// <summary>
    /// The base of the settings that a form keeps in an XML file.
    /// </summary>
    public abstract class Config
    {
        /// <summary>
        /// The bounds of the desktop, that Fix keeps windows on.
        /// </summary>
        protected Rectangle screenRange;

        public Config()
        {
            screenRange = SystemInformation.VirtualScreen;
        }

        /// <summary>
        /// Puts values that can't be used back to usable ones.
        /// </summary>
        public abstract void Fix();
    }
}
