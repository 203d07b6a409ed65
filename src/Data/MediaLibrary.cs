/*
 * Keeps the set of galleries in the library and keeps each gallery's IsLibraryGallery flag in step
 * with membership: adding marks it, removing unmarks it, and duplicates are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using MediaViewer.Data;

namespace MediaViewer.Data
{
    public class MediaLibrary
    {
        public MediaGalleryCollection MediaGallerys;

        public MediaLibrary()
        {
            this.MediaGallerys = new MediaGalleryCollection();
        }

        public void AddGalleryToLibrary(MediaGallery gallery)
        {
            if (!this.MediaGallerys.Contains(gallery))
            {
                this.MediaGallerys.Add(gallery);
                gallery.IsLibraryGallery = true;
            }
        }

        /// <summary>
        /// Empties the collection without clearing IsLibraryGallery on the galleries it held.
        /// </summary>
        public void ClearMediaLibrary()
        {
            this.MediaGallerys.Clear();
        }

        public void RemoveGalleryFromLibrary(MediaGallery gallery)
        {
            if (this.MediaGallerys.Contains(gallery))
            {
                gallery.IsLibraryGallery = false;
                this.MediaGallerys.Remove(gallery);
            }
        }
    }
}
