using System;
using Caldafen.Common;

namespace Caldafen.Image
{
    /// <summary>
    /// How the surface is drawn.
    /// </summary>
    public enum PolygonType
    {
        point,
        line,
        triangle,
    }

    public delegate void ViewPortChangedEventHandler(Environment3DMap environmentMap);

    /// <summary>
    /// The view parameters of the 3D display: topology, rotation, eye, FOV, clipping planes and the
    /// threshold plane.
    /// </summary>
    public class Environment3DMap
    {
        public static readonly RangeD yRotationRange = new RangeD(-180, 180);

        public static readonly RangeD xRotationRange = new RangeD(-180, 180);

        public static readonly RangeD eyeZRange = new RangeD(-2000, -10);

        public static readonly RangeD fovYRange = new RangeD(0.1, 5);

        public static readonly RangeD nearZRange = new RangeD(1, 1998);

        public static readonly RangeD farZRange = new RangeD(2, 2003);

        // Distances of the clipping planes in front of and behind the plane Z = 0, seen from the eye.
        const double nearGap = 2;

        const double farGap = 3;

        public Environment3DMap()
        {
            Polygon = PolygonType.point;
            EyeZPos = -1200;
            FovYAngle = 0.1;
            ThresholdPlanePos = ImageDisplay3D.zRange.Lower;
            SetClippingPlaneFromEyeAndFov();
        }

        public PolygonType Polygon { get; set; }

        public double RotationAngleForXAxis { get; set; }

        public double RotationAngleForYAxis { get; set; }

        public double EyeZPos { get; set; }

        public double FovYAngle { get; set; }

        public double NearZPos { get; set; }

        public double FarZPos { get; set; }

        public double ThresholdPlanePos { get; set; }

        /// <summary>
        /// Puts the clipping planes around the image plane Z = 0: near just before it and far just
        /// behind it, at the eye's distance. The image's height lies inside the FOV at any
        /// angle, so only the distance sets the planes.
        /// </summary>
        public void SetClippingPlaneFromEyeAndFov()
        {
            double distance = -EyeZPos;
            NearZPos = nearZRange.Limit(distance - nearGap);
            FarZPos = farZRange.Limit(distance + farGap);
        }
    }
}
