using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.InStories.Pages;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Records a video with the camera; the recorded video (given back by the recorder view) goes
    /// on to the caption page.
    /// </summary>
    public class ISPublishRecordVideoViewModel : ISBaseViewModel
    {
        private VideoData videoData;

        /// <summary>
        /// Set by the recorder view once a video is saved; null after it is removed.
        /// </summary>
        public VideoData VideoData
        {
            get => videoData;
            set => SetProperty(ref videoData, value);
        }

        public async Task NavigateToPublishCommentPhotoPageAsync()
        {
            try
            {
                if (VideoData?.Path == null)
                    return;

                await PushAsync(new ISPublishCommentPhotoPage { BindingContext = new ISPublishCommentPhotoViewModel(VideoData) });
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
    }
}
