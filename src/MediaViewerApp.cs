/*
 * WPF application that configures touch input and connects to the multitouch service. It then
 * opens the most recent directory, or the bundled Media folder when none is recorded, and shows
 * the main window.
 */
using PQMT;
using PQMT.Util;
using MediaViewer.App;
using System;
using System.Windows;
using System.Windows.Media.Effects;
using PQ.Multitouch;
using MediaViewer;

namespace MediaViewer
{
public partial class MediaViewerApp : Application
{
    private static readonly string DEFAULTPATH = AppDomain.CurrentDomain.BaseDirectory + @"Media\";

    private void AppStartup(object sender, StartupEventArgs args)
    {
        TouchOptions.InputDataAlive_TimeThreshold = 100;
        TouchOptions.ClickFrameThreshold = 15;
        MultiTouch.Init(new ZeroParamHandler(ConnectFailed));
        // Relies on PQMain having loaded RecentFiles before the application runs; the gallery is
        // built before the main window exists.
        if(MediaViewerData.Instance.RecentFiles.Count == 0)
            MediaViewerData.Instance.RecentFiles.Add(DEFAULTPATH);
        MediaViewerData.Instance.LoadDirectoryMedia(MediaViewerData.Instance.RecentFiles[0]);
        MainWindow mainWindow = new MainWindow();
        mainWindow.Show();
    }

    private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
    {
        // Any unhandled dispatcher exception ends the application, and marking it handled stops it
        // from propagating further.
        Application.Current.Shutdown();
        e.Handled = true;
    }

    private void ConnectFailed()
    {
        MessageBox.Show("Warning: PQMultiTouch Server not running.");
    }
}
}
