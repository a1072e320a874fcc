using System;
using System.Drawing;
using System.Numerics;
using System.Runtime.InteropServices;
using Caldafen.Image;

namespace Caldafen.SignalProcess
{
    /// <summary>
    /// The 2-D Fourier transform of row-major images whose sides are powers of two, and the filters
    /// that work on the spectrum.
    /// </summary>
    public class FourierTransform
    {
        /// <summary>
        /// The cut-off of the low-pass that Sharpen keeps, as a part of the sampling frequency.
        /// </summary>
        const double sharpenCutOff = 0.1;

        public static bool Is2Pow([In] int n)
        {
            return n > 0 && (n & (n - 1)) == 0;
        }

        public static Complex[] RealToComplex([In] double[] data)
        {
            Complex[] complex = new Complex[data.Length];
            for (int i = 0; i < data.Length; ++i)
                complex[i] = new Complex(data[i], 0);
            return complex;
        }

        /// <summary>
        /// re = amplitude * cos(phase), im = amplitude * sin(phase), element by element.
        /// </summary>
        public static void PolarToComplex([In] double[] amplitude, [In] double[] phase, [Out] double[] re, [Out] double[] im)
        {
            for (int i = 0; i < amplitude.Length; ++i)
            {
                re[i] = amplitude[i] * Math.Cos(phase[i]);
                im[i] = amplitude[i] * Math.Sin(phase[i]);
            }
        }

        /// <summary>
        /// The unscaled forward transform; DC at index 0.
        /// </summary>
        public Complex[] Fft2D([In] Complex[] data, [In] Size size)
        {
            Complex[] spectrum = (Complex[])data.Clone();
            Transform2D(spectrum, size, false);
            return spectrum;
        }

        /// <summary>
        /// Extends the image by mirroring it at its edges to sides that are the powers of two at
        /// least twice its own; the image stays at the top left, and the extension runs back to it
        /// from the far side, so that the periodic image has no steps.
        /// </summary>
        public static SimpleImage ExtendByMirrorQuadruple([In] SimpleImage image)
        {
            Size size = image.PixelSize;
            Size extended = new Size(NextPow2(size.Width * 2), NextPow2(size.Height * 2));
            SimpleImage result = new SimpleImage(extended);
            for (int y = 0; y < extended.Height; ++y)
            {
                int sy = Mirror(Math.Min(y, extended.Height - y), size.Height);
                for (int x = 0; x < extended.Width; ++x)
                    result.Data[y * extended.Width + x] = image.Data[sy * size.Width + Mirror(Math.Min(x, extended.Width - x), size.Width)];
            }
            return result;
        }

        /// <summary>
        /// The top left of the image, of the original size.
        /// </summary>
        public static SimpleImage ExtractFromMirrorQuadruple([In] SimpleImage image, [In] Size originalSize)
        {
            SimpleImage result = new SimpleImage(originalSize);
            int width = image.PixelSize.Width;
            for (int y = 0; y < originalSize.Height; ++y)
                Array.Copy(image.Data, y * width, result.Data, y * originalSize.Width, originalSize.Width);
            return result;
        }

        /// <summary>
        /// Emphasises the high frequencies of the spectrum, changed in place, by
        /// 1 + intensity * (1 - Gaussian low-pass), and gives the image back; intensity 0 gives the
        /// image of the spectrum.
        /// </summary>
        public SimpleImage Sharpen([In, Out] Complex[] spectrum, [In] Size size, [In] double intensity)
        {
            double twoCutOff2 = 2 * sharpenCutOff * sharpenCutOff;
            MultiplySpectrum(spectrum, size, (fx, fy) => 1 + intensity * (1 - Math.Exp(-(fx * fx + fy * fy) / twoCutOff2)));
            return Inverse(spectrum, size);
        }

        /// <summary>
        /// Gaussian low-pass of standard deviation sigma pixels.
        /// </summary>
        public SimpleImage Blur([In] SimpleImage image, [In] double sigma)
        {
            return Filter(image, h => h, sigma);
        }

