using System.Runtime.InteropServices;

namespace Caldafen.Common
{
    /// <summary>
    /// A point of doubles.
    /// </summary>
    public struct PointD
    {
        double x_;

        double y_;

        public PointD([In] double x, [In] double y)
        {
            x_ = x;
            y_ = y;
        }

        public double X
        {
            get { return x_; }
        }

        public double Y
        {
            get { return y_; }
        }
    }

    /// <summary>
    /// A unit of time; the value is the power of ten of the unit's count in one second.
    /// </summary>
    public enum TimeUnit
    {
        Milli = 3,
    }
}
