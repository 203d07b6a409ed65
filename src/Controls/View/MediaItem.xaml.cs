/*
 * A control that shows either an image or a video inside a border, placed and rotated on a Canvas
 * through DisplayImage. It creates one Image and one MediaElement on first use and swaps them in
 * as content. A play icon follows the video state through SetMediaState, and a single-click
 * gesture toggles play and stop. Touch drag, scale and rotate gestures are enabled when the
 * control loads, and again when ScatterFromGroup moves it from a PhotoClassControl onto a Canvas.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PQ.Multitouch;
using MediaViewer.Controls.Decorators;
using MediaViewer.Controls.Basic;

namespace MediaViewer.Controls.View
{
    /// <summary>
    /// MediaItem.xaml 的交互逻辑
    /// </summary>
    public partial class MediaItem : UserControl
    {
        public const string PlayAsset = "pack://application:,,,/Resources/Icons/play.png";
        public const string PauseAsset = "pack://application:,,,/Resources/Icons/pause.png";
        public const string StopAsset = "pack://application:,,,/Resources/Icons/stop.png";

        private Image image;
        private MediaElement media;
        /// <summary>
        /// The pointer position and the Canvas.Left/Top values, recorded when the left button is
        /// pressed.
        /// </summary>
        private Point MouseLocationMemory = new Point();
        private Point GridLeftTopLocationMemory;
        /// <summary>
        /// Starts at the enum's default value, which is not Stop, so the first SetMediaState(Stop)
        /// passes the equality guard.
        /// </summary>
        private MediaState mediaState;
        private bool IsMouseLeftButtonDown = false;


        public MediaItem()
        {
            this.InitializeComponent();
            this.Loaded += OnLoaded;
        }

        #region Loaded 事件

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-added to a tree, so unsubscribing keeps
            // gestures from being enabled twice.
            this.Loaded -= OnLoaded;
            AddTouchHandlers();
        }
        #endregion loaded 事件

        #region 边框背景色 属性

        public Brush BorderBackground
        {
            get { return (Brush)border.GetValue(Border.BackgroundProperty); }
            set { border.SetValue(Border.BackgroundProperty, value); }
        }
        #endregion 边框背景色 属性
        #region 图像角度
        public double Angle
        {
            get { return rotateTransform.Angle; }
            set { rotateTransform.Angle = value; }
        }
        #endregion 图像角度

        #region 分组属性
        /// <summary>
        /// The default is 0, and the callback does not run for the default, so the initial border
        /// and badge come from the XAML.
        /// </summary>
        public static readonly DependencyProperty GroupIndexProperty =
            DependencyProperty.Register("GroupIndex", typeof(Int32), typeof(MediaItem), new PropertyMetadata(0, new PropertyChangedCallback(GroupIndexPorpertyChangeCallBack)));

        public bool IsClassified
        {
            // Zero or negative means not classified.
            get { return GroupIndex > 0; }
        }

        /// <summary>
        /// For example, GroupIndex 3 gives a green border and a visible badge reading "3". Setting
        /// it back to 0 gives a white border, collapses the badge and sets its text to "0".
        /// </summary>
        public static void GroupIndexPorpertyChangeCallBack(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var m = sender as MediaItem;
            m.BorderBackground = m.IsClassified ? Brushes.Green : Brushes.White;
            m.groudIndexEllipse.Visibility = m.IsClassified ? Visibility.Visible : Visibility.Collapsed;
            m.groudIndexTextBlock.Text = m.GroupIndex.ToString();
        }

        public Int32 GroupIndex
        {
            get { return (Int32)GetValue(GroupIndexProperty); }
            set { SetValue(GroupIndexProperty, value); }
        }

        #endregion 分组属性

        /// <summary>
        /// Reuses the same Image on later calls, hides the play icon, and replaces the content only
        /// when the image is not already shown.
        /// </summary>
        public void SetImageSource(ImageSource source)
        {
            if (image == null)
            {
                image = new Image();
                image.Stretch = Stretch.Fill;
            }

            MediaControl.Visibility = System.Windows.Visibility.Collapsed;
            
            image.SetValue(Image.SourceProperty, source);
            if (content.Content != image)
            {
                content.Content = image;
            }
        }

        public void SetVideoSource(string video)
        {
            if (media == null)
            {
                media = new MediaElement();
                media.Stretch = Stretch.Fill;
            }

            MediaControl.Visibility = System.Windows.Visibility.Visible;

            // new Uri needs an absolute path or URI, and a relative string throws
            // UriFormatException.
            media.Source = new Uri(video);
            // Manual keeps the video idle until OnSingleClick calls Play or Stop. If the state is
            // already Stop, the next call skips its switch, but the icon was already shown above.
            media.LoadedBehavior = MediaState.Manual;
            SetMediaState(MediaState.Stop);
            if (content.Content != media)
            {
                content.Content = media;
            }
        }

        /// <summary>
        /// Repeating the current state does nothing. Stop and Pause show the play icon, Play
        /// collapses it, and Close or any other value changes nothing.
        /// </summary>
        private void SetMediaState(MediaState state)
        {
            if (mediaState != state)
            {
                mediaState = state;

                switch (mediaState)
                {
                    case MediaState.Close:
                    default:
                        break;
                    case MediaState.Stop:
                        MediaControl.Visibility = Visibility.Visible;
                        MediaControl.Source = new BitmapImage(new Uri(MediaItem.PlayAsset));
                        break;
                    case MediaState.Pause:
                        MediaControl.Visibility = Visibility.Visible;
                        MediaControl.Source = new BitmapImage(new Uri(MediaItem.PlayAsset));
                        break;
                    case MediaState.Play:
                        MediaControl.Source = new BitmapImage(new Uri(MediaItem.StopAsset));
                        MediaControl.Visibility = Visibility.Collapsed;
                        break;
                }
            }
        }

        /// <summary>
        /// 多内容显示信息
        /// </summary>
        public void DisplayImage(double xx, double yy, double ww, double hh, double angle)
        {
            // Canvas.Left and Canvas.Top take effect only when the parent is a Canvas.
            this.Width = ww;
            this.Height = hh;
            this.SetValue(Canvas.LeftProperty, xx);
            this.SetValue(Canvas.TopProperty, yy);
            this.Angle = angle;
        }

        public void ScatterFromGroup(PhotoClassControl oldParent, Canvas newParent, int oldChildIndex)
        {
            // Once this local value is cleared, the item uses Canvas.ZIndex's default in its new
            // parent.
            this.ClearValue(Canvas.ZIndexProperty);

            // Changing a nonzero index to 0 runs the callback, which turns the border white and
            // hides the badge.
            this.GroupIndex = 0;
            Point[] pts = new Point[3];
            pts[0] = new Point(0, 0);
            pts[1] = new Point(0, this.ActualHeight);
            pts[2] = new Point(this.ActualWidth, 0);

            // The corners are mapped through screen coordinates before the item is removed,
            // because PointToScreen throws when the element has no presentation source.
            for (int i = 0; i < 3; i++)
            {
                pts[i] = this.PointToScreen(pts[i]);
                pts[i] = newParent.PointFromScreen(pts[i]);
            }

            // oldChildIndex must be this item's index in oldParent. Removing first is required
            // because an element can have only one parent, so Add would throw while it is still
            // attached.
            oldParent.Children.RemoveAt(oldChildIndex);
            newParent.Children.Add(this);

            AddTouchHandlers();
        }

        #region 鼠标事件
        /// <summary>
        /// Each call subscribes again, so calling it twice runs every handler twice.
        /// </summary>
        public void AddMouseHandlers()
        {
            this.MouseLeftButtonDown += puc_MouseLeftButtonDown;
            this.MouseLeftButtonUp += puc_MouseLeftButtonUp;
            this.MouseMove += puc_MouseMove;
        }

        /// <summary>
        /// BringToFront runs on every press, but only a single click captures the mouse and records
        /// positions.
        /// </summary>
        private void puc_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            BringToFront();
            if (e.ClickCount == 1)
            {
                //单击   
                this.CaptureMouse();
                IsMouseLeftButtonDown = true;

                MouseLocationMemory.X = e.GetPosition(this.Parent as IInputElement).X;
                MouseLocationMemory.Y = e.GetPosition(this.Parent as IInputElement).Y;

                // Canvas.Left defaults to NaN, so an item never positioned records NaN here.
                GridLeftTopLocationMemory.X = Convert.ToDouble(this.GetValue(Canvas.LeftProperty));
                GridLeftTopLocationMemory.Y = Convert.ToDouble(this.GetValue(Canvas.TopProperty));
            }
        }

        private void puc_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void puc_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion 鼠标事件

        #region 多点触摸

        /// <summary>
        /// Called from OnLoaded and from ScatterFromGroup.
        /// </summary>
        public void AddTouchHandlers()
        {
            AddGestureHandlers();
        }

        private void AddGestureHandlers()
        {
            // The primary screen size in device-independent pixels.
            Rect constraint = new Rect(0, 0, SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);

            MultiTouch.EnableGesture(this, new PQ.Multitouch.MultiDragScaleRotate(true, true, true, true, constraint));
            MultiTouch.EnableGesture(this, new SingleClickGesture(), new GestureHandler(OnSingleClick));
        }

        /// <summary>
        /// Acts only when the video is the current content. Play goes to Stop, and every other
        /// state goes to Play. The state is set before the media call so the icon updates first.
        /// </summary>
        private void OnSingleClick(object o, GestureEventArgs e)
        {
            if (media != null && content.Content == media && e.ClickCount == 1)
            {
                if (mediaState == MediaState.Play)
                {
                    SetMediaState(MediaState.Stop);
                    media.Stop();
                }
                else
                {
                    SetMediaState(MediaState.Play);
                    media.Play();
                }
            }
        }
        #endregion 多点触摸

        #region 帮助函数
        /// <summary>
        /// Moving the item to the end of Children draws it above siblings that have the same
        /// ZIndex. A parent that is not a Canvas is left unchanged.
        /// </summary>
        private void BringToFront()
        {
            var canvas = this.Parent as Canvas;
            if (canvas != null)
            {
                canvas.Children.Remove(this);
                canvas.Children.Add(this);
            }   
        }
        #endregion 帮助函数
    }
}