        /// <summary>
        /// Undoes a Gaussian blur of standard deviation sigma pixels: the spectrum is multiplied by
        /// H / (H^2 + 1 / snRatio), H the blur's transfer function.
        /// </summary>
        public SimpleImage WienerFilter([In] SimpleImage image, [In] double sigma, [In] double snRatio)
        {
            return Filter(image, h => h / (h * h + 1 / snRatio), sigma);
        }

        // Mirror-extends the image, multiplies its spectrum by gain(H) of the Gaussian transfer
        // function H of sigma, and crops the result back.
        SimpleImage Filter(SimpleImage image, Func<double, double> gain, double sigma)
        {
            SimpleImage extended = ExtendByMirrorQuadruple(image);
            Size size = extended.PixelSize;
            Complex[] spectrum = Fft2D(RealToComplex(extended.Data), size);
            double factor = 2 * Math.PI * Math.PI * sigma * sigma;
            MultiplySpectrum(spectrum, size, (fx, fy) => gain(Math.Exp(-factor * (fx * fx + fy * fy))));
            return ExtractFromMirrorQuadruple(Inverse(spectrum, size), image.PixelSize);
        }

        // Multiplies each element by the transfer function of its frequencies, in cycles per pixel.
        static void MultiplySpectrum(Complex[] spectrum, Size size, Func<double, double, double> transfer)
        {
            for (int v = 0; v < size.Height; ++v)
            {
                double fy = (v <= size.Height / 2 ? v : v - size.Height) / (double)size.Height;
                for (int u = 0; u < size.Width; ++u)
                {
                    double fx = (u <= size.Width / 2 ? u : u - size.Width) / (double)size.Width;
                    spectrum[v * size.Width + u] *= transfer(fx, fy);
                }
            }
        }

        // The real part of the scaled inverse transform.
        static SimpleImage Inverse(Complex[] spectrum, Size size)
        {
            Transform2D(spectrum, size, true);
            SimpleImage image = new SimpleImage(size);
            double scale = 1.0 / spectrum.Length;
            for (int i = 0; i < spectrum.Length; ++i)
                image.Data[i] = spectrum[i].Real * scale;
            return image;
        }

        static void Transform2D(Complex[] data, Size size, bool inverse)
        {
            Complex[] row = new Complex[size.Width];
            for (int y = 0; y < size.Height; ++y)
            {
                Array.Copy(data, y * size.Width, row, 0, size.Width);
                Transform1D(row, inverse);
                Array.Copy(row, 0, data, y * size.Width, size.Width);
            }
            Complex[] column = new Complex[size.Height];
            for (int x = 0; x < size.Width; ++x)
            {
                for (int y = 0; y < size.Height; ++y)
                    column[y] = data[y * size.Width + x];
                Transform1D(column, inverse);
                for (int y = 0; y < size.Height; ++y)
                    data[y * size.Width + x] = column[y];
            }
        }

        // Iterative radix-2 transform in place, unscaled.
        static void Transform1D(Complex[] a, bool inverse)
        {
            int n = a.Length;
            for (int i = 1, j = 0; i < n; ++i)
            {
                int bit = n >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j |= bit;
                if (i < j)
                {
                    Complex t = a[i];
                    a[i] = a[j];
                    a[j] = t;
                }
            }
            for (int length = 2; length <= n; length <<= 1)
            {
                double angle = (inverse ? 2 : -2) * Math.PI / length;
                Complex step = new Complex(Math.Cos(angle), Math.Sin(angle));
                for (int i = 0; i < n; i += length)
                {
                    Complex w = Complex.One;
                    for (int k = 0; k < length / 2; ++k)
                    {
                        Complex even = a[i + k];
                        Complex odd = a[i + k + length / 2] * w;
                        a[i + k] = even + odd;
                        a[i + k + length / 2] = even - odd;
                        w *= step;
                    }
                }
            }
        }

        static int NextPow2(int n)
        {
            int p = 1;
            while (p < n)
                p <<= 1;
            return p;
        }

        // The index of a mirror extension with period 2 * length.
        static int Mirror(int i, int length)
        {
            int m = i % (2 * length);
            return m < length ? m : 2 * length - 1 - m;
        }
    }
}
