/*
 * Converts one landing-page header into bindable text plus lists of video, image and link group
 * wrappers. It also announces the matching HasHeader flags as each part is filled. The flags are
 * read-only and computed from Text and the lists, so their change is raised with OnPropertyChanged
 * after each member is set.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public class InLandingHeaderItem : ObservableObject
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
        /// Whitespace-only text still counts as present; only null and empty strings are rejected.
        /// </summary>
        public bool HasHeaderText
        {
            get
            {
                return !string.IsNullOrEmpty(Text);
            }
        }

        public bool HasHeaderVideos
        {
            get
            {
                return Videos != null && Videos.Count > 0;
            }
        }

        public bool HasHeaderImages
        {
            get
            {
                return Images != null && Images.Count > 0;
            }
        }

        public bool HasHeaderLinks
        {
            get
            {
                return Links != null && Links.Count > 0;
            }
        }

        public InLandingHeaderItem(InLandingHeader header)
        {
            // A null header leaves every member null and raises no notifications, so all HasHeader
            // flags read false.
            if (header == null)
            {
                return;
            }

            Text = header.Text;
            OnPropertyChanged(nameof(HasHeaderText));

            // The list is assigned empty and then filled, and adding to a plain List raises no
            // notification. The HasHeaderVideos notification must therefore follow the loop, or a
            // binding would read false for a header that does have videos. The image and link
            // lists below follow the same order.
            Videos = new List<InLandingVideoGroupItem>();
            if (header.VideoGroup.IsNotNullOrEmpty())
            {
                foreach (var videoGroup in header.VideoGroup)
                {
                    Videos.Add(new InLandingVideoGroupItem(videoGroup));
                }
            }
            OnPropertyChanged(nameof(HasHeaderVideos));

            Images = new List<InLandingImageGroupItem>();
            if (header.ImageGroup.IsNotNullOrEmpty())
            {
                foreach (var imageGroup in header.ImageGroup)
                {
                    Images.Add(new InLandingImageGroupItem(imageGroup));
                }
            }
            OnPropertyChanged(nameof(HasHeaderImages));

            Links = new List<InLandingLinkGroupItem>();
            if (header.LinkGroup.IsNotNullOrEmpty())
            {
                foreach (var linkGroup in header.LinkGroup)
                {
                    Links.Add(new InLandingLinkGroupItem(linkGroup));
                }
            }
            OnPropertyChanged(nameof(HasHeaderLinks));
        }

    }
}
