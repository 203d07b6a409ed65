/*
 * Video tile that shows the model's file and keeps its inner grid centred on the tile's origin. It
 * toggles between playing and stopped, hiding the play symbol while playing and showing it when
 * stopped. Touch handling is created in the constructor but only enabled once the control has
 * loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MediaViewer.TouchBehavior;
using PQMT.Util;

namespace MediaViewer.Controls.Media
{
public partial class VideoControl : MediaControl
{
    private MediaViewer.Data.Video _Model;
    private bool isPlaying;
    public event VideoControlHanlderHandler PreviewFrameShowed;

    public MediaViewer.Data.Video Model
    {
        get
        {
            return this._Model;
        }
        set
        {
            if (this._Model != value)
            {
                this._Model = value;
                // Setting the model to null leaves the previous source in place.
                if (this._Model != null)
                    this.Video.Source = new Uri(this._Model.Path);
             }
        }
    }

    public VideoControl()
    {
        this.InitializeComponent();
        this.TouchBehavior = new VideoTouchBehavior(this);
        this.isPlaying = false;
        this.Loaded += new RoutedEventHandler(this.VideoControl_Loaded);
    }

    private void VideoControl_Loaded(object sender, RoutedEventArgs e)
    {
        this.CenterVideoGrid();
        this.TouchBehavior.EnableTouch();
    }

    protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
    {
        this.CenterVideoGrid();
        base.OnRenderSizeChanged(sizeInfo);
    }

    /// <summary>
    /// Offsets the grid by half its own size so its centre sits at the canvas origin: a 640 by 360
    /// grid goes to left -320, top -180. VideoGrid needs an explicit Width and Height, because
    /// unset sizes are NaN.
    /// </summary>
    private void CenterVideoGrid()
    {
        System.Windows.Controls.Canvas.SetLeft((UIElement)this.VideoGrid, -this.VideoGrid.Width / 2.0);
        System.Windows.Controls.Canvas.SetTop((UIElement)this.VideoGrid, -this.VideoGrid.Height / 2.0);
    }

    public bool IsPlaying
    {
        get
        {
            return this.isPlaying;
        }
    }

    public void PlayOrStopVideo()
    {
        if (this.isPlaying)
            this.StopVideo();
        else
            this.PlayVideo();
    }

    public void PlayVideo()
    {
        this.VideoPlaySymbol.Visibility = Visibility.Collapsed;
        this.isPlaying = true;
        this.Video.Play();
    }

    public void StopVideo()
    {
        this.VideoPlaySymbol.Visibility = Visibility.Visible;
        this.isPlaying = false;
        this.Video.Stop();
    }
}
}
