/*
 * Shows a title and message over a backdrop, both placed within an area the caller sizes, and
 * hides again when OK is pressed, raising a bubbling routed event that callers subscribe to
 * through ContinueButtonClick.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using PQMT.Util;

namespace MediaViewer.Controls
{
    public partial class InforBox : Canvas
    {
        public static readonly RoutedEvent OkButtonClickEvent = EventManager.RegisterRoutedEvent("OkButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InforBox));

        /// <summary>
        /// Subscribing here attaches to OkButtonClickEvent, which the OK button raises after the
        /// box has collapsed.
        /// </summary>
        public event RoutedEventHandler ContinueButtonClick
        {
            add { AddHandler(OkButtonClickEvent, value); }
            remove { RemoveHandler(OkButtonClickEvent, value); }
        }

        #region Constructorg

        public InforBox()
        {
            InitializeComponent();
        }
        #endregion

        #region Private Evnet...

        /// <summary>
        /// The OK button hides the box and raises OkButtonClickEvent.
        /// </summary>
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
            RaiseEvent(new RoutedEventArgs(OkButtonClickEvent));
        }
        #endregion

        #region Public Methods...
        /// <summary>
        /// The backdrop and the panel are both placed with LayoutUtil.Layout2CanvasCenter against
        /// the ww by hh area, the backdrop using that area as its own size and the panel its
        /// current size; the texts are set before the box becomes visible.
        /// </summary>
        public void ShowMessage(InforMessage message, double ww, double hh)
        {
            LayoutUtil.Layout2CanvasCenter(inforBackground, ww, hh, ww, hh);
            LayoutUtil.Layout2CanvasCenter(inforPanel, inforPanel.Width, inforPanel.Height, ww, hh);
            HeaderTextBlock.Text = message.Title;
            ContentTextBlock.Text = message.Content;

            Visibility = Visibility.Visible;
        }
        #endregion
    }
    /// <summary>
    /// Plain data for ShowMessage; the field defaults are replaced by whatever the constructor
    /// receives, null included.
    /// </summary>
    public class InforMessage
    {
        public string Title = "Message";
        public string Content = "";

        public InforMessage(string title, string content)
        {
            Title = title;
            Content = content;
        }
    }
}
