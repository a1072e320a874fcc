using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    /// <summary>
    /// Limits, increment and decimal places of a NumericUpDown.
    /// </summary>
    public class NumericUpDownFeature
    {
        RangeD limits_;

        double increment_;

        int decimalPlaces_;

        public NumericUpDownFeature([In] RangeD limits, [In] double increment, [In] int decimalPlaces)
        {
            limits_ = limits;
            increment_ = increment;
            decimalPlaces_ = decimalPlaces;
        }

        public void Set([In] NumericUpDown box)
        {
            box.Minimum = (decimal)limits_.Lower;
            box.Maximum = (decimal)limits_.Upper;
            box.Increment = (decimal)increment_;
            box.DecimalPlaces = decimalPlaces_;
        }

        /// <summary>
        /// Set, and the range shown as the box's tooltip.
        /// </summary>
        public void Set([In] NumericUpDown box, [In] ToolTip tip)
        {
            Set(box);
            string format = "F" + decimalPlaces_;
            tip.SetToolTip(box, limits_.Lower.ToString(format) + " - " + limits_.Upper.ToString(format));
        }
    }

    /// <summary>
    /// A TrackBar over a double range: each integer position is one step.
    /// </summary>
    public class TrackBarFeature
    {
        RangeD limits_;

        double step_;

        double largeStep_;

        public TrackBarFeature([In] RangeD limits, [In] double step, [In] double largeStep)
        {
            limits_ = limits;
            step_ = step;
            largeStep_ = largeStep;
        }

        public RangeD Limits
        {
            get { return limits_; }
        }

        public void Set([In] TrackBar trackBar)
        {
            trackBar.Minimum = 0;
            trackBar.Maximum = (int)Math.Round(limits_.Difference / step_);
            trackBar.SmallChange = 1;
            trackBar.LargeChange = (int)Math.Round(largeStep_ / step_);
        }

        public double GetValue([In] TrackBar trackBar)
        {
            return limits_.Lower + trackBar.Value * step_;
        }

        /// <summary>
        /// Moves the bar to the position nearest the value, limited to the bar's ends.
        /// </summary>
        public void SetValue([In] TrackBar trackBar, [In] double value)
        {
            int position = (int)Math.Round((value - limits_.Lower) / step_);
            trackBar.Value = Math.Min(Math.Max(position, trackBar.Minimum), trackBar.Maximum);
        }
    }
}
