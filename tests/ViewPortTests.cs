/*
 * Tests the ViewPort control by setting its private boxes, track bar and timer through reflection
 * and calling its handlers. Each test then reads the Environment3DMap handed to OnViewPortChanged.
 * It also checks ColorMapBarConfig.Fix and the DblToIntMap mapping. Field and Call look members up
 * by name on the object's own type.
 */
using System.Reflection;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;
using Xunit;

namespace Caldafen.Tests
{
    public class ViewPortTests
    {
        /// <summary>
        /// Only instance non-public fields declared on that type are found. An unknown name gives
        /// null from GetField, and GetValue then throws.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        static void Call(object owner, string name, params object[] args)
        {
            // Arguments go to the handler in order, usually sender and EventArgs; a null sender or
            // args is passed as is.
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, args);
        }

        [Fact]
        public void RotationBoxThenResetRaisesTheAngles()
        {
            using (ViewPort viewPort = new ViewPort())
            {
                Environment3DMap raised = null;
                double rotationY = double.NaN;
                // rotationY starts as NaN, so if the event is never raised the equality check
                // fails.
                viewPort.OnViewPortChanged += map => { raised = map; rotationY = map.RotationAngleForYAxis; };

                Field<NumericUpDown>(viewPort, "numX").Value = 30;
                Assert.Equal(30, rotationY);
                // The event hands over the control's own map instance.
                Assert.Same(viewPort.EnvironmentMap, raised);

                Field<NumericUpDown>(viewPort, "numY").Value = -45;
                // The box named numY drives the rotation about the X axis.
                Assert.Equal(-45, raised.RotationAngleForXAxis);

                // Reset puts both angles back to 0 and raises the event again.
                Call(viewPort, "btnReset_Click", null, System.EventArgs.Empty);
                Assert.Equal(0, raised.RotationAngleForXAxis);
                Assert.Equal(0, raised.RotationAngleForYAxis);
            }
        }

        [Fact]
        public void HeldArrowStepsAndStopsAtTheLimit()
        {
            using (ViewPort viewPort = new ViewPort())
            {
                double rotationY = double.NaN;
                viewPort.OnViewPortChanged += map => rotationY = map.RotationAngleForYAxis;
                Field<NumericUpDown>(viewPort, "numX").Value = 175;

                Button left = Field<Button>(viewPort, "btnLeft");
                // Holding the left button through two timer ticks from 175 is expected to leave
                // the angle at the 180 limit, however far the steps would reach.
                Call(viewPort, "btnLeft_MouseDown", left, null);
                Call(viewPort, "timRotation_Tick", null, System.EventArgs.Empty);
                Call(viewPort, "timRotation_Tick", null, System.EventArgs.Empty);
                Call(viewPort, "btnLeft_MouseUp", left, null);

                Assert.Equal(180, rotationY);
            }
        }

        [Fact]
        public void EyeZRecomputesTheClippingPlanes()
        {
            using (ViewPort viewPort = new ViewPort())
            {
                Environment3DMap raised = null;
                viewPort.OnViewPortChanged += map => raised = map;

                Field<NumericUpDown>(viewPort, "numEyeZ").Value = -500;

                Assert.Equal(-500, raised.EyeZPos);
                // The near and far planes are expected to lie either side of 500, and both boxes
                // show the same values as the map.
                Assert.True(raised.NearZPos < 500 && 500 < raised.FarZPos);
                Assert.Equal((decimal)raised.NearZPos, Field<NumericUpDown>(viewPort, "numNearClippingPlane").Value);
                Assert.Equal((decimal)raised.FarZPos, Field<NumericUpDown>(viewPort, "numFarClippingPlane").Value);
            }
        }

        [Fact]
        public void ThresholdPlaneFollowsTheTrackBar()
        {
            using (ViewPort viewPort = new ViewPort())
            {
                Environment3DMap raised = null;
                viewPort.OnViewPortChanged += map => raised = map;
                // The threshold plane starts at the lower end of the display's z range.
                Assert.Equal(ImageDisplay3D.zRange.Lower, viewPort.EnvironmentMap.ThresholdPlanePos);

                Field<TrackBar>(viewPort, "trkThresholdPlane").Value = 25;

                // A track bar value of 25 gives 0.25, compared to 9 decimal places.
                Assert.Equal(0.25, raised.ThresholdPlanePos, 9);
            }
        }

        [Fact]
        public void ColorMapBarConfigFixPutsBackBadValues()
        {
            // Map type 99 and alpha 150 are out of range and are put back to gray and 100.
            ColorMapBarConfig config = new ColorMapBarConfig((ColorMapType)99, 150);
            config.Fix();
            Assert.Equal(ColorMapType.gray, config.ColorMap);
            Assert.Equal(100, config.Alpha);

            // A valid map with alpha 0 stays as given, so 0 is accepted.
            config = new ColorMapBarConfig(ColorMapType.BA, 0);
            config.Fix();
            Assert.Equal(ColorMapType.BA, config.ColorMap);
            Assert.Equal(0, config.Alpha);
        }

        [Fact]
        public void DblToIntMapMapsEndsAndLimits()
        {
            // Maps 0..1 onto 0..255.
            DblToIntMap map = new DblToIntMap(new RangeD(0, 1), new Range(0, 255));
            Assert.Equal(0, map.XToF(0));
            Assert.Equal(255, map.XToF(1));
            // The limited form clamps input outside 0..1 to the ends.
            Assert.Equal(255, map.XToFWithLimit(2));
            Assert.Equal(0, map.XToFWithLimit(-1));
            Assert.Equal(255, map.ThickXToF(1));
            // 0.5 gives 128, while 0.5 × 255 is 127.5.
            Assert.Equal(128, map.ThickXToF(0.5));
        }
    }
}
