/*
 * Adds inertia and a touch-origin filter to BasicDSRManipulator. While touches move,
 * PhysicsDSRManipulator tracks their average position and derives a per-frame velocity from it.
 * Once every finger lifts, it keeps sliding the element by that velocity, damped each time, until
 * the velocity is near zero. PhotoClassDSRManipulator runs this whole per-frame pipeline only when
 * its touch-down check finds no touch that started inside the control's LastChild.
 */
using System;
using System.Windows;
using System.Windows.Media;
using MediaViewer.Controls.View;
using PQMT.Util;

namespace MediaViewer.Gestures 
{
    public class PhysicsDSRManipulator : BasicDSRManipulator
    {
        /// <summary>
        /// Velocity multiplier for each coasting frame; for example, a speed of 10 becomes 8.5 and
        /// then about 7.2.
        /// </summary>
        double damping = 0.85;
        Vector speedVector = new Vector(0,0);
        Point lastCenter = new Point(0,0);
        Point center = new Point(0,0);
        long lastTouchCount = 0;

        public override void TouchUpHandler(PQ.Multitouch.TouchEventArgs e)
        {
            // The last finger is lifting, so the count is reset, and the next gesture's first
            // frame won't compute a velocity against a stale centre.
            if (this.Manager.TouchIDs.Count == 1)
            {
                lastTouchCount = 0;
            }
            base.TouchUpHandler(e);
        }

        protected override void OnFrame(long frameID)
        {
            if (this.Manager.TouchIDs.Count > 0)
            {
                if (this.isMovingCurrFrame)
                {
                    this.center.X = 0;
                    this.center.Y = 0;
                    for (int i = 0; i < this.Manager.TouchIDs.Count; i++)
                    {
                        int id = this.Manager.TouchIDs[i];
                        PQ.Multitouch.BlobInfo info = this.Manager.GetBlobInfo(id);
                        this.center.X += info.X;
                        this.center.Y += info.Y;
                    }
                    this.center.X /= this.Manager.TouchIDs.Count;
                    this.center.Y /= this.Manager.TouchIDs.Count;

                    // Velocity is taken only when the finger count is unchanged, so adding or
                    // removing a finger doesn't register as a sudden jump.
                    if (lastTouchCount == this.Manager.TouchIDs.Count)
                    {
                        speedVector = Point.Subtract(center, this.lastCenter);
                    }
                    lastCenter = center;
                    lastTouchCount = Manager.TouchIDs.Count;
                }
                else
                {
                    speedVector.X = 0;
                    speedVector.Y = 0;
                }
            }
            else
            {
                // With no touches the element coasts, updating on two of every three frames.
                if (frameID % 3 != 0)
                {
                    // Coasting stops once both components are near zero by DoubleUtil.AreClose.
                    if (DoubleUtil.AreClose(speedVector.X, 0) && DoubleUtil.AreClose(speedVector.Y, 0))
                    {
                        return;
                    }

                    speedVector.X *= this.damping;
                    speedVector.Y *= this.damping;

                    Matrix currentMatrix = this._uielmentObj.RenderTransform.Value;
                    currentMatrix.Translate(speedVector.X, speedVector.Y);
                    _uielmentObj.RenderTransform = new MatrixTransform(currentMatrix);
                }
                return;
            }
            // Reached only while touches are down; the base class handles drag and scale-rotate.
            base.OnFrame(frameID);
        }
    }

    public class PhotoClassDSRManipulator : PhysicsDSRManipulator
    {
        bool isValid = false;
        public override void TouchDownHandler(PQ.Multitouch.TouchEventArgs e)
        {
            // The check is re-evaluated on every touch-down, including when an extra finger lands.
            this.isValid = false;
            this.isValid = this.CheckDSRValid();
            base.TouchDownHandler(e);
        }

        private bool CheckDSRValid()
        {
            PhotoClassControl obj = this.Obj as PhotoClassControl;
            for (int i = 0; i < this.Manager.TouchIDs.Count; i++)
            {
                // Any current touch whose DownObj lies within LastChild disables manipulation. Obj
                // must be a PhotoClassControl, otherwise obj.LastChild throws.
                if (LayoutUtil.IsAncestor(obj.LastChild, this.Manager.GetBlobInfo(this.Manager.TouchIDs[i]).DownObj as DependencyObject))
                {
                    return false;
                }
            }
            return true;
        }

        protected override void OnFrame(long frameID)
        {
            // When the check fails, the whole frame is skipped, inertia included.
            if (this.isValid)
            {
                base.OnFrame(frameID);
            }
        }
    }
}
