// Stand-in for the multitouch SDK's gestures, written from the program's calls and its own
// gestures in src/Gestures, which build on these.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQMT.Controls.Flash;

namespace PQ.Multitouch
{
    public interface ITouchable
    {
    }

    /// <summary>
    /// A gesture sees the fingers that went down inside its element through Manager; the handlers
    /// run for each finger, and OnFrame once per frame.
    /// </summary>
    public class BaseGesture
    {
        public BaseGesture()
        {
            IsActive = true;
        }

        /// <summary>
        /// The element the gesture is enabled on.
        /// </summary>
        public UIElement Obj { get; internal set; }

        public GestureManager Manager { get; internal set; }

        /// <summary>
        /// An inactive gesture sees no fingers and no frames.
        /// </summary>
        public bool IsActive { get; set; }

        public virtual void TouchDownHandler(TouchEventArgs e)
        {
        }

        public virtual void TouchMoveHandler(TouchEventArgs e)
        {
        }

        public virtual void TouchUpHandler(TouchEventArgs e)
        {
        }

        protected internal virtual void OnFrame(long frameID)
        {
        }
    }

    /// <summary>
    /// A gesture that raises GestureEvent on its element.
    /// </summary>
    public class EventGesture : BaseGesture
    {
        public EventGesture(RoutedEvent gestureEvent)
        {
            GestureEvent = gestureEvent;
        }

        public RoutedEvent GestureEvent { get; private set; }

        internal Delegate Handler { get; set; }

        /// <summary>
        /// Fills TouchBlobs with the fingers down inside the element.
        /// </summary>
        public void AppendTouchBlobInfor(GestureEventArgs e)
        {
            foreach (int id in Manager.TouchIDs)
                e.TouchBlobs.Add(Manager.GetBlobInfo(id));
        }

        protected GestureEventArgs CreateEventArgs(TouchEventArgs e)
        {
            GestureEventArgs args = new GestureEventArgs(GestureEvent, e.X, e.Y);
            AppendTouchBlobInfor(args);
            return args;
        }
    }

    /// <summary>
    /// A gesture that lasts: its first event is Start, the next ones Raise, and Cancel follows
    /// when the last finger lifts.
    /// </summary>
    public class DurativeGesture : EventGesture
    {
        private GestureEventArgs lastArgs;

        public DurativeGesture(RoutedEvent gestureEvent)
            : base(gestureEvent)
        {
        }

        public void RaiseStateEvent(GestureEventArgs e)
        {
            e.GestureState = lastArgs == null ? GestureState.Start : GestureState.Raise;
            lastArgs = e;
            Obj.RaiseEvent(e);
        }

        internal void EndGesture()
        {
            if (lastArgs == null)
                return;
            GestureEventArgs args = new GestureEventArgs(GestureEvent, 0, 0);
            args.TouchBlobs.AddRange(lastArgs.TouchBlobs);
            args.GestureState = GestureState.Cancel;
            lastArgs = null;
            Obj.RaiseEvent(args);
        }
    }

    /// <summary>
    /// Raised when the first finger lands on the element.
    /// </summary>
    public class TouchStartGesture : EventGesture
    {
        public TouchStartGesture()
            : base(TouchEvent.TouchStartEvent)
        {
        }

        public override void TouchDownHandler(TouchEventArgs e)
        {
            if (Manager.TouchIDs.Count == 1)
                Obj.RaiseEvent(CreateEventArgs(e));
        }
    }

    /// <summary>
    /// Raised when the last finger leaves the element.
    /// </summary>
    public class TouchEndGesture : EventGesture
    {
        public TouchEndGesture()
            : base(TouchEvent.TouchEndEvent)
        {
        }

        public override void TouchUpHandler(TouchEventArgs e)
        {
            if (Manager.TouchIDs.Count == 1)
                Obj.RaiseEvent(CreateEventArgs(e));
        }
    }

