/*
 * Holds one article section as bindable values: a subtitle, a description and its gallery media,
 * each raising a change notice through SetProperty. The constructor stores the three arguments
 * through those setters as given, with no null checks, and keeps the gallery list reference it
 * receives.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Model
{
    public class ZHArticleSectionItem : ObservableObject
    {
        private string subtitle;
        private string description;
        private IList<ZHMediaItem> galleryMediaItems;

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

        public IList<ZHMediaItem> GalleryMediaItems
        {
            get => galleryMediaItems;
            set => SetProperty(ref galleryMediaItems, value);
        }

        public ZHArticleSectionItem(string subtitle, string description, IList<ZHMediaItem> galleryMedia)
        {
            Subtitle = subtitle;
            Description = description;
            GalleryMediaItems = galleryMedia;
        }
    }
}
