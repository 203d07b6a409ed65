/*
 * Lazily creates one shared pair of photo loaders. One is built for thumbnails at the configured
 * thumbnail size, and the other is created with default settings for full-size photos.
 */
using PQMT.Data.Media;

namespace MediaViewer.Data {
    /// <summary>
    /// PhotoLoaderManager for MediaViewer
    /// </summary>
    public class PhotoLoaderManager {
        private PhotoLoader _ThumbnailLoader;
        private PhotoLoader _BigPhotoLoader;

        private static PhotoLoaderManager instance;
        public static PhotoLoaderManager Instance {
            get { 
                if(instance == null){
                    instance = new PhotoLoaderManager();
                }
                return instance;
            }
        }
        /// <summary>
        /// initialize PhotoLoaderManager
        /// </summary>
        private PhotoLoaderManager() {
            // The thumbnail size is read from MediaSettings.ConfigInstance only once, on first
            // Instance access. Later config changes do not resize this loader.
            _ThumbnailLoader = new PhotoLoader(PhotoLoaderMode.Attach, MediaSettings.ConfigInstance.ThumbnailWidth, MediaSettings.ConfigInstance.ThumbnailHeight, true);
            _BigPhotoLoader = new PhotoLoader();
        }
        public PhotoLoader ThumbnailLoader { get { return _ThumbnailLoader; } }
        public PhotoLoader BigPhotoLoader { get { return _BigPhotoLoader; } }
    }
}
