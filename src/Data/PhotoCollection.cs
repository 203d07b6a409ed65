/*
 * Observable list of Photo items that notifies bindings when photos are added or removed.
 */
using System.Collections.ObjectModel;

namespace MediaViewer.Data
{
    public class PhotoCollection : ObservableCollection<Photo>
    {
        public PhotoCollection()
        {
        }
    }
}
