/*
 * Converts one landing-page footer into bindable text plus lists of video, image and link group
 * wrappers. The HasFooter flags are computed on every read from the current Text and lists. They
 * therefore read false until the constructor has filled the matching member.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public class InLandingFooterItem : ObservableObject
    {

        public string Text { get => text; set => SetProperty(ref text, value); }
        private string text;

        public IList<InLandingVideoGroupItem> Videos { get => videos; set => SetProperty(ref videos, value); }
        private IList<InLandingVideoGroupItem> videos;

        public IList<InLandingImageGroupItem> Images { get => images; set => SetProperty(ref images, value); }
        private IList<InLandingImageGroupItem> images;

        public IList<InLandingLinkGroupItem> Links { get => links; set => SetProperty(ref links, value); }
        private IList<InLandingLinkGroupItem> links;

        /// <summary>
        /// Whitespace-only text still counts as present, since only null and empty strings are
        /// rejected.
        /// </summary>
        public bool HasFooterText
        {
            get
            {
                return !string.IsNullOrEmpty(Text);
            }
        }

        /// <summary>
        /// False both when the list is null, as after a null footer, and when it is empty.
        /// </summary>
        public bool HasFooterVideos
        {
            get
            {
                return Videos != null && Videos.Count > 0;
            }
        }

        public bool HasFooterImages
        {
            get
            {
                return Images != null && Images.Count > 0;
            }
        }

        public bool HasFooterLinks
        {
            get
            {
                return Links != null && Links.Count > 0;
            }
        }

        public InLandingFooterItem(InLandingFooter footer)
        {
            // A null footer leaves Text and all three lists null, so every HasFooter flag returns
            // false.
            if (footer == null)
            {
                return;
            }

            Text = footer.Text;

            // Each list is assigned empty before it is filled, so the setter sees an empty list.
            // Entries are added only when the matching source group is non-empty.
            Videos = new List<InLandingVideoGroupItem>();
            if (footer.VideoGroup.IsNotNullOrEmpty())
            {
                foreach (var videoGroup in footer.VideoGroup)
                {
                    Videos.Add(new InLandingVideoGroupItem(videoGroup));
                }
            }

            Images = new List<InLandingImageGroupItem>();
            if (footer.ImageGroup.IsNotNullOrEmpty())
            {
                foreach (var imageGroup in footer.ImageGroup)
                {
                    Images.Add(new InLandingImageGroupItem(imageGroup));
                }
            }

            Links = new List<InLandingLinkGroupItem>();
            if (footer.LinkGroup.IsNotNullOrEmpty())
            {
                foreach (var linkGroup in footer.LinkGroup)
                {
                    Links.Add(new InLandingLinkGroupItem(linkGroup));
                }
            }
        }

    }
}
