using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// An image or video of ZDT. A local image keeps its name as it is; any other url is resolved
    /// against the GraphQL image host.
    /// </summary>
    public class ZDTMediaItem : ObservableObject
    {
        private string id;
        private string url;
        private string imageUrl;
        private bool isVideo;

        public string Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public string ImageUrl
        {
            get => imageUrl;
            set => SetProperty(ref imageUrl, value);
        }

        public bool IsVideo
        {
            get => isVideo;
            set => SetProperty(ref isVideo, value);
        }

        public bool IsImage => !IsVideo;

        public ZDTMediaItem(string url, string id, bool isVideo, bool isLocalImage)
        {
            Id = id;
            IsVideo = isVideo;
            Url = isLocalImage ? url : RouterUtils.GetGraphQLUrlImage(url);
            ImageUrl = Url;
        }
    }
}
