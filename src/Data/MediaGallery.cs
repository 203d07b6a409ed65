using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using PQMT.Data;
using System.Windows.Threading;
using System.Windows;

namespace MediaViewer.Data {
    /// <summary>
    /// List of MediaGallery
    /// </summary>
    public class MediaGalleryCollection : ObservableCollection<MediaGallery> {
        public MediaGalleryCollection() {
            
        }
    }
    /// <summary>
    ///   MediaGallery contains Photos and Videos for MediaViewer
    /// </summary>
    public class MediaGallery : DependencyObject, IDisposable {
         
        public int Idx { get; set; }
        private string _Icon;    //Icon is the path of the first photo in Photos.
  
        public string Title { get; set; }
        public DateTime CreateDate { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The first photo's path is cached on first read and not refreshed if Photos later
        /// changes; an empty gallery returns null until a photo is added.
        /// </summary>
        public string Icon {
            get {
                if (_Icon == null && Photos.Count > 0) {
                    _Icon = Photos[0].Path;
                }
                return _Icon;
            }
            set {
                if (_Icon != value) {
                    _Icon = value;
                }
            }
        }
        public bool IsLibraryGallery { get; set; }
        public bool IsShowedInLibrary { get; set; }
        public PhotoCollection Photos { get; set; }
        public VideoCollection Videos { get; set; }
        public string DirectoryPath { get; private set; }       // Last directory where photos are loaded in
        public MediaGallery() {
            Photos = new PhotoCollection();
            Videos = new VideoCollection();
            CreateDate = DateTime.Now;
            Description = "A Test Gallery for MediaViewer.";
            IsShowedInLibrary = false;
            IsLibraryGallery = false;
        }
        /// <summary>
        /// Add Media in a directory for gallery
        /// </summary>
        /// <param name="path">directory path</param>
        /// <param name="autoload">When no photo yet, load first photo</param>
        public void AddMediaByDirectoryPath(string path,bool autoload){
            try{
                DirectoryPath = path;
                // Files are added in the order Directory.GetFiles returns them, and any failure,
                // such as a missing folder, is swallowed, leaving whatever was added before it.
                string[] fileList = Directory.GetFiles(path);
                foreach(string filepath in fileList){
                    AddMediaByFilePath(filepath,autoload);
                }
            }catch(Exception ){
            }
        }

        /// <summary>
        /// Add One Media for gallery
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="autoload">When no photo yet, load first photo</param>
        public void AddMediaByFilePath(string path,bool autoload) {
            // Upper-casing makes matching case-insensitive against the upper-case supported lists.
            string ext = Path.GetExtension(path).ToUpper();
            // Once MaxCachedSmallPhoto photos are held, further photo files are ignored; a photo
            // extension that fails this check still falls through to the video test.
            if (MediaSettings.ConfigInstance.PhotoFormatSupported.Contains(ext) 
                && Photos.Count < MediaSettings.ConfigInstance.MaxCachedSmallPhoto) {
                // The current count is used as the index, so indices run 0, 1, 2 in insertion
                // order.
                Photo photo = new Photo(Photos.Count, path, autoload);
                photo.PropertyChanged += photo_PropertyChanged;
                Photos.Add(photo);
            } else if (MediaSettings.ConfigInstance.VideoFormatSupported.Contains(ext)
                && Videos.Count < MediaSettings.ConfigInstance.MaxVideoCount) {
                Video video = new Video(Videos.Count, path);
                Videos.Add(video);
            }
        }
        /// <summary>
        /// When a Photo is loaded, we try to check whether we need to dispose another unused big photo.
        /// We want to clear some used memory if photos is too many
        /// </summary>
        void photo_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            Photo photo = sender as Photo;
            // Only a transition to loaded triggers eviction; unloading raises the same property
            // but is ignored.
            if (e.PropertyName == "IsPhotoLoaded" && photo.IsPhotoLoaded) {
                // Handled on the gallery's dispatcher thread so the cache check and disposal run
                // where the gallery lives, even if loading completes elsewhere.
                this.Dispatcher.Invoke(new Action(() => { CheckIfNeedToDisposeBigPhoto(); }));     
            }
        }
        private void CheckIfNeedToDisposeBigPhoto() {
            // At most one big photo is released per load, so the cache drops back by one each time
            // it goes over the limit.
            if (Photo.BigPhotoCache.Cached > Photo.BigPhotoCache.MaxCachedImage) {
                Photo photo = SearchForLeastActivePhoto();
                if (photo != null) {
                    photo.DisposeBigPhoto();
                }
            }
        }

        /// <summary>
        /// search for the photo whose access time is the least and has loaded big photo 
        /// </summary>
        private Photo SearchForLeastActivePhoto() {
            int least = Int32.MaxValue;
            Photo target = null;
            foreach(Photo item in Photos){
                // AccessTime is compared as a raw tick count, so the smallest value is treated as
                // the least recently touched.
                if(item.IsPhotoLoaded && item.AccessTime<least){
                    least = item.AccessTime;
                    target = item;
                }
            }
            return target;
        }
        /// <summary>
        /// Dispose Photos and Videos
        /// </summary>
        public void Dispose() {
            // Each item is disposed before the lists are cleared so no media stays referenced
            // after the gallery is released.
            foreach(Photo item in Photos){
                item.Dispose();
            }
            Photos.Clear();
            foreach(Video item in Videos){
                item.Dispose();
            }
            Videos.Clear();
        }
    }
}
