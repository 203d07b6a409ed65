/*
 * Hosts the main view and the folder-explorer overlay and handles the window's routed commands.
 * Opening the explorer dims MainWindowView and fades in a backdrop, and only then shows the
 * explorer at the path typed in the settings view. Choosing a folder writes it back to that text
 * box and reuses the cancel path to dismiss the overlay. Message tips go to MessageInfor, sized to
 * the window, and on first load an optional touch cursor image is attached.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using MediaViewer.Controls;
using System.Windows.Interop;
using MediaViewer.Util;
using MediaViewer.Controls.View;
using MediaViewer.Data;

using PQ.Multitouch.Controls;
using PQMT.Controls.FolderExplorer;

namespace MediaViewer
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : ITableWindow
    {
        #region Fields

        /// <summary>
        /// Captured from the first OpenFolderExplorer command parameter and reused for every later
        /// opening and folder selection.
        /// </summary>
        private SettingsView SettingView;
        #endregion

        #region Constructors

        public MainWindow()
        {
            InitializeComponent();
            Loaded += new RoutedEventHandler(MainWindow_Loaded);
        }
        #endregion


        #region Event handlers

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribed so the event wiring and the TouchViewer insertion happen only once.
            this.Loaded -= new RoutedEventHandler(MainWindow_Loaded);
            FolderExplorer.FolderExploredSelected += new FolderExplorer.FolderExplorerSelectedEventHandler(FolderExplorer_FolderExploredSelected);
            FolderExplorer.FolderExploredCanceled += new FolderExplorer.FolderExplorerCanceledEventHandler(FolderExplorer_FolderExploredCanceled);

            FolderExplorer.MessageTip += new PQMT.Controls.MessageBoxHandlerWithLevel(FolderExplorer_MessageTip);

            // The touch cursor overlay is added only when Assets\cursor.png exists in the
            // application's base directory.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + @"Assets\cursor.png"))
            {
                LayoutRoot.Children.Add(TouchViewer.Instance);
                TouchViewer.Instance.ImagePath = AppDomain.CurrentDomain.BaseDirectory + @"Assets\cursor.png";
            }
        }

        /// <summary>
        /// CanExecute handler that keeps every command bound to it permanently enabled.
        /// </summary>
        private void AlwaysCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }


        #region Commands

        private void AppCommandCloseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// e.Parameter must be a SettingsView on the first call. Otherwise SettingView stays null
        /// and OnFolderExplorerBackgroundShow fails when it reads the text box. The explorer itself
        /// appears only after the backdrop fade completes.
        /// </summary>
        private void OpenFolderExplorerExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (SettingView == null)
            {
                SettingView = e.Parameter as SettingsView;
            }
            PQMT.Animation.Tweener.DoubleTweener.AddTween(MainWindowView, UIElement.OpacityProperty, PQMT.Animation.Tweener.Equations.Linear, 1, 0.2, durationTimeSpan: 0.2);
            FolderExplorerBackground.Visibility = Visibility.Visible;
            PQMT.Animation.Tweener.DoubleTweener.AddTween(FolderExplorerBackground, UIElement.OpacityProperty, PQMT.Animation.Tweener.Equations.Linear, 0, 0.85, onComplete: OnFolderExplorerBackgroundShow);
        }
        void OnFolderExplorerBackgroundShow(object sender, EventArgs e)
        {
            // The explorer is sized to the window width minus 200.
            FolderExplorer.Width = ActualWidth - 200;
            FolderExplorer.Visibility = Visibility.Visible;
            FolderExplorer.OpenSpecifiedDir(SettingView.MediaPathTextBox.Text);
        }

        /// <summary>
        /// Hides the explorer at once and restores the main view from 0.2 to full opacity. The
        /// backdrop fades from 0.85 to 0 and is collapsed only when that fade finishes.
        /// </summary>
        void FolderExplorer_FolderExploredCanceled()
        {
            FolderExplorer.Visibility = Visibility.Collapsed;
            PQMT.Animation.Tweener.DoubleTweener.AddTween(MainWindowView, UIElement.OpacityProperty, PQMT.Animation.Tweener.Equations.Linear, 0.2, 1, durationTimeSpan: 0.2);
            PQMT.Animation.Tweener.DoubleTweener.AddTween(FolderExplorerBackground, UIElement.OpacityProperty, PQMT.Animation.Tweener.Equations.Linear, 0.85, 0, onComplete: OnFolderExplorerBackgroundHide);
        }

        void OnFolderExplorerBackgroundHide(object sender, EventArgs e)
        {
            FolderExplorerBackground.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the chosen directory in the settings text box and closes the overlay through the
        /// cancel path.
        /// </summary>
        void FolderExplorer_FolderExploredSelected(string dir)
        {
            SettingView.MediaPathTextBox.Text = dir;
            FolderExplorer_FolderExploredCanceled();
        }

        void FolderExplorer_MessageTip(string message, string level)
        {
            InforMessage infor = new InforMessage(level, message);
            MessageInfor.ShowMessage(infor, ActualWidth, ActualHeight);
        }

        private void ClearMediaViewExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Does nothing when no content view is present.
            if (MainWindowView.ContentView != null)
            {
                MainWindowView.ContentView.ClearMediaViewChildren();
            }
        }

        void ShowMessageTipsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            InforMessage infoMessage = e.Parameter as InforMessage;
            // Parameters that are not an InforMessage are silently ignored.
            if (infoMessage != null)
            {
                MessageInfor.ShowMessage(infoMessage, ActualWidth, ActualHeight);
            }
        }

        void HideMessageTipsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            MessageInfor.Visibility = Visibility.Collapsed;
        }

        #endregion
        #endregion

    }
}
