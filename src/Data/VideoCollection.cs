/*
 * Observable list of Video items that raises change notifications to any bound view.
 */
using System.Collections.ObjectModel;

namespace MediaViewer.Data
{
    public class VideoCollection : ObservableCollection<Video>
    {
        public VideoCollection()
            : base()
        { }
    }
}
