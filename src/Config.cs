/*
 * Holds the viewer's XML-serializable settings: numeric limits with built-in defaults and four
 * string lists (recent directories, media-library directories, photo extensions and video
 * extensions). The two path lists stay duplicate-free and capped, with the oldest entry at index
 * 0, through the Add methods and the count setters. CheckConfig replaces negative limits with
 * defaults and fills any empty list with a default entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace MediaViewer {
    /// <summary>
    ///  Config for MediaViewer
    /// </summary>
    public class Config {
        /// <summary>
        /// These two counts are the caps for the recent-directory and media-library lists. Change
        /// them through the properties so the lists are trimmed to match.
        /// </summary>
        [System.Xml.Serialization.XmlElement]
        private int _numberOfRecentFiles=DEFAULT_RECENT_FILES_COUNT;
        [System.Xml.Serialization.XmlElement]
        private int _numberOfMediaListItem = DEFAULT_MEDIALIB_ITEM_COUNT;
        [System.Xml.Serialization.XmlElement]
        public int MaxCachedBigPhoto = DEFAULT_MAX_BIGPHOTO_COUNT;
        [System.Xml.Serialization.XmlElement]
        public int MaxCachedSmallPhoto = DEFAULT_MAX_THUMBNAIL_COUNT;
        [System.Xml.Serialization.XmlElement]
        public int MaxVideoCount = DEFAULT_MAX_VIDEO_COUNT;
        [System.Xml.Serialization.XmlElement]
        public int ThumbnailWidth = DEFAULT_THUMBNAIL_WIDTH;
        [System.Xml.Serialization.XmlElement]
        public int ThumbnailHeight = DEFAULT_THUMBNAIL_HEIGHT;

        [System.Xml.Serialization.XmlArray("RecentDirectoryList")]
        [System.Xml.Serialization.XmlArrayItem("RecentDirectory",typeof(string))]
        public List<string> RecentDirectoryPaths = new List<string>(5);
        [System.Xml.Serialization.XmlArray("mediaLibDirectoryList")]
        [System.Xml.Serialization.XmlArrayItem("MediaLibDirectory",typeof(string))]
        public List<string> MediaLibDirectoryPaths = new List<string>(10);
        [System.Xml.Serialization.XmlArray("PhotoFormatSupportedList")]
        [System.Xml.Serialization.XmlArrayItem("PhotoFormat", typeof(string))]
        public List<string> PhotoFormatSupported = new List<string>(10);
        [System.Xml.Serialization.XmlArray("VideoFormatSupportedList")]
        [System.Xml.Serialization.XmlArrayItem("VideoFormat", typeof(string))]
        public List<string> VideoFormatSupported = new List<string>(4);

        /// <summary>
        /// The application base directory plus a Media subfolder. CheckConfig adds it to an empty
        /// recent or media-library list.
        /// </summary>
        public static readonly string DEFAULT_PATH = AppDomain.CurrentDomain.BaseDirectory + @"Media\";
        /// <summary>
        /// Static initializers run before any instance is built, so the instance field initializers
        /// above already see these values.
        /// </summary>
        public static readonly int DEFAULT_RECENT_FILES_COUNT = 5;
        public static readonly int DEFAULT_MEDIALIB_ITEM_COUNT = 10;
        public static readonly int DEFAULT_MAX_BIGPHOTO_COUNT = 20;
        public static readonly int DEFAULT_MAX_THUMBNAIL_COUNT = 100;
        public static readonly int DEFAULT_MAX_VIDEO_COUNT = 5;
        public static readonly int DEFAULT_THUMBNAIL_WIDTH = 320;
        public static readonly int DEFAULT_THUMBNAIL_HEIGHT = 240;

        public int NumberOfRecentFiles {
            get{
                return _numberOfRecentFiles;
            }
            // Only a changed value trims the list, and trimming removes from index 0, the oldest
            // entry. For example, lowering the cap from 5 to 3 on a full list drops the first two
            // paths.
            set{
                if (_numberOfRecentFiles != value) {
                    _numberOfRecentFiles = value;
                    while (RecentDirectoryPaths.Count > _numberOfRecentFiles) {
                        RecentDirectoryPaths.RemoveAt(0);
                    }
                }
            }
        }
        public int NumberOfMediaListItem {
            get{
                return _numberOfMediaListItem;
            }
            set{
                if(_numberOfMediaListItem != value){
                    _numberOfMediaListItem = value;
                    while (MediaLibDirectoryPaths.Count > _numberOfMediaListItem) {
                        MediaLibDirectoryPaths.RemoveAt(0);
                    }
                }
            }
        }
        /// <summary>
        /// Removing an existing copy first lets AddPathToList append it again. A revisited
        /// directory then moves to the newest end instead of being skipped.
        /// </summary>
        public void AddRecentDirectoryPath(string path){
            if (RecentDirectoryPaths.Contains(path)) {
                RecentDirectoryPaths.Remove(path);
            }
            AddPathToList(path, RecentDirectoryPaths, NumberOfRecentFiles);
        }
        /// <summary>
        /// Unlike the recent list, a path that is already present is left where it is.
        /// </summary>
        public void AddMediaLibDirectoryPath(string path) {
            AddPathToList(path, MediaLibDirectoryPaths, NumberOfMediaListItem);
        }
        private void AddPathToList(string path,List<string> list,int maxCount){
            if (!list.Contains(path)) {
                // One oldest entry is evicted before appending, so a full list stays at its cap.
                // With a cap of 5 and five paths, a new path drops index 0 and becomes index 4.
                // The Count > 0 check keeps RemoveAt off an empty list when the cap is 0.
                if (list.Count >= maxCount && list.Count > 0) {
                    list.RemoveAt(0);
                }
                list.Add(path);
            }
        }
        /// <summary>
        /// Only negative values are reset; zero is kept. MaxVideoCount and the thumbnail sizes are
        /// not checked here.
        /// </summary>
        public void CheckConfig() {
            if (_numberOfRecentFiles < 0) {
                _numberOfRecentFiles = DEFAULT_RECENT_FILES_COUNT;
            }
            if (_numberOfMediaListItem < 0) {
                _numberOfMediaListItem = DEFAULT_MEDIALIB_ITEM_COUNT;
            }
            if (MaxCachedBigPhoto < 0) {
                MaxCachedBigPhoto = DEFAULT_MAX_BIGPHOTO_COUNT;
            }
            if (MaxCachedSmallPhoto < 0) {
                MaxCachedSmallPhoto = DEFAULT_MAX_THUMBNAIL_COUNT;
            }
            if (RecentDirectoryPaths.Count <= 0) {
                RecentDirectoryPaths.Add(DEFAULT_PATH);
            }
            if (MediaLibDirectoryPaths.Count <= 0) {
                MediaLibDirectoryPaths.Add(DEFAULT_PATH);
            }
            //default format support
            //add format to supported list
            if (PhotoFormatSupported.Count <= 0) {
                // Extensions are stored in upper case with a leading dot because MediaGallery
                // compares them against Path.GetExtension(...).ToUpper(). These defaults are added
                // only when the list is empty, so a non-empty list is kept as it is.
                PhotoFormatSupported.Add(".JPEG");
                PhotoFormatSupported.Add(".JPG");
                PhotoFormatSupported.Add(".PNG");
                PhotoFormatSupported.Add(".GIF");
                PhotoFormatSupported.Add(".BMP");
                PhotoFormatSupported.Add(".TIFF");
                PhotoFormatSupported.Add(".TIF");
                PhotoFormatSupported.Add(".ICO");
            }
            if (VideoFormatSupported.Count <= 0) {
                VideoFormatSupported.Add(".AVI");
                VideoFormatSupported.Add(".WMV");
                VideoFormatSupported.Add(".MPG");
                VideoFormatSupported.Add(".MPEG");
                VideoFormatSupported.Add(".MP4");
            }
        }
    }
}
