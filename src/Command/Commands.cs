/*
 * Holds application-wide RoutedCommand objects as static fields, so menus, buttons and handlers
 * anywhere can refer to the same command without creating an instance of this class.
 */
using System.Windows.Input;

namespace MediaViewer.Command
{
    public class Commands
    {
        public Commands()
        {
        }

        #region RoutedCommands

        /// <summary>
        /// A CommandBinding matches by object identity, so a trigger and its handler must both use
        /// the same field.
        /// </summary>
        public static RoutedCommand BrowseForFoldersCommand = new RoutedCommand();
        public static RoutedCommand ShowMessageTipsCommand = new RoutedCommand();
        public static RoutedCommand HideMessageTipsCommand = new RoutedCommand();
        public static RoutedCommand ShowMenuViewCommand = new RoutedCommand();
        public static RoutedCommand ShowStartViewCommand = new RoutedCommand();
        public static RoutedCommand ShowSettingViewCommand = new RoutedCommand();
        public static RoutedCommand ShowAboutViewCommand = new RoutedCommand();
        public static RoutedCommand ClearMediaViewCommand = new RoutedCommand();
        #endregion
    }
}
