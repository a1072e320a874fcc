using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;

namespace Caldafen.Image
{
    public delegate void SelectedAoiChangedEventHandler(int currentAoi);

    public delegate void SelectedLoiChangedEventHandler(int currentLoi);

    /// <summary>
    /// The frame and tick marks of a graph.
    /// </summary>
    public static class GraphDrawing
    {
        // Room for the Y labels on the left, the X labels and axis name below, and the title above.
        const int leftMargin = 60;

        const int rightMargin = 20;

        const int topMargin = 30;

        const int bottomMargin = 40;

        /// <summary>
        /// The plot area inside a canvas of the size.
        /// </summary>
        public static Rectangle CalcGraphArea([In] Size canvas)
        {
            return new Rectangle(leftMargin, topMargin,
                Math.Max(canvas.Width - leftMargin - rightMargin, 1), Math.Max(canvas.Height - topMargin - bottomMargin, 1));
        }

        public static double[] MakeTickMarkList([In] Range range)
        {
            return MakeTickMarkList(new RangeD(range));
        }

        /// <summary>
        /// Round values inside the range, ascending, about five of them, 1, 2 or 5 times a power of
        /// ten apart.
        /// </summary>
        public static double[] MakeTickMarkList([In] RangeD range)
        {
            double lower = Math.Min(range.Lower, range.Upper);
            double upper = Math.Max(range.Lower, range.Upper);
            double span = upper - lower;
            if (span <= 0)
                return new double[] { lower };

            double rough = span / 5;
            double power = Math.Pow(10, Math.Floor(Math.Log10(rough)));
            double step = power * (rough / power < 1.5 ? 1 : rough / power < 3.5 ? 2 : rough / power < 7.5 ? 5 : 10);

            List<double> ticks = new List<double>();
            for (double tick = Math.Ceiling(lower / step) * step; tick <= upper + step * 1e-9; tick += step)
                ticks.Add(Math.Round(tick / step) * step);
            return ticks.ToArray();
        }
    }

    /// <summary>
    /// A NumericUpDown that sits in a tool strip.
    /// </summary>
    public class NumericUpDownForToolStrip
    {
        readonly ToolStripControlHost host_;

        public NumericUpDownForToolStrip()
        {
            // Mono sizes the hosted box to its preferred width, which shows only the arrows; a
            // minimum width holds and shows the value.
            host_ = new ToolStripControlHost(new NumericUpDown { MinimumSize = new Size(60, 0) });
        }

        public NumericUpDown NumericControl
        {
            get { return (NumericUpDown)host_.Control; }
        }

        /// <summary>
        /// Puts the box into the strip right after the item.
        /// </summary>
        public void InsertToToolStrip([In] ToolStripItem item, [In] ToolStrip strip)
        {
            strip.Items.Insert(strip.Items.IndexOf(item) + 1, host_);
        }
    }
}
