/*
 * Holds the state of a media gallery view: the item currently shown and the list it belongs to.
 * Both are set through SetProperty, so bindings refresh when either one is replaced.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class LocalsMediaItemSectionSelection : ObservableObject
    {
        private LocalsMediaItem imageMediaItemSelected;
        private IList<LocalsMediaItem> galleryMediaItems;

        public LocalsMediaItem ImageMediaItemSelected
        {
            get => this.imageMediaItemSelected;
            set => this.SetProperty(ref this.imageMediaItemSelected, value);
        }

        public IList<LocalsMediaItem> GalleryMediaItems 
        { 
            get => this.galleryMediaItems; 
            set => this.SetProperty(ref this.galleryMediaItems, value); 
        }

        /// <summary>
        /// Stores the references it is given, so the gallery list is shared with the caller rather
        /// than copied.
        /// </summary>
        public LocalsMediaItemSectionSelection(LocalsMediaItem imageSelected, IList<LocalsMediaItem> galleryMedia)
        {
            this.ImageMediaItemSelected = imageSelected;
            this.GalleryMediaItems = galleryMedia;
        }
    }
}
