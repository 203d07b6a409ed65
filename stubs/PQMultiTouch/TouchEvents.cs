// Stand-in for the multitouch SDK's touch and gesture events, written from the program's calls.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PQ.Multitouch
{
    public delegate void TouchHandler(object sender, TouchEventArgs e);
    public delegate void GestureHandler(object sender, GestureEventArgs e);
    public delegate void DragHandler(object sender, DragMoveEventArgs e);
    public delegate void FlickHandler(object sender, GestureEventArgs e);

    public enum GestureState
    {
        Start,
        Raise,
        Cancel
    }

    /// <summary>
    /// Touch events bubble from the element under the finger; gesture events go straight to the
    /// element the gesture is enabled on.
    /// </summary>
    public static class TouchEvent
    {
        public static readonly RoutedEvent TouchDownEvent = RegisterTouchEvent("TouchDown");
        public static readonly RoutedEvent TouchMoveEvent = RegisterTouchEvent("TouchMove");
        public static readonly RoutedEvent TouchEnterEvent = RegisterTouchEvent("TouchEnter");
        public static readonly RoutedEvent SingleMoveEvent = RegisterGestureEvent("SingleMove", typeof(GestureHandler));
        public static readonly RoutedEvent MultiMoveEvent = RegisterGestureEvent("MultiMove", typeof(GestureHandler));
        internal static readonly RoutedEvent SingleClickEvent = RegisterGestureEvent("SingleClick", typeof(GestureHandler));
        internal static readonly RoutedEvent TouchStartEvent = RegisterGestureEvent("TouchStart", typeof(GestureHandler));
        internal static readonly RoutedEvent TouchEndEvent = RegisterGestureEvent("TouchEnd", typeof(GestureHandler));
        internal static readonly RoutedEvent DragMoveEvent = RegisterGestureEvent("DragMove", typeof(DragHandler));

        private static RoutedEvent RegisterTouchEvent(string name)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, typeof(TouchHandler), typeof(TouchEvent));
        }

        private static RoutedEvent RegisterGestureEvent(string name, Type handlerType)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Direct, handlerType, typeof(TouchEvent));
        }
    }

    public class BaseTouchEventArgs : RoutedEventArgs
    {
        internal BaseTouchEventArgs(RoutedEvent routedEvent, long frameID)
            : base(routedEvent)
        {
            FrameID = frameID;
        }

        public long FrameID { get; private set; }
    }

    /// <summary>
    /// One finger in one frame, in screen coordinates.
    /// </summary>
    public class TouchEventArgs : BaseTouchEventArgs
    {
        internal TouchEventArgs(RoutedEvent routedEvent, BlobInfo blob, long frameID)
            : base(routedEvent, frameID)
        {
            X = blob.X;
            Y = blob.Y;
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public Point GetPosition(IInputElement relativeTo)
        {
            return ((Visual)relativeTo).PointFromScreen(new Point(X, Y));
        }
    }

    public class GestureEventArgs : RoutedEventArgs
    {
        private readonly Point position;

        /// <summary>
        /// x and y are in screen coordinates. The other values (moves, turn, area) are reported by
        /// some gestures, but nothing reads them back.
        /// </summary>
        public GestureEventArgs(RoutedEvent routedEvent, double x, double y, double deltaX = 0, double deltaY = 0, double angle = 0, double area = 0)
            : base(routedEvent)
        {
            position = new Point(x, y);
            ClickCount = 1;
            TouchBlobs = new List<BlobInfo>();
        }

        public int ClickCount { get; internal set; }
        public GestureState GestureState { get; internal set; }
        public List<BlobInfo> TouchBlobs { get; private set; }

        public Point GetPosition(IInputElement relativeTo)
        {
            return ((Visual)relativeTo).PointFromScreen(position);
        }
    }

    public class DragMoveEventArgs : RoutedEventArgs
    {
        internal DragMoveEventArgs(RoutedEvent routedEvent, Vector deltaVector)
            : base(routedEvent)
        {
            DeltaVector = deltaVector;
        }

        /// <summary>
        /// How far the finger moved since the last move, in screen units.
        /// </summary>
        public Vector DeltaVector { get; private set; }
    }
}
