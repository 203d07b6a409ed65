/*
 * Start screen that plays an intro before building the main content. When loaded it lays out a
 * centered text animator and a skip button, and the text animation's completion starts the base
 * class's stepped timer animation, with TimerAnimation supplying each step and its duration. Steps
 * 1 and 2 bounce the text off its position, and step 3 opens the background mask between the
 * header bands. Whether the intro finishes, is skipped by touch, or is turned off in UserConfig,
 * each path reaches OnAnimationComplete, which creates the MainContentView once.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using MediaViewer.Controls.View;
using PQMT;
using PQMT.Animation.Tweener;
using PQMT.Controls.Flash;
using PQMT.Util;

namespace MediaViewer.Controls
{
    public partial class MainView
    {
        #region Constant Declarations.

        /// <summary>
        /// Width given to the text animator, and also the skip button's distance from the right
        /// edge.
        /// </summary>
        private const double WidgetMenuBarWidth = 400;
        private const double WidgetMenuBarHeight = 400;

        /// <summary>
        /// Bands kept outside the opened mask at top and bottom; TopHeaderHeight also sets the text
        /// animator's height and the skip button's bottom offset.
        /// </summary>
        private const double TopHeaderHeight = 150;
        private const double BottomHeaderHeight = 150;


        double widgetLayoutHeight = 0;
        #endregion

        internal MainContentView ContentView;

        public MainView()
        {
            InitializeComponent();
            // Tells the base class how many timed steps to run; TimerAnimation has cases for
            // indexes 1 to 3.
            AnimationTotalCount = 3;

            Loaded += OnLoaded;
            AnimationCompleteHandler += OnAnimationComplete;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes so layout and the intro run only for the first Loaded event, even if
            // the view is loaded again.
            Loaded -= OnLoaded;
            AddAnimationHandler();
            LayoutChildren();
            if (!UserConfig.Instance.EnableStartAnimation)
            {
                // With the intro off no text animation starts, so completion is called directly to
                // build the content view.
                OnAnimationComplete(null, null);
            }
        }

        private void AddAnimationHandler()
        {
            if (UserConfig.Instance.EnableStartAnimation)
            {
                SkipAnimationBtn.AddHandler(PQ.Multitouch.TouchEvent.TouchDownEvent, new RoutedEventHandler(OnSkipAnimation));

                TextAnimator.AnimationCompleteHandler += OnTextAnimateComplete;
            }
        }

        public override void LayoutChildren()
        {
            if (UserConfig.Instance.EnableStartAnimation)
            {
                TextAnimator.Opacity = 1;
                TextAnimator.Width = WidgetMenuBarWidth;
                TextAnimator.Height = TopHeaderHeight;
                // Centers the animator; in a 1920x1080 view it lands at left 760, top 465.
                TextAnimator.SetValue(Canvas.LeftProperty, (ActualWidth - TextAnimator.Width) / 2);
                TextAnimator.SetValue(Canvas.TopProperty, (ActualHeight - TextAnimator.Height) / 2);
                TextAnimator.StartAnimation();

                // Puts the skip button one menu width in from the right and one header height up
                // from the bottom.
                SkipAnimationBtn.SetValue(Canvas.LeftProperty, ActualWidth - WidgetMenuBarWidth);
                SkipAnimationBtn.SetValue(Canvas.TopProperty, ActualHeight - TopHeaderHeight);
            }

            LayoutUtil.Layout2CanvasCenter(Background, ActualWidth, ActualHeight, ActualWidth, ActualHeight);
            LayoutUtil.Layout2CanvasCenter(Container, ActualWidth, ActualHeight, ActualWidth, ActualHeight);
        }

        void OnTextAnimateComplete(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so a later completion of the text animator cannot restart the
            // timed sequence.
            TextAnimator.AnimationCompleteHandler -= OnTextAnimateComplete;
            StartAnimation();
        }

        private void OnAnimationComplete(object sender, RoutedEventArgs e)
        {
            SkipAnimationBtn.Visibility = Visibility.Collapsed;
            if (UserConfig.Instance.ShowPQLogo)
            {
                DoubleTweener.AddTween(LogoImage, OpacityProperty, DefaultEquations.Circ_EaseInOut, 1, 1000);
            }
            // Removing this handler and checking ContentView for null keep the content view from
            // being created twice when skipping and normal completion both reach this method.
            AnimationCompleteHandler -= OnAnimationComplete;
            if (ContentView == null)
            {
                ContentView = new MainContentView();
                ContentView.Name = "MainContentView";
                Container.Children.Add(ContentView);
                LayoutUtil.Layout2CanvasCenter(ContentView, ActualWidth, ActualHeight, ActualWidth, ActualHeight);   
            }
            
        }

        protected override double TimerAnimation(int animationIndex)
        {
            // Index 4 and any index without a case return this default of 1000.
            double duration = 1000;
            double yValue = 0;
            switch (animationIndex)
            {
                case 1:

                    // Keyframes run from the current top to 50 below it and then to -50, moving
                    // the text up past the view's top edge; case 2 does the same horizontally with
                    // Left.
                    yValue = (double)TextAnimator.GetValue(Canvas.TopProperty);
                    MediaViewer.Util.AnimationUtil.StartKeyFrameAnimation(TextAnimator, //subject
                                          Canvas.TopProperty,//property
                                          yValue, //from value

                                          0,//mid1

                                          new double[] { yValue + 50, -50 },//mid2,to value
                                          0, //mid1 time
                                          0.3,//endtime
                                          new double[] { 0.1, 0.2 },//KeySPlineControlPoints
                                          0.5,//accelerationRatio
                                          0.5);//decelerationRatio
                    duration = 400;
                    break;
                case 2:
                    yValue = (double)TextAnimator.GetValue(Canvas.LeftProperty);
                    MediaViewer.Util.AnimationUtil.StartKeyFrameAnimation(TextAnimator, //subject
                        Canvas.LeftProperty, //property
                        yValue, //from value

                        0, //mid1

                        new double[] { yValue + 50, -50 }, //mid2,to value
                        0, //mid1 time
                        0.3, //endtime
                        new double[] { 0.1, 0.2 }, //KeySPlineControlPoints
                        0.5, //accelerationRatio
                        0.5); //decelerationRatio
                    duration = 400;
                    break;
                case 3:
                    StartBackgroundMaskAnimation();
                    duration = 2000;
                    break;
                case 4:

                    break;
                default:
                    break;
            }
            return duration;
        }

        private void StartBackgroundMaskAnimation()
        {
            double oldHeight = 10;
            // At a height of 1080, the mask starts as a 10-high strip at y 535, overshoots to 880
            // high at y 100, then settles at 780 high at y 150, leaving both 150 header bands
            // outside it.
            double newHeight = ActualHeight - BottomHeaderHeight - TopHeaderHeight;
            double midHeight = newHeight + 100;
            double oldY = (ActualHeight - oldHeight) / 2;
            double midY = (ActualHeight - midHeight) / 2;
            double newY = (ActualHeight - newHeight) / 2;
            BackgroundMask.Rect = new Rect(0, oldY, ActualWidth, oldHeight);
            MediaViewer.Util.AnimationUtil.StartKeyFrameRectAnimation(BackgroundMask, //subject
                 RectangleGeometry.RectProperty, //property
                 BackgroundMask.Rect, //from value

                new Rect(0, midY, ActualWidth, midHeight),//mid1

                new Rect(0, newY, ActualWidth, newHeight),
                1, //mid1 time
                1.5, //endtime
                0.4,
                0.6);
        }

        //skip startup animation when touch the "skip" button
        void OnSkipAnimation(object sender, RoutedEventArgs e)
        {
            SkipAnimation();
        }
        public override void SkipAnimation()
        {
            base.SkipAnimation();

            // Places the text at the top-left corner and sets the mask straight to
            // StartBackgroundMaskAnimation's final rectangle, then finishes as if the sequence had
            // completed.
            TextAnimator.SkipAnimation();
            TextAnimator.SetValue(Canvas.LeftProperty, 0.0);
            TextAnimator.SetValue(Canvas.TopProperty, 0.0);

            double height = ActualHeight - BottomHeaderHeight - TopHeaderHeight;
            double midY = (ActualHeight - height) / 2;
            BackgroundMask.Rect = new Rect(0, midY, ActualWidth, height);
            OnAnimationComplete(null, null);
        }
    }
}
