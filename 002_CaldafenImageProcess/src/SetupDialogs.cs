/*
 * Small setup forms that each gather the parameters of one image operation and hand them to a
 * delegate the caller supplies. Each constructor stores the delegate, adds its labelled number
 * boxes or window-size choice through the SetupForm base, and adds the buttons last. Each
 * ValueChanged override reads the controls' current values and converts them: NumericUpDown's
 * decimal values become double, or int for a count, and the combo box's selected item becomes
 * WindowSize. It then calls the delegate with them in a fixed order. The delegates declared first
 * set those parameter lists, and NlMeansSetup and SharpnessSetup share
 * IntensityChangedEventHandler.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;
using Caldafen.SignalProcess;

namespace Caldafen.ImageProcess
{
    /// <summary>
    /// One delegate type per parameter set; the argument order here is the order in which each
    /// ValueChanged passes its controls' values.
    /// </summary>
    public delegate void IntensityChangedEventHandler(double intensity);

    public delegate void SigmaChangedEventHandler(double sigma);

    public delegate void ImpulseNoiseChangedEventHandler(double lambda, double noiseIntensity);

    public delegate void IterativeSharpnessChangedEventHandler(WindowSize windowSize, double sigma, int iterationCount);

    public delegate void WienerFilterChangedEventHandler(double sigma, double snRatio);

    public delegate void WindowSizeChangedEventHandler(WindowSize windowSize);

    public delegate void ThresholdChangedEventHandler(double threshold);

    public delegate void DynamicBinarizationChangedEventHandler(WindowSize windowSize, double threshold);

    public delegate void AffineTransformChangedEventHandler(double rotationAngle, double zoomRatio, PointD parallelShift);

    /// <summary>
    /// The strength h of the non-local means filter.
    /// </summary>
    public class NlMeansSetup : SetupForm
    {
        private NumericUpDown numIntensity;
        /// <summary>
        /// The caller's delegate; ValueChanged is where it gets called.
        /// </summary>
        private IntensityChangedEventHandler handler;

        public NlMeansSetup([In] IntensityChangedEventHandler handler)
            : base("Noise Reduction Setup")
        {
            this.handler = handler;
            // Intensity runs from 0.1 to 1000 and starts at 10, so a strength of 0 can't be
            // entered.
            numIntensity = AddNumber("Intensity", 0.1, 1000, 10, 1);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            // NumericUpDown.Value is a decimal, so it is cast to double for the handler.
            handler((double)numIntensity.Value);
        }
    }

    /// <summary>
    /// The emphasis of high frequencies.
    /// </summary>
    public class SharpnessSetup : SetupForm
    {
        private NumericUpDown numIntensity;
        private IntensityChangedEventHandler handler;

        public SharpnessSetup([In] IntensityChangedEventHandler handler)
            : base("Sharpness Setup")
        {
            this.handler = handler;
            // Unlike the noise-reduction strength, this one may be 0; it starts at 1.
            numIntensity = AddNumber("Intensity", 0, 100, 1, 1);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler((double)numIntensity.Value);
        }
    }

    /// <summary>
    /// A standard deviation in pixels or intensity.
    /// </summary>
    public class SigmaSetup : SetupForm
    {
        private NumericUpDown numSigma;
        private SigmaChangedEventHandler handler;

        public SigmaSetup([In] SigmaChangedEventHandler handler)
            : base("Sigma Setup")
        {
            this.handler = handler;
            numSigma = AddNumber("Sigma", 0, 1000, 1, 1);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler((double)numSigma.Value);
        }
    }

    /// <summary>
    /// The probability of an impulse at a pixel and its height.
    /// </summary>
    public class ImpulseNoiseSetup : SetupForm
    {
        private NumericUpDown numLambda;
        private NumericUpDown numNoiseIntensity;
        private ImpulseNoiseChangedEventHandler handler;

        public ImpulseNoiseSetup([In] ImpulseNoiseChangedEventHandler handler)
            : base("Impulse Noise Setup")
        {
            this.handler = handler;
            // Lambda is a probability, so its box stays between 0 and 1; it starts at 0.05.
            numLambda = AddNumber("Lambda (probability)", 0, 1, 0.05, 2);
            numNoiseIntensity = AddNumber("Noise Intensity", 0, 100000, 100, 1);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            // Both values go out together, so the handler gets a matched pair even when only one
            // box changed.
            handler((double)numLambda.Value, (double)numNoiseIntensity.Value);
        }
    }

    public class IterativeSharpnessSetup : SetupForm
    {
        private ComboBox cmbWindowSize;
        private NumericUpDown numSigma;
        private NumericUpDown numIterationCount;
        private IterativeSharpnessChangedEventHandler handler;

        public IterativeSharpnessSetup([In] IterativeSharpnessChangedEventHandler handler)
            : base("Sharpness Setup")
        {
            this.handler = handler;
            // The combo box lists the WindowSize members and starts on x5x5, a 5x5 window.
            cmbWindowSize = AddChoice("Window Size", typeof(WindowSize), WindowSize.x5x5);
            numSigma = AddNumber("Sigma", 0.1, 10, 1, 1);
            // The count is a whole number from 1 to 50, starting at 3; ValueChanged casts it to
            // int.
            numIterationCount = AddNumber("Iteration Count", 1, 50, 3, 0);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            // SelectedItem holds a boxed WindowSize from the list, so it unboxes directly; its
            // side length is (int)windowSize, e.g. 5 for x5x5.
            handler((WindowSize)cmbWindowSize.SelectedItem, (double)numSigma.Value, (int)numIterationCount.Value);
        }
    }

    public class WienerFilterSetup : SetupForm
    {
        private NumericUpDown numSigma;
        private NumericUpDown numSnRatio;
        private WienerFilterChangedEventHandler handler;

        public WienerFilterSetup([In] WienerFilterChangedEventHandler handler)
            : base("Wiener Filter Setup")
        {
            this.handler = handler;
            numSigma = AddNumber("Sigma", 0.1, 20, 1, 1);
            // The signal-to-noise ratio is a whole number from 1 to 100000, starting at 100.
            numSnRatio = AddNumber("S/N Ratio", 1, 100000, 100, 0);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler((double)numSigma.Value, (double)numSnRatio.Value);
        }
    }

    public class WindowSizeSetup : SetupForm
    {
        private ComboBox cmbWindowSize;
        private WindowSizeChangedEventHandler handler;

        public WindowSizeSetup([In] WindowSizeChangedEventHandler handler)
            : base("Window Size Setup")
        {
            this.handler = handler;
            // Starts on the smallest window, 3x3.
            cmbWindowSize = AddChoice("Window Size", typeof(WindowSize), WindowSize.x3x3);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler((WindowSize)cmbWindowSize.SelectedItem);
        }
    }

    /// <summary>
    /// The threshold of a binarization, within the image's range.
    /// </summary>
    public class BinarizationView : SetupForm
    {
        private NumericUpDown numThreshold;
        private ThresholdChangedEventHandler handler;

        public BinarizationView([In] SimpleImage image, [In] double initialThreshold, [In] RangeD range, [In] ThresholdChangedEventHandler handler)
            : base("Binarization")
        {
            this.handler = handler;
            // The range bounds the box, and the initial threshold goes through range.Limit first,
            // because a NumericUpDown rejects a Value outside its Minimum and Maximum.
            numThreshold = AddNumber("Threshold", range.Lower, range.Upper, range.Limit(initialThreshold), 2);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler((double)numThreshold.Value);
        }
    }

    /// <summary>
    /// The window and the threshold over its mean.
    /// </summary>
    public class DynamicBinarizationSetup : SetupForm
    {
        private ComboBox cmbWindowSize;
        private NumericUpDown numThreshold;
        private DynamicBinarizationChangedEventHandler handler;

        public DynamicBinarizationSetup([In] DynamicBinarizationChangedEventHandler handler)
            : base("Dynamic Binarization Setup")
        {
            this.handler = handler;
            cmbWindowSize = AddChoice("Window Size", typeof(WindowSize), WindowSize.x7x7);
            // The threshold may be negative as well as positive, and it starts at 0.
            numThreshold = AddNumber("Threshold", -100000, 100000, 0, 2);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            handler((WindowSize)cmbWindowSize.SelectedItem, (double)numThreshold.Value);
        }
    }

    /// <summary>
    /// Rotation in degrees, zoom and shift in pixels.
    /// </summary>
    public class AffineTransformSetup : SetupForm
    {
        private NumericUpDown numRotationAngle;
        private NumericUpDown numZoomRatio;
        private NumericUpDown numShiftX;
        private NumericUpDown numShiftY;
        private AffineTransformChangedEventHandler handler;

        public AffineTransformSetup([In] AffineTransformChangedEventHandler handler)
            : base("Affine Transform Setup")
        {
            this.handler = handler;
            // Rotation is in degrees from -180 to 180, zoom runs from 0.1 to 10 with 1 leaving the
            // size unchanged, and the shifts run from -2048 to 2048 pixels.
            numRotationAngle = AddNumber("Rotation Angle [°]", -180, 180, 0, 1);
            numZoomRatio = AddNumber("Zoom Ratio", 0.1, 10, 1, 2);
            numShiftX = AddNumber("Shift X", -2048, 2048, 0, 1);
            numShiftY = AddNumber("Shift Y", -2048, 2048, 0, 1);
            AddButtons();
        }

        protected override void ValueChanged()
        {
            // The two shift boxes are combined into one PointD (x, y) for the handler.
            handler((double)numRotationAngle.Value, (double)numZoomRatio.Value,
                new PointD((double)numShiftX.Value, (double)numShiftY.Value));
        }
    }
}
