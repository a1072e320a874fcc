/*
 * A vertical colour bar over a value range, with two threshold lines the user can drag. Limits is
 * mapped onto the pixel rows between the margins, with the lower value at the bottom. ValueToY
 * turns values into rows for drawing and hit-testing, and YToValue turns rows back into values.
 * Painting colours each row from the table by its value and the current thresholds. A mouse press
 * picks the nearer threshold and each move pulls it to the cursor; every change goes through
 * SetThresholds, which repaints and raises OnLutBarChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    public delegate void LutBarChangedEventHandler(RangeD intensityThresholds);

    /// <summary>
    /// A vertical value scale: Limits runs from the bottom to the top, and the user drags the two
    /// thresholds, drawn as lines across the bar.
    /// </summary>
    public class LutBar : UserControl
    {
        /// <summary>
        /// Pixels left empty above and below the bar; the scale spans the rows from margin to
        /// Height - margin.
        /// </summary>
        const int margin = 8;

        RangeD limits_ = new RangeD(0, 255);

        RangeD thresholds_ = new RangeD(0, 255);

        Color[] table_ = ColorTable.Make(ColorMapType.gray);

        // 0 none, 1 the lower threshold, 2 the upper one.
        int dragged_;

        /// <summary>
        /// Raised with the new thresholds on every SetThresholds call, so also when Limits is set
        /// and on each mouse move while dragging.
        /// </summary>
        public event LutBarChangedEventHandler OnLutBarChanged;

        public LutBar()
        {
            // Painting draws one line per row, so double buffering keeps the bar from flickering.
            DoubleBuffered = true;
            Width = 60;
        }

        /// <summary>
        /// The whole scale. Setting it puts the thresholds on the limits.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RangeD Limits
        {
            get { return limits_; }
            [param: In]set
            {
                limits_ = value;
                // Going through SetThresholds means listeners hear of the reset and the bar
                // repaints.
                SetThresholds(value.Lower, value.Upper);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public RangeD IntensityThresholds
        {
            get { return thresholds_; }
        }

        /// <summary>
        /// The colours drawn along the bar, from the bottom up.
        /// </summary>
        protected Color[] Table
        {
            get { return table_; }
            [param: In]set { table_ = value; Invalidate(); }
        }

        /// <summary>
        /// Neither orders nor clamps the two values; the mouse handlers keep lower no greater than
        /// upper themselves.
        /// </summary>
        protected void SetThresholds([In] double lower, [In] double upper)
        {
            thresholds_ = new RangeD(lower, upper);
            Invalidate();
            RaiseChanged();
        }

        protected virtual void RaiseChanged()
        {
            // Copied to a local so that an unsubscribe between the null check and the call cannot
            // leave a null delegate.
            LutBarChangedEventHandler handler = OnLutBarChanged;
            if (handler != null)
                handler(thresholds_);
        }

        DblToIntMap ValueToY
        {
            // Built afresh on each use so it follows the current Height and limits_; the lower
            // limit goes with row Height - margin and the upper with row margin.
            get { return new DblToIntMap(limits_, new Range(Height - margin, margin)); }
        }

        double YToValue(int y)
        {
            // t is 0 on the bottom row and 1 on the top one: with Height 100 and limits 0..255,
            // rows 92, 50 and 8 give 0, 127.5 and 255. Max(..., 1) avoids dividing by zero or by a
            // negative span when the control is no taller than two margins.
            double t = (Height - margin - y) / (double)Math.Max(Height - 2 * margin, 1);
            return limits_.Limit(limits_.Lower + t * limits_.Difference);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            // A third of the width, at most 40 px, leaving room on the right for the threshold
            // labels; the default width of 60 gives 20.
            int barWidth = Math.Min(Width / 3, 40);
            for (int y = margin; y <= Height - margin; ++y)
            {
                // The colour depends on the thresholds as well as on the row's value, so moving a
                // threshold recolours the bar.
                int index = ColorTable.IndexOf(table_.Length, thresholds_, YToValue(y));
                using (Pen pen = new Pen(table_[index]))
                    g.DrawLine(pen, 0, y, barWidth, y);
            }
            DrawThreshold(g, thresholds_.Lower, barWidth);
            DrawThreshold(g, thresholds_.Upper, barWidth);
        }

        void DrawThreshold(Graphics g, double value, int barWidth)
        {
            int y = ValueToY.XToFWithLimit(value);
            g.DrawLine(Pens.Red, 0, y, barWidth + 4, y);
            // The label sits right of the line, vertically centred on it, with four significant
            // digits.
            g.DrawString(value.ToString("G4"), Font, Brushes.Black, barWidth + 4, y - Font.Height / 2);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int lower = ValueToY.XToFWithLimit(thresholds_.Lower);
            int upper = ValueToY.XToFWithLimit(thresholds_.Upper);
            // Ties go to the lower threshold, so when both lie on the same row only the lower one
            // can be grabbed, and it cannot rise above the upper.
            dragged_ = Math.Abs(e.Y - lower) <= Math.Abs(e.Y - upper) ? 1 : 2;
            // Moves the chosen threshold straight to the click point without waiting for a move.
            OnMouseMove(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Any button press sets dragged_, but only a left-button drag moves a threshold.
            if (dragged_ == 0 || e.Button != MouseButtons.Left)
                return;

            // Each threshold is clamped against the other, so lower never passes upper.
            double value = YToValue(e.Y);
            if (dragged_ == 1)
                SetThresholds(Math.Min(value, thresholds_.Upper), thresholds_.Upper);
            else
                SetThresholds(thresholds_.Lower, Math.Max(value, thresholds_.Lower));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Ends the drag; later moves are ignored until the next press.
            dragged_ = 0;
        }
    }
}
