/*
 * Settings panel for choosing the media folder: the text box holds the chosen path, the library
 * list shows saved folders, and clicking one copies it into the text box. Adding checks that the
 * folder exists and stores it once in MediaViewerData's library paths. Double-clicking loads that
 * folder's media and raises EndSettingViewCallBack. OK and Cancel both return to the menu view,
 * and Cancel first restores the path captured at zoom-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MediaViewer.App;
using static MediaViewer.Command.Commands;
using MediaViewer.Controls.View;
using PQ.Multitouch;
using PQ.Multitouch.Controls;
using PQMT;
using PQMT.Controls;
using PQMT.Controls.Flash;
using PQMT.Util;

namespace MediaViewer.Controls.View
{
    public partial class SettingsView
    {
        /// <summary>
        /// Path captured by OnZoomInCompleted and written back to the text box by Cancel.
        /// </summary>
        string TextBoxMediaPath;
        #region Member Variables
        #endregion

        #region Public Functions
        public event ZeroParamHandler EndSettingViewCallBack;
        public event MessageBoxHandlerWithLevel ShowMessage;

        public SettingsView()
        {
            // Required to initialize variables
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            // Starts from the first recent file, so RecentFiles needs at least one entry when the
            // view loads; the library item with that same path is selected.
            MediaPathTextBox.Text = MediaViewerData.Instance.RecentFiles[0];
            foreach (string item in MediaViewerData.Instance.MediaLibraryPaths)
            {
                MediaListItem listItem = MediaLibList.AddItem(item);
                if (listItem != null && listItem.MediaPath == MediaPathTextBox.Text)
                {
                    MediaLibList.SelectItem(listItem);
                }
            }
            MediaLibList.ItemClicked += MediaLibList_ItemClicked;

            MediaLibList.ItemDoubleClicked += MediaLibList_ItemDoubleClicked;
        }

        #endregion

        #region Overrided Functions
        public bool IsPathValid()
        {
            // Any exception from reading the text or probing the directory makes the path count as
            // invalid.
            try
            {
                string path = MediaPathTextBox.Text;
                if (Directory.Exists(path))
                {
                    return true;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion

        #region Event Handlers

        private void OnBrowserClick(object sender, RoutedEventArgs e)
        {
            BrowseForFoldersCommand.Execute(this, BrowserBtn);
        }

        private void OnAddToMediaLibraryClick(object sender, RoutedEventArgs e)
        {
            if (!IsPathValid())
            {
                string message = " Invalide Path : " + MediaPathTextBox.Text;
                ShowMessage(message, "Waring");
                return;
            }
            // The Contains check keeps a path from being stored or listed twice; an already
            // present path is silently ignored.
            if (!MediaViewerData.Instance.MediaLibraryPaths.Contains(MediaPathTextBox.Text))
            {
                MediaViewerData.Instance.MediaLibraryPaths.Add(MediaPathTextBox.Text);

                MediaLibList.AddItem(MediaPathTextBox.Text);
            }
        }

        void MediaLibList_ItemDoubleClicked(string item)
        {
            MediaPathTextBox.Text = item;
            // Loads the folder's media before raising the callback, which is optional.
            MediaViewerData.Instance.LoadDirectoryMedia(item);
            if (EndSettingViewCallBack != null)
            {
                EndSettingViewCallBack();
            }
        }

        void MediaLibList_ItemClicked(string item)
        {
            MediaPathTextBox.Text = item;
        }
        #endregion

        #region Callbacks
        #endregion

        #region Overriden Functions
        #endregion

        public void OnZoomInCompleted()
        {
            TextBoxMediaPath = MediaPathTextBox.Text;
        }

        private void OKBtn_Click(object sender, RoutedEventArgs e)
        {
            ShowMenuViewCommand.Execute(null, this);
        }

        private void CancelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Discards edits made since zoom-in before returning to the menu.
            MediaPathTextBox.Text = TextBoxMediaPath;
            ShowMenuViewCommand.Execute(null, this);
        }
    }
}
