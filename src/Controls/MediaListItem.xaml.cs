/*
 * List row that shows a media path and highlights itself by fading a named Background element in
 * or out. The path is fixed at construction and copied into the TextBlock on the first Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using MediaViewer.Data;
using PQ.Multitouch.Controls;
using PQMT.Animation.Tweener;

namespace MediaViewer.Controls
{
    /// <summary>
    /// MediaListItem.xaml 的交互逻辑
    /// </summary>
    public partial class MediaListItem : Grid
    {
        public string MediaPath
        {
            get;
            private set;
        }

        public MediaListItem(string mediaPath)
        {
            InitializeComponent();
            MediaPath = mediaPath;
            Loaded += new RoutedEventHandler(MediaListItem_Loaded);
        }

        void MediaListItem_Loaded(object sender, RoutedEventArgs e)
        {
            Loaded -= new RoutedEventHandler(MediaListItem_Loaded);
            TextBlock.Text = MediaPath;
        }


        /// <summary>
        /// Makes the highlight visible at opacity 0 first, so the 0.2 fade-in starts from fully
        /// transparent.
        /// </summary>
        public void SetSelected()
        {
            Background.Visibility = Visibility.Visible;
            Background.Opacity = 0;
            DoubleTweener.AddTween(Background, Border.OpacityProperty, Equations.Linear, 0, 1, durationTimeSpan: 0.2);
        }

        void OnBackgroundHideComplete(object sender, EventArgs e)
        {
            Background.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Fades the highlight from 1 to 0 and collapses it only in the tween's completion
        /// callback, so it stays visible for the whole fade.
        /// </summary>
        public void ClearSelected()
        {
            Background.Opacity = 1;
            DoubleTweener.AddTween(Background, Border.OpacityProperty, Equations.Linear, 1, 0, onComplete: OnBackgroundHideComplete, durationTimeSpan: 0.2);
        }
    }
}
