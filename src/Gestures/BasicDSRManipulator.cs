/*
 * Turns one-finger and two-finger touches on a UIElement into drag, scale and rotate by rewriting
 * its RenderTransform matrix. TouchDownHandler binds the element and its Canvas parent and brings
 * the element to the front. The per-frame work happens in OnFrame, which drags on one touch and
 * scale-rotates on two. Each gesture has a Begin step that snapshots the current matrix and
 * offsets through InitMatrix, and later frames apply the change relative to that snapshot rather
 * than adding to it. Frame counters for the last second-finger-down, drag and zoom-rotate decide
 * when a gesture restarts and hold back jitter when the finger count changes.
 */
using System;
using System.Windows;
using PQ.Multitouch;
using System.Windows.Controls;
using System.Windows.Media;

namespace MediaViewer.Gestures 
{
    public class BasicDSRManipulator :BaseGesture
    {
        /// <summary>
        /// Converts radians to degrees, which Matrix.Rotate requires.
        /// </summary>
        internal const double RADIAN2DEGREEFACTOR = 180 / Math.PI;

        /// <summary>
        /// Two-finger distance, in screen units, at or below which OnScaleRotate ignores the frame.
        /// </summary>
        internal static double TouchMinGap = 60;
        /// <summary>
        /// Two degrees expressed in radians; smaller rotation changes with no scale change are
        /// skipped.
        /// </summary>
        internal static double rotateIntervalAngle = 2 * Math.PI / 180;


        bool _bPermitBringtoFront = true;

        bool _isDragable = true;
        bool _isRotatable = true;
        bool _isScaleable = true;

        /// <summary>
        /// These are size bounds on the element's rendered width and height, which InitMatrix turns
        /// into ratio limits.
        /// </summary>
        double _scaleMinSize = 240;
        double _scaleMaxSize = 4096;
        /// <summary>
        /// InitMatrix recomputes these ratio limits at each gesture start; until then, the value 1
        /// pins the scale.
        /// </summary>
        double _scaleMinRatio = 1;
        double _scaleMaxRatio = 1;
        /// <summary>
        /// Screen offset of the element's untransformed origin, taken from InitMatrix; it stays NaN
        /// until the first gesture begins.
        /// </summary>
        double startOffsetX = double.NaN;
        double startOffsetY = double.NaN;

        //Touch对象在此Frame上一次的右键落下的帧数
        protected long lastSecondDownFrame = -10000;
        //Touch对象在此Frame上一次的拖动帧数
        protected long lastDragFrame = -10000;
        //Touch对象在此Frame上一次的旋转和缩放的帧数
        protected long lastZoomRotateFrame = -10000;

        public bool CanDrag
        {
            get { return this._isDragable; }
            set { this._isDragable = value; }
        }

        public bool CanScale
        {
            get { return this._isScaleable; }
            set { this._isScaleable = value; }
        }

        public bool CanRotate
        {
            get { return this._isRotatable; }
            set { this._isRotatable = value; }
        }

        public double ScaleMinSize
        {
            get { return this._scaleMinSize; }
            set { this._scaleMinSize = value; }
        }

        public double ScaleMaxSize
        {
            get { return this._scaleMaxSize; }
            set { this._scaleMaxSize = value; }
        }

        public bool CanBringtoFront
        {
            get { return this._bPermitBringtoFront; }
            set { this._bPermitBringtoFront = value; }
        }

        internal Canvas CanvasParent
        {
            get { return this._canvasParent; }
        }

        public BasicDSRManipulator() : this(true, true, true) { }

        public BasicDSRManipulator(bool isDragable, bool isScaleable, bool isRotatable)
        {
            this.CanDrag = isDragable;
            this.CanScale = isScaleable;
            this.CanRotate = isRotatable;
        }


        private Canvas _canvasParent;
        /// <summary>
        /// Bound from base.Obj on the first touch-down and reused after that.
        /// </summary>
        protected UIElement _uielmentObj;
        /// <summary>
        /// Snapshot of RenderTransform taken at gesture start; each update works on a copy of it.
        /// </summary>
        protected Matrix startMatrix;
        private double _startMatrixAngle;
        private double currRotateAngle;

