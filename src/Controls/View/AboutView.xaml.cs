/*
 * Shows the application and company name. Show moves the main window's TextAnimator text over this
 * view and enlarges it, while mouse or touch moves over the container sprinkle star images there.
 * Show records where the text was and animates it over; Hide animates it back using those saved
 * points, so Show must run first. A 30 ms timer, running between Show and Hide, fades each star
 * and removes it when its life runs out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;
using PQ.Multitouch;
using PQMT.Util;
using MediaViewer.Util;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using MediaViewer.Controls.Animation;

namespace MediaViewer.Controls.View
{
    public partial class AboutView : Grid
    {
        /// <summary>
        /// One bitmap is shared as the Source of every star.
        /// </summary>
        BitmapImage theImage = new BitmapImage(new Uri(@"Resources\Images\star.png", UriKind.Relative));

        /// <summary>
        /// Each star starts with a life of 1 and loses StarFade of it every tick.
        /// </summary>
        private const double StarSize = 24;
        private const double StarFade = 0.04;

        #region Constructors...
        public AboutView()
        {
            InitializeComponent();
            AboutTextBlock.Text = Properties.Settings.Default.ApplicationName + "\n" + Properties.Settings.Default.CompanyName;

            // At 30 ms per tick and a fade of 0.04, a star lives about 25 ticks, roughly three
            // quarters of a second.
            animationTimer = new DispatcherTimer();
            animationTimer.Tick += OnAnimationTimer;
            animationTimer.Interval = TimeSpan.FromMilliseconds(30);

            Loaded += PhotoViewApp2AboutView_Loaded;
        }

        #endregion

        #region Event Handler...
        private void PhotoViewApp2AboutView_Loaded(object sender, RoutedEventArgs e)
        {
            // Passing true also delivers touch moves that children have already handled, so stars
            // follow touches over any part of the border.
            backgroundBorder.AddHandler(TouchEvent.TouchMoveEvent, new TouchHandler(OnTouchMove), true);
        }
        #endregion

        #region Public Methods...
        Point originalPosition;
        Point newPosition;
        ScaleTransform st;
        public void Show()
        {
            // The text element lives in the main window, not in this view, so it is looked up by
            // name on each call.
            FrameworkElement root = (FrameworkElement)Application.Current.MainWindow.FindName("MainWindowView");
            TextAnimCanvas animText = root.FindName("TextAnimator") as TextAnimCanvas;
            animText.RenderTransformOrigin = new Point(0.5, 0.5);
            animText.AddInteractiveHandlers();

            originalPosition = new Point((double)animText.GetValue(Canvas.LeftProperty),
                                          (double)animText.GetValue(Canvas.TopProperty));

            // The container's origin in the coordinates of root, the canvas that holds the
            // animated text, so it can be used as Canvas offsets.
            newPosition = container.TranslatePoint(new Point(0.0, 0.0), root);
            // Centres the text over the container, 20 below its top: a container 800 wide and text
            // 200 wide give an offset of 300; scaling about the text's middle keeps it centred
            // while it grows.
            newPosition.X += (container.ActualWidth - animText.ActualWidth) / 2;
            newPosition.Y += 20;

            // A new ScaleTransform replaces any earlier one, and Hide finds it again through
            // RenderTransform.
            st = new ScaleTransform();
            animText.RenderTransform = st;

            AnimationUtil.StartDoubleAnimation(animText, Canvas.LeftProperty, originalPosition.X, newPosition.X, 0.5);
            AnimationUtil.StartDoubleAnimation(animText, Canvas.TopProperty, originalPosition.Y, newPosition.Y, 0.5);
            AnimationUtil.StartDoubleAnimation(st, ScaleTransform.ScaleXProperty, 1.0, 1.5, 0.5);
            AnimationUtil.StartDoubleAnimation(st, ScaleTransform.ScaleYProperty, 1.0, 1.5, 0.5);

            animationTimer.Start();
        }

        DispatcherTimer animationTimer;
        public void Hide()
        {
            // Stopping the timer leaves existing stars at their current opacity until the next
            // Show restarts it.
            animationTimer.Stop();

            FrameworkElement root = (FrameworkElement)Application.Current.MainWindow.FindName("MainWindowView");
            TextAnimCanvas animText = root.FindName("TextAnimator") as TextAnimCanvas;
            animText.RenderTransformOrigin = new Point(0.5, 0.5);
            animText.RemInteractiveHandlers();

            ScaleTransform st = animText.RenderTransform as ScaleTransform;
            // Reverses Show's four animations using the positions Show saved.
            AnimationUtil.StartDoubleAnimation(animText, Canvas.LeftProperty, newPosition.X, originalPosition.X, 0.5);
            AnimationUtil.StartDoubleAnimation(animText, Canvas.TopProperty, newPosition.Y, originalPosition.Y, 0.5);
            AnimationUtil.StartDoubleAnimation(st, ScaleTransform.ScaleXProperty, 1.5, 1.0, 0.5);
            AnimationUtil.StartDoubleAnimation(st, ScaleTransform.ScaleYProperty, 1.5, 1.0, 0.5);
        }
        #endregion

        #region Private Methods...
        private void OnTouchMove(object sender, PQ.Multitouch.TouchEventArgs e)
        {
            Point pt = e.GetPosition(container);
            AddShiningStar(pt);
        }


        /// <summary>
        /// Mouse and touch both end in AddShiningStar with the point in container coordinates.
        /// </summary>
        private void container_MouseMove(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition(container);
            AddShiningStar(pt);
        }

        private void AddShiningStar(Point pt)
        {
            Image star = new Image();
            star.Source = theImage;
            star.Width = StarSize;
            star.Height = StarSize;
            // Stars ignore hit testing, so they never sit between the pointer and the container.
            star.IsHitTestVisible = false;
            // Tag holds the star's remaining life, which OnAnimationTimer reads and lowers.
            star.Tag = 1.0;
            // Centres the star on the pointer: a point at (100, 100) puts its corner at (88, 88).
            Canvas.SetLeft(star, pt.X - StarSize / 2);
            Canvas.SetTop(star, pt.Y - StarSize / 2);
            container.Children.Add(star);
        }



        /// <summary>
        /// Each star twinkles at a random brightness under its remaining life, which fades; spent
        /// stars are removed.
        /// </summary>
        private void OnAnimationTimer(object sender, EventArgs e)
        {
            // Runs backwards so RemoveAt does not shift children still to be visited; every child
            // is cast to Image, so the container must hold only images.
            for (int i = container.Children.Count - 1; i >= 0; i--)
            {
                Image star = (Image)container.Children[i];
                double life = (double)star.Tag - StarFade;
                if (life <= 0)
                {
                    container.Children.RemoveAt(i);
                    continue;
                }
                star.Tag = life;
                // For example, life 0.6 with a random value of 0.3 gives opacity 0.6 * 0.8 = 0.48.
                star.Opacity = life * (0.5 + DoubleUtil.GetRandomValue(0.5));
            }
        }
        #endregion
    }
}
