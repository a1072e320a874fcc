using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Caldafen.Common;
using Caldafen.Image;

namespace Caldafen.SignalProcess
{
    /// <summary>
    /// Image operations. Each returns a new image and leaves its input alone; pixels beyond the
    /// edges repeat the nearest edge pixel.
    /// </summary>
    public static class Algorithm
    {
        /// <summary>
        /// k of the Harris response det M - k (tr M)^2.
        /// </summary>
        const double harrisK = 0.04;

        /// <summary>
        /// Sigma, in pixels, of the Laplacian of Gaussian.
        /// </summary>
        const double laplacianGaussSigma = 1.0;

        static readonly Random random = new Random();

        /// <summary>
        /// Non-local means: each pixel becomes the mean of the pixels of the search window,
        /// weighted by exp(-|P(p) - P(q)|^2 / (h^2 |P|)) with P the patches around them.
        /// </summary>
        public static SimpleImage NlMeansFilter([In] SimpleImage image, [In] WindowSize patch, [In] WindowSize search, [In] double h)
        {
            Size size = image.PixelSize;
            SimpleImage result = new SimpleImage(size);
            int p = (int)patch / 2;
            int s = (int)search / 2;
            double patchCount = (int)patch * (int)patch;
            double h2 = Math.Max(h * h, 1e-12) * patchCount;
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                {
                    double sum = 0, weights = 0;
                    for (int qy = y - s; qy <= y + s; ++qy)
                    {
                        for (int qx = x - s; qx <= x + s; ++qx)
                        {
                            double distance = 0;
                            for (int dy = -p; dy <= p; ++dy)
                            {
                                for (int dx = -p; dx <= p; ++dx)
                                {
                                    double d = At(image, x + dx, y + dy) - At(image, qx + dx, qy + dy);
                                    distance += d * d;
                                }
                            }
                            double w = Math.Exp(-distance / h2);
                            sum += w * At(image, qx, qy);
                            weights += w;
                        }
                    }
                    result.Data[y * size.Width + x] = sum / weights;
                }
            }
            return result;
        }

        /// <summary>
        /// Back-projection: f = g, then f += coefficient * (g - G * f) as many times, G a Gaussian
        /// of sigma on the window.
        /// </summary>
        public static SimpleImage IterativeBackProjection([In] SimpleImage image, [In] WindowSize windowSize, [In] double sigma,
            [In] double coefficient, [In] int iterationCount)
        {
            double[] kernel = GaussianKernel((int)windowSize, sigma);
            SimpleImage f = Copy(image);
            for (int i = 0; i < iterationCount; ++i)
            {
                SimpleImage blurred = Convolve(f, kernel, (int)windowSize);
                for (int j = 0; j < f.Data.Length; ++j)
                    f.Data[j] += coefficient * (image.Data[j] - blurred.Data[j]);
            }
            return f;
        }

        /// <summary>
        /// Van Cittert deconvolution: f = g, then f += g - G * f as many times.
        /// </summary>
        public static SimpleImage IterativeSharpness([In] SimpleImage image, [In] WindowSize windowSize, [In] double sigma, [In] int iterationCount)
        {
            return IterativeBackProjection(image, windowSize, sigma, 1.0, iterationCount);
        }

        /// <summary>
        /// (I - local mean) / local standard deviation; 0 where the window is flat.
        /// </summary>
        public static SimpleImage DynamicContrast([In] SimpleImage image, [In] WindowSize windowSize)
        {
            return LocalStatistic(image, windowSize, (value, mean, variance, third) =>
                variance > 0 ? (value - mean) / Math.Sqrt(variance) : 0);
        }

        public static SimpleImage VarianceImage([In] SimpleImage image, [In] WindowSize windowSize)
        {
            return LocalStatistic(image, windowSize, (value, mean, variance, third) => variance);
        }

        /// <summary>
        /// The local third central moment over the cubed standard deviation; 0 where flat.
        /// </summary>
        public static SimpleImage SkewnessImage([In] SimpleImage image, [In] WindowSize windowSize)
        {
            return LocalStatistic(image, windowSize, (value, mean, variance, third) =>
                variance > 0 ? third / Math.Pow(variance, 1.5) : 0);
        }

