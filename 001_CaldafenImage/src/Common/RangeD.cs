/*
 * Holds a mutable closed interval of doubles with its signed width, clamping and an inclusive
 * test; a second constructor widens an integer Range.
 */
using System;
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    /// <summary>
    /// A closed interval of doubles, Lower..Upper, both ends included.
    /// </summary>
    public class RangeD
    {
        double lower_;

        double upper_;

        public RangeD([In] double lower, [In] double upper)
        {
            lower_ = lower;
            upper_ = upper;
        }

        /// <summary>
        /// Copies the ends, so later changes to the Range do not reach this one.
        /// </summary>
        public RangeD([In] Range range)
        {
            lower_ = range.Lower;
            upper_ = range.Upper;
        }

        public double Lower
        {
            get { return lower_; }
            [param: In]set { lower_ = value; }
        }

        public double Upper
        {
            get { return upper_; }
            [param: In]set { upper_ = value; }
        }

        public double Difference
        {
            // Negative for a downward range: 10..4 gives -6.
            get { return upper_ - lower_; }
        }

        /// <summary>
        /// The value clamped to Lower..Upper.
        /// </summary>
        public double Limit([In] double value)
        {
            // Upper is applied last, so 0..10 turns 12 into 10 and -3 into 0, and a downward range
            // returns Upper for every value.
            return Math.Min(Math.Max(value, lower_), upper_);
        }

        public bool Contains([In] double value)
        {
            return lower_ <= value && value <= upper_;
        }
    }
}
