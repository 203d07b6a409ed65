// Stand-in for the multitouch SDK's photo loading: decodes photos off the UI thread and caches
// the decoded images by key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace PQMT.Data.Media
{
    /// <summary>
    /// Attach: the loader hands the decoded image to the item it was asked to load.
    /// </summary>
    public enum PhotoLoaderMode
    {
        Attach
    }

    public interface IPhotoItem
    {
        string Key { get; }
        string Path { get; }
        bool IsThumbnailLoading { get; set; }
        bool IsPhotoLoading { get; set; }
        void OnThumbnailLoaded(BitmapImage image);
        void OnPhotoLoaded(BitmapImage image);
    }

    public class PhotoLoader
    {
        private readonly int width;
        private readonly int height;
        private readonly bool isThumbnail;

        /// <summary>
        /// Decodes whole photos and hands them to OnPhotoLoaded.
        /// </summary>
        public PhotoLoader()
        {
        }

        /// <summary>
        /// With isThumbnail, decodes photos to fit width x height and hands them to
        /// OnThumbnailLoaded.
        /// </summary>
        public PhotoLoader(PhotoLoaderMode mode, int width, int height, bool isThumbnail)
        {
            this.width = width;
            this.height = height;
            this.isThumbnail = isThumbnail;
        }

        /// <summary>
        /// Decodes item.Path on a worker thread and hands the frozen image, or null when the file
        /// can't be decoded, back on the calling thread. An item already loading is skipped.
        /// </summary>
        public void LoadImage(IPhotoItem item)
        {
            if (isThumbnail ? item.IsThumbnailLoading : item.IsPhotoLoading)
                return;
            if (isThumbnail)
                item.IsThumbnailLoading = true;
            else
                item.IsPhotoLoading = true;
            string path = item.Path;
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            ThreadPool.QueueUserWorkItem(delegate
            {
                BitmapImage image = Decode(path);
                dispatcher.BeginInvoke(new Action(delegate
                {
                    if (isThumbnail)
                        item.OnThumbnailLoaded(image);
                    else
                        item.OnPhotoLoaded(image);
                }));
            });
        }

        private BitmapImage Decode(string path)
        {
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                if (width > 0 && height > 0)
                {
                    // Only the width is set, so the decoder keeps the aspect ratio.
                    BitmapFrame frame;
                    using (FileStream stream = File.OpenRead(path))
                        frame = BitmapDecoder.Create(stream, BitmapCreateOptions.DelayCreation, BitmapCacheOption.None).Frames[0];
                    double ratio = Math.Min((double)width / frame.PixelWidth, (double)height / frame.PixelHeight);
                    image.DecodePixelWidth = Math.Max(1, (int)Math.Round(frame.PixelWidth * ratio));
                }
                using (FileStream stream = File.OpenRead(path))
                {
                    image.StreamSource = stream;
                    image.EndInit();
                }
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Decoded images by key. It holds what it is given: MaxCachedImage is the bound its owner
    /// keeps it to.
    /// </summary>
    public class PhotoCache
    {
        private readonly Dictionary<string, BitmapImage> images = new Dictionary<string, BitmapImage>();

        public PhotoCache(int maxCachedImage)
        {
            MaxCachedImage = maxCachedImage;
        }

        public int MaxCachedImage { get; private set; }

        public int Cached
        {
            get { return images.Count; }
        }

        public void AddImage(string key, BitmapImage image)
        {
            images[key] = image;
        }

        public BitmapImage GetImage(IPhotoItem item)
        {
            BitmapImage image;
            images.TryGetValue(item.Key, out image);
            return image;
        }

        public void GCImage(IPhotoItem item)
        {
            images.Remove(item.Key);
        }
    }
}
