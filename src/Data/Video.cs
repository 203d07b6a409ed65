/*
 * Holds a video's list index, file path and an optional thumbnail sprite. Only the constructor
 * sets the index and path.
 */
using System;
using System.ComponentModel;
using PQMT.Controls.Flash;
using System.Windows.Controls;

namespace MediaViewer.Data
{
    public class Video : INotifyPropertyChanged
    {
        #region Constructors

        public Video(int idx, string path)
        {
            Index = idx;
            Path = path;
        }
        #endregion


        #region Properties

        private string _Path = string.Empty;
        public string Path { 
            get
            {
                return _Path;
            }
            // Assigns only when the value changes, and raises no notification.
            private set
            {
                if (_Path != value)
                {
                    _Path = value;
                }
            }
        }
        public int Index { get;private set; }

        public Sprite ThumbnailDisobj { get; set; }
        #endregion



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

        #region Public Methods

        /// <summary>
        /// Drops the thumbnail sprite reference and all PropertyChanged subscribers. The class does
        /// not implement IDisposable, so callers must invoke this explicitly.
        /// </summary>
        public void Dispose()
        {
            ThumbnailDisobj = null;
            _Handler = null;
        }
        #endregion
    }
}
