using System;
using System.Collections.Generic;
using PQMT.Controls.Flash;
using MediaViewer.Controls.Media;
using PQ.Multitouch;
using System.Windows;
using PQMT.Data.Media;
using System.Windows.Controls;

namespace MediaViewer.TouchBehavior {
    public class TouchBehaviorBase {
        protected Sprite _Control;
        protected bool _IsTouchOn;
        public TouchBehaviorBase(Sprite control) {
            _Control = control;
            _IsTouchOn = false;
        }
       /// <summary>
        /// Enable Multitouch Gesture
        /// You should overwrite AddTouchHanders, the Function will be invoked with condition
        /// </summary>
        public void EnableTouch() {
            // The flag keeps handlers from being registered twice when EnableTouch is called
            // repeatedly.
            if (!_IsTouchOn) {
                _IsTouchOn = true;
                AddTouchHanders();
            }
        }
        /// <summary>
        /// Disable Multitouch Gesture
        /// </summary>
        public void DisableTouch() {
            if (_IsTouchOn) {
                _IsTouchOn = false;
                // Disabling removes the gestures, but the stored references in subclasses stay and
                // later activate calls still reach those gesture objects.
                MultiTouch.DisableAllGesture(_Control);
            }
        }

        protected virtual void AddTouchHanders() {

        }

        /// <summary>
        /// Activate the Gesture
        /// </summary>
        public virtual void ActivateTouch() {
        }
        /// <summary>
        /// Deactivate the Gesture
        /// </summary>
        public virtual void DeactivateTouch() {
        }
        /// <summary>
        /// Set the Gesture's active property if it is not null
        /// </summary>
        /// <param name="ges">Gesture</param>
        /// <param name="active">if it's active</param>
        protected void SetGestureActivateProperty(BaseGesture ges, bool active) {
            // Null is skipped so activate or deactivate can be called before EnableTouch has
            // created the gestures.
            if (ges != null) {
                ges.IsActive = active;
            }
        }
    }
    /// <summary>
    /// PhotoControl's multitouch behavior
    /// PhotoControl will show thumbnail, then you can touch to drag/zoom the photo
    /// When zoom is out of some limit, then it will invoke loadphoto to load bigphoto
    /// </summary>
    public class PhotoTouchBehavior : TouchBehaviorBase {
        public PhotoControl Control{ get { return _Control as PhotoControl; } }
        private SingleClickGesture _SingleClickG;
        private MultiDragScaleRotate _MultiDSR;
        private TouchEndGesture _TouchEndG;
        private TouchStartGesture _TouchStartG;
        public PhotoTouchBehavior(PhotoControl control) : base(control) {
        }
     
        public override void ActivateTouch() {
            SetGestureActivateProperty(_SingleClickG, true);
            SetGestureActivateProperty(_MultiDSR, true);
            SetGestureActivateProperty(_TouchEndG, true);
            SetGestureActivateProperty(_TouchStartG, true);
        }
        public override void DeactivateTouch() {
            SetGestureActivateProperty(_SingleClickG, false);
            SetGestureActivateProperty(_MultiDSR, false);
            SetGestureActivateProperty(_TouchEndG, false);
            SetGestureActivateProperty(_TouchStartG, false);
        }
        protected override void AddTouchHanders() {
            _SingleClickG = MultiTouch.EnableGesture(Control, new SingleClickGesture(), new GestureHandler(OnSingleClick), true) as SingleClickGesture;
            // The bounds rectangle is shifted by half the control size, since it is offset from
            // the stage rectangle rather than used as is.
            Rect rect = Global.StageRect;
            rect.Offset(Control.Width / 2, Control.Height / 2);
            _MultiDSR = MultiTouch.EnableGesture(Control, new MultiDragScaleRotate(true, true, true, true, rect)) as MultiDragScaleRotate;
            // Bringing to front is done in OnTouchStart instead, which also updates AccessTime.
            _MultiDSR.isBringToFront = false;
            _TouchEndG = MultiTouch.EnableGesture(Control, new TouchEndGesture(), new GestureHandler(OnTouchEnd)) as TouchEndGesture;
            _TouchStartG = MultiTouch.EnableGesture(Control, new TouchStartGesture(), new GestureHandler(OnTouchStart)) as TouchStartGesture;
        }
        /// <summary>
        /// On touch start, bring the photo to top
        /// </summary>
        private void OnTouchStart(object sender, GestureEventArgs e) {
            if(Control.Model != null){
                // Stamped on every touch so the gallery evicts the big photo least recently
                // touched.
                Control.Model.AccessTime = Environment.TickCount;
            }
            if (Control.Parent != null) {
                Canvas parent = Control.Parent as Canvas;
                // Removing and re-adding moves the control to the end of the children, which draws
                // it on top.
                parent.Children.Remove(Control);
                parent.Children.Add(Control);
            }
        }
        private void OnSingleClick(object sender, GestureEventArgs e) {
        }
        /// <summary>
        /// On touch end, if it's resized too large, we load big photo
        /// </summary>
        private void OnTouchEnd(object sender, GestureEventArgs e) {
            if (Control.Model != null && !Control.Model.IsPhotoLoaded) {
                // The big photo is loaded once the size exceeds the thumbnail by over 20%, e.g.
                // width above 384 for a 320 thumbnail.
                if (_MultiDSR.CurrentScaleWidth / MediaSettings.ConfigInstance.ThumbnailWidth > 1.2 
                    || _MultiDSR.CurrentScaleHeight / MediaSettings.ConfigInstance.ThumbnailHeight > 1.2) {
                    Control.Model.LoadPhoto();
                }
            }
        }
    }
    /// <summary>
    /// VideoControl's multitouch behavior
    /// A tap plays or stops the video, and the tile can be dragged; touching brings it to front
    /// </summary>
    public class VideoTouchBehavior : TouchBehaviorBase {
        public VideoControl Control { get { return _Control as VideoControl; } }
        private SingleClickGesture _SingleClickG;
        private MultiDragScaleRotate _MultiDSR;
        public VideoTouchBehavior(VideoControl control) : base(control) {
        }

        public override void ActivateTouch() {
            SetGestureActivateProperty(_SingleClickG, true);
            SetGestureActivateProperty(_MultiDSR, true);
        }
        public override void DeactivateTouch() {
            SetGestureActivateProperty(_SingleClickG, false);
            SetGestureActivateProperty(_MultiDSR, false);
        }
        protected override void AddTouchHanders() {
            _SingleClickG = MultiTouch.EnableGesture(Control, new SingleClickGesture(), new GestureHandler(OnSingleClick), true) as SingleClickGesture;
            Rect rect = Global.StageRect;
            rect.Offset(Control.Width / 2, Control.Height / 2);
            _MultiDSR = MultiTouch.EnableGesture(Control, new MultiDragScaleRotate(true, true, true, true, rect)) as MultiDragScaleRotate;
        }
        private void OnSingleClick(object sender, GestureEventArgs e) {
            Control.PlayOrStopVideo();
        }
    }
}
