using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Caldafen.Common;

namespace Caldafen.Image
{
    /// <summary>
    /// The colour tables that an intensity is shown through.
    /// </summary>
    public enum ColorMapType
    {
        /// <summary>black to white</summary>
        gray,
        /// <summary>blue to amber</summary>
        BA,
        /// <summary>violet through blue, green and yellow to red</summary>
        RainbowIris,
    }

    /// <summary>
    /// Colour tables of 256 entries and the lookup of an intensity in one, shared by the displays.
    /// </summary>
    public static class ColorTable
    {
        public const int length = 256;

        public static Color[] Make([In] ColorMapType colorMap)
        {
            Color[] table = new Color[length];
            for (int i = 0; i < length; ++i)
            {
                double t = i / (double)(length - 1);
                switch (colorMap)
                {
                    case ColorMapType.BA:
                        table[i] = Blend(Color.FromArgb(0, 32, 160), Color.FromArgb(255, 176, 0), t);
                        break;

                    case ColorMapType.RainbowIris:
                        // Hue from violet (270°) down to red (0°).
                        table[i] = FromHue(270.0 * (1.0 - t));
                        break;

                    default:
                        table[i] = Color.FromArgb(i, i, i);
                        break;
                }
            }
            return table;
        }

        /// <summary>
        /// The entry of the table for an intensity: thresholds.Lower and below give the first
        /// entry, thresholds.Upper and above the last.
        /// </summary>
        public static Color Lookup([In] Color[] table, [In] RangeD thresholds, [In] double intensity)
        {
            return table[IndexOf(table.Length, thresholds, intensity)];
        }

        public static int IndexOf([In] int count, [In] RangeD thresholds, [In] double intensity)
        {
            if (thresholds.Difference <= 0)
                return intensity < thresholds.Lower ? 0 : count - 1;

            return new DblToIntMap(thresholds, new Range(0, count - 1)).XToFWithLimit(intensity);
        }

        /// <summary>
        /// The image through the table: each pixel is the entry for its intensity.
        /// </summary>
        public static Bitmap MakeBitmap([In] SimpleImage image, [In] Color[] table, [In] RangeD thresholds)
        {
            double[] data = image.Data;
            Color[] colors = new Color[data.Length];
            for (int i = 0; i < data.Length; ++i)
                colors[i] = Lookup(table, thresholds, data[i]);
            return MakeBitmap(colors, image.PixelSize);
        }

        /// <summary>
        /// A bitmap of the row-major colours.
        /// </summary>
        public static Bitmap MakeBitmap([In] Color[] colors, [In] Size size)
        {
            Bitmap bmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            BitmapData bits = bmp.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[size.Width];
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                    row[x] = colors[y * size.Width + x].ToArgb();
                Marshal.Copy(row, 0, bits.Scan0 + y * bits.Stride, size.Width);
            }
            bmp.UnlockBits(bits);
            return bmp;
        }

        /// <summary>
        /// The row-major colours of a bitmap.
        /// </summary>
        public static Color[] GetColors([In] Bitmap bmp)
        {
            Size size = bmp.Size;
            Color[] colors = new Color[size.Width * size.Height];
            using (Bitmap copy = new Bitmap(bmp))
            {
                BitmapData bits = copy.LockBits(new Rectangle(Point.Empty, size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int[] row = new int[size.Width];
                for (int y = 0; y < size.Height; ++y)
                {
                    Marshal.Copy(bits.Scan0 + y * bits.Stride, row, 0, size.Width);
                    for (int x = 0; x < size.Width; ++x)
                        colors[y * size.Width + x] = Color.FromArgb(row[x]);
                }
                copy.UnlockBits(bits);
            }
            return colors;
        }

        static Color Blend(Color a, Color b, double t)
        {
            return Color.FromArgb(
                (int)Math.Round(a.R + (b.R - a.R) * t),
                (int)Math.Round(a.G + (b.G - a.G) * t),
                (int)Math.Round(a.B + (b.B - a.B) * t));
        }

        static Color FromHue(double hue)
        {
            double h = hue / 60.0;
            double x = 1.0 - Math.Abs(h % 2.0 - 1.0);
            double r = 0, g = 0, b = 0;
            if (h < 1) { r = 1; g = x; }
            else if (h < 2) { r = x; g = 1; }
            else if (h < 3) { g = 1; b = x; }
            else if (h < 4) { g = x; b = 1; }
            else { r = x; b = 1; }
            return Color.FromArgb((int)(r * 255), (int)(g * 255), (int)(b * 255));
        }
    }
}
