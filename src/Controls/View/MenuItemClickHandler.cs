/*
 * Declares a handler type for menu item click events with MenuItemClickEventArgs.
 */
namespace MediaViewer.Controls.View
{
    public delegate void MenuItemClickHandler(object sender, MenuItemClickEventArgs e);
}
