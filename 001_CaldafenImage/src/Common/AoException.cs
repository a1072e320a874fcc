using System;
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    /// <summary>
    /// An error whose message is shown to the user as it is.
    /// </summary>
    public class AoException : Exception
    {
        public AoException([In] string message)
            : base(message)
        {
        }
    }
}
