using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MediaViewer.App;
using MediaViewer.Command;
using PQMT.Animation.Tweener;

namespace MediaViewer.Controls.View
{
    /// <summary>
    /// Holds the menu and the screens it leads to, and shows one of them at a time.
    /// </summary>
    public partial class MainContentView : Grid
    {
        #region Member Variables

        private const double ZoomInDuration = 0.2;

        FrameworkElement CurrentView;
        bool IsAboutShown = false;

        #endregion

        #region Public Functions

        public MainContentView()
        {
            InitializeComponent();
            CurrentView = MenuView;
            SettingView.ShowMessage += OnSettingViewShowMessage;
            SettingView.EndSettingViewCallBack += OnEndSettingView;
            // The menu is never shown in this mode, so the back button never is either.
            if (UserConfig.Instance.IsMediaViewOnly)
            {
                ShowView(StartView);
            }
        }

        public void ClearMediaViewChildren()
        {
            StartView.MediaContainer.Children.Clear();
        }

        #endregion

        #region Commands

        private void ShowStartViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowView(StartView);
        }

        private void ShowSettingViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowView(SettingView);
        }

        private void ShowAboutViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            ShowView(AboutView);
        }

        /// <summary>
        /// Leaving the settings loads the folder they show: the one chosen with OK, or the old one
        /// that Cancel has put back, which is already loaded.
        /// </summary>
        private void ShowMenuViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (CurrentView == SettingView && SettingView.IsPathValid())
            {
                MediaViewerData.Instance.LoadDirectoryMedia(SettingView.MediaPathTextBox.Text);
            }
            ShowView(MenuView);
        }

        #endregion

        #region Callbacks

        private void OnSettingViewShowMessage(string message, string level)
        {
            Commands.ShowMessageTipsCommand.Execute(new InforMessage(level, message), this);
        }

        /// <summary>
        /// A double tap in the settings has loaded a folder.
        /// </summary>
        private void OnEndSettingView()
        {
            ShowView(StartView);
        }

        /// <summary>
        /// Runs once the view has zoomed in to its full size, so it is laid out; a zoom that
        /// another view has replaced is ignored.
        /// </summary>
        private void OnZoomInCompleted(object sender, EventArgs e)
        {
            if (sender != CurrentView.RenderTransform)
            {
                return;
            }
            if (CurrentView == StartView)
            {
                StartView.OnZoomInCompleted();
            }
            else if (CurrentView == SettingView)
            {
                SettingView.OnZoomInCompleted();
            }
            else if (CurrentView == AboutView)
            {
                AboutView.Show();
                IsAboutShown = true;
            }
        }

        #endregion

        /// <summary>
        /// The views that are not shown are hidden rather than collapsed, so they keep their
        /// layout: MediaListBox and MediaView size their content by their ActualWidth.
        /// </summary>
        private void ShowView(FrameworkElement view)
        {
            if (IsAboutShown)
            {
                AboutView.Hide();
                IsAboutShown = false;
            }
            CurrentView.Visibility = Visibility.Hidden;
            CurrentView = view;
            view.Visibility = Visibility.Visible;
            // From the media wall and from About the back button leads to the menu.
            bool canGoBack = (view == StartView || view == AboutView) && !UserConfig.Instance.IsMediaViewOnly;
            BackBtn.Visibility = canGoBack ? Visibility.Visible : Visibility.Collapsed;

            ScaleTransform zoom = new ScaleTransform(0.5, 0.5);
            view.RenderTransformOrigin = new Point(0.5, 0.5);
            view.RenderTransform = zoom;
            DoubleTweener.AddTween(zoom, ScaleTransform.ScaleXProperty, DefaultEquations.Circ_EaseInOut, 0.5, 1, durationTimeSpan: ZoomInDuration);
            DoubleTweener.AddTween(zoom, ScaleTransform.ScaleYProperty, DefaultEquations.Circ_EaseInOut, 0.5, 1, onComplete: OnZoomInCompleted, durationTimeSpan: ZoomInDuration);
        }
    }
}
