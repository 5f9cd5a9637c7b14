/*
 * Pairs one selected media item with a gallery list as bindable properties, so a view can show
 * that item while keeping the whole list at hand.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class SAMediaItemSectionSelection : ObservableObject
    {
        private SAMediaItem imageMediaItemSelected;
        private IList<SAMediaItem> galleryMediaItems;

        public SAMediaItem ImageMediaItemSelected
        {
            get => imageMediaItemSelected;
            set => SetProperty(ref imageMediaItemSelected, value);
        }

        public IList<SAMediaItem> GalleryMediaItems
        {
            get => galleryMediaItems;
            set => SetProperty(ref galleryMediaItems, value);
        }

        public SAMediaItemSectionSelection(SAMediaItem imageSelected, IList<SAMediaItem> galleryMedia)
        {
            // Both values are stored as given. Nothing here checks that the selected item is in
            // the gallery list, or that either value is non-null.
            ImageMediaItemSelected = imageSelected;
            GalleryMediaItems = galleryMedia;
        }
    }
}
