/*
 * Wraps a video group record as a bindable pair of video and thumbnail addresses. Each address is
 * resolved from its stored path through RouterUtils.GetUriFromPath, and a null group leaves both
 * null.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class InLandingVideoGroupItem : ObservableObject
    {
        public string Video
        {
            get => video;
            set => SetProperty(ref video, value);
        }
        private string video;

        public string VideoThumbnail
        {
            get => videoThumbnail;
            set => SetProperty(ref videoThumbnail, value);
        }
        private string videoThumbnail;


        public InLandingVideoGroupItem(InLandingVideoGroup videoGroup)
        {
            if (videoGroup == null) return;
            // Both paths are passed to GetUriFromPath as they are, with no empty check like the
            // one made for link icons.
            Video = RouterUtils.GetUriFromPath(videoGroup.Video);
            VideoThumbnail = RouterUtils.GetUriFromPath(videoGroup.VideoThumbnail);
        }
    }
}
