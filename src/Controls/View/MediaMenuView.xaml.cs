/*
 * Turns the first touch on one of the menu's buttons into an application command, chosen by the
 * button's caption. A touch-start gesture is attached once on Loaded. The handler then reads the
 * global touch blobs rather than the event arguments. A bubbling MenuItemClick routed event is
 * also registered for the view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using MediaViewer.Command;
using System.Windows.Input;
using PQMT.Util;
using PQ.Multitouch;


namespace MediaViewer.Controls.View
{
    public partial class MediaMenuView : Grid
    {
        public MediaMenuView()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MediaMenuView_Loaded);
        }

        void MediaMenuView_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first keeps the gesture registration to a single time even if the view is
            // loaded again.
            this.Loaded -= new RoutedEventHandler(MediaMenuView_Loaded);
            MultiTouch.EnableGesture(this, new TouchStartGesture(), OnTouchStart);
        }
        #region button发出信息

        /// <summary>
        /// Bubble routing lets ancestors of the view handle MenuItemClick; the accessor below
        /// stores handlers in the routed event system rather than in a field.
        /// </summary>
        public static readonly RoutedEvent MenuItemClickEvent = EventManager.RegisterRoutedEvent("MenuItemClick", RoutingStrategy.Bubble, typeof(MenuItemClickHandler), typeof(MediaMenuView));

        public event MenuItemClickHandler MenuItemClick
        {
            add { this.AddHandler(MediaMenuView.MenuItemClickEvent, value); }
            remove { this.RemoveHandler(MediaMenuView.MenuItemClickEvent, value); }
        }
        #endregion
        private void OnTouchStart(object sender, GestureEventArgs e)
        {


            BlobInfo[] blobInfos = MultiTouch.GetGlobalBlobs();
            // Count() guards the index, and a null first blob means nothing is read.
            if (blobInfos.Count() > 0 && blobInfos[0] != null)
            {
                if (blobInfos[0].DownObj is Button)
                {
                    Button button = (Button)blobInfos[0].DownObj;

                    // Captions must match these strings exactly, case included, or the touch does
                    // nothing. Each command runs with the view as its target, so it routes from
                    // here up the element tree.
                    switch (button.Content.ToString())
                    {
                        case "Start":
                            Commands.ShowStartViewCommand.Execute(null, this);
                            break;

                        case "Setting":
                            Commands.ShowSettingViewCommand.Execute(null, this);
                            break;

                        case "About":
                            Commands.ShowAboutViewCommand.Execute(null, this);
                            break;

                        case "Exit":
                            ApplicationCommands.Close.Execute(null, this);
                            break;

                        default:
                            break;
                    }
                }
            }
        }
    }
}
