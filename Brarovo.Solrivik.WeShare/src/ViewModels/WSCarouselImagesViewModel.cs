using System.Collections.Generic;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// The photos of an activity shown one at a time, starting at the tapped one; the page sets
    /// the width the images are drawn at.
    /// </summary>
    public class WSCarouselImagesViewModel : WSBaseViewModel
    {
        private List<string> images;
        private int currentPosition;
        private double imageWidth;

        public List<string> Images
        {
            get => images;
            set => SetProperty(ref images, value);
        }

        public int CurrentPosition
        {
            get => currentPosition;
            set => SetProperty(ref currentPosition, value);
        }

        public double ImageWidth
        {
            get => imageWidth;
            set => SetProperty(ref imageWidth, value);
        }

        /// <summary>
        /// A tapped image that is not in the list starts the carousel at the first one.
        /// </summary>
        public WSCarouselImagesViewModel(List<string> images, string tappedImage)
        {
            Images = images;
            CurrentPosition = images.IndexOf(tappedImage) < 0 ? 0 : images.IndexOf(tappedImage);
        }
    }
}
