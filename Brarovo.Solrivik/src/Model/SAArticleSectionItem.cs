/*
 * Holds one article section, made of a subtitle, a description and gallery media, as bindable
 * properties that raise change notifications through SetProperty.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class SAArticleSectionItem : ObservableObject
    {
        private string subtitle;
        private string description;
        private IList<SAMediaItem> galleryMediaItems;

        public string Subtitle
        {
            get => subtitle;
            set => SetProperty(ref subtitle, value);
        }

        public string Description
        {
            get => description;
            set => SetProperty(ref description, value);
        }

        public IList<SAMediaItem> GalleryMediaItems
        {
            get => galleryMediaItems;
            set => SetProperty(ref galleryMediaItems, value);
        }

        public SAArticleSectionItem(string subtitle, string description, IList<SAMediaItem> galleryMedia)
        {
            Subtitle = subtitle;
            Description = description;
            // The gallery list reference is stored as passed. Items added to or removed from it
            // later by the caller show up here without any property notification.
            GalleryMediaItems = galleryMedia;
        }
    }
}
