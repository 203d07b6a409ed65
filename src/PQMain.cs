/*
 * Entry point that loads user configuration, media settings and the saved recent-file and
 * media-library lists before checking for a running instance. It then runs the WPF application and
 * saves both lists when it exits. The lists are stored as XML-serialized StringCollections in the
 * PQMediaViewer folder under the user's documents folder. They are read into
 * MediaViewerData.Instance, whose RecentFiles[0] the application opens on start-up. Load and save
 * errors are swallowed, so a missing or unreadable file leaves the in-memory list as it was.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using MediaViewer;
using MediaViewer.App;


namespace MediaViewer
{
    public static class PQMain
    {
        private static readonly string RecentFilesFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine(PQMain.ApplicationFolderName, "RecentFiles.xml"));
        private static readonly string MediaLibFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine(PQMain.ApplicationFolderName, "MediaLibrary.xml"));
        /// <summary>
        /// Because this is a const, the static readonly path initializers above can use it
        /// regardless of declaration order.
        /// </summary>
        internal const string ApplicationFolderName = "PQMediaViewer";
        private const int NumberOfRecentFiles = 1;

        [STAThread]
        public static void Main()
        {
            if (File.Exists(UserConfig.USERCONFIG_PATH))
                UserConfig.Instance.LoadConfig();
            MediaSettings.Initialize(new MediaSettings());
            LoadRecentFiles();
            LoadMediaLibraryFiles();
            // The lists are loaded before this check, so a second launch reads them and then
            // returns without starting the application or saving anything.
            if (!SingleInstance.InitializeAsFirstInstance())
                return;
            PQMain.StartApplication();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartApplication()
        {
            MediaViewerApp application = new MediaViewerApp();
            application.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(PQMain.OnApplicationLoadCompleted);
            application.Exit += new ExitEventHandler(PQMain.OnApplicationExit);
            application.InitializeComponent();
            application.Run();
            // Run blocks until the application shuts down, so cleanup happens after the exit
            // handler has saved the lists.
            SingleInstance.Cleanup();
        }

        private static void OnApplicationLoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            object navigator = e.Navigator;
        }

        private static void OnApplicationExit(object sender, ExitEventArgs e)
        {
            PQMain.SaveRecentFiles();
            PQMain.SaveMediaLibrary();
        }

        private static void OnMainWindowContentRendered(object sender, EventArgs e)
        {
        }

        private static void LoadMediaLibraryFiles()
        {
            try
            {
                if (File.Exists(PQMain.MediaLibFilePath))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(StringCollection));
                    using (TextReader textReader = new StreamReader(PQMain.MediaLibFilePath))
                        MediaViewerData.Instance.MediaLibraryPaths = (StringCollection)xmlSerializer.Deserialize(textReader);
                    // Walks backwards so RemoveAt does not shift entries still to be checked;
                    // entries that are neither an existing directory nor an existing file are
                    // dropped.
                    for (int index = MediaViewerData.Instance.MediaLibraryPaths.Count - 1; index >= 0; --index)
                    {
                        if (!Directory.Exists(MediaViewerData.Instance.MediaLibraryPaths[index]) && !File.Exists(MediaViewerData.Instance.MediaLibraryPaths[index]))
                            MediaViewerData.Instance.MediaLibraryPaths.RemoveAt(index);
                    }
                    // Keeps the first 10 entries: with 12 paths, index 10 is removed twice.
                    while (MediaViewerData.Instance.MediaLibraryPaths.Count > 10)
                        MediaViewerData.Instance.MediaLibraryPaths.RemoveAt(10);
                }
                else
                {
                    // On first run this creates the folder and an empty file. An empty file makes
                    // Deserialize throw on the next start, and the catch absorbs that, leaving the
                    // collection unchanged until the exit save overwrites the file.
                    string moduleToDirectoryName = Path.GetDirectoryName(PQMain.MediaLibFilePath);
                    if (!Directory.Exists(moduleToDirectoryName))
                        Directory.CreateDirectory(moduleToDirectoryName);
                    if (!File.Exists(PQMain.MediaLibFilePath))
                        File.Create(PQMain.MediaLibFilePath).Dispose();
                }
            }
            catch (Exception){ }
        }

        private static void LoadRecentFiles()
        {
            try
            {
                if (File.Exists(PQMain.RecentFilesFilePath))
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(StringCollection));
                    using (TextReader textReader = new StreamReader(PQMain.RecentFilesFilePath))
                        MediaViewerData.Instance.RecentFiles = (StringCollection)xmlSerializer.Deserialize(textReader);
                    for (int index = MediaViewerData.Instance.RecentFiles.Count - 1; index >= 0; --index)
                    {
                        if (!Directory.Exists(MediaViewerData.Instance.RecentFiles[index]) && !File.Exists(MediaViewerData.Instance.RecentFiles[index]))
                            MediaViewerData.Instance.RecentFiles.RemoveAt(index);
                    }
                    // Keeps only the first entry, the one opened at start-up.
                    while (MediaViewerData.Instance.RecentFiles.Count > 1)
                        MediaViewerData.Instance.RecentFiles.RemoveAt(1);
                }
                else
                {
                    string moduleToDirectoryName = Path.GetDirectoryName(PQMain.RecentFilesFilePath);
                    if (!Directory.Exists(moduleToDirectoryName))
                        Directory.CreateDirectory(moduleToDirectoryName);
                    if (!File.Exists(PQMain.RecentFilesFilePath))
                        File.Create(PQMain.RecentFilesFilePath).Dispose();
                }
            }
            catch (Exception){ }
        }

        private static void SaveMediaLibrary()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(StringCollection));
                // StreamWriter overwrites the file; if the folder is missing or inaccessible, the
                // exception is swallowed and nothing is saved.
                using (TextWriter textWriter = new StreamWriter(PQMain.MediaLibFilePath))
                    xmlSerializer.Serialize(textWriter, (object)MediaViewerData.Instance.MediaLibraryPaths);
            }
            catch (Exception){}
        }

        private static void SaveRecentFiles()
        {
                try
                {
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(StringCollection));
                    using (TextWriter textWriter = new StreamWriter(PQMain.RecentFilesFilePath))
                        xmlSerializer.Serialize(textWriter, (object)MediaViewerData.Instance.RecentFiles);
                }
                catch (Exception){ }

        }
    }
}
