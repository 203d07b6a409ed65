/*
 * Declares a callback type that receives the PhotoClassControl being scattered.
 */
namespace MediaViewer.Controls.View
{
    public delegate void PhotoClassScatterCallBack(PhotoClassControl control);
}
