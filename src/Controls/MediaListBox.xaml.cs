/*
 * Keeps a touch-driven list of media path entries, one MediaListItem per distinct path string,
 * laid out in ListPanel at full width and a fixed row height. ItemDictionary maps each path to its
 * row and rejects duplicates, while LastSelectItem tracks the single highlighted row. Gestures are
 * attached only once the control has loaded. A single or double tap on a row selects it and raises
 * ItemClicked or ItemDoubleClicked with the row's text. A tap on the row's Image removes the entry
 * both from the list and from the shared MediaLibraryPaths collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MediaViewer.App;
using PQ.Multitouch;
using PQMT.Util;


namespace MediaViewer.Controls
{
    public partial class MediaListBox : Grid
    {
        /// <summary>
        /// This row height is also passed to ListPanel.ItemHeight, and with both gaps set to zero
        /// the rows stack edge to edge.
        /// </summary>
        private const double ListItemHeight = 40d;

        public delegate void MediaListBoxItemClickHandler(string item);

        /// <summary>
        /// The Media list box item clicked handler.
        /// </summary>
        public event MediaListBoxItemClickHandler ItemClicked;

        public delegate void MediaListBoxItemDoubleClickHandler(string item);

        /// <summary>
        /// The Media list box item double clicked handler.
        /// </summary>
        public event MediaListBoxItemDoubleClickHandler ItemDoubleClicked;

        private Dictionary<string, MediaListItem> ItemDictionary; // dictionary of (path, MediaListItem(path))
        /// <summary>
        /// Holds the currently highlighted row, or null before the first selection; SelectItem
        /// compares it by reference.
        /// </summary>
        private MediaListItem LastSelectItem;
        private Point dragLastPosition;

        public MediaListBox()
        {
            InitializeComponent();
            ItemDictionary = new Dictionary<string, MediaListItem>();
            this.Loaded += new RoutedEventHandler(MediaListBox_Loaded);
        }

        private void MediaListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing means a later Loaded event, such as after re-adding the control to the
            // tree, does not attach the gestures a second time.
            this.Loaded -= MediaListBox_Loaded;
            // Row width is fixed to the width measured at load time.
            ListPanel.ItemWidth = this.ActualWidth;
            ListPanel.ItemHeight = ListItemHeight;
            ListPanel.HorizontalGap = 0;
            ListPanel.VerticalGap = 0d;
            AddTouchHandler();
        }


        /// <summary>
        /// Adds the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public MediaListItem AddItem(string item)
        {
            // A duplicate path is rejected and returns null, so callers must check the result
            // before using it.
            if (!ItemDictionary.ContainsKey(item))
            {
                MediaListItem listitem = new MediaListItem(item);
                ItemDictionary.Add(item, listitem);
                AddChild(listitem);
                // The first item added to an empty dictionary is selected automatically.
                if (this.ItemDictionary.Count == 1)
                {
                    this.SelectItem(listitem);
                }
                return listitem;
            }
            return null;
        }

        /// <summary>
        /// Removes the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void RemoveItem(string item)
        {
            if (ItemDictionary.ContainsKey(item))
            {
                MediaListItem listitem = ItemDictionary[item];
                RemoveChild(listitem);
                ItemDictionary.Remove(item);
                // After any removal that leaves items behind, the selection moves to the first
                // entry the dictionary enumerates, even if the removed row was not the selected
                // one.
                if (!(ItemDictionary.Count <= 0))
                    SelectItem(ItemDictionary.First().Value);
            }
        }

        /// <summary>
        /// Selects the item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void SelectItem(MediaListItem item)
        {
            // Selecting the row that is already selected does nothing. item must not be null,
            // since SetSelected is called on it.
            if (LastSelectItem != item)
            {
                if (LastSelectItem != null)
                {
                    LastSelectItem.ClearSelected();
                }
                item.SetSelected();
                LastSelectItem = item;
            }
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="element">The element.</param>
        private void AddChild(FrameworkElement element)
        {
            if (!ListPanel.Children.Contains(element))
            {
                // Each new row takes the list's current ActualWidth, which in WPF is 0 before the
                // first layout pass.
                element.Width = this.ActualWidth;
                element.Height = MediaListBox.ListItemHeight;

                ListPanel.Children.Add(element);
            }
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="element">The element.</param>
        private void RemoveChild(FrameworkElement element)
        {
            if (ListPanel.Children.Contains(element))
            {
                ListPanel.Children.Remove(element);
            }
        }

        /// <summary>
        /// Clears the items.
        /// </summary>
        public void ClearItems()
        {
            // Clears both the path map and the visual rows so that the two stay in step.
            ItemDictionary.Clear();
            ListPanel.Children.Clear();
        }

        private void AddTouchHandler()
        {
            MultiTouch.EnableGesture(this, new SingleClickGesture(), new GestureHandler(OnMediaLibListSingleClick));
            MultiTouch.EnableGesture(this, new DragMoveGesture(), new DragHandler(OnDragMoveGesture));
        }

        private void OnMediaLibListSingleClick(object sender, GestureEventArgs e)
        {
            // Only single-touch taps are handled; taps with several touch blobs are ignored.
            if (e.TouchBlobs != null && e.TouchBlobs.Count == 1)
            {
                var elm = e.TouchBlobs[0].DownObj;
                // LayoutUtil.GetParentObject resolves the touched element to its MediaListItem; a
                // tap that doesn't resolve to one is ignored.
                MediaListItem item = LayoutUtil.GetParentObject(elm as DependencyObject) as MediaListItem;
                if (item != null)
                {
                    // A tap on the row's Image acts as a delete button, and a tap anywhere else on
                    // the row selects it.
                    if (!(elm is System.Windows.Controls.Image))
                    {
                        SelectItem(item);

                        // ClickCount tells the two events apart. A count other than 1 or 2 still
                        // selects the row but raises neither event.
                        if (e.ClickCount == 2)
                        {
                            // Handlers receive the row's TextBlock text rather than its MediaPath.
                            if (this.ItemDoubleClicked != null)
                                this.ItemDoubleClicked(item.TextBlock.Text);
                        }
                        else if (e.ClickCount == 1)
                        {
                            if (this.ItemClicked != null)
                                this.ItemClicked(item.TextBlock.Text);
                        }
                    }
                    else
                    {
                        // Removes the row first and then the path in the app-wide library list, so
                        // the list and the library agree.
                        this.RemoveItem(item.MediaPath);
                        MediaViewerData.Instance.MediaLibraryPaths.Remove(item.MediaPath);
                    }
                }
            }
        }

        private void OnDragMoveGesture(object sender, DragMoveEventArgs e)
        {
        }
    }
}
