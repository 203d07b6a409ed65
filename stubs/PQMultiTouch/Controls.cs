// Stand-in for the multitouch SDK's controls: a button that a finger taps, the touch cursor
// overlay and the window type the program's main window derives from.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace PQ.Multitouch.Controls
{
    /// <summary>
    /// A Button whose Click fires on a finger tap. Here the mouse is the finger, so the mouse
    /// press is left to the tap instead of clicking a second time. The tap is taken while the
    /// button is loaded.
    /// </summary>
    public class TouchButton : Button
    {
        public TouchButton()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            MultiTouch.DisableAllGesture(this);
            MultiTouch.EnableGesture(this, new SingleClickGesture(), new GestureHandler(OnTap));
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            MultiTouch.DisableAllGesture(this);
        }

        private void OnTap(object sender, GestureEventArgs e)
        {
            OnClick();
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }

    /// <summary>
    /// An overlay that shows the image at ImagePath under each finger and takes no input.
    /// </summary>
    public class TouchViewer : Canvas
    {
        private static TouchViewer _Instance;
        private string imagePath;
        private BitmapImage image;

        private TouchViewer()
        {
            IsHitTestVisible = false;
            MultiTouch.FrameProcessed += OnFrameProcessed;
        }

        public static TouchViewer Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new TouchViewer();
                return _Instance;
            }
        }

        public string ImagePath
        {
            get { return imagePath; }
            set
            {
                imagePath = value;
                image = new BitmapImage(new Uri(value));
            }
        }

        private void OnFrameProcessed(object sender, EventArgs e)
        {
            Children.Clear();
            if (image == null || PresentationSource.FromVisual(this) == null)
                return;
            foreach (BlobInfo blob in MultiTouch.GetGlobalBlobs())
            {
                Image cursor = new Image();
                cursor.Source = image;
                cursor.Width = image.PixelWidth;
                cursor.Height = image.PixelHeight;
                Point point = PointFromScreen(blob.Center);
                SetLeft(cursor, point.X - cursor.Width / 2);
                SetTop(cursor, point.Y - cursor.Height / 2);
                Children.Add(cursor);
            }
        }
    }

    /// <summary>
    /// The window of a touch table application.
    /// </summary>
    public class ITableWindow : Window
    {
    }
}
