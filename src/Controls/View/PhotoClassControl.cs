/*
 * Groups photo items on one canvas and animates them as a set. AddChild stacks each item at a
 * gather point with its own gestures turned off, and MarkFirstLastChild then marks the first child
 * (red) and the last child (yellow) as handles. Dragging the last child moves the whole group, and
 * a multi-touch move on it records a track that LocationItem spreads every child along. A single
 * click on the first child shrinks that track frame by frame until the children pile onto the
 * first one, and a double click scatters the children towards random points over 30 frames, then
 * hands the group to ScatterCallBack. While an animation runs, isAnimation makes every touch and
 * gesture handler return early.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;

using PQ.Multitouch;
using PQMT.Util;
using MediaViewer.Gestures;

namespace MediaViewer.Controls.View
{
    public partial class PhotoClassControl : Canvas, IDisposable
    {
        #region Member...

        /// <summary>
        /// Scatter lasts this many Rendering frames; each child's per-frame step is its distance
        /// divided by this.
        /// </summary>
        private const double scatterTotalFrame = 30;                                // 帧
        /// <summary>
        /// One step per child, matched by index to Children during a scatter.
        /// </summary>
        private List<Point> scatterPositionList = new List<Point>();
        /// <summary>
        /// Touch points of the stretch in this control's coordinates; they build up across
        /// stretches and are emptied only when a shrink finishes.
        /// </summary>
        private List<Point> lastChildTrackPointList = new List<Point>();

        private enum AnimationType
        {
            Shrink,
            Scatter,
        }
        #endregion

        #region Property...

        // 散开动画 最后一帧，播放下一分类
        public PhotoClassScatterCallBack ScatterCallBack;
        private int groupIndex;
        public int GroupIndex
        {
            get { return groupIndex; }
            set { groupIndex = value; }
        }

        private MediaItem firstChild = null;
        public MediaItem FirstChild
        {
            get { return firstChild; }
        }
        private MediaItem lastChild = null;
        public MediaItem LastChild
        {
            get { return lastChild; }
        }
        #endregion

        #region Constructor...
        public PhotoClassControl()
        {
            InitializeComponent();

            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }
        #endregion
        #region Event Handler...
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The handler removes itself, so this setup runs once per control.
            Loaded -= OnLoaded;

            // Passing true also delivers touch downs already handled by children, so touching any
            // photo brings the group forward.
            AddHandler(TouchEvent.TouchDownEvent, new TouchHandler(OnTouchDown), true);

            //Gesture--SingleClick
            MultiTouch.EnableGesture(this, new SingleClickGesture(), new GestureHandler(OnSingleClick), true);
        }
        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;

            // A new delegate for the same method and target compares equal, so this removes the
            // handler added in OnLoaded.
            RemoveHandler(TouchEvent.TouchDownEvent, new TouchHandler(OnTouchDown));

            //Gesture--SingleClick
            MultiTouch.DisableAllGesture(this);
        }
        #endregion

        #region Dispose...
        public void Dispose()
        {
            firstChild = null;
            lastChild = null;
            if (scatterPositionList != null)
            {
                scatterPositionList.Clear();
                scatterPositionList = null;
            }
            ScatterCallBack = null;
        }
        #endregion
        #region Public Methods...
        /// <summary>
        /// Every photo is forced to 320 by 240 and centred on gatherPoint, so a gather point of
        /// (500, 400) puts its corner at (340, 280); a null or already added photo is ignored.
        /// </summary>
        public void AddChild(MediaItem photoControl, Point gatherPoint)
        {
            if (photoControl != null && !Children.Contains(photoControl))
            {
                //解决重叠的时候做动画的时候，显示异常.Bug#35714
                photoControl.RenderTransform = new MatrixTransform();
                photoControl.Width = 320;
                photoControl.Height = 240;
                photoControl.SetValue(Canvas.LeftProperty, gatherPoint.X - photoControl.Width / 2);
                photoControl.SetValue(Canvas.TopProperty, gatherPoint.Y - photoControl.Height / 2);

                // The photo's own gestures are cleared, so touches on it reach the group's
                // handlers instead.
                MultiTouch.DisableAllGesture(photoControl);

                Children.Add(photoControl);

                // ZIndex equals the new child count, so each photo added later is drawn above the
                // earlier ones.
                photoControl.SetValue(Panel.ZIndexProperty, Children.Count);
            }
        }
        // Mark First & Last Children
        public void MarkFirstLastChild()
        {
            // Both marks are reset first; with one child only firstChild is set, so stretching,
            // the only source of track points, needs at least two children.
            firstChild = null;
            lastChild = null;
            if (Children.Count > 0)
            {
                var item = Children[0] as MediaItem;
                if (item != null)
                {
                    item.BorderBackground = Brushes.Red;
                  
                    firstChild = item;

                    //Gesture--SingleClick
                    MultiTouch.EnableGesture(firstChild, new SingleClickGesture(), new GestureHandler(OnFirstChildSingleClick));
                }
            }
            if (Children.Count > 1)
            {
                var item = Children[Children.Count - 1] as MediaItem;
                if (item != null)
                {
                    item.BorderBackground = Brushes.Yellow;
                    lastChild = item;

                    ////Gesture--Drag
                    MultiTouch.EnableGesture(lastChild, new DragMoveGesture(), new DragHandler(OnDrag), true);
                    // The drag moves the group; the multi-move feeds OnStretchMove, which lays the
                    // children out along the touch path.
                    MultiTouch.EnableGesture(lastChild, new MultiMoveGesture(), new GestureHandler(OnStretchMove), true);
                }
            }
        }
        #endregion

        #region Private Methods...

        private void OnFirstChildSingleClick(object sender, GestureEventArgs e)
        {
            if (isAnimation)
            {
                return;
            }
            // Only a single click on the first child starts the shrink; a double click there is
            // ignored.
            if (e.ClickCount == 1)
            {
                StartRendering(AnimationType.Shrink);
            }
        }
        private void OnSingleClick(object sender, GestureEventArgs e)
        {
            if (isAnimation)
            {
                return;
            }
            // A double click on the group starts a scatter; the control's Width and Height bound
            // the random targets, with Width/8 added to each random X and Height/8 to each Y.
            if (e.ClickCount == 2)
            {
                scatterFrameCount = 0;
                for (int i = 0; i < Children.Count; i++)
                {
                    double centerX = DoubleUtil.GetRandomValue(Width * 3 / 4) + Width / 8;
                    double centerY = DoubleUtil.GetRandomValue(Height * 3 / 4) + Height / 8;
                    // The step is target minus current, and OnRendering adds it, so each frame
                    // moves a child towards its random target.
                    double xRange = (centerX - (double)Children[i].GetValue(Canvas.LeftProperty)) / scatterTotalFrame;
                    double yRange = (centerY - (double)Children[i].GetValue(Canvas.TopProperty)) / scatterTotalFrame;

                    // Steps are stored per child index, and the list is cleared at the end of each
                    // scatter so the next one starts empty.
                    scatterPositionList.Add(new Point(xRange, yRange));
                }
                StartRendering(AnimationType.Scatter);
            }
            
        }
        #endregion

        #region Animation...
        private bool isAnimation = false;
        private AnimationType _animationType;
        private void StartRendering(AnimationType type)
        {
            // Setting isAnimation first blocks all input handlers and new animations until
            // StopRendering.
            isAnimation = true;
            _animationType = type;
            // Resets any transform on the group to identity before animating.
            RenderTransform = new MatrixTransform();
            // Rendering fires once per frame on the UI thread, so OnRendering runs one animation
            // step per frame until StopRendering unsubscribes it.
            CompositionTarget.Rendering += OnRendering;
        }
        private void StopRendering()
        {
            isAnimation = false;
            CompositionTarget.Rendering -= OnRendering;
        }
        private double scatterFrameCount;
        protected void OnRendering(object sender, EventArgs e)
        {
            switch (_animationType)
            {
                case AnimationType.Shrink:
                    {
                        const int minChildCount = 3;

                        // Each frame drops a third of the track points from the end, rounded down,
                        // and lays the children out again: 10 points go to 7, 5, 4, 3 and 2, and
                        // at 2 the shrink stops; a track shorter than 3 points at the start stops
                        // it at once.
                        if (lastChildTrackPointList.Count < minChildCount)
                        {
                            StopRendering();

                            lastChildTrackPointList.Clear();

                            if (firstChild != null)
                            {
                                // Centre of the first child; every other child is centred on it,
                                // so the group collapses onto the first photo.
                                double targetLeft = (double)firstChild.GetValue(Canvas.LeftProperty) + firstChild.Width / 2;
                                double targetTop = (double)firstChild.GetValue(Canvas.TopProperty) + firstChild.Height / 2;

                                for (int i = 1; i < Children.Count; i++)
                                {
                                    var child = Children[i] as MediaItem;
                                    if (child != null)
                                    {
                                        child.SetValue(Canvas.LeftProperty, targetLeft - child.Width / 2);
                                        child.SetValue(Canvas.TopProperty, targetTop - child.Height / 2);
                                    }
                                }
                            }
                        }
                        else if (lastChildTrackPointList.Count >= minChildCount)
                        {
                            int removeCount = lastChildTrackPointList.Count / minChildCount;
                            lastChildTrackPointList.RemoveRange(lastChildTrackPointList.Count - removeCount, removeCount);

                            LocationItem();
                        }
                    }
                    break;
                case AnimationType.Scatter:
                    {
                        scatterFrameCount++;
                        Rect scatterRect = new Rect();
                        // Only positions inside this rectangle, 320 and 240 in from the primary
                        // screen's edges, are accepted; on a 1920 by 1080 screen Left must lie in
                        // 320 to 1600 and Top in 240 to 840.
                        scatterRect.X = 320;
                        scatterRect.Y = 240;
                        scatterRect.Width = SystemParameters.PrimaryScreenWidth - 640;
                        scatterRect.Height = SystemParameters.PrimaryScreenHeight - 480;

                        for (int i = 0; i < Children.Count; i++)
                        {
                            UIElement child = Children[i];
                            double targetLeft = (double)child.GetValue(Canvas.LeftProperty) + scatterPositionList[i].X;
                            double targetTop = (double)child.GetValue(Canvas.TopProperty) + scatterPositionList[i].Y;
                            // A step that would leave the rectangle is skipped for that child
                            // only, so the child ends short of its target while the frame count
                            // still advances.
                            if (scatterRect.Contains(new Point(targetLeft, targetTop)))
                            {
                                child.SetValue(Canvas.LeftProperty, targetLeft);
                                child.SetValue(Canvas.TopProperty, targetTop);
                            }
                        }

                        // After 30 frames the scatter stops, whatever positions have been reached.
                        if (scatterFrameCount >= scatterTotalFrame)
                        {
                            StopRendering();

                            scatterPositionList.Clear();

                            //最后一帧播放下一分类
                            if (ScatterCallBack != null)
                            {
                                // Blocks the UI thread for 10 ms before the callback receives this
                                // group.
                                System.Threading.Thread.Sleep(10);
                                ScatterCallBack.Invoke(this);
                            }
                        }
                    }
                    break;
            }
        }
        #endregion

        #region Bring To Front ...

        private void OnTouchDown(object sender, TouchEventArgs e)
        {
            if (isAnimation)
            {
                return;
            }
            BringToFront();
        }

        private void BringToFront()
        {
            var parent = Parent as Canvas;
            if (parent != null)
            {
                // Removing and re-adding puts this group last among its parent's children, which
                // draws it above siblings of equal ZIndex.
                parent.Children.Remove(this);
                parent.Children.Add(this);
            }
        }

        #endregion

        private bool isDrag = false;
        private void OnDrag(object sender, DragMoveEventArgs e)
        {
            if (isAnimation)
            {
                return;
            }
            double left = (double)GetValue(Canvas.LeftProperty);
            double top = (double)GetValue(Canvas.TopProperty);
            // Moves the whole group, not just the dragged child, by the drag's delta.
            SetValue(Canvas.LeftProperty, left + e.DeltaVector.X);
            SetValue(Canvas.TopProperty, top + e.DeltaVector.Y);
        }

        private bool isStrechMove = false;
        private void OnStretchMove(object sender, GestureEventArgs e)
        {
            if (isAnimation)
            {
                return;
            }
            switch (e.GestureState)
            {
                case GestureState.Start:
                    // The stretch counts only if LayoutUtil.IsAncestor holds for lastChild and the
                    // down object of every touch; one failure turns it off for this gesture.
                    isStrechMove = true;
                    foreach (BlobInfo info in e.TouchBlobs)
                    {
                        if (!LayoutUtil.IsAncestor(lastChild, info.DownObj as DependencyObject))
                        {
                            isStrechMove = false;
                            break;
                        }
                    }
                    break;
                case GestureState.Raise:
                    if (isStrechMove)
                    {
                        // Each Raise appends the gesture's position in this control's coordinates
                        // and lays all children out along the lengthened track.
                        lastChildTrackPointList.Add(e.GetPosition(this));
                        LocationItem();
                    }
                    break;
                case GestureState.Cancel:
                    isStrechMove = false;
                    break;
            }
        }

        public void LocationItem()
        {
            // Child i is centred on the point GetLocationOfItem gives for it, so the first child
            // sits at the track's start and the last at its end.
            for (int i = 0; i < Children.Count; i++)
            {
                var item = Children[i] as FrameworkElement;
                if (item != null)
                {
                    Point points = GetLocationOfItem(i, Children.Count, lastChildTrackPointList);
                    item.SetValue(Canvas.LeftProperty, points.X - item.Width / 2);
                    item.SetValue(Canvas.TopProperty, points.Y - item.Height / 2);
                }
            }
        }

        /// <summary>  
        ///  This is to estimate the point, corresponding to the input objectIndex, which is calculated by interpolation.  
        /// </summary>  
        ///   
        /// <param name="objectIndex">the index of object, start with 0</param>  
        /// <param name="totalNumber">totoal number of objects since start at 0</param>  
        /// <param name="originalPoint">original Point list, with the X,Y coordinates</param>  
        ///   
        public Point GetLocationOfItem(int objectIndex, int totalNumber, List<Point> originalPoint)
        {
            // Maps indexes evenly onto the track: with 5 children and 3 points, index 3 gives t =
            // 0.75 * 2 = 1.5, so n = 1 and the child lands halfway between points 1 and 2; index 4
            // gives t = 2, the last point.
            double t = (objectIndex / (totalNumber - 1.0)) * (originalPoint.Count - 1);
            int n = Convert.ToInt32(Math.Floor(t));
            double ratio = t - n;
            // The last point has no successor to interpolate towards, so it is returned as it is.
            if ((n == originalPoint.Count - 1) || originalPoint.Count == 0)
            {
                return originalPoint[n];
            }
            else
            {
                Point newP = new Point();
                newP.X = originalPoint[n].X + (originalPoint[n + 1].X - originalPoint[n].X) * ratio;
                newP.Y = originalPoint[n].Y + (originalPoint[n + 1].Y - originalPoint[n].Y) * ratio;
                return newP;
            }
        } 
    }
}
