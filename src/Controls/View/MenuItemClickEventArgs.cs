/*
 * Routed event data that carries the clicked menu item element; both the routed event and the
 * element are required and are checked for null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MediaViewer.Controls.View
{
    public class MenuItemClickEventArgs : RoutedEventArgs
    {
        private UIElement _element;

        public MenuItemClickEventArgs(RoutedEvent re, UIElement item)
        {
            if (re == null)
            {
                throw new ArgumentNullException("re");
            }
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            this.RoutedEvent = re;
            _element = item;
        }

        /// <summary>
        /// Handlers registered for this event must be MenuItemClickHandler delegates, or this cast
        /// throws InvalidCastException.
        /// </summary>
        protected override void InvokeEventHandler(Delegate genericHandler, object genericTarget)
        {
            MenuItemClickHandler handler = (MenuItemClickHandler)genericHandler;
            handler(genericTarget, this);
        }

        public UIElement MenuItem
        {
            get
            {
                return _element;
            }
        }
    }
}
