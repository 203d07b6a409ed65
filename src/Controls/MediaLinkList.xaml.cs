/*
 * Hosts a fixed-size touch list of media link buttons in ListPanelInstance and reports which
 * button a single tap hit. On first Loaded it sizes itself and the panel and registers the
 * single-click gesture. Taps are matched against the buttons in ItemDictionary, and ItemClicked
 * subscribers get the tapped button's content text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MediaViewer.Controls.Container;
using MediaViewer.Command;
using PQ.Multitouch;
using PQMT.Util;
using MediaViewer.Data;
using MediaViewer.Util;


namespace MediaViewer.Controls
{
    public partial class MediaLinkList : Canvas
    {
        public const double ListPanelWidth = 328;
        /// <summary>
        /// 146 equals 4 × 35 + 3 × 2: VisibleListCount rows plus the vertical gaps between them.
        /// </summary>
        public const double ListPanelHeight = 146;
        public const double ItemHeight = 35;

        public const double VerticalGap = 2;
        public const double HorizontalGap = 0;

        public const double _ListPanelLeft = 5;

        public double ListPanelLeft
        {
            get { return _ListPanelLeft; }
        }

        /// <summary>
        /// The list panel starts one item height down, leaving the row above it for the title
        /// button at ListTitleButtonTop.
        /// </summary>
        public double ListPanelTop
        {
            get { return ItemHeight; }
        }

        public double ListTitleButtonTop
        {
            get { return 0; }
        }

        public double ListTitleButtonLeft
        {
            get { return _ListPanelLeft; }
        }

        public double ListLeftBorderTop
        {
            get { return 0; }
        }

        public const int VisibleListCount = 4;

        public delegate void MediaLinkListItemClickHandler(string item);

        private MediaLinkListItemClickHandler h;

        public event MediaLinkListItemClickHandler ItemClicked
        {
            // Synchronized locks on the control instance, so concurrent subscribe and unsubscribe
            // calls cannot lose each other's change to h.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { h += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { h -= value; }
        }


        private Dictionary<string, MediaLinkBtn> ItemDictionary;
        private List<MediaLinkBtn> EmptyMediaLinkButtons;

        private MediaLinkBtn LastSelectItem;

        public MediaLinkList()
        {
            InitializeComponent();
            // With the control as its own DataContext, bindings in its markup resolve against
            // properties such as ListPanelLeft and ListPanelTop.
            this.DataContext = this;

            ItemDictionary = new Dictionary<string, MediaLinkBtn>();
            EmptyMediaLinkButtons = new List<MediaLinkBtn>();

            this.Loaded += new RoutedEventHandler(MediaLinkList_Loaded);
        }

        void MediaLinkList_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first makes the sizing and gesture registration run only on the first
            // Loaded.
            this.Loaded -= new RoutedEventHandler(MediaLinkList_Loaded);

            // Outer size is 333 by 181: the panel width plus 5 for the left offset, and the panel
            // height plus one item height for the title row.
            this.Width = ListPanelWidth + 5;
            this.Height = ListPanelHeight + ItemHeight;

            this.ListPanelInstance.Width = ListPanelWidth;
            this.ListPanelInstance.Height = ListPanelHeight;
            this.ListPanelInstance.ItemWidth = ListPanelWidth;
            this.ListPanelInstance.ItemHeight = ItemHeight;
            this.ListPanelInstance.HorizontalGap = HorizontalGap;
            this.ListPanelInstance.VerticalGap = VerticalGap;

            AddHandler();
        }

        public void InitMediaLinkButtons()
        {

        }

        public void AddItem(string item)
        {

        }

        private void SelectItem(MediaLinkBtn item)
        {

        }

        private void AddChild(FrameworkElement element)
        {
            if (!this.ListPanelInstance.Children.Contains(element))
            {
                this.ListPanelInstance.Children.Add(element);
            }
        }

        private void RemoveChild(FrameworkElement element)
        {
            if (this.ListPanelInstance.Children.Contains(element))
            {
                this.ListPanelInstance.Children.Remove(element);
            }
        }

        public void ClearItems()
        {
            // The dictionary and the panel are cleared together, so no tap can resolve to a button
            // that is no longer shown.
            this.ItemDictionary.Clear();
            this.ListPanelInstance.Children.Clear();
        }

        #region gesture methods
        private void AddHandler()
        {
            MultiTouch.EnableGesture(this, new SingleClickGesture(), OnSingleClick);
        }

        private void OnSingleClick(object sender, GestureEventArgs e)
        {
            // Only a tap with exactly one touch blob is reported.
            if (e.TouchBlobs != null && e.TouchBlobs.Count == 1)
            {
                if (h != null)
                {
                    foreach (string item in ItemDictionary.Keys)
                    {

                        MediaLinkBtn iutem = ItemDictionary[item];
                        // A button matches when it is an ancestor of the touched object, so taps
                        // on its inner parts still count; the first match wins.
                        if (LayoutUtil.IsAncestor(iutem, e.TouchBlobs[0].DownObj as DependencyObject))
                        {
                            // Subscribers receive the button's displayed Content as text, not its
                            // dictionary key.
                            h(iutem.Content.ToString());
                            break;
                        }


                    }
                }
            }
        }
        #endregion
    }
}
