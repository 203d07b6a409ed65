/*
 * Moves, scales and rotates a rendered element from touch input sampled once per frame.
 * TouchDownHandler records when the first finger landed and decides whether that finger should
 * rotate the element while dragging. OnFrame then handles one finger by drag or drag-rotate and
 * two by pinch scale-rotate, and ignores three or more. The frame numbers in lastDragFrame,
 * lastZoomRotateFrame and lastFirstDownFrame tell OnFrame whether a gesture is starting or
 * continuing. They also keep one-finger and two-finger handling apart for a few frames after the
 * finger count changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQMT.Util;


namespace MediaViewer.Gestures
{
    using PQ.Multitouch;

    public class SurfaceDSRManipulator : BasicDSRManipulator
    {
        public override void TouchDownHandler(TouchEventArgs e)
        {
            base.TouchDownHandler(e);

            // Every touch down clears drag-rotate; only a first finger can turn it back on.
            isDragRotateValid = false;
            if (Manager.TouchIDs.Count == 1)
            {
                UIElement element = _uielmentObj;
                lastFirstDownFrame = e.FrameID;
                dragTotalAngle = 0;

                Size element_size = element.RenderSize;

                // An element with no rendered size has no center to measure from, so drag-rotate
                // stays off.
                if (element_size.Width > 0 && element_size.Height > 0)
                {
                    centerOnScreenPt = element.PointToScreen(
                                                                new Point(element.RenderSize.Width / 2.0,
                                                                        element.RenderSize.Height / 2.0)
                                                            );
                    dragCenterDist = Point.Subtract(centerOnScreenPt, new Point(e.X, e.Y)).Length;
                    // Drag-rotate needs the finger to land more than twice TouchMinGap from the
                    // center; close to the center a small drag changes the angle sharply.
                    if (dragCenterDist > BasicDSRManipulator.TouchMinGap * 2)
                    {
                        isDragRotateValid = true;
                    }
                }
            }
        }

        /// <summary>
        /// Starts at -10000, far below early frame IDs, until a first touch down records a real
        /// frame.
        /// </summary>
        long lastFirstDownFrame = -10000;

        double dragCenterDist;
        Point centerOnScreenPt;
        bool isDragRotateValid;
        Point lastDragPoint;
        double dragTotalAngle;

        protected override void OnFrame(long frameID)
        {
            if (!isMovingCurrFrame)
            {
                return;
            }

            if (null == this.CanvasParent)
            {
                return;
            }

            if (0 == this.Manager.TouchIDs.Count)
            {
                return;
            }

            UIElement element = this._uielmentObj;

            switch (this.Manager.TouchIDs.Count)
            {
                case 1:
                    {
                        // Single-finger handling waits while IsTooClose, with a span of 4, puts
                        // this frame near the last two-finger frame, so lifting one finger of a
                        // pinch does not jump straight into a drag.
                        if (IsTooClose(frameID, this.lastZoomRotateFrame, 4))
                        {
                            return;
                        }

                        BlobInfo blob = this.Manager.GetBlobInfo(this.Manager.TouchIDs[0]);

                        // Right after the first touch only the starting point is stored, so the
                        // first rotate step measures from a real position.
                        if (IsTooClose(frameID, this.lastFirstDownFrame, 1))
                        {
                            this.lastDragPoint = blob.Center;
                            return;
                        }

                        if (!blob.IsMoving)
                        {
                            return;
                        }

                        if (this.isDragRotateValid)
                        {
                            // A gap since the last drag frame means the drag is starting: the
                            // center is measured again, and the finger and center become the
                            // reference pair for OnScaleRotateBegin.
                            if (this.lastDragFrame < frameID - 1L)
                            {
                                centerOnScreenPt = element.PointToScreen(
                                                                new Point(element.RenderSize.Width / 2.0,
                                                                        element.RenderSize.Height / 2.0)
                                                            );
                                this.OnScaleRotateBegin(new Point(blob.X, blob.Y), centerOnScreenPt);
                            }
                            else
                            {

                                Vector dragDist = Point.Subtract(blob.Center, this.lastDragPoint);
                                Point currentMarkPt = Point.Add(centerOnScreenPt, dragDist);

                                Vector toCenter = Point.Subtract(blob.Center, this.centerOnScreenPt);
                                // AngleBetween gives the signed angle in degrees from the
                                // center-to-finger direction to the drag. Dividing by 100 damps
                                // it, so a drag at right angles turns 0.9 degrees per frame.
                                double deltaRotate = Vector.AngleBetween(toCenter, dragDist);

                                deltaRotate = deltaRotate / 100;

                                dragTotalAngle += deltaRotate;

                                Matrix tempMatrix = new Matrix();
                                tempMatrix.Rotate(this.dragTotalAngle);

                                // The center-to-finger vector is rotated by the accumulated angle
                                // and rescaled to the landing distance. This places a mark point
                                // at that fixed distance from the finger, and finger and mark are
                                // passed as the pair for OnScaleRotate.
                                toCenter = Vector.Multiply(toCenter, tempMatrix);

                                toCenter.Normalize();
                                toCenter.X *= dragCenterDist;
                                toCenter.Y *= dragCenterDist;

                                currentMarkPt = Point.Subtract(blob.Center, toCenter);
                                this.OnScaleRotate(blob.Center, currentMarkPt);

                                // Reading the center again keeps the next frame's angle relative
                                // to where the element now sits.
                                this.centerOnScreenPt = element.PointToScreen(
                                                                new Point(element.RenderSize.Width / 2.0,
                                                                        element.RenderSize.Height / 2.0)
                                                            );
                            }

                            this.lastDragPoint = blob.Center;
                        }
                        else
                        {
                            // Without drag-rotate, the same frame-gap test chooses between
                            // starting and continuing a plain drag.
                            if (this.lastDragFrame < frameID - 1L)
                            {
                                this.OnDragMoveBegin(new Point(blob.X, blob.Y));
                            }
                            else
                            {
                                this.OnDragMove(new Point(blob.X, blob.Y));
                            }
                        }


                        this.lastDragFrame = frameID;
                        break;
                    }
                case 2:
                    {
                        BlobInfo pointOne = this.Manager.GetBlobInfo(this.Manager.TouchIDs[0]);
                        BlobInfo pointTwo = this.Manager.GetBlobInfo(this.Manager.TouchIDs[1]);

                        if (!pointOne.IsMoving && !pointTwo.IsMoving)
                        {
                            return;
                        }

                        //fix report two touch at same time
                        if (IsTooClose(frameID, this.lastSecondDownFrame, 2))
                        {
                            return;
                        }

                        // A pinch starts when the previous frame was not a two-finger frame; after
                        // that it is applied only on even frames.
                        if (this.lastZoomRotateFrame < frameID - 1L)
                        {
                            this.OnScaleRotateBegin(pointOne.Center, pointTwo.Center);
                        }
                        else if (0 == frameID % 2)
                        {
                            this.OnScaleRotate(pointOne.Center, pointTwo.Center);
                        }

                        // Updated on odd frames too, so a skipped update does not make the next
                        // frame restart the pinch.
                        this.lastZoomRotateFrame = frameID;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            // Cleared after a handled frame, so later frames act only once new movement sets it
            // again.
            this.isMovingCurrFrame = false;
        }
    }
}
