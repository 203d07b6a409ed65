/*
 * Holds the application's shared state in one lazily created instance: the recent-file and
 * media-library path lists, and the gallery currently shown. LoadDirectoryMedia moves a path to
 * the front of RecentFiles. Unless that directory is already shown, it then clears the view,
 * disposes the old gallery and builds a new one from the directory. Each change to
 * CurrentMediaGallery raises PropertyChanged so bound views refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using PQMT.Util;
using MediaViewer.Data;
using MediaViewer.Command;
using System.ComponentModel;
using System.Collections.Specialized;

namespace MediaViewer.App
{
    public class MediaViewerData : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// PQMain replaces this whole object when it reads the saved list at start-up and writes it
        /// back at exit; index 0 is the path opened on launch.
        /// </summary>
        internal StringCollection RecentFiles = new StringCollection();
        internal StringCollection MediaLibraryPaths = new StringCollection();
        private static MediaViewerData _Instance;

        private MediaGallery _CurrentMediaGallery;
        public MediaGallery CurrentMediaGallery
        {
            get { return _CurrentMediaGallery; }
            set
            {
                // Assigning the same gallery again raises no notification.
                if (_CurrentMediaGallery != value)
                {
                    this._CurrentMediaGallery = value;
                    this.NotifyPropertyChanged("CurrentMediaGallery");
                }
            }
        }

        public static MediaViewerData Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new MediaViewerData();
                }
                return _Instance;
            }
        }
        private MediaViewerData()
        {
        }

        /// <summary>
        /// With RecentFiles [A, B], loading B gives [B, A]; the list is reordered even when the
        /// early return below skips reloading.
        /// </summary>
        public void LoadDirectoryMedia(string path)
        {
            if (RecentFiles.Contains(path))
                RecentFiles.Remove(path);
            RecentFiles.Insert(0, path);
            if (this._CurrentMediaGallery != null && _CurrentMediaGallery.DirectoryPath == path)
                return;
            // Replacing a gallery fires PropertyChanged twice, first with null, then with the new
            // gallery.
            if (this.CurrentMediaGallery != null)
            {
                Commands.ClearMediaViewCommand.Execute(null, Application.Current.MainWindow);
                this.CurrentMediaGallery.Dispose();
                this.CurrentMediaGallery = null;
            }
            if (this.CurrentMediaGallery == null)
            {
                MediaGallery mb = new MediaGallery();
                mb.AddMediaByDirectoryPath(path, false);
                this.CurrentMediaGallery = mb;
            }
            MemoryUtil.ReleaseMemory(100, 10);
        }

        #region INotifyPropertyChanged 成员

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion //INotifyPropertyChanged 成员
    }
}