    /// <summary>
    /// A finger that goes down and up within ClickFrameThreshold frames without moving more than
    /// a few pixels clicks; ClickCount is 2 for a click that closely follows the one before.
    /// </summary>
    public class SingleClickGesture : EventGesture
    {
        private const double ClickMoveThreshold = 10;
        private const int DoubleClickTime = 500;

        private long downFrame;
        private Point downPoint;
        private bool isClick;
        private bool isFirstClickPending;
        private int firstClickTime;
        private Point firstClickPoint;

        public SingleClickGesture()
            : base(TouchEvent.SingleClickEvent)
        {
        }

        public override void TouchDownHandler(TouchEventArgs e)
        {
            // A second finger makes it no click.
            isClick = Manager.TouchIDs.Count == 1;
            downFrame = e.FrameID;
            downPoint = new Point(e.X, e.Y);
        }

        public override void TouchMoveHandler(TouchEventArgs e)
        {
            if ((new Point(e.X, e.Y) - downPoint).Length > ClickMoveThreshold)
                isClick = false;
        }

        public override void TouchUpHandler(TouchEventArgs e)
        {
            if (!isClick || e.FrameID - downFrame > TouchOptions.ClickFrameThreshold)
                return;
            isClick = false;
            GestureEventArgs args = CreateEventArgs(e);
            if (isFirstClickPending && Environment.TickCount - firstClickTime <= DoubleClickTime
                && (downPoint - firstClickPoint).Length <= ClickMoveThreshold)
            {
                args.ClickCount = 2;
                isFirstClickPending = false;
            }
            else
            {
                isFirstClickPending = true;
                firstClickTime = Environment.TickCount;
                firstClickPoint = downPoint;
            }
            Obj.RaiseEvent(args);
        }
    }

    /// <summary>
    /// Reports each move of a single finger as the vector it moved.
    /// </summary>
    public class DragMoveGesture : EventGesture
    {
        private Point lastPoint;
        private bool hasLastPoint;

        public DragMoveGesture()
            : base(TouchEvent.DragMoveEvent)
        {
        }

        public override void TouchDownHandler(TouchEventArgs e)
        {
            lastPoint = new Point(e.X, e.Y);
            hasLastPoint = true;
        }

        public override void TouchMoveHandler(TouchEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            if (Manager.TouchIDs.Count == 1 && hasLastPoint)
                Obj.RaiseEvent(new DragMoveEventArgs(GestureEvent, point - lastPoint));
            lastPoint = point;
            hasLastPoint = true;
        }

        /// <summary>
        /// The last point may be the lifted finger's: a finger that stays moves from where it is
        /// next seen.
        /// </summary>
        public override void TouchUpHandler(TouchEventArgs e)
        {
            hasLastPoint = false;
        }
    }

    /// <summary>
    /// One finger drags the element, two scale and turn it about themselves; its centre is kept
    /// inside bounds. A Sprite moves through X, Y, ScaleX, ScaleY and Rotation; another element
    /// through a transform of its own about its centre.
    /// </summary>
    public class MultiDragScaleRotate : BaseGesture
    {
        private readonly bool canDrag;
        private readonly bool canScale;
        private readonly bool canRotate;
        private readonly Rect bounds;
        private readonly ScaleTransform scaleTransform = new ScaleTransform();
        private readonly RotateTransform rotateTransform = new RotateTransform();
        private readonly TranslateTransform translateTransform = new TranslateTransform();
        private TransformGroup transformGroup;
        private int lastCount;
        private Point lastPoint0;
        private Point lastPoint1;

        public bool isBringToFront;

        public MultiDragScaleRotate(bool canDrag, bool canScale, bool canRotate, bool bringToFront, Rect bounds)
        {
            this.canDrag = canDrag;
            this.canScale = canScale;
            this.canRotate = canRotate;
            this.isBringToFront = bringToFront;
            this.bounds = bounds;
        }

        /// <summary>
        /// The element's width on screen now.
        /// </summary>
        public double CurrentScaleWidth
        {
            get { return Obj.RenderSize.Width * Scale; }
        }

