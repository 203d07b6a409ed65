/*
 * Grid that shows the current gallery's photos and videos as scattered, tilted sprites inside
 * MediaContainer. Sprite controls are pooled per media kind and rebound to new models when the
 * gallery changes, and new ones are created only when a gallery holds more items than the pool.
 * Each sprite enters the container at the back and is tweened from a random start to a random spot
 * in a centered 800 by 600 area while it fades in. ChildSpriteList holds the sprites in use, and
 * Loaded and Unloaded turn their touch input on and off.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using MediaViewer.App;
using MediaViewer.Controls.Media;
using PQMT.Controls.Flash;
using PQMT.Layout;
using PQMT.Util;
using PQMT.Animation.Tweener;

namespace MediaViewer.Controls.View
{
    public partial class MediaView : Grid
    {

        #region Member Variables

        /// <summary>
        /// Size given to every photo and video sprite; RandomLayout also uses it to push the first
        /// bounds two items past the center.
        /// </summary>
        double ItemWidth = 320;
        double ItemHeight = 240;

        MediaViewerData _Model;
        bool _NeedUpdateMediaSpriteList = false;

        /// <summary>
        /// Pools of created controls kept across galleries for reuse; only the entries that match
        /// the current gallery's items are in use.
        /// </summary>
        List<Sprite> VideoSpriteList;
        List<Sprite> ThumbSpriteList;
        /// <summary>
        /// Sprites bound to the current gallery, rebuilt on each update; the touch toggles and the
        /// list animation walk only this list.
        /// </summary>
        List<ILayoutableUI> ChildSpriteList;

        RandomLayout RandomLayoutInstance;

        #endregion

        #region Public Functions

        public MediaView()
        {
            // Required to initialize variables
            InitializeComponent();

            _Model = MediaViewerData.Instance;
            VideoSpriteList = new List<Sprite>();
            ThumbSpriteList = new List<Sprite>();
            ChildSpriteList = new List<ILayoutableUI>();
            RandomLayoutInstance = new RandomLayout();

            Loaded += MediaView_Loaded;
            Unloaded += MediaView_Unloaded;
        }

        void MediaView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Each entry is cast to MediaControl, so every item placed in ChildSpriteList must be
            // one.
            foreach (MediaControl item in ChildSpriteList)
            {
                item.DisableTouch();
            }
        }

        void MediaView_Loaded(object sender, RoutedEventArgs e)
        {
            foreach (MediaControl item in ChildSpriteList)
            {
                item.EnableTouch();
            }
        }

        private void UpdateMediaSpriteList( )
        {
            _NeedUpdateMediaSpriteList = false;
            // Clearing the container and the in-use list first means pooled controls beyond the
            // new gallery's size simply drop out of view.
            MediaContainer.Children.Clear();
            ChildSpriteList.Clear();

            // Number of pooled photo controls to reuse, the smaller of the photo count and the
            // pool size; for example, 5 photos with 3 pooled reuses 3 and creates 2 below.
            int count = _Model.CurrentMediaGallery.Photos.Count<ThumbSpriteList.Count? _Model.CurrentMediaGallery.Photos.Count:ThumbSpriteList.Count;
            for (int i = 0; i < count; i++)
            {
                (ThumbSpriteList[i] as PhotoControl).Model = _Model.CurrentMediaGallery.Photos[i];
                (ThumbSpriteList[i] as PhotoControl).Opacity = 0;
                ThumbSpriteList[i].Width = ItemWidth;
                ThumbSpriteList[i].Height = ItemHeight;
                (ThumbSpriteList[i] as PhotoControl).EnableTouch();
                // Reused photo controls are not inserted into the container here; they keep the
                // OnThumbnailLoaded handler attached when they were created.
                ChildSpriteList.Add(ThumbSpriteList[i]);
            }

            if (_Model.CurrentMediaGallery.Photos.Count > count)
            {
                for (int i = count; i < _Model.CurrentMediaGallery.Photos.Count; i++)
                {
                    PhotoControl thumbnail = new PhotoControl();
                    thumbnail.Opacity = 0;

                    // A new photo control reaches the container only through this event, once its
                    // thumbnail has loaded; the handler is attached before Model is set.
                    thumbnail.OnThumbnailLoaded +=OnPhotoControlThumbnailLoaded;
                    thumbnail.Model = _Model.CurrentMediaGallery.Photos[i];
                    thumbnail.Width = ItemWidth;
                    thumbnail.Height = ItemHeight;
                    ThumbSpriteList.Add(thumbnail);
                    ChildSpriteList.Add(thumbnail);
                }
            }

            count = _Model.CurrentMediaGallery.Videos.Count < VideoSpriteList.Count ? _Model.CurrentMediaGallery.Videos.Count : VideoSpriteList.Count;
            for (int i = 0; i < count; i++)
            {
                (VideoSpriteList[i] as VideoControl).Model = _Model.CurrentMediaGallery.Videos[i];
                (VideoSpriteList[i] as VideoControl).Opacity = 0;
                VideoSpriteList[i].Width = ItemWidth;
                VideoSpriteList[i].Height = ItemHeight;

                ChildSpriteList.Add(VideoSpriteList[i]);
                // Videos are inserted and animated right away rather than waiting for a load
                // event.
                thumbnail_PreviewFrameShowed(VideoSpriteList[i] as VideoControl);
            }

            if (_Model.CurrentMediaGallery.Videos.Count > count)
            {
                for (int i = count; i < _Model.CurrentMediaGallery.Videos.Count; i++)
                {
                    VideoControl thumbnail = new VideoControl();
                    thumbnail.Width = ItemWidth;
                    thumbnail.Height = ItemHeight;
                    thumbnail.Opacity = 0;

                    thumbnail.Model = _Model.CurrentMediaGallery.Videos[i];
                    // Unlike new photo controls, new video controls get touch enabled at creation.
                    thumbnail.EnableTouch();
                    VideoSpriteList.Add(thumbnail);
                    ChildSpriteList.Add(thumbnail);

                    thumbnail_PreviewFrameShowed(thumbnail);
                }
            }
        }

        void thumbnail_PreviewFrameShowed(VideoControl sender)
        {
            if (sender != null)
            {
                // Inserting at index 0 puts newer sprites behind those already shown.
                MediaContainer.Children.Insert(0, sender);
                AnimateInMediaSprite(sender);   
            }
        }

        void OnPhotoControlThumbnailLoaded(PhotoControl sender)
        {
            if (sender != null)
            {
                MediaContainer.Children.Insert(0, sender);
                AnimateInMediaSprite(sender);   
            }
        }

        private void AnimateInMediaSprite(Sprite sprite)
        {
            double itemLayoutWidth = 800;
            double itemLayoutHeight = 600;

            // These offsets center the 800 by 600 area; at 1920x1080 the random positions fall
            // from x 560 and y 240 onward.
            double offsetX = (ActualWidth - itemLayoutWidth) / 2;
            double offsetY = (ActualHeight - itemLayoutHeight) / 2;


            sprite.ConvertRenderTransformToTransformGroup();
            // A jitter of GetRandomValue(50) minus 25 is added to the start point below.
            double sourceRndX = DoubleUtil.GetRandomValue(50) - 25;
            double sourceRndY = DoubleUtil.GetRandomValue(50) ;

            sprite.DestDisplayInfo.X = DoubleUtil.GetRandomValue(itemLayoutWidth) + offsetX;
            sprite.DestDisplayInfo.Y = DoubleUtil.GetRandomValue(itemLayoutHeight)  + offsetY;
            sprite.X = DoubleUtil.GetRandomValue(itemLayoutWidth) + offsetX + sourceRndX;
            sprite.Y = DoubleUtil.GetRandomValue(itemLayoutHeight) + offsetY + sourceRndX;
            sprite.ScaleX = sprite.ScaleY = 1;

            int _delay = 0;
            int _duration = 200;

            DoubleTweener.AddTween(sprite,
                                Sprite.XProperty,
                                DefaultEquations.Circ_EaseInOut,
                                sprite.X,
                                sprite.DestDisplayInfo.X,
                                _delay,
                                _duration);

            DoubleTweener.AddTween(sprite,
                                Sprite.YProperty,
                                DefaultEquations.Circ_EaseInOut,
                                sprite.Y,
                                sprite.DestDisplayInfo.Y,
                                _delay,
                                _duration);
            DoubleTweener.AddTween(sprite,
                                UIElement.OpacityProperty,
                                DefaultEquations.Circ_EaseInOut,
                                0.0,
                                1,
                                _delay,
                                _duration);
            // Rotation runs 100 longer than the other tweens and ends at a random tilt of
            // GetRandomValue(30) minus 15.
            DoubleTweener.AddTween(sprite,
                                Sprite.RotationProperty,
                                DefaultEquations.Circ_EaseInOut,
                                0,
                                DoubleUtil.GetRandomValue(30) - 15,
                                _delay,
                                _duration +100);

        }

        private void AnimateInMediaSpriteList()
        {
            RandomLayout();

            int _delay = 500;
            int _duration = 600;
            foreach (Sprite item in ChildSpriteList)
            {
                DoubleTweener.AddTween(item,
                                    Sprite.XProperty,
                                    DefaultEquations.Circ_EaseInOut,
                                    item.X,
                                    item.DestDisplayInfo.X,
                                    _delay,
                                    _duration);
                DoubleTweener.AddTween(item,
                                    Sprite.YProperty,
                                    DefaultEquations.Circ_EaseInOut,
                                    item.Y,
                                    item.DestDisplayInfo.Y,
                                    _delay,
                                    _duration);
                DoubleTweener.AddTween(item,
                                    Sprite.RotationProperty,
                                    DefaultEquations.Circ_EaseInOut,
                                    0,
                                    DoubleUtil.GetRandomValue(360),
                                    _delay,

                                    _duration);
                DoubleTweener.AddTween(item,
                                    UIElement.OpacityProperty,
                                    DefaultEquations.Circ_EaseInOut,
                                    0.0,
                                    1,
                                    _delay,
                                    _duration);
                // Staggers the starts: the first item at 500, the second at 600 and so on, each
                // running for 600.
                _delay += 100;
            }
        }

        private void RandomLayout()
        {
            RandomLayoutInstance.SetInitPosition(ActualWidth / 2, ActualHeight / 2);
            // Both passes start from the view center. At 1920x1080, the first pass bounds x from
            // 1600 to 1920 and y from 1020 to 1080, and the second x from 0 to 480 and y from 0 to
            // 270.
            RandomLayoutInstance.SetRandomBound(ActualWidth / 2 + ItemWidth * 2, ActualWidth, ActualHeight / 2 + ItemHeight * 2, ActualHeight);
            RandomLayoutInstance.Layout(ChildSpriteList, true);

            RandomLayoutInstance.SetRandomBound(0, ActualWidth / 4, 0, ActualHeight / 4);
            RandomLayoutInstance.Layout(ChildSpriteList, false);
        }
        #endregion

        #region Overrided Functions
        #endregion

        #region Event Handlers
        #endregion

        #region Callbacks
        #endregion

        #region Overriden Functions

        #endregion

        public void OnZoomInCompleted()
        {
            // Sprites are rebuilt only the first time a gallery is zoomed into; the flag is set
            // before the rebuild, and later zooms keep the existing sprites.
            if (_Model.CurrentMediaGallery != null && !_Model.CurrentMediaGallery.IsShowedInLibrary)
            {
                _Model.CurrentMediaGallery.IsShowedInLibrary = true;
                UpdateMediaSpriteList();
            }

            if (UserConfig.Instance.ShowPQLogo)
            {
                LogoImage.Visibility = Visibility.Visible;
            }
            
        }
    }
}
