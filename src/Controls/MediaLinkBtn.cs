/*
 * Button for one list entry that shows the given text, stores its position in the Index dependency
 * property and takes the ListItemButton style.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MediaViewer.Controls
{
    public class MediaLinkBtn : Button
    {
        public static readonly DependencyProperty IndexProperty = DependencyProperty.Register("Index", typeof(int), typeof(MediaLinkBtn));

        public int Index
        {
            get
            {
                return (int)this.GetValue(MediaLinkBtn.IndexProperty);
            }
            set
            {
                if (this.Index == value)
                    return;
                this.SetValue(MediaLinkBtn.IndexProperty, (object)value);
            }
        }

        public MediaLinkBtn(string item, int idx)
        {
            // Binds to itself so the style can read Index and Content; FindResource below throws
            // if ListItemButton cannot be found in the resource lookup.
            this.DataContext = (object)this;
            this.Content = (object)item;
            this.Index = idx;
            this.Style = (Style)this.FindResource((object)"ListItemButton");
        }

        public void ClearSelected()
        {
        }

        public void SetSelected()
        {
        }
    }
}
