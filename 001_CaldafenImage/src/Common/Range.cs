/*
 * Holds a mutable closed interval of integers with an inclusive membership test; the ends are
 * stored as given, so Lower may exceed Upper.
 */
using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    /// <summary>
    /// A closed interval of integers, Lower..Upper, both ends included.
    /// </summary>
    public class Range
    {
        int lower_;

        int upper_;

        public Range([In] int lower, [In] int upper)
        {
            lower_ = lower;
            upper_ = upper;
        }

        public int Lower
        {
            get { return lower_; }
            [param: In]set { lower_ = value; }
        }

        public int Upper
        {
            get { return upper_; }
            [param: In]set { upper_ = value; }
        }

        public bool Contains([In] int value)
        {
            // A downward range such as 5..2 contains no value here, though IntToIntMap accepts
            // such ranges.
            return lower_ <= value && value <= upper_;
        }
    }
}
