/*
 * Declares a callback type that receives the VideoControl raising it.
 */
using System.Windows;
using System.Windows.Controls;
using MediaViewer.Controls.Basic;
using PQ.Multitouch;

namespace MediaViewer.Controls.Media
{
    public delegate void VideoControlHanlderHandler(VideoControl sender);
}
