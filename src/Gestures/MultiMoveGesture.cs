/*
 * Recognises a move made with two or more touches and reports the centre and area of the box
 * around them. It remembers the frame of the latest touch down and touch up, and raises its event
 * on a move only once both are more than TouchOptions.DelayRecognizeFrameCount frames old, so
 * moves right after a finger lands or lifts are not reported. PhotoClassControl uses it to drive
 * its stretch.
 */
using PQ.Multitouch;
using System.Windows;

namespace MediaViewer.Gestures
{
    public sealed class MultiMoveGesture : DurativeGesture
    {
        private long lastDownFrame;
        private long lastUpFrame;
        private long delayFrame;

        public MultiMoveGesture()
            : base(TouchEvent.MultiMoveEvent)
        {
            // Starting far in the past keeps an absent touch up from holding back recognition.
            lastUpFrame = lastDownFrame = -10000;
        }

        public override void TouchDownHandler(TouchEventArgs e)
        {
            lastDownFrame = e.FrameID;
        }

        private double touchArea;
        private Point touchCenter;
        public override void TouchMoveHandler(TouchEventArgs e)
        {
            if (Manager.TouchIDs.Count >= 2 &&
                e.FrameID - lastDownFrame > TouchOptions.DelayRecognizeFrameCount &&
                e.FrameID - lastUpFrame > TouchOptions.DelayRecognizeFrameCount)
            {
                CalMultiTouchInfor();

                GestureEventArgs args = new GestureEventArgs(GestureEvent, touchCenter.X, touchCenter.Y, 0, 0, 0, touchArea);

                AppendTouchBlobInfor(args);
                RaiseStateEvent(args);
            }
        }
        public override void TouchUpHandler(TouchEventArgs e)
        {
            lastUpFrame = e.FrameID;
        }

        private void CalMultiTouchInfor()
        {
            // These starting values assume coordinates between 0 and 1000000.
            double minX = 1000000;
            double minY = 1000000;
            double maxX = 0;
            double maxY = 0;
            for (int i = 0; i < Manager.TouchIDs.Count; i++)
            {
                BlobInfo info = Manager.GetBlobInfo(Manager.TouchIDs[i]);
                if (info != null)
                {
                    // Each blob counts as a box around its centre, with half width and half height
                    // cut down to whole units: blobs at (100, 100) and (200, 150), both 20 square,
                    // give a box from 90 to 210 by 90 to 160, area 120 * 70 = 8400 and centre
                    // (150, 125).
                    int halfW = info.Width / 2;
                    int halfH = info.Height / 2;
                    if (minX > info.X - halfW) minX = info.X - halfW;
                    if (minY > info.Y - halfH) minY = info.Y - halfH;
                    if (maxX < info.X + halfW) maxX = info.X + halfW;
                    if (maxY < info.Y + halfH) maxY = info.Y + halfH;
                }
            }

            touchArea = (maxX - minX) * (maxY - minY);
            touchCenter = new Point();
            touchCenter.X = (maxX + minX) / 2;
            touchCenter.Y = (maxY + minY) / 2;
        }
    }
}