        /// <summary>
        /// Rotates by the angle in degrees and zooms about the image centre, then shifts, into an
        /// image of the size; bilinear, with 0 outside the source.
        /// </summary>
        public static SimpleImage AffineTransform([In] SimpleImage image, [In] Size size, [In] PointD shift, [In] double zoom, [In] double angle)
        {
            SimpleImage result = new SimpleImage(size);
            Size source = image.PixelSize;
            double cos = Math.Cos(General.ToRadian(angle)) / zoom;
            double sin = Math.Sin(General.ToRadian(angle)) / zoom;
            double cx = (source.Width - 1) / 2.0, cy = (source.Height - 1) / 2.0;
            double ox = (size.Width - 1) / 2.0 + shift.X, oy = (size.Height - 1) / 2.0 + shift.Y;
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                {
                    double dx = x - ox, dy = y - oy;
                    double sx = cos * dx + sin * dy + cx;
                    double sy = -sin * dx + cos * dy + cy;
                    result.Data[y * size.Width + x] = Bilinear(image, sx, sy);
                }
            }
            return result;
        }

        public static SimpleImage AddGaussianNoise([In] SimpleImage image, [In] double sigma)
        {
            SimpleImage result = Copy(image);
            for (int i = 0; i < result.Data.Length; ++i)
            {
                // Box-Muller.
                double u1 = 1.0 - random.NextDouble(), u2 = random.NextDouble();
                result.Data[i] += sigma * Math.Sqrt(-2 * Math.Log(u1)) * Math.Cos(2 * Math.PI * u2);
            }
            return result;
        }

        /// <summary>
        /// Each pixel gets an impulse of +noiseIntensity or -noiseIntensity with probability
        /// lambda.
        /// </summary>
        public static SimpleImage AddImpulseNoise([In] SimpleImage image, [In] double lambda, [In] double noiseIntensity)
        {
            SimpleImage result = Copy(image);
            for (int i = 0; i < result.Data.Length; ++i)
            {
                if (random.NextDouble() < lambda)
                    result.Data[i] += random.Next(2) == 0 ? noiseIntensity : -noiseIntensity;
            }
            return result;
        }

        /// <summary>
        /// The Harris response det M - k (tr M)^2, M the structure tensor summed over the window
        /// with Gaussian weights of sigma.
        /// </summary>
        public static SimpleImage HarrisCornerDetector([In] SimpleImage image, [In] WindowSize windowSize, [In] double sigma)
        {
            Size size = image.PixelSize;
            SimpleImage xx = new SimpleImage(size), yy = new SimpleImage(size), xy = new SimpleImage(size);
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                {
                    double gx = (At(image, x + 1, y) - At(image, x - 1, y)) / 2;
                    double gy = (At(image, x, y + 1) - At(image, x, y - 1)) / 2;
                    int i = y * size.Width + x;
                    xx.Data[i] = gx * gx;
                    yy.Data[i] = gy * gy;
                    xy.Data[i] = gx * gy;
                }
            }
            double[] kernel = GaussianKernel((int)windowSize, sigma);
            xx = Convolve(xx, kernel, (int)windowSize);
            yy = Convolve(yy, kernel, (int)windowSize);
            xy = Convolve(xy, kernel, (int)windowSize);
            SimpleImage result = new SimpleImage(size);
            for (int i = 0; i < result.Data.Length; ++i)
            {
                double trace = xx.Data[i] + yy.Data[i];
                result.Data[i] = xx.Data[i] * yy.Data[i] - xy.Data[i] * xy.Data[i] - harrisK * trace * trace;
            }
            return result;
        }

        /// <summary>
        /// The 3x3 Gaussian [1 2 1]^T [1 2 1] / 16.
        /// </summary>
        public static SimpleImage SmoothingFilter([In] SimpleImage image)
        {
            return Convolve(image, new double[] { 1, 2, 1, 2, 4, 2, 1, 2, 1 }, 3, 1.0 / 16);
        }

        public static SimpleImage EmbossFilter([In] SimpleImage image)
        {
            return Convolve(image, new double[] { -1, -1, 0, -1, 0, 1, 0, 1, 1 }, 3);
        }

        public static SimpleImage LaplacianFilter([In] SimpleImage image)
        {
            return Convolve(image, new double[] { 0, 1, 0, 1, -4, 1, 0, 1, 0 }, 3);
        }

        /// <summary>
        /// The Laplacian of a Gaussian of laplacianGaussSigma, on a 7x7 kernel of zero sum.
        /// </summary>
        public static SimpleImage LaplacianGaussFilter([In] SimpleImage image)
        {
            const int side = 7;
            double[] kernel = new double[side * side];
            double s2 = laplacianGaussSigma * laplacianGaussSigma, mean = 0;
            for (int i = 0; i < kernel.Length; ++i)
            {
                double x = i % side - side / 2, y = i / side - side / 2;
                double r2 = (x * x + y * y) / (2 * s2);
                kernel[i] = (r2 - 1) / (Math.PI * s2 * s2) * Math.Exp(-r2);
                mean += kernel[i] / kernel.Length;
            }
            for (int i = 0; i < kernel.Length; ++i)
                kernel[i] -= mean;
            return Convolve(image, kernel, side);
        }

        /// <summary>
        /// Resamples the source into the destination, which has its size already. Lanczos3 weighs
        /// by sinc(x) sinc(x / 3), the kernel widened by the reduction when shrinking; the weights
        /// are normalised.
        /// </summary>
        public static void ScaleImage([In] InterpolatingMethod method, [In] SimpleImage source, [In, Out] SimpleImage destination)
        {
            Size from = source.PixelSize, to = destination.PixelSize;
            double[] rows = new double[to.Width * from.Height];
            for (int y = 0; y < from.Height; ++y)
                Resample(source.Data, y * from.Width, 1, from.Width, rows, y * to.Width, 1, to.Width);
            for (int x = 0; x < to.Width; ++x)
                Resample(rows, x, to.Width, from.Height, destination.Data, x, to.Width, to.Height);
        }

        // One line of Lanczos3 resampling, elements `stride` apart.
        static void Resample(double[] source, int sourceStart, int sourceStride, int sourceLength,
            double[] destination, int destinationStart, int destinationStride, int destinationLength)
        {
            double ratio = sourceLength / (double)destinationLength;
            double widening = Math.Max(ratio, 1.0);
            double radius = 3 * widening;
            for (int i = 0; i < destinationLength; ++i)
            {
                double centre = (i + 0.5) * ratio - 0.5;
                double sum = 0, weights = 0;
                for (int j = (int)Math.Floor(centre - radius) + 1; j <= (int)Math.Ceiling(centre + radius) - 1; ++j)
                {
                    double w = Lanczos3((j - centre) / widening);
                    int k = Math.Min(Math.Max(j, 0), sourceLength - 1);
                    sum += w * source[sourceStart + k * sourceStride];
                    weights += w;
                }
                destination[destinationStart + i * destinationStride] = sum / weights;
            }
        }

        static double Lanczos3(double x)
        {
            if (x == 0)
                return 1;
            if (Math.Abs(x) >= 3)
                return 0;
            double px = Math.PI * x;
            return 3 * Math.Sin(px) * Math.Sin(px / 3) / (px * px);
        }

        static double At(SimpleImage image, int x, int y)
        {
            Size size = image.PixelSize;
            x = Math.Min(Math.Max(x, 0), size.Width - 1);
            y = Math.Min(Math.Max(y, 0), size.Height - 1);
            return image.Data[y * size.Width + x];
        }

        static double Bilinear(SimpleImage image, double x, double y)
        {
            Size size = image.PixelSize;
            // A point on an edge but for rounding is inside.
            const double edge = 1e-9;
            if (x < -edge || y < -edge || x > size.Width - 1 + edge || y > size.Height - 1 + edge)
                return 0;
            x = Math.Min(Math.Max(x, 0), size.Width - 1);
            y = Math.Min(Math.Max(y, 0), size.Height - 1);
            int x0 = (int)x, y0 = (int)y;
            double fx = x - x0, fy = y - y0;
            return (At(image, x0, y0) * (1 - fx) + At(image, x0 + 1, y0) * fx) * (1 - fy)
                + (At(image, x0, y0 + 1) * (1 - fx) + At(image, x0 + 1, y0 + 1) * fx) * fy;
        }

        static SimpleImage Copy(SimpleImage image)
        {
            SimpleImage copy = new SimpleImage(image.PixelSize);
            Array.Copy(image.Data, copy.Data, image.Data.Length);
            return copy;
        }

        static double[] GaussianKernel(int side, double sigma)
        {
            double[] kernel = new double[side * side];
            double sum = 0;
            for (int i = 0; i < kernel.Length; ++i)
            {
                double x = i % side - side / 2, y = i / side - side / 2;
                kernel[i] = sigma > 0 ? Math.Exp(-(x * x + y * y) / (2 * sigma * sigma)) : (x == 0 && y == 0 ? 1 : 0);
                sum += kernel[i];
            }
            for (int i = 0; i < kernel.Length; ++i)
                kernel[i] /= sum;
            return kernel;
        }

        static SimpleImage Convolve(SimpleImage image, double[] kernel, int side, double scale = 1.0)
        {
            Size size = image.PixelSize;
            SimpleImage result = new SimpleImage(size);
            int half = side / 2;
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                {
                    double sum = 0;
                    for (int k = 0; k < kernel.Length; ++k)
                        sum += kernel[k] * At(image, x + k % side - half, y + k / side - half);
                    result.Data[y * size.Width + x] = sum * scale;
                }
            }
            return result;
        }

        // Applies the statistic (value, mean, variance, third central moment) of each pixel's
        // window.
        internal static SimpleImage LocalStatistic(SimpleImage image, WindowSize windowSize, Func<double, double, double, double, double> statistic)
        {
            Size size = image.PixelSize;
            SimpleImage result = new SimpleImage(size);
            int half = (int)windowSize / 2;
            double count = (int)windowSize * (int)windowSize;
            for (int y = 0; y < size.Height; ++y)
            {
                for (int x = 0; x < size.Width; ++x)
                {
                    double mean = 0;
                    for (int dy = -half; dy <= half; ++dy)
                        for (int dx = -half; dx <= half; ++dx)
                            mean += At(image, x + dx, y + dy);
                    mean /= count;
                    double second = 0, third = 0;
                    for (int dy = -half; dy <= half; ++dy)
                    {
                        for (int dx = -half; dx <= half; ++dx)
                        {
                            double d = At(image, x + dx, y + dy) - mean;
                            second += d * d;
                            third += d * d * d;
                        }
                    }
                    int i = y * size.Width + x;
                    result.Data[i] = statistic(image.Data[i], mean, second / count, third / count);
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Images of 0 and 1 from a grey image.
    /// </summary>
    public class Binarization
    {
        readonly SimpleImage image_;

        public Binarization([In] SimpleImage image)
        {
            image_ = image;
        }

        /// <summary>
        /// 1 where the intensity is at least the threshold.
        /// </summary>
        public SimpleImage Make([In] double threshold)
        {
            SimpleImage result = new SimpleImage(image_.PixelSize);
            for (int i = 0; i < result.Data.Length; ++i)
                result.Data[i] = image_.Data[i] >= threshold ? 1 : 0;
            return result;
        }

        /// <summary>
        /// 1 where the intensity is at least the mean of its window plus the threshold.
        /// </summary>
        public SimpleImage MakeDynamic([In] double threshold, [In] WindowSize windowSize)
        {
            return Algorithm.LocalStatistic(image_, windowSize, (value, mean, variance, third) =>
                value >= mean + threshold ? 1 : 0);
        }
    }
}