        public double CurrentScaleHeight
        {
            get { return Obj.RenderSize.Height * Scale; }
        }

        private Sprite Sprite
        {
            get { return Obj as Sprite; }
        }

        private double Scale
        {
            get { return Sprite != null ? Sprite.ScaleX : scaleTransform.ScaleX; }
        }

        public override void TouchDownHandler(TouchEventArgs e)
        {
            Panel parent = VisualTreeHelper.GetParent(Obj) as Panel;
            if (isBringToFront && parent != null)
            {
                parent.Children.Remove(Obj);
                parent.Children.Add(Obj);
            }
        }

        protected internal override void OnFrame(long frameID)
        {
            int count = Manager.TouchIDs.Count;
            Visual parent = VisualTreeHelper.GetParent(Obj) as Visual;
            if (count == 0 || parent == null || PresentationSource.FromVisual(parent) == null)
            {
                lastCount = 0;
                return;
            }
            Point point0 = parent.PointFromScreen(Manager.GetBlobInfo(Manager.TouchIDs[0]).Center);
            Point point1 = count > 1 ? parent.PointFromScreen(Manager.GetBlobInfo(Manager.TouchIDs[1]).Center) : point0;
            // A finger that lands or lifts only sets the new starting points.
            if (count == lastCount)
                Manipulate(point0, point1, count);
            lastCount = count;
            lastPoint0 = point0;
            lastPoint1 = point1;
        }

        private void Manipulate(Point point0, Point point1, int count)
        {
            if (Sprite == null && Obj.RenderTransform != transformGroup)
            {
                transformGroup = new TransformGroup();
                transformGroup.Children.Add(scaleTransform);
                transformGroup.Children.Add(rotateTransform);
                transformGroup.Children.Add(translateTransform);
                Obj.RenderTransformOrigin = new Point(0.5, 0.5);
                Obj.RenderTransform = transformGroup;
            }
            Vector offset = VisualTreeHelper.GetOffset(Obj);
            if (Sprite == null)
                offset += new Vector(Obj.RenderSize.Width / 2, Obj.RenderSize.Height / 2);
            Vector translation = Sprite != null ? new Vector(Sprite.X, Sprite.Y) : new Vector(translateTransform.X, translateTransform.Y);
            Point center = translation + (Point)offset;
            double scale = Scale;
            double angle = Sprite != null ? Sprite.Rotation : rotateTransform.Angle;

            if (count == 1)
            {
                if (canDrag)
                    center += point0 - lastPoint0;
            }
            else
            {
                Vector lastSpan = lastPoint1 - lastPoint0;
                Vector span = point1 - point0;
                double ratio = canScale && lastSpan.Length > 0 && span.Length > 0 ? span.Length / lastSpan.Length : 1;
                double turn = canRotate ? Vector.AngleBetween(lastSpan, span) : 0;
                Point lastMiddle = lastPoint0 + lastSpan / 2;
                Point middle = point0 + span / 2;
                Matrix matrix = Matrix.Identity;
                matrix.Scale(ratio, ratio);
                matrix.Rotate(turn);
                Vector moved = (center - lastMiddle) * matrix;
                center = (canDrag ? middle : lastMiddle) + moved;
                scale *= ratio;
                angle += turn;
            }
            center.X = Math.Max(bounds.Left, Math.Min(bounds.Right, center.X));
            center.Y = Math.Max(bounds.Top, Math.Min(bounds.Bottom, center.Y));
            translation = center - (Point)offset;

            if (Sprite != null)
            {
                Sprite.X = translation.X;
                Sprite.Y = translation.Y;
                Sprite.ScaleX = Sprite.ScaleY = scale;
                Sprite.Rotation = angle;
            }
            else
            {
                translateTransform.X = translation.X;
                translateTransform.Y = translation.Y;
                scaleTransform.ScaleX = scaleTransform.ScaleY = scale;
                rotateTransform.Angle = angle;
            }
        }
    }
}
