// STAND-IN: the maker's licence system can't be had here. This stand-in keeps the members the
// program calls; it holds no licence and can't be given one.
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    public class LicenseControl
    {
        /// <param name="applicationOffset">The program's slot in the licence store.</param>
        public LicenseControl([In] int applicationOffset)
        {
        }
    }
}
