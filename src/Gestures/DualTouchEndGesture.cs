/*
 * Raises DualTouchEndEvent on the gesture's target element when the touch manager reports three
 * touches on a touch down or two on a touch up.
 */
using System.Windows.Input;
using System.Windows;

namespace MediaViewer.Gestures
{
    using PQ.Multitouch;

    public class DualTouchEndGesture : EventGesture
    {
        public DualTouchEndGesture()
            : base(CustomGestureEvent.DualTouchEndEvent)
        {
        }

        private GestureEventArgs evt;

        public override void TouchDownHandler(TouchEventArgs e)
        {
            if (this.Manager.TouchIDs.Count == 3)
            {
               this.SendEvent();
            }
        }

        public override void TouchUpHandler(TouchEventArgs e)
        {
            if (this.Manager.TouchIDs.Count == 2)
            {
                this.SendEvent();
            }
        }

        private void SendEvent()
        {
            // The event carries zeros for its numeric arguments, so handlers learn only that it
            // fired; the field is cleared afterwards so the args object is not kept.
            this.evt = new GestureEventArgs(
                               GestureEvent,
                               0,
                               0,
                               0);

            this.Obj.RaiseEvent(this.evt);
            this.evt = null;
        }
    }
}