        private Point _localCenter; //表面上的缩放、旋转中心，局部坐标系
        private Point _rotateCenter;//表面上的缩放、旋转中心，屏幕坐标系

        //Drag
        protected Point _startPt0;

        //Scale Rotate
        //Measure Scale（DistanceBetween(currPt0,currPt1) / _startScaleDist）
        private double _startScaleDist;
        //Included in MatrixMeasure
        private double _startScaleRatio;
        //Measure Rotate
        private double _startAngle;



        public override void TouchDownHandler(TouchEventArgs e)
        {
            // The target is resolved once, and a target that isn't a UIElement throws on every
            // touch-down.
            if (_uielmentObj == null)
            {
                _uielmentObj = base.Obj as UIElement;
            }

            if (_uielmentObj != null)
            {
                // Putting the origin at (0,0) makes the rendered transform match the matrix math,
                // which measures offsets from the top-left corner.
                _uielmentObj.RenderTransformOrigin = new Point(0, 0);
            }
            else
            {
                throw new Exception(base.GetType().ToString() + " can only be applied to UIElement.");
            }

            // On one touch the Canvas parent is looked up. On two, the frame of the second
            // touch-down is recorded so that OnFrame can wait before scale-rotating.
            switch (base.Manager.TouchIDs.Count)
            {
                case 1:
                    CheckCanvasParent();
                    break;
                case 2:
                    //Second Finger Down , record frame
                    lastSecondDownFrame = (e as BaseTouchEventArgs).FrameID;
                    break;
            }

            BringToFront();
        }

        protected bool isMovingCurrFrame = false;
        public override void TouchMoveHandler(TouchEventArgs e)
        {
            // Set on any move; PhysicsDSRManipulator.OnFrame reads it.
            this.isMovingCurrFrame = true;
            base.TouchMoveHandler(e);
        }

        private void CheckCanvasParent()
        {
            var fe = base.Obj as FrameworkElement;
            if (fe != null)
            {
                // Stays null when the parent isn't a Canvas, which makes OnFrame and BringToFront
                // do nothing.
                _canvasParent = fe.Parent as Canvas;
            }
            return;
        }

        protected virtual void BringToFront()
        {
            if (this.CanBringtoFront)
            {
                if (_canvasParent != null)
                {
                    // Removing the element and adding it back moves it to the end of Children, so
                    // it draws above its siblings.
                    _canvasParent.Children.Remove(_uielmentObj);
                    _canvasParent.Children.Add(_uielmentObj);
                }
            }
        }


        protected override void OnFrame(long frameID)
        {
            if (_canvasParent == null)
                return;

            if (base.Manager.TouchIDs.Count == 0)
                return;

            //Dynamic move & scale & rotate
            switch (base.Manager.TouchIDs.Count)
            {
                case 1:
                    {
                        // Dragging is held off for 4 frames after the last two-finger frame, so
                        // lifting one finger doesn't make the element jump. For example, if the
                        // last zoom was at frame 100, dragging resumes at frame 105.
                        if (IsTooClose(frameID, this.lastZoomRotateFrame, 4))
                            return;

                        var e0 = base.Manager.GetBlobInfo(base.Manager.TouchIDs[0]);
                        // A gap of more than one frame since the last drag starts a new drag. For
                        // example, if the last drag was at frame 50, frame 52 begins again with a
                        // fresh snapshot while frame 51 continues the old drag.
                        if (this.lastDragFrame < frameID - 1)
                        {
                            OnDragMoveBegin(new Point(e0.X, e0.Y));
                        }
                        else
                        {
                            OnDragMove(new Point(e0.X, e0.Y));
                        }

                        //record drag frame
                        this.lastDragFrame = frameID;
                    }
                    break;
                case 2:
                    {
                        var e0 = base.Manager.GetBlobInfo(base.Manager.TouchIDs[0]);
                        var e1 = base.Manager.GetBlobInfo(base.Manager.TouchIDs[1]);

                        // Nothing is done while both fingers are still.
                        if (!e0.IsMoving && !e1.IsMoving)
                            return;

                        // Waits until more than 2 frames have passed since the second finger
                        // landed.
                        if (IsTooClose(frameID, this.lastSecondDownFrame, 2))
                            return;

                        // Restarts follow the same rule as dragging. A continuing frame is applied
                        // only when the previous zoom frame number is even, so on consecutive
                        // frames every other one updates the transform.
                        if (this.lastZoomRotateFrame < frameID - 1)
                        {
                            OnScaleRotateBegin(e0.Center, e1.Center);
                        }
                        else if (this.lastZoomRotateFrame % 2 == 0)
                        {
                            OnScaleRotate(e0.Center, e1.Center);
                        }

                        //record scale-rotate frame
                        this.lastZoomRotateFrame = frameID;
                    }
                    break;
                default:
                    return;
            }
        }




