using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The video of VideoPage: VideoParameter is the video's address (or its path on the INET
    /// host) or the id of a video article, VideoUrl the address the player plays. The page view is tracked under the track URL.
    /// </summary>
    public class VideoViewModel : BaseViewModel
    {
        private readonly IVideoService videoService = DependencyService.Get<IVideoService>();
        private readonly string trackUrl;
        private string videoParameter;
        private string videoUrl;
        private bool isNavigationVisible = true;

        public string VideoParameter
        {
            get => videoParameter;
            set => SetProperty(ref videoParameter, value);
        }

        public string VideoUrl
        {
            get => videoUrl;
            set => SetProperty(ref videoUrl, value);
        }

        /// <summary>
        /// The navigation bar shows while the player shows its controls.
        /// </summary>
        public bool IsNavigationVisible
        {
            get => isNavigationVisible;
            set => SetProperty(ref isNavigationVisible, value);
        }

        public ICommand ManageNavigationBarCommand { get; }

        public VideoViewModel(string trackUrl) : base(null)
        {
            this.trackUrl = trackUrl;
            ManageNavigationBarCommand = new Command<bool>(isVisible => IsNavigationVisible = isVisible);
        }

        /// <summary>
        /// Gives the player the video's address and tracks the page view; once only. A video
        /// parameter that is an article id (the /video/{id} route) is first looked up on the
        /// server, which gives the video's address and title.
        /// </summary>
        public async Task InitializeVideoAsync()
        {
            if (IsInitialized || string.IsNullOrEmpty(VideoParameter))
            {
                return;
            }

            IsInitialized = true;

            try
            {
                string video = VideoParameter;

                if (long.TryParse(VideoParameter, out _))
                {
                    VideoArticle videoArticle = await videoService.GetVideoUrlAsync(VideoParameter);
                    if (videoArticle == null)
                    {
                        return;
                    }

                    Title = videoArticle.Title;
                    video = videoArticle.Video;
                }

                VideoUrl = RouterUtils.GetUriFromPath(video);

                if (!string.IsNullOrEmpty(trackUrl))
                {
                    GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(trackUrl, Title));
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
