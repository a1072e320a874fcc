/*
 * Edits an Environment3DMap's viewing parameters through a panel of WinForms controls: topology,
 * two rotation angles, eye Z, vertical FOV, near and far planes, and a threshold plane. Each user
 * edit is reported through OnViewPortChanged. ToMap copies the controls into the map, and ToView
 * copies the map into the controls. The onlyViewUpdate flag is the state the two directions share:
 * it is raised around programmatic writes so that ValueChanged handlers don't write those values
 * back into the map or raise the event. A timer repeats rotation steps while a direction button is
 * held, and a picture box draws a side view of the frustum from eye Z and FOV.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;

namespace Caldafen.Image
{
    /// <summary>
    ///ビューポートのコントロールコンテナ
    /// </summary>
    public class ViewPort : UserControl
    {
        /// <summary>
        /// Holds the starting value of onlyViewUpdate, used by the field initializer and again by
        /// the constructor.
        /// </summary>
        private abstract class PrivateDefault
        {
            public const bool onlyViewUpdate = false;
        }


        /// <summary>
        /// Static control settings shared by every ViewPort instance, each built from a range
        /// published by Environment3DMap or ImageDisplay3D plus two numbers. The constructor
        /// applies them to the matching controls with Set. numX is paired with yRotationRange and
        /// numY with xRotationRange. This matches ToMap, which stores numX in RotationAngleForYAxis
        /// and numY in RotationAngleForXAxis.
        /// </summary>
        private abstract class ViewFeature
        {
            public static readonly NumericUpDownFeature numX
                = new NumericUpDownFeature(
                    Environment3DMap.yRotationRange,
                    5,
                    0
                );

            public static readonly NumericUpDownFeature numY
                = new NumericUpDownFeature(
                    Environment3DMap.xRotationRange,
                    5,
                    0
                );

            public static readonly NumericUpDownFeature numEyeZ
                = new NumericUpDownFeature(
                    Environment3DMap.eyeZRange,
                    10,
                    0
                );

            public static readonly NumericUpDownFeature numFovAngle
                = new NumericUpDownFeature(
                    Environment3DMap.fovYRange,
                    0.1,
                    1
                );

            public static readonly NumericUpDownFeature numNearClippingPlane
                = new NumericUpDownFeature(
                    Environment3DMap.nearZRange,
                    1,
                    0
                );

            public static readonly NumericUpDownFeature numFarClippingPlane
                = new NumericUpDownFeature(
                    Environment3DMap.farZRange,
                    1,
                    0
                );

            /// <summary>
            /// The threshold plane is converted between the track bar and a double only through
            /// this feature's GetValue and SetValue, never by reading the track bar's Value
            /// directly.
            /// </summary>
            public static readonly TrackBarFeature trkThresholdPlane
                = new TrackBarFeature(
                    ImageDisplay3D.zRange,
                    0.01,
                    0.1
                );
        }

        private System.Windows.Forms.Button btnLeft;
        private System.Windows.Forms.Button btnReset;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.Button btnRight;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Label lblX;
        private System.Windows.Forms.NumericUpDown numX;
        private System.Windows.Forms.NumericUpDown numY;
        private System.Windows.Forms.Label lblY;
        private System.Windows.Forms.NumericUpDown numEyeZ;
        private System.Windows.Forms.Label lblEyeZ;
        private System.Windows.Forms.PictureBox picViewingFrustum;
        private System.Windows.Forms.NumericUpDown numFovAngle;
        private System.Windows.Forms.Label lblFovAngle;
        private System.Windows.Forms.NumericUpDown numNearClippingPlane;
        private System.Windows.Forms.NumericUpDown numFarClippingPlane;
        private System.Windows.Forms.Label lblNearClippingPlane;
        private System.Windows.Forms.Label lblFarClippingPlane;
        private System.Windows.Forms.GroupBox grpRotation;
        private System.Windows.Forms.Timer timRotation;
        private System.Windows.Forms.GroupBox grpViewingFrustum;
        private System.Windows.Forms.GroupBox grpTopology;
        private System.Windows.Forms.RadioButton rdoLine;
        private System.Windows.Forms.RadioButton rdoPolygon;
        private System.Windows.Forms.RadioButton rdoPoint;
        private System.Windows.Forms.TrackBar trkThresholdPlane;
        private System.Windows.Forms.ToolTip tipViewPort;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// While true, the ValueChanged handlers return early, so a value written by code is
        /// neither copied into the map nor reported. Every writer that sets it also clears it
        /// afterwards.
        /// </summary>
        bool onlyViewUpdate = PrivateDefault.onlyViewUpdate;

        /// <summary>
        /// The direction button currently held down; the timer tick compares it against the four
        /// buttons to decide which box to step.
        /// </summary>
        Button btnRotation;

        /// <summary>
        /// Never null after construction; the handlers and ToMap dereference it without checks.
        /// </summary>
        Environment3DMap environmentMap_;

        /// <summary>
        /// イメージ情報
        /// </summary>
        [ReadOnly(true)]
        [Browsable(false)]
        public Environment3DMap EnvironmentMap
        {
            get
            {
                return environmentMap_;
            }

            // Replaces the map and shows its values in the controls with the flag raised, so
            // loading a map does not raise OnViewPortChanged. The value must not be null, because
            // ToView reads it at once.
            set
            {
                if (DesignMode)
                    return;

                environmentMap_ = value;
                onlyViewUpdate = true;
                ToView();
                onlyViewUpdate = false;
            }
        }

        /// <summary>
        /// ビューポート変更イベント
        /// </summary>
        public event ViewPortChangedEventHandler OnViewPortChanged;

        /// <summary>
        /// Copies the delegate to a local before the null test, so the handler cannot become null
        /// between the test and the call. Nothing is raised in the designer or for a null map.
        /// </summary>
        public void raise_OnViewPortChanged(Environment3DMap environmentMap)
        {
            if (DesignMode)
                return;

            ViewPortChangedEventHandler handler = OnViewPortChanged;

            if (handler != null && environmentMap != null)
                handler(environmentMap);
        }

        private void ViewPort_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Stretches the track bar so its right margin equals its left one: with X at 10 and a
        /// control width of 515, the width becomes 515 − 20 = 495.
        /// </summary>
        private  void ViewPort_Layout(object sender, LayoutEventArgs e)
        {
            Point location = trkThresholdPlane.Location;
            int distance = location.X * 2;
            int width = Width - distance;
            trkThresholdPlane.Width = width;
        }

        /// <summary>
        /// Runs repeatedly while a direction button is held. Left and Right step numX up and down,
        /// and Up and Down step numY, by the box's own Increment. Limit is given the box's own
        /// Minimum and Maximum, the bounds NumericUpDown enforces on Value. For example, with the
        /// designer's −180..180 range, holding Left at 175 gives 180, and further ticks stay at
        /// 180. The flag mutes the box's ValueChanged, so each tick ends in exactly one ToMap and
        /// one event, even when the value did not move.
        /// </summary>
        private void timRotation_Tick(object sender, System.EventArgs e)
        {
            double xIncrement = (double)numX.Increment;
            double yIncrement = (double)numY.Increment;

            RangeD yRotationRange = new RangeD
                    (
                        (double)numX.Minimum,
                        (double)numX.Maximum
                    );

            RangeD xRotationRange = new RangeD
                    (
                        (double)numY.Minimum,
                        (double)numY.Maximum
                    );

            onlyViewUpdate = true;

            if (btnRotation == btnLeft)
            {
                double val = (double)numX.Value + xIncrement;

                val = yRotationRange.Limit(val);
                numX.Value = (decimal)val;
            }
            else if(btnRotation == btnRight)
            {
                double val = (double)numX.Value - xIncrement;

                val = yRotationRange.Limit(val);
                numX.Value = (decimal)val;
            }
            else if(btnRotation == btnUp)
            {
                double val = (double)numY.Value + yIncrement;

                val = xRotationRange.Limit(val);
                numY.Value = (decimal)val;
            }
            else if(btnRotation == btnDown)
            {
                double val = (double)numY.Value - yIncrement;

                val = xRotationRange.Limit(val);
                numY.Value = (decimal)val;
            }

            onlyViewUpdate = false;

            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// A click fires only on user action, and by then Checked is already updated, so ToMap
        /// reads the new topology. Setting Checked from ToView raises no Click.
        /// </summary>
        private void rdoPoint_Click(object sender, System.EventArgs e)
        {
            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        private void rdoLine_Click(object sender, System.EventArgs e)
        {
            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        private void rdoPolygon_Click(object sender, System.EventArgs e)
        {
            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Handles typing or spinning in numX; muted writes from ToView, the timer and reset are
        /// ignored here.
        /// </summary>
        private void numX_ValueChanged(object sender, System.EventArgs e)
        {
            if (onlyViewUpdate == true)
                return;

            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        private void numY_ValueChanged(object sender, System.EventArgs e)
        {
            if (onlyViewUpdate == true)
                return;

            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }
        
        /// <summary>
        /// Shared by all four direction buttons; the sender records which one the tick should step.
        /// MouseUp stops the timer but leaves btnRotation set until the next press.
        /// </summary>
        private void btnLeft_MouseDown(object sender, MouseEventArgs e)
        {
            btnRotation = (Button)sender;
            timRotation.Start();
        }

        private void btnLeft_MouseUp(object sender, MouseEventArgs e)
        {
            timRotation.Stop();
        }

        /// <summary>
        /// Both boxes are zeroed with the flag raised, so the two value changes produce a single
        /// ToMap and a single event rather than two.
        /// </summary>
        private void btnReset_Click(object sender, System.EventArgs e)
        {
            int initAngle = 0;
            onlyViewUpdate = true;

            numX.Value = initAngle;
            numY.Value = initAngle;
            onlyViewUpdate = false;
            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Invalidates the frustum before the flag test, so the drawing follows eye Z even on muted
        /// writes. After ToMap, SetClippingPlaneFromEyeAndFov is called on the map, and ToView then
        /// copies the map back into every box with the flag raised. This shows any values the map
        /// changed without re-entering these handlers.
        /// </summary>
        private void numEyeZ_ValueChanged(object sender, System.EventArgs e)
        {
            picViewingFrustum.Invalidate();

            if (onlyViewUpdate == true)
                return;

            ToMap();
            environmentMap_.SetClippingPlaneFromEyeAndFov();
            onlyViewUpdate = true;
            ToView();
            onlyViewUpdate = false;
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Same sequence as the eye Z handler: the redraw is always queued, and the map is updated,
        /// recomputed and read back into the controls under the flag before the event fires.
        /// </summary>
        private void numFovAngle_ValueChanged(object sender, System.EventArgs e)
        {
            picViewingFrustum.Invalidate();

            if (onlyViewUpdate == true)
                return;

            ToMap();
            environmentMap_.SetClippingPlaneFromEyeAndFov();
            onlyViewUpdate = true;
            ToView();
            onlyViewUpdate = false;
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Keeps near strictly below far by pulling near back to far minus near's increment. For
        /// example, with far at 1003 and an increment of 1, entering 1005 leaves near at 1002. The
        /// corrective write is muted, so this handler does not run twice.
        /// </summary>
        private void numNearClippingPlane_ValueChanged(object sender, EventArgs e)
        {
            picViewingFrustum.Invalidate();

            if (onlyViewUpdate == true)
                return;

            decimal max = numFarClippingPlane.Value;

            if (numNearClippingPlane.Value >= max)
            {
                onlyViewUpdate = true;
                decimal increment = numNearClippingPlane.Increment;
                decimal value = numFarClippingPlane.Value - increment;
                numNearClippingPlane.Value =  value;
                onlyViewUpdate = false;
            }

            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Mirror of the near handler: far is pushed to near plus far's increment whenever it is at
        /// or below near. With near at 998 and an increment of 1, entering 900 leaves far at 999.
        /// </summary>
        private void numFarClippingPlane_ValueChanged(object sender, EventArgs e)
        {
            picViewingFrustum.Invalidate();

            if (onlyViewUpdate == true)
                return;

            decimal min = numNearClippingPlane.Value;

            if (numFarClippingPlane.Value <= min)
            {
                onlyViewUpdate = true;
                decimal increment = numFarClippingPlane.Increment;
                decimal value = numNearClippingPlane.Value + increment;
                numFarClippingPlane.Value = value;
                onlyViewUpdate = false;
            }

            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Draws a side view in which the magenta vertical line at width − 10 is z = 0 and the
        /// dotted blue line is the eye axis at mid height. The two red lines run from the eye at x
        /// = 10 to the top and bottom edges at farXPos. The cotangent of half the FOV is added to
        /// eye Z. For example, an FOV of 0.1 gives a half angle of 0.05°, a cotangent of about 1146
        /// and, with eye Z at −1200, a point of about −54.
        /// </summary>
        private void picViewingFrustum_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Pen pen;
            int width = picViewingFrustum.Width;
            int height = picViewingFrustum.Height;
            int xPos = width - 10;
            Point pz0 = new Point(xPos, height);
            Point pz1 = new Point(xPos, 0);
            pen = new Pen(Color.Magenta);
            g.DrawLine(pen, pz1, pz0);
            int eyeY = picViewingFrustum.Height / 2;

            Pen penEyeLine = new Pen(Color.Blue);
            penEyeLine.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            Point ex1 = new Point(width, eyeY);
            Point ex0 = new Point(0, eyeY);
            g.DrawLine(penEyeLine, ex0, ex1);

            double dblEyeZ = (double)numEyeZ.Value;
            double dblFov = (double)numFovAngle.Value * 0.5;

            double radFov = General.ToRadian(dblFov);

            double cotHalfFov = 1.0 / Math.Tan(radFov);

            Range xFrustRange = new Range(10, xPos);
            // Range runs from eye Z down to 0, so eye Z lands on the left pixel 10 and 0 on xPos.
            // Eye Z is negative here (box range -2000..-10), which puts the mapped point for
            // cotHalfFov + eyeZ between the two ends when cotHalfFov is smaller than |eyeZ|.
            RangeD eyeZRange = new RangeD(dblEyeZ, 0.0);

            int farXPos = new DblToIntMap(eyeZRange, xFrustRange).ThickXToF(cotHalfFov + dblEyeZ);
            // The magenta pen is disposed before the variable is reused for the red pen; both pens
            // and the eye-line pen are released before returning.
            pen.Dispose();
            pen = new Pen(Color.Red);

            Point f0 = new Point(farXPos, 0);
            Point f1 = new Point(10, eyeY);

            g.DrawLine(pen, f1, f0);

            Point g0 = new Point(farXPos, height - 1);
            Point g1 = new Point(10, eyeY);

            g.DrawLine(pen, g1, g0);
            pen.Dispose();
            penEyeLine.Dispose();
        }

        private void trkThresholdPlane_ValueChanged(object sender, System.EventArgs e)
        {
            if (onlyViewUpdate == true)
                return;

            ToMap();
            raise_OnViewPortChanged(environmentMap_);
        }

        /// <summary>
        /// Reads every control into the map. The topology defaults to point and becomes line or
        /// triangle only when that radio is checked. The threshold is read through the track-bar
        /// feature rather than the raw TrackBar value.
        /// </summary>
        void ToMap()
        {
            PolygonType polygonType = PolygonType.point;

            if (rdoLine.Checked)
            {
                polygonType = PolygonType.line;
            }
            else
            {
                polygonType = rdoPolygon.Checked ?
                    PolygonType.triangle :
                    polygonType;
            }

            double yRotationAngle = (double)numY.Value;
            double xRotationAngle = (double)numX.Value;
            double eyeZ = (double)numEyeZ.Value;
            double fovY = (double)numFovAngle.Value;
            double nearZ = (double)numNearClippingPlane.Value;
            double farZ = (double)numFarClippingPlane.Value;
            double z = ViewFeature.trkThresholdPlane.GetValue(trkThresholdPlane);

            environmentMap_.Polygon = polygonType;
            environmentMap_.RotationAngleForXAxis = yRotationAngle;
            environmentMap_.RotationAngleForYAxis = xRotationAngle;
            environmentMap_.EyeZPos = eyeZ;
            environmentMap_.FovYAngle = fovY;
            environmentMap_.NearZPos = nearZ;
            environmentMap_.FarZPos = farZ;
            environmentMap_.ThresholdPlanePos = z;
        }

        /// <summary>
        /// Inverse of ToMap, using the same crossed mapping of the rotation boxes. Callers raise
        /// onlyViewUpdate first, because each Value assignment raises ValueChanged. A polygon type
        /// outside the three cases leaves the radios as they are. Each map value must fit its box's
        /// range, or NumericUpDown rejects the assignment.
        /// </summary>
        void ToView()
        {
            switch (environmentMap_.Polygon)
            {
                case PolygonType.point:
                    rdoPoint.Checked = true;
                    break;

                case PolygonType.line:
                    rdoLine.Checked = true;
                    break;

                case PolygonType.triangle:
                    rdoPolygon.Checked = true;
                    break;
            }

            decimal xRotation = (decimal)environmentMap_.RotationAngleForYAxis;
            decimal yRotation = (decimal)environmentMap_.RotationAngleForXAxis;
            decimal eyeZPos = (decimal)environmentMap_.EyeZPos;
            decimal fov = (decimal)environmentMap_.FovYAngle;
            decimal nearZPos = (decimal)environmentMap_.NearZPos;
            decimal farZPos = (decimal)environmentMap_.FarZPos;
            numX.Value = xRotation;
            numY.Value = yRotation;
            numEyeZ.Value = eyeZPos;
            numFovAngle.Value = fov;
            numNearClippingPlane.Value = nearZPos;
            numFarClippingPlane.Value = farZPos;

            ViewFeature.trkThresholdPlane.SetValue(trkThresholdPlane, environmentMap_.ThresholdPlanePos);
        }

        /// <summary>
        /// The map is created before InitializeComponent, so a handler that runs never finds it
        /// null. Feature settings and default values from a fresh Environment3DMap are then applied
        /// under the flag, and the threshold starts at the lower end of the track-bar feature's
        /// limits. If any step throws, the finally block disposes the half-built control before the
        /// exception propagates.
        /// </summary>
        public ViewPort()
        {
            bool constructed = false;
            try
            {
                onlyViewUpdate = PrivateDefault.onlyViewUpdate;
                btnRotation = null;
                environmentMap_ = new Environment3DMap();
                InitializeComponent();

                onlyViewUpdate = true;

                ViewFeature.numX.Set(numX);
                ViewFeature.numY.Set(numY);
                ViewFeature.numEyeZ.Set(numEyeZ);
                ViewFeature.numFovAngle.Set(numFovAngle);
                ViewFeature.numNearClippingPlane.Set(numNearClippingPlane);
                ViewFeature.numFarClippingPlane.Set(numFarClippingPlane);
                Environment3DMap map = new Environment3DMap();

                decimal xRotation = (decimal)map.RotationAngleForYAxis;
                decimal yRotation = (decimal)map.RotationAngleForXAxis;
                decimal eyeZPos = (decimal)map.EyeZPos;
                decimal fov = (decimal)map.FovYAngle;
                decimal nearClipping = (decimal)map.NearZPos;
                decimal farClipping = (decimal)map.FarZPos;
                numX.Value = xRotation;
                numY.Value = yRotation;
                numEyeZ.Value = eyeZPos;
                numFovAngle.Value = fov;
                numNearClippingPlane.Value = nearClipping;
                numFarClippingPlane.Value = farClipping;

                ViewFeature.trkThresholdPlane.Set(trkThresholdPlane);

                RangeD thColRange = ViewFeature.trkThresholdPlane.Limits;
                ViewFeature.trkThresholdPlane.SetValue(trkThresholdPlane, thColRange.Lower);

                onlyViewUpdate = false;
                
                constructed = true;
            }
            finally
            {
                if (!constructed)
                    base.Dispose(true);
            }
        }

        /// <summary>
        /// components owns the tooltip and the rotation timer, both created with it as their
        /// container, so disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the child controls and wires their events. The near and far boxes
        /// and their labels are created hidden, so in the UI the clipping planes change only
        /// through the eye Z and FOV handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewPort));
            this.btnLeft = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.lblX = new System.Windows.Forms.Label();
            this.numX = new System.Windows.Forms.NumericUpDown();
            this.numY = new System.Windows.Forms.NumericUpDown();
            this.lblY = new System.Windows.Forms.Label();
            this.numEyeZ = new System.Windows.Forms.NumericUpDown();
            this.lblEyeZ = new System.Windows.Forms.Label();
            this.picViewingFrustum = new System.Windows.Forms.PictureBox();
            this.numFovAngle = new System.Windows.Forms.NumericUpDown();
            this.lblFovAngle = new System.Windows.Forms.Label();
            this.numNearClippingPlane = new System.Windows.Forms.NumericUpDown();
            this.numFarClippingPlane = new System.Windows.Forms.NumericUpDown();
            this.lblNearClippingPlane = new System.Windows.Forms.Label();
            this.lblFarClippingPlane = new System.Windows.Forms.Label();
            this.grpRotation = new System.Windows.Forms.GroupBox();
            this.tipViewPort = new System.Windows.Forms.ToolTip(this.components);
            this.rdoPoint = new System.Windows.Forms.RadioButton();
            this.rdoPolygon = new System.Windows.Forms.RadioButton();
            this.rdoLine = new System.Windows.Forms.RadioButton();
            this.trkThresholdPlane = new System.Windows.Forms.TrackBar();
            this.timRotation = new System.Windows.Forms.Timer(this.components);
            this.grpViewingFrustum = new System.Windows.Forms.GroupBox();
            this.grpTopology = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.numX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEyeZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picViewingFrustum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFovAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNearClippingPlane)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFarClippingPlane)).BeginInit();
            this.grpRotation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkThresholdPlane)).BeginInit();
            this.grpViewingFrustum.SuspendLayout();
            this.grpTopology.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnLeft
            // 
            this.btnLeft.Image = ((System.Drawing.Image)(resources.GetObject("btnLeft.Image")));
            this.btnLeft.Location = new System.Drawing.Point(90, 43);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(23, 23);
            this.btnLeft.TabIndex = 4;
            this.tipViewPort.SetToolTip(this.btnLeft, "Rotate Left Direction");
            this.btnLeft.UseCompatibleTextRendering = true;
            this.btnLeft.UseVisualStyleBackColor = true;
            this.btnLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseDown);
            this.btnLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseUp);
            // 
            // btnReset
            // 
            this.btnReset.Location = new System.Drawing.Point(113, 43);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(23, 23);
            this.btnReset.TabIndex = 8;
            this.btnReset.Text = "R";
            this.tipViewPort.SetToolTip(this.btnReset, "Reset");
            this.btnReset.UseCompatibleTextRendering = true;
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // btnUp
            // 
            this.btnUp.Image = ((System.Drawing.Image)(resources.GetObject("btnUp.Image")));
            this.btnUp.Location = new System.Drawing.Point(113, 20);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(23, 23);
            this.btnUp.TabIndex = 6;
            this.tipViewPort.SetToolTip(this.btnUp, "Rotate Up Direction");
            this.btnUp.UseCompatibleTextRendering = true;
            this.btnUp.UseVisualStyleBackColor = true;
            this.btnUp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseDown);
            this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseUp);
            // 
            // btnRight
            // 
            this.btnRight.Image = ((System.Drawing.Image)(resources.GetObject("btnRight.Image")));
            this.btnRight.Location = new System.Drawing.Point(136, 43);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(23, 23);
            this.btnRight.TabIndex = 5;
            this.tipViewPort.SetToolTip(this.btnRight, "Rotate Right Direction");
            this.btnRight.UseCompatibleTextRendering = true;
            this.btnRight.UseVisualStyleBackColor = true;
            this.btnRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseDown);
            this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseUp);
            // 
            // btnDown
            // 
            this.btnDown.Image = ((System.Drawing.Image)(resources.GetObject("btnDown.Image")));
            this.btnDown.Location = new System.Drawing.Point(113, 66);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(23, 23);
            this.btnDown.TabIndex = 7;
            this.tipViewPort.SetToolTip(this.btnDown, "Rotate Down Direction");
            this.btnDown.UseCompatibleTextRendering = true;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseDown);
            this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnLeft_MouseUp);
            // 
            // lblX
            // 
            this.lblX.AutoSize = true;
            this.lblX.Location = new System.Drawing.Point(10, 27);
            this.lblX.Name = "lblX";
            this.lblX.Size = new System.Drawing.Size(14, 12);
            this.lblX.TabIndex = 0;
            this.lblX.Text = "X:";
            // 
            // numX
            // 
            this.numX.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numX.Location = new System.Drawing.Point(30, 25);
            this.numX.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.numX.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.numX.Name = "numX";
            this.numX.Size = new System.Drawing.Size(50, 19);
            this.numX.TabIndex = 1;
            this.tipViewPort.SetToolTip(this.numX, "Rotate X Direction(around Y Axis Center)[°]");
            this.numX.ValueChanged += new System.EventHandler(this.numX_ValueChanged);
            // 
            // numY
            // 
            this.numY.Increment = new decimal(new int[] { 5, 0, 0, 0 });
            this.numY.Location = new System.Drawing.Point(30, 45);
            this.numY.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.numY.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.numY.Name = "numY";
            this.numY.Size = new System.Drawing.Size(50, 19);
            this.numY.TabIndex = 3;
            this.tipViewPort.SetToolTip(this.numY, "Rotate Y Direction(around X Axis Center))[°]");
            this.numY.ValueChanged += new System.EventHandler(this.numY_ValueChanged);
            // 
            // lblY
            // 
            this.lblY.AutoSize = true;
            this.lblY.Location = new System.Drawing.Point(10, 47);
            this.lblY.Name = "lblY";
            this.lblY.Size = new System.Drawing.Size(14, 12);
            this.lblY.TabIndex = 2;
            this.lblY.Text = "Y:";
            // 
            // numEyeZ
            // 
            this.numEyeZ.Location = new System.Drawing.Point(50, 20);
            this.numEyeZ.Maximum = new decimal(new int[] { 10, 0, 0, -2147483648 });
            this.numEyeZ.Minimum = new decimal(new int[] { 2000, 0, 0, -2147483648 });
            this.numEyeZ.Name = "numEyeZ";
            this.numEyeZ.Size = new System.Drawing.Size(50, 19);
            this.numEyeZ.TabIndex = 2;
            this.tipViewPort.SetToolTip(this.numEyeZ, "Point of View(Z Position)");
            this.numEyeZ.Value = new decimal(new int[] { 1200, 0, 0, -2147483648 });
            this.numEyeZ.ValueChanged += new System.EventHandler(this.numEyeZ_ValueChanged);
            // 
            // lblEyeZ
            // 
            this.lblEyeZ.AutoSize = true;
            this.lblEyeZ.Location = new System.Drawing.Point(10, 22);
            this.lblEyeZ.Name = "lblEyeZ";
            this.lblEyeZ.Size = new System.Drawing.Size(37, 12);
            this.lblEyeZ.TabIndex = 1;
            this.lblEyeZ.Text = "Eye Z:";
            // 
            // picViewingFrustum
            // 
            this.picViewingFrustum.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.picViewingFrustum.Location = new System.Drawing.Point(110, 15);
            this.picViewingFrustum.Name = "picViewingFrustum";
            this.picViewingFrustum.Size = new System.Drawing.Size(120, 80);
            this.picViewingFrustum.TabIndex = 11;
            this.picViewingFrustum.TabStop = false;
            this.tipViewPort.SetToolTip(this.picViewingFrustum, "Viewing Frustum(Width=Eye Z, Height=1)");
            this.picViewingFrustum.Paint += new System.Windows.Forms.PaintEventHandler(this.picViewingFrustum_Paint);
            // 
            // numFovAngle
            // 
            this.numFovAngle.DecimalPlaces = 1;
            this.numFovAngle.Increment = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numFovAngle.Location = new System.Drawing.Point(50, 39);
            this.numFovAngle.Maximum = new decimal(new int[] { 5, 0, 0, 0 });
            this.numFovAngle.Minimum = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numFovAngle.Name = "numFovAngle";
            this.numFovAngle.Size = new System.Drawing.Size(50, 19);
            this.numFovAngle.TabIndex = 4;
            this.tipViewPort.SetToolTip(this.numFovAngle, "FOV Y Angle[°]");
            this.numFovAngle.Value = new decimal(new int[] { 1, 0, 0, 65536 });
            this.numFovAngle.ValueChanged += new System.EventHandler(this.numFovAngle_ValueChanged);
            // 
            // lblFovAngle
            // 
            this.lblFovAngle.AutoSize = true;
            this.lblFovAngle.Location = new System.Drawing.Point(10, 41);
            this.lblFovAngle.Name = "lblFovAngle";
            this.lblFovAngle.Size = new System.Drawing.Size(30, 12);
            this.lblFovAngle.TabIndex = 3;
            this.lblFovAngle.Text = "FOV:";
            // 
            // numNearClippingPlane
            // 
            this.numNearClippingPlane.Location = new System.Drawing.Point(50, 58);
            this.numNearClippingPlane.Maximum = new decimal(new int[] { 1998, 0, 0, 0 });
            this.numNearClippingPlane.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numNearClippingPlane.Name = "numNearClippingPlane";
            this.numNearClippingPlane.Size = new System.Drawing.Size(50, 19);
            this.numNearClippingPlane.TabIndex = 6;
            this.tipViewPort.SetToolTip(this.numNearClippingPlane, "Near Clippiping Plane(Z Position)");
            this.numNearClippingPlane.Value = new decimal(new int[] { 998, 0, 0, 0 });
            this.numNearClippingPlane.Visible = false;
            this.numNearClippingPlane.ValueChanged += new System.EventHandler(this.numNearClippingPlane_ValueChanged);
            // 
            // numFarClippingPlane
            // 
            this.numFarClippingPlane.Location = new System.Drawing.Point(50, 77);
            this.numFarClippingPlane.Maximum = new decimal(new int[] { 2003, 0, 0, 0 });
            this.numFarClippingPlane.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
            this.numFarClippingPlane.Name = "numFarClippingPlane";
            this.numFarClippingPlane.Size = new System.Drawing.Size(50, 19);
            this.numFarClippingPlane.TabIndex = 8;
            this.tipViewPort.SetToolTip(this.numFarClippingPlane, "Far Clipping Plane(Z Position)");
            this.numFarClippingPlane.Value = new decimal(new int[] { 1003, 0, 0, 0 });
            this.numFarClippingPlane.Visible = false;
            this.numFarClippingPlane.ValueChanged += new System.EventHandler(this.numFarClippingPlane_ValueChanged);
            // 
            // lblNearClippingPlane
            // 
            this.lblNearClippingPlane.AutoSize = true;
            this.lblNearClippingPlane.Location = new System.Drawing.Point(10, 60);
            this.lblNearClippingPlane.Name = "lblNearClippingPlane";
            this.lblNearClippingPlane.Size = new System.Drawing.Size(31, 12);
            this.lblNearClippingPlane.TabIndex = 5;
            this.lblNearClippingPlane.Text = "Near:";
            this.lblNearClippingPlane.Visible = false;
            // 
            // lblFarClippingPlane
            // 
            this.lblFarClippingPlane.AutoSize = true;
            this.lblFarClippingPlane.Location = new System.Drawing.Point(10, 79);
            this.lblFarClippingPlane.Name = "lblFarClippingPlane";
            this.lblFarClippingPlane.Size = new System.Drawing.Size(24, 12);
            this.lblFarClippingPlane.TabIndex = 7;
            this.lblFarClippingPlane.Text = "Far:";
            this.lblFarClippingPlane.Visible = false;
            // 
            // grpRotation
            // 
            this.grpRotation.Controls.Add(this.btnReset);
            this.grpRotation.Controls.Add(this.btnLeft);
            this.grpRotation.Controls.Add(this.btnUp);
            this.grpRotation.Controls.Add(this.btnRight);
            this.grpRotation.Controls.Add(this.btnDown);
            this.grpRotation.Controls.Add(this.numY);
            this.grpRotation.Controls.Add(this.lblX);
            this.grpRotation.Controls.Add(this.numX);
            this.grpRotation.Controls.Add(this.lblY);
            this.grpRotation.Location = new System.Drawing.Point(85, 5);
            this.grpRotation.Name = "grpRotation";
            this.grpRotation.Size = new System.Drawing.Size(170, 100);
            this.grpRotation.TabIndex = 1;
            this.grpRotation.TabStop = false;
            this.grpRotation.Text = "Rotation";
            // 
            // rdoPoint
            // 
            this.rdoPoint.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdoPoint.Checked = true;
            this.rdoPoint.Image = ((System.Drawing.Image)(resources.GetObject("rdoPoint.Image")));
            this.rdoPoint.Location = new System.Drawing.Point(22, 30);
            this.rdoPoint.Name = "rdoPoint";
            this.rdoPoint.Size = new System.Drawing.Size(23, 23);
            this.rdoPoint.TabIndex = 0;
            this.rdoPoint.TabStop = true;
            this.tipViewPort.SetToolTip(this.rdoPoint, "Point");
            this.rdoPoint.UseVisualStyleBackColor = true;
            this.rdoPoint.Click += new System.EventHandler(this.rdoPoint_Click);
            // 
            // rdoPolygon
            // 
            this.rdoPolygon.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdoPolygon.Image = ((System.Drawing.Image)(resources.GetObject("rdoPolygon.Image")));
            this.rdoPolygon.Location = new System.Drawing.Point(33, 53);
            this.rdoPolygon.Name = "rdoPolygon";
            this.rdoPolygon.Size = new System.Drawing.Size(23, 23);
            this.rdoPolygon.TabIndex = 2;
            this.tipViewPort.SetToolTip(this.rdoPolygon, "Polygon");
            this.rdoPolygon.UseVisualStyleBackColor = true;
            this.rdoPolygon.Click += new System.EventHandler(this.rdoPolygon_Click);
            // 
            // rdoLine
            // 
            this.rdoLine.Appearance = System.Windows.Forms.Appearance.Button;
            this.rdoLine.Image = ((System.Drawing.Image)(resources.GetObject("rdoLine.Image")));
            this.rdoLine.Location = new System.Drawing.Point(10, 53);
            this.rdoLine.Name = "rdoLine";
            this.rdoLine.Size = new System.Drawing.Size(23, 23);
            this.rdoLine.TabIndex = 1;
            this.tipViewPort.SetToolTip(this.rdoLine, "Line");
            this.rdoLine.UseVisualStyleBackColor = true;
            this.rdoLine.Click += new System.EventHandler(this.rdoLine_Click);
            // 
            // trkThresholdPlane
            // 
            this.trkThresholdPlane.AutoSize = false;
            this.trkThresholdPlane.Cursor = System.Windows.Forms.Cursors.Default;
            this.trkThresholdPlane.Location = new System.Drawing.Point(10, 110);
            this.trkThresholdPlane.Maximum = 1;
            this.trkThresholdPlane.Name = "trkThresholdPlane";
            this.trkThresholdPlane.Size = new System.Drawing.Size(495, 20);
            this.trkThresholdPlane.TabIndex = 3;
            this.trkThresholdPlane.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tipViewPort.SetToolTip(this.trkThresholdPlane, "Threshold Plane");
            this.trkThresholdPlane.Value = 1;
            this.trkThresholdPlane.ValueChanged += new System.EventHandler(this.trkThresholdPlane_ValueChanged);
            // 
            // timRotation
            // 
            this.timRotation.Tick += new System.EventHandler(this.timRotation_Tick);
            // 
            // grpViewingFrustum
            // 
            this.grpViewingFrustum.Controls.Add(this.picViewingFrustum);
            this.grpViewingFrustum.Controls.Add(this.numEyeZ);
            this.grpViewingFrustum.Controls.Add(this.lblFarClippingPlane);
            this.grpViewingFrustum.Controls.Add(this.lblEyeZ);
            this.grpViewingFrustum.Controls.Add(this.lblNearClippingPlane);
            this.grpViewingFrustum.Controls.Add(this.lblFovAngle);
            this.grpViewingFrustum.Controls.Add(this.numFarClippingPlane);
            this.grpViewingFrustum.Controls.Add(this.numFovAngle);
            this.grpViewingFrustum.Controls.Add(this.numNearClippingPlane);
            this.grpViewingFrustum.Location = new System.Drawing.Point(265, 5);
            this.grpViewingFrustum.Name = "grpViewingFrustum";
            this.grpViewingFrustum.Size = new System.Drawing.Size(240, 100);
            this.grpViewingFrustum.TabIndex = 2;
            this.grpViewingFrustum.TabStop = false;
            this.grpViewingFrustum.Text = "Viewing Frustum";
            // 
            // grpTopology
            // 
            this.grpTopology.Controls.Add(this.rdoLine);
            this.grpTopology.Controls.Add(this.rdoPolygon);
            this.grpTopology.Controls.Add(this.rdoPoint);
            this.grpTopology.Location = new System.Drawing.Point(10, 5);
            this.grpTopology.Name = "grpTopology";
            this.grpTopology.Size = new System.Drawing.Size(65, 100);
            this.grpTopology.TabIndex = 0;
            this.grpTopology.TabStop = false;
            this.grpTopology.Text = "Topology";
            // 
            // ViewPort
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.trkThresholdPlane);
            this.Controls.Add(this.grpTopology);
            this.Controls.Add(this.grpViewingFrustum);
            this.Controls.Add(this.grpRotation);
            this.Name = "ViewPort";
            this.Size = new System.Drawing.Size(515, 140);
            this.Load += new System.EventHandler(this.ViewPort_Load);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ViewPort_Layout);
            ((System.ComponentModel.ISupportInitialize)(this.numX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEyeZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picViewingFrustum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFovAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNearClippingPlane)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numFarClippingPlane)).EndInit();
            this.grpRotation.ResumeLayout(false);
            this.grpRotation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trkThresholdPlane)).EndInit();
            this.grpViewingFrustum.ResumeLayout(false);
            this.grpViewingFrustum.PerformLayout();
            this.grpTopology.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
