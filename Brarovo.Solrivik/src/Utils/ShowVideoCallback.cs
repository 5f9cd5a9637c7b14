/*
 * Web callback that shows a video in a modal VideoPage over the root page.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// Plays a video file of web content in the video page, over the current page.
    /// </summary>
    public class ShowVideoCallback : IWebCallback
    {
        /// <summary>
        /// ShowVideo overwrites it with non-null data, so later calls with null data reuse the last
        /// path.
        /// </summary>
        private string path;

        public ShowVideoCallback()
        {
        }

        public ShowVideoCallback(string path)
        {
            this.path = path;
        }

        public string Identifier => CallbackConstants.ShowVideo;

        public Action<object> Action => ShowVideo;

        private void ShowVideo(object data)
        {
            if (data != null)
            {
                path = data.ToString();
            }
            // The path reaches the view model twice, through its constructor and as
            // VideoParameter.
            var videoPage = new VideoPage
            {
                BindingContext = new VideoViewModel(path)
                {
                    VideoParameter = path
                }
            };
            // Not awaited: ShowVideo returns before the modal appears.
            RootPage.Instance().ShowModalAsync(videoPage).ConfigureAwait(false);
        }
    }
}
