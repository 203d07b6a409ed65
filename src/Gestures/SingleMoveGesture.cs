/*
 * Durative gesture that raises SingleMoveEvent as a state event, with the touch position and blob
 * information, on each move while exactly one touch is tracked.
 */
using System.Windows;

namespace MediaViewer.Gestures
{
    using global::PQ.Multitouch;

    public sealed class SingleMoveGesture : DurativeGesture
    {
        public SingleMoveGesture()
            : base(TouchEvent.SingleMoveEvent)
        {
        }

        public override void TouchMoveHandler(TouchEventArgs e)
        {
            if (this.Manager.TouchIDs.Count == 1)
            {
                var evt = new GestureEventArgs(this.GestureEvent, e.X, e.Y);
                this.AppendTouchBlobInfor(evt);
                this.RaiseStateEvent(evt);
            }
        }
    }
}
