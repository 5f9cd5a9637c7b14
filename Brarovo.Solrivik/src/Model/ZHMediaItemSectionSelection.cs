/*
 * Pairs one selected media item with the gallery list it belongs to. Both are set in the
 * constructor and can be replaced later through SetProperty.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class ZHMediaItemSectionSelection : ObservableObject
    {
        private ZHMediaItem imageMediaItemSelected;
        private IList<ZHMediaItem> galleryMediaItems;

        public ZHMediaItem ImageMediaItemSelected
        {
            get => imageMediaItemSelected;
            set => SetProperty(ref imageMediaItemSelected, value);
        }

        public IList<ZHMediaItem> GalleryMediaItems
        {
            get => galleryMediaItems;
            set => SetProperty(ref galleryMediaItems, value);
        }

        /// <summary>
        /// The selected item is stored as given and is not checked for membership in the gallery
        /// list.
        /// </summary>
        public ZHMediaItemSectionSelection(ZHMediaItem imageSelected, IList<ZHMediaItem> galleryMedia)
        {
            ImageMediaItemSelected = imageSelected;
            GalleryMediaItems = galleryMedia;
        }
    }
}