        protected virtual void OnDragMoveBegin(Point pt)
        {
            this._startPt0 = pt;
            InitMatrix(this._uielmentObj);
        }

        protected virtual void OnDragMove(Point pt)
        {
            if (this._isDragable)
            {
                Matrix m = startMatrix;
                // The translation is the finger's total displacement since OnDragMoveBegin, added
                // to the snapshot. For example, a start of (100,100) and a current point of
                // (130,90) shift the element by (30,-10).
                m.Translate((pt.X - _startPt0.X), (pt.Y - _startPt0.Y));
                _uielmentObj.RenderTransform = new MatrixTransform(m);
            }
        }


        protected void OnScaleRotateBegin(Point pt0, Point pt1)
        {
            // Baseline distance between the fingers, which later ratios are divided by.
            _startScaleDist = Point.Subtract(pt0, pt1).Length;

            _rotateCenter = new Point((pt0.X + pt1.X) / 2, (pt0.Y + pt1.Y) / 2);
            // The midpoint is converted to the element's local coordinates so that the same local
            // point can be kept under the fingers as they move.
            _localCenter = _uielmentObj.PointFromScreen(_rotateCenter);

            // Baseline angle of the line from finger 0 to finger 1.
            _startAngle = Math.Atan2((pt1.Y - pt0.Y), (pt1.X - pt0.X));
            InitMatrix(this._uielmentObj);
            currRotateAngle = this._startMatrixAngle;
        }


        protected void OnScaleRotate(Point pt0, Point pt1)
        {
            UIElement elm = (UIElement)base.Obj;
            Matrix m = this.startMatrix;
            double len0 = _startScaleDist;
            double len1 = Point.Subtract(pt0, pt1).Length;
            double ratio = 1;
            double angle = 0;

            // Frames where the fingers are 60 units apart or closer leave the transform unchanged.
            if (len1 > TouchMinGap)
            {
                // The ratio is measured against the gesture start and clamped to the limits from
                // InitMatrix. For example, fingers that started 200 apart and are now 300 apart
                // give 1.5.
                ratio = len1 / len0;
                if (ratio > this._scaleMaxRatio)
                    ratio = this._scaleMaxRatio;

                if (ratio < this._scaleMinRatio)
                    ratio = this._scaleMinRatio;

                double rotateAngle = Math.Atan2((pt1.Y - pt0.Y), (pt1.X - pt0.X));
                angle = rotateAngle - this._startAngle;

                // Skips the frame when rotation has moved less than rotateIntervalAngle since the
                // last applied frame and the scale is effectively 1.
                if (Math.Abs(this._startMatrixAngle + angle - this.currRotateAngle) < rotateIntervalAngle && AreClose(ratio, 1))
                    return;

                this._rotateCenter = new Point((pt0.X + pt1.X) / 2, (pt0.Y + pt1.Y) / 2);

                // The translation is removed so that rotate and scale act about the origin; the
                // position is added back below.
                m.Translate(-this.startMatrix.OffsetX, -this.startMatrix.OffsetY);

                if (this.CanRotate)
                    m.Rotate(angle * RADIAN2DEGREEFACTOR);

                if (this.CanScale)
                    m.Scale(ratio, ratio);

                // Solves for the translation that maps _localCenter onto the current midpoint:
                // screen = local·M + offset, so offset = center − local·M.
                double toX = this._rotateCenter.X - this._localCenter.X * m.M11 - this._localCenter.Y * m.M21;
                double toY = this._rotateCenter.Y - this._localCenter.X * m.M12 - this._localCenter.Y * m.M22;
                // startOffset is the part of the element's screen position that its own
                // RenderTransform doesn't contribute, so subtracting it turns a screen offset into
                // a RenderTransform offset.
                m.Translate(toX - this.startOffsetX, toY - this.startOffsetY);

                this.currRotateAngle = this._startMatrixAngle + angle;
                elm.RenderTransform = new MatrixTransform(m);
            }
        }


