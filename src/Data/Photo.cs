/*
 * Represents one image file and coordinates its thumbnail and full-size bitmaps. Those bitmaps
 * live in two static PhotoCache instances shared by all Photo objects, not in the instance itself.
 * LoadThumbnail and LoadPhoto hand the photo to loaders from PhotoLoaderManager. OnThumbnailLoaded
 * and OnPhotoLoaded store the results in the caches under Key, update the loaded flags and raise
 * PropertyChanged. The Thumbnail and BigPhoto getters read back from the caches, and the Dispose
 * methods release the cache entries and reset the flags.
 */
using System;
using System.Windows.Media.Imaging;
using System.IO;
using System.ComponentModel;
using PQMT.Controls.Flash;
using PQMT.Data.Media;
using System.Windows;

namespace MediaViewer.Data
{
    public class Photo : IPhotoItem, INotifyPropertyChanged, IDisposable
    {
        #region Static Properties

        /// <summary>
        /// Both capacities come from MediaSettings when the class is first used.
        /// </summary>
        public static PhotoCache ThumbnailCache = new PhotoCache(MediaSettings.ConfigInstance.MaxCachedSmallPhoto);
        public static PhotoCache BigPhotoCache = new PhotoCache(MediaSettings.ConfigInstance.MaxCachedBigPhoto);

        #endregion

        #region Fields

        private PhotoLoader ThumbnailLoader;
        private PhotoLoader BigPhotoLoader;
        private string _path;
        private string _Key;
        #endregion


        public bool IsThumbnailLoading { get; set; }

        public bool IsPhotoLoading { get; set; }

        public bool IsThumbnailLoaded { get; private set; }

        public bool IsPhotoLoaded { get; private set; }


        #region Properties

        public Sprite ImageDisobj
        {
            get;
            set;
        }

        public Sprite ThumbnailDisobj
        {
            get;
            set;
        }

        public bool AutoLoad { get; set; }

        public string Path { get { return _path; } }

        public string Key { get { return _Key; } private set { _Key = value; } }


        public BitmapImage Thumbnail { get { return ThumbnailCache.GetImage(this); } }

        public BitmapImage BigPhoto { get { return BigPhotoCache.GetImage(this); } }

        public int Index { get; private set; }

        public int AccessTime { get; set; }
        #endregion

        public Photo(int idx, string path)
            : this(idx, path, true)
        {

        }

        public Photo(int idx, string path, bool autoLoading)
        {
            Index = idx;
            IsThumbnailLoading = false;
            IsPhotoLoading = false;
            IsThumbnailLoaded = false;
            IsPhotoLoaded = false;

            _path = path;
            AutoLoad = autoLoading;
            // Key joins the path with the file's last write time, so a file rewritten on disk gets
            // a new cache key instead of reusing its old bitmap.
            _Key = string.Format("{0}({1},Photo)", path, File.GetLastWriteTime(path).ToString());
            AccessTime = Environment.TickCount;
            IsDisposing = false;
            if (AutoLoad)
            {
                LoadThumbnail();
            }
        }

        public void LoadThumbnail()
        {
            AccessTime = Environment.TickCount;
            // Loader references are fetched lazily and kept for later calls.
            if (ThumbnailLoader == null)
            {
                ThumbnailLoader = PhotoLoaderManager.Instance.ThumbnailLoader;
            }
            ThumbnailLoader.LoadImage(this);
        }

        public void LoadPhoto()
        {
            AccessTime = Environment.TickCount;
            if (BigPhotoLoader == null)
            {
                BigPhotoLoader = PhotoLoaderManager.Instance.BigPhotoLoader;
            }
            BigPhotoLoader.LoadImage(this);
        }

        /// <summary>
        /// A null bitmap is ignored, leaving the loading and loaded flags unchanged.
        /// </summary>
        public void OnThumbnailLoaded(BitmapImage bi)
        {
            if (bi != null)
            {
                ThumbnailCache.AddImage(Key, bi);
                IsThumbnailLoading = false;
                IsThumbnailLoaded = true;
                NotifyPropertyChanged("IsThumbnailLoaded");
                DoFlushMemory();
            }
        }

        public void OnPhotoLoaded(BitmapImage bi)
        {
            if (bi != null)
            {
                BigPhotoCache.AddImage(Key, bi);
                IsPhotoLoading = false;
                IsPhotoLoaded = true;
                NotifyPropertyChanged("IsPhotoLoaded");
                DoFlushMemory();
            }
        }

        /// <summary>
        /// Forces a memory flush when the thumbnail count is a multiple of 20 or the big-photo
        /// count is a multiple of 5. Both tests also pass at 0, so an empty big-photo cache
        /// triggers a flush on every thumbnail load.
        /// </summary>
        private void DoFlushMemory()
        {
            if (ThumbnailCache.Cached % 20 == 0 || BigPhotoCache.Cached % 5 == 0)
            {
                PQMT.Util.MemoryUtil.FlushMemory();
            }
        }

        #region INotifyPropertyChanged

        private PropertyChangedEventHandler _Handler;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _Handler += value; }
            remove { _Handler -= value; }
        }

        private void NotifyPropertyChanged(string info)
        {
            if (_Handler != null)
            {
                _Handler(this, new PropertyChangedEventArgs(info));
            }
        }
        #endregion

        public bool IsDisposing { get; private set; }
        /// <summary>
		/// 回收大图
		/// </summary>
        public void DisposeBigPhoto()
        {
            // Acts only if a bitmap was loaded, so repeated calls raise no duplicate
            // notifications.
            if (IsPhotoLoaded)
            {
                BigPhotoCache.GCImage(this);
                IsPhotoLoaded = false;
                NotifyPropertyChanged("IsPhotoLoaded");
            }
        }

        public void DisposeThumbnail()
        {
            if (IsThumbnailLoaded)
            {
                ThumbnailCache.GCImage(this);
                IsThumbnailLoaded = false;
                NotifyPropertyChanged("IsThumbnailLoaded");
            }
        }

        /// <summary>
        /// Runs once. Handlers are cleared before the disposals so that the IsPhotoLoaded and
        /// IsThumbnailLoaded changes reach no subscriber.
        /// </summary>
        public void Dispose() 
        {
            if (!IsDisposing) 
            {
                IsDisposing = true;
                _Handler = null;
                DisposeBigPhoto();
                DisposeThumbnail();
            }
        }
    }
}
