// Stand-in for the multitouch SDK's folder explorer: a panel that lists a folder's subfolders to
// go into, goes up a level (to the drives at the top) and selects or cancels.
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PQ.Multitouch.Controls;

namespace PQMT.Controls
{
    public delegate void MessageBoxHandlerWithLevel(string message, string level);
}

namespace PQMT.Controls.FolderExplorer
{
    public class FolderExplorer : UserControl
    {
        public delegate void FolderExplorerSelectedEventHandler(string dir);
        public delegate void FolderExplorerCanceledEventHandler();

        public event FolderExplorerSelectedEventHandler FolderExploredSelected;
        public event FolderExplorerCanceledEventHandler FolderExploredCanceled;
        public event MessageBoxHandlerWithLevel MessageTip;

        private readonly TextBlock pathText = new TextBlock();
        private readonly StackPanel folderList = new StackPanel();
        /// <summary>
        /// The folder shown; null while the drives are listed.
        /// </summary>
        private string currentDir;

        public FolderExplorer()
        {
            StackPanel buttons = new StackPanel();
            buttons.Orientation = Orientation.Horizontal;
            buttons.HorizontalAlignment = HorizontalAlignment.Right;
            buttons.Children.Add(CreateButton("Up", delegate { OpenSpecifiedDir(currentDir == null ? null : Path.GetDirectoryName(currentDir.TrimEnd('\\', '/'))); }));
            buttons.Children.Add(CreateButton("Select", delegate { if (FolderExploredSelected != null) FolderExploredSelected(currentDir); }));
            buttons.Children.Add(CreateButton("Cancel", delegate { if (FolderExploredCanceled != null) FolderExploredCanceled(); }));

            pathText.Margin = new Thickness(10);
            pathText.FontSize = 18;
            DockPanel.SetDock(pathText, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            ScrollViewer scroller = new ScrollViewer();
            scroller.Content = folderList;
            DockPanel panel = new DockPanel();
            panel.Children.Add(pathText);
            panel.Children.Add(buttons);
            panel.Children.Add(scroller);
            Border border = new Border();
            border.Background = Brushes.White;
            border.Child = panel;
            Content = border;
        }

        /// <summary>
        /// Lists the subfolders of path, or the drives when path is null or empty. A folder that
        /// can't be read leaves the list as it was and raises MessageTip.
        /// </summary>
        public void OpenSpecifiedDir(string path)
        {
            string[] folders;
            try
            {
                folders = string.IsNullOrEmpty(path)
                    ? DriveInfo.GetDrives().Select(d => d.RootDirectory.FullName).ToArray()
                    : Directory.GetDirectories(path);
            }
            catch (Exception e)
            {
                if (MessageTip != null)
                    MessageTip("Can't open " + path + ": " + e.Message, "Warning");
                return;
            }
            currentDir = string.IsNullOrEmpty(path) ? null : path;
            pathText.Text = currentDir ?? "Drives";
            folderList.Children.Clear();
            foreach (string folder in folders.OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                string name = currentDir == null ? folder : Path.GetFileName(folder);
                folderList.Children.Add(CreateButton(name, delegate { OpenSpecifiedDir(folder); }));
            }
        }

        private static TouchButton CreateButton(string text, RoutedEventHandler click)
        {
            TouchButton button = new TouchButton();
            button.Content = text;
            button.MinWidth = 100;
            button.Margin = new Thickness(10, 4, 10, 4);
            button.Padding = new Thickness(8);
            button.HorizontalContentAlignment = HorizontalAlignment.Left;
            button.Click += click;
            return button;
        }
    }
}
