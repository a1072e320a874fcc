using System;
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    /// <summary>
    /// Linear map from the integer range X onto the integer range F; either may run downwards.
    /// </summary>
    public class IntToIntMap
    {
        Range x_;

        Range f_;

        public IntToIntMap([In] Range x, [In] Range f)
        {
            x_ = x;
            f_ = f;
        }

        public Range X
        {
            get { return x_; }
        }

        /// <summary>
        /// Rounded; a one-point X gives F.Lower.
        /// </summary>
        public int XToF([In] int x)
        {
            int span = x_.Upper - x_.Lower;
            if (span == 0)
                return f_.Lower;
            return f_.Lower + (int)Math.Round((x - x_.Lower) * (double)(f_.Upper - f_.Lower) / span);
        }

        /// <summary>
        /// The inverse, rounded and limited to X.
        /// </summary>
        public int FToXWithLimit([In] int f)
        {
            int span = f_.Upper - f_.Lower;
            int x = span == 0 ? x_.Lower : x_.Lower + (int)Math.Round((f - f_.Lower) * (double)(x_.Upper - x_.Lower) / span);
            return Math.Min(Math.Max(x, Math.Min(x_.Lower, x_.Upper)), Math.Max(x_.Lower, x_.Upper));
        }
    }

    /// <summary>
    /// Linear map from the double range X onto the double range F.
    /// </summary>
    public class DblToDblMap
    {
        RangeD x_;

        RangeD f_;

        public DblToDblMap([In] RangeD x, [In] RangeD f)
        {
            x_ = x;
            f_ = f;
        }

        public double XToF([In] double x)
        {
            return f_.Lower + (x - x_.Lower) * f_.Difference / x_.Difference;
        }
    }
}
