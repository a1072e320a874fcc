using System;
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    /// <summary>
    /// Linear map from the double range X onto the integer range F: X.Lower goes to F.Lower and
    /// X.Upper to F.Upper.
    /// </summary>
    public class DblToIntMap
    {
        RangeD x_;

        Range f_;

        public DblToIntMap([In] RangeD x, [In] Range f)
        {
            x_ = x;
            f_ = f;
        }

        public RangeD X
        {
            get { return x_; }
        }

        /// <summary>
        /// Rounded to the nearest integer; not limited to F.
        /// </summary>
        public int XToF([In] double x)
        {
            return (int)Math.Round(f_.Lower + (x - x_.Lower) * (f_.Upper - f_.Lower) / x_.Difference);
        }

        /// <summary>
        /// XToF limited to F.
        /// </summary>
        public int XToFWithLimit([In] double x)
        {
            int f = XToF(x);
            return Math.Min(Math.Max(f, Math.Min(f_.Lower, f_.Upper)), Math.Max(f_.Lower, f_.Upper));
        }

        /// <summary>
        /// Maps onto cells: X is cut into F.Upper - F.Lower + 1 equal cells and the cell number is
        /// returned, X.Upper itself falling into the last cell. Not limited to F.
        /// </summary>
        public int ThickXToF([In] double x)
        {
            if (x == x_.Upper)
                return f_.Upper;

            double cells = f_.Upper - f_.Lower + 1;
            return f_.Lower + (int)Math.Floor((x - x_.Lower) * cells / x_.Difference);
        }
    }
}