        /// <summary>
        /// Returns true while curFrame is no more than frameThreshold frames after actionFrame; for
        /// example, (104,100,4) gives true and (105,100,4) gives false.
        /// </summary>
        protected bool IsTooClose(long curFrame, long actionFrame, long frameThreshold)
        {
            return curFrame - actionFrame <= frameThreshold;
        }


        // =========================矩阵运算工具======================


        internal static double CalMatrixAngle(ref Matrix m)
        {
            //  *
            // [* *]
            //  *

            return Math.Atan(m.M12 / m.M11);
        }
        /// <summary>
        /// Recovers the uniform scale from M11 = s·cos(angle), taking the absolute value so the
        /// result is positive.
        /// </summary>
        internal static double CalMatrixScaleX(ref Matrix m, double radian)
        {
            //  *
            // [* *]
            //  *
            return Math.Abs(m.M11 / Math.Cos(radian));
        }



        private const double Epsilon = 0.00000153;
        /// <summary>
        /// The exact-equality check comes first because equal infinities subtract to NaN, which
        /// would fail the range test.
        /// </summary>
        internal static bool AreClose(double value1, double value2)
        {
            if (value1 == value2)
            {
                return true;
            }
            double num = value1 - value2;
            return ((num < Epsilon) && (num > -Epsilon));
        }


        // =================测试矩阵=====================

        private void InitMatrix(UIElement obj)
        {
            //RotateMatrix
            this.startMatrix = obj.RenderTransform.Value;

            //RotateAngle
            this._startMatrixAngle = CalMatrixAngle(ref startMatrix);

            //ScaleRatio
            this._startScaleRatio = CalMatrixScaleX(ref startMatrix, _startMatrixAngle);

            //ScaleMinandMax
            double itemWidth = obj.RenderSize.Width * this._startScaleRatio;
            double itemHeight = obj.RenderSize.Height * this._startScaleRatio;
            // The per-axis limits keep the rendered size between ScaleMinSize and ScaleMaxSize.
            // For example, a width of 480 gives 240/480 = 0.5 and 4096/480 ≈ 8.53.
            double maxratioWidth = this._scaleMaxSize / itemWidth;
            double minratioWidth = this._scaleMinSize / itemWidth;
            double maxratioHeight = this._scaleMaxSize / itemHeight;
            double minratioHeight = this._scaleMinSize / itemHeight;
            // A zero rendered size divides to infinity, so fixed limits of 0.25 and 4 replace the
            // infinite values.
            if (double.IsInfinity(minratioHeight))
                minratioHeight = 0.25;
            if (double.IsInfinity(maxratioHeight))
                maxratioHeight = 4;
            if (double.IsInfinity(minratioWidth))
                minratioWidth = 0.25;
            if (double.IsInfinity(maxratioWidth))
                maxratioWidth = 4;
            // Taking the larger minimum and the smaller maximum keeps both axes within bounds at
            // once.
            this._scaleMinRatio = (minratioWidth > minratioHeight) ? minratioWidth : minratioHeight;
            this._scaleMaxRatio = (maxratioWidth > maxratioHeight) ? maxratioHeight : maxratioWidth;

            // The screen position of the local origin, minus the element's own transform offset,
            // leaves the offset contributed by its parents; OnScaleRotate uses this.
            Point pt = _uielmentObj.PointToScreen(new Point(0, 0));
            startOffsetX = pt.X - _uielmentObj.RenderTransform.Value.OffsetX;
            startOffsetY = pt.Y - _uielmentObj.RenderTransform.Value.OffsetY;
        }
    }
}
