/*
 * Adds glide to the surface drag, scale and rotate manipulator. While fingers move, each frame it
 * samples the shift of their averaged position. Once every finger is lifted it keeps translating
 * the element by that shift, shrinking it each frame. Touch handling itself still goes through the
 * base class, which runs after the sampling.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQMT.Util;


namespace MediaViewer.Gestures
{
    using PQ.Multitouch;

    public class PhysicsSurfaceDSRManipulator : SurfaceDSRManipulator
    {
        public override void TouchUpHandler(TouchEventArgs e)
        {


            if (this.Manager.TouchIDs.Count == 1)
            {
                // Zeroing the count makes the next frame with touches only record a center, so no
                // speed is measured across a gap in touches.
                this.lastTouchCount = 0;
            }
            base.TouchUpHandler(e);
        }

        /// <summary>
        /// Each gliding frame keeps 85% of the speed: a 10-pixel shift becomes 8.5, then 7.225,
        /// until DoubleUtil treats both parts as zero.
        /// </summary>
        double damping = 0.85;
        Vector speedVector = new Vector(0, 0);
        Point lastCenter = new Point(0, 0);
        Point center = new Point(0, 0);
        long lastTouchCount;
        protected override void OnFrame(long frameID)
        {
            if (Manager.TouchIDs.Count > 0)
            {
                if (isMovingCurrFrame)
                {
                    center.X = center.Y = 0;

                    for (int i = 0; i < this.Manager.TouchIDs.Count; i++)
                    {
                        int curID = this.Manager.TouchIDs[i];
                        BlobInfo currBlob = this.Manager.GetBlobInfo(curID);
                        center.X += currBlob.X;
                        center.Y += currBlob.Y;
                    }

                    center.X /= this.Manager.TouchIDs.Count;
                    center.Y /= this.Manager.TouchIDs.Count;

                    // Speed is taken only when the finger count matches the previous frame,
                    // because adding or removing a finger moves the averaged center without real
                    // motion.
                    if (lastTouchCount == this.Manager.TouchIDs.Count)
                    {
                        this.speedVector = Point.Subtract(center, lastCenter);
                    }

                    lastCenter = center;
                    this.lastTouchCount = this.Manager.TouchIDs.Count;
                }
                else
                {
                    this.speedVector.X = 0;
                    this.speedVector.Y = 0;
                }
            }
            else if (0 != frameID % 3)//疏于计算
            {
                if (DoubleUtil.AreClose(speedVector.X, 0f)
                && DoubleUtil.AreClose(speedVector.Y, 0f))
                {
                    return;
                }

                speedVector.X *= damping;
                speedVector.Y *= damping;

                // The shift is appended to the element's current render transform, keeping any
                // scale and rotation already applied.
                Matrix matrix = _uielmentObj.RenderTransform.Value;
                matrix.Translate(speedVector.X, speedVector.Y);

                _uielmentObj.RenderTransform = new MatrixTransform(matrix);
                return;
            }
            else
            {
                return;
            }

            base.OnFrame(frameID);
        }
    }
}
