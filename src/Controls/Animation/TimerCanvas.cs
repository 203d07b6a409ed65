using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using PQMT.Controls.Flash;
namespace MediaViewer.Controls.Animation {
    /// <summary>
    /// TimerCanvas is a Canvas with tick animaton
    /// It stands for an animation time unit
    /// You should overwrite TimerAnimation function to do animation
    /// </summary>
    public class TimerCanvas : Canvas{
        public event RoutedEventHandler AnimationCompleteHandler {
            add { AddHandler(TimerTickCompleteEvent, value); }
            remove { RemoveHandler(TimerTickCompleteEvent, value); }
        }

        /// <summary>
        /// Direct routing means only handlers attached to this canvas itself see completion, never
        /// its ancestors.
        /// </summary>
        private static readonly RoutedEvent TimerTickCompleteEvent = EventManager.RegisterRoutedEvent("TimerTickComplete", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(TimerCanvas));

        public int AnimationTotalCount { get; set; }
        public bool IsLoadedAnimation { get; set; }
        private DispatcherTimer animationTimer;
        private int timerTickCount;
        private int maxTimerTickCount;

        public TimerCanvas() : base() {
            AnimationTotalCount = 0;
            IsLoadedAnimation = false;
            timerTickCount = 0;
            animationTimer = new DispatcherTimer();
            animationTimer.Tick += new EventHandler(OnTimer);
            Loaded += OnLoaded;
        }

        /// <summary>
        /// When in Loaded part, start animation
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e) {
            // Unsubscribed at once so re-adding the canvas to the tree does not restart the
            // animation.
            Loaded -= OnLoaded;
            if (IsLoadedAnimation) {
                StartAnimation();
            }
        }

        ~TimerCanvas() {
            if (animationTimer != null) {
                animationTimer.Tick -= new EventHandler(OnTimer);
                animationTimer = null;
            }
        }
     
        /// <summary>
        /// start the animation
        /// </summary>
        public void StartAnimation() {
            timerTickCount = 0;
            // Ticks run from 1 through AnimationTotalCount inclusive; a count of 0 completes on
            // the first tick.
            maxTimerTickCount = AnimationTotalCount;
            // The first tick fires after the timer's current Interval, which is the default until
            // a frame has set it.
            animationTimer.Start();
        }
        /// <summary>
        /// start the animation
        /// </summary>
        /// <param name="startIndex">start index of timer tick</param>
        /// <param name="endIndex">end index of timer tick</param>
        public void StartAnimation(int startIndex,int endIndex) {
            timerTickCount = startIndex;
            maxTimerTickCount = endIndex;
            animationTimer.Start();
        }
       /// <summary>
       /// ontimer event which has different situation in different animationIndex
       /// </summary>
        private void OnTimer(object sender, EventArgs e) {
            // The counter is incremented before the frame, so TimerAnimation receives 1-based
            // indices.
            timerTickCount++;
            //frame begin            
            animationTimer.Stop();
            if (timerTickCount <= maxTimerTickCount) {
                double interval = TimerAnimation(timerTickCount);
                //frame end
                animationTimer.Interval = TimeSpan.FromMilliseconds(interval);
                animationTimer.Start();
            } else {
                // Resetting to zero lets StartAnimation be called again after the completion
                // event.
                timerTickCount = 0;
                RaiseEvent(new RoutedEventArgs(TimerTickCompleteEvent));
            }
        }

        /// <summary>
        /// Add all Interactive Handlers
        /// </summary>
        public virtual void AddInteractiveHandlers() {
            // Recurses only into children that are TimerCanvas; other elements are skipped.
            for (int i = 0; i < Children.Count; i++) {
                TimerCanvas target = Children[i] as TimerCanvas;
                if (target != null) {
                    target.AddInteractiveHandlers();
                }
            }
        }
        /// <summary>
        /// Remove all Interactive Handlers
        /// </summary>
        public virtual void RemInteractiveHandlers() {
            for (int i = 0; i < Children.Count; i++) {
                TimerCanvas target = Children[i] as TimerCanvas;
                if (target != null) {
                    target.RemInteractiveHandlers();
                }
            }
        }

        /// <summary>
        /// Layout the children of TimerCanvas, You should overwrite it.
        /// </summary>
        public virtual void LayoutChildren() {
        }
        /// <summary>
        /// Animation in every index
        /// </summary>
        /// <param name="animationIndex">Index</param>
        /// <returns>the next interval</returns>
        protected virtual double TimerAnimation(int animationIndex) {
            return 0;
        }
        /// <summary>
        /// Skip all Animation
        /// </summary>
        public virtual void SkipAnimation() {
            // Only stops the timer, so no completion event is raised; overrides must set the final
            // visual state themselves.
            animationTimer.Stop();
        }
    }
}
